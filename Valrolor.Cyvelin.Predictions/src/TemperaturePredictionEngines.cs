/*
 * Builds, in parallel, a bag of BagSize separate ONNX engines for each grade and each temperature
 * point, then publishes them as a dictionary read by GetEngine. Engines holds untyped arrays
 * because each point's model takes a different input type, and GetEngine casts back to the type
 * the caller names. MakeEngines must finish before GetEngine is used.
 */
using Microsoft.ML;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Valrolor.Cyvelin.Predictions;

public static class TemperaturePredictionEngines
{
    private static Dictionary<(string grade, int index), object?[]>? Engines;

    /// <summary>
    /// The index is zero-based but file numbers start at 1, so grade "2" and index 0 give
    /// Temp1_model2_Mid.onnx.
    /// </summary>
    private static string GetModelFileName(string grade, int index)
        => $"Temp{index + 1}_model{grade}_Mid.onnx";

    public static void MakeEngines()
    {
        var grades = Prediction.GetGrades();
        // Concurrent because Parallel.For bodies add entries from several threads at once.
        ConcurrentDictionary<(string grade, int index), object?[]> engines = [];

        foreach (var grade in grades)
        {
            Parallel.For(0, Prediction.TempPointCount, i =>
            {
                var fileName = GetModelFileName(grade, i);

                // Each slot calls GetEngine afresh, so the bag holds separate engine instances of
                // the same file; BagSize is read here, so later changes do not resize built bags.
                var arr = new object[BagSize];

                for (int j = 0; j < BagSize; j++)
                {
                    arr[j] = i switch
                    {
                        0 or 1 or 2 or 3 or 4 or 5 => Prediction.GetEngine<Models.OneInput>(fileName),
                        6 or 7 => Prediction.GetEngine<Models.TwoInput>(fileName),
                        8 or 9 or 10 => Prediction.GetEngine<Models.ThreeInput>(fileName),
                        11 or 12 => Prediction.GetEngine<Models.FourInput>(fileName),
                        13 or 14 => Prediction.GetEngine<Models.FiveInput>(fileName),
                        15 or 16 => Prediction.GetEngine<Models.SixInput>(fileName),
                        17 or 18 or 19 => Prediction.GetEngine<Models.SevenInput>(fileName),
                        20 or 21 => Prediction.GetEngine<Models.EightInput>(fileName),
                        22 or 23 => Prediction.GetEngine<Models.NineInput>(fileName),
                        24 or 25 or 26 => Prediction.GetEngine<Models.TenInput>(fileName),
                        27 or 28 => Prediction.GetEngine<Models.ElevenInput>(fileName),
                        29 or 30 => Prediction.GetEngine<Models.TwelveInput>(fileName),
                        31 or 32 => Prediction.GetEngine<Models.ThirteenInput>(fileName),
                        33 or 34 or 35 => Prediction.GetEngine<Models.FourteenInput>(fileName),
                        36 or 37 => Prediction.GetEngine<Models.FifteenInput>(fileName),
                        38 or 39 => Prediction.GetEngine<Models.SixteenInput>(fileName),
                        40 or 41 or 42 or 43 => Prediction.GetEngine<Models.SeventeenInput>(fileName),
                        44 or 45 => Prediction.GetEngine<Models.EighteenInput>(fileName),
                        46 or 47 or 48 => Prediction.GetEngine<Models.NineteenInput>(fileName),
                        _ => Prediction.GetEngine<Models.TwentyInput>(fileName),
                    };
                }
                engines.TryAdd((grade, i), arr.ToArray());
            });
        }

        // Assigned only after every grade finishes, so an exception during loading leaves the
        // previous value in place.
        Engines = engines.ToDictionary(x => x.Key, x => x.Value);
    }

    /// <summary>
    /// A T that does not match the point's input type throws InvalidCastException; bagIndex beyond
    /// the built bag throws IndexOutOfRangeException.
    /// </summary>
    public static PredictionEngine<T, Models.OnnxOutput>? GetEngine<T>(string grade, int index, int bagIndex) where T : class, Models.IOnnxInput, new()
        => (PredictionEngine<T, Models.OnnxOutput>?)Engines![(grade, index)][bagIndex];

    public static int BagSize { get; set; } = 5;
}
