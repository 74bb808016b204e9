/*
 * Builds and caches one ONNX prediction engine per grade and flow index, so flow predictions reuse
 * engines instead of loading a model file per call; MakeEngines must run before GetEngine.
 */
using Microsoft.ML;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.Predictions;

public static class FlowPredictionEngines
{
    private static Dictionary<(string grade, int index), PredictionEngine<Models.FourInput, Models.OnnxOutput>>? Engines;

    private static string GetModelFileName(string grade, int index)
        => $"Flow{index + 1}_model{grade}.onnx";

    public static void MakeEngines()
    {
        Engines = [];
        var grades = Prediction.GetGrades();

        foreach (var grade in grades)
        {
            for (int i = 0; i < Constants.numFlow; i++)
            {
                var engine = Prediction.GetEngine<Models.FourInput>(GetModelFileName(grade, i));
                Engines.Add((grade, i), engine);
            }
        }
    }

    /// <summary>
    /// Throws NullReferenceException before MakeEngines has run, and KeyNotFoundException for a
    /// grade or index it did not build.
    /// </summary>
    public static PredictionEngine<Models.FourInput, Models.OnnxOutput> GetEngine(string grade, int index)
        => Engines![(grade, index)];
}
