/*
 * Turns raw float inputs into degree-two polynomial feature vectors and scores them with ONNX
 * models through ML.NET, returning the first value of the model's output. GetEngine builds an
 * engine from a file under the application's Models folder, and the flow and temperature engine
 * caches call it while building. FlowsPrediction and TemperaturesPrediction fetch those cached
 * engines and pass them to the engine overload of Predict. GetGrades supplies the shared set of
 * grades both caches iterate over.
 */
using Microsoft.ML;
using Microsoft.ML.Data;
using Microsoft.ML.Transforms.Onnx;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.Predictions.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace Valrolor.Cyvelin.Predictions;

public class Prediction
{
    public const int TempPointCount = 68;
    /// <summary>
    /// Created on the first GetGrades call and holding only the default grade, so the engine caches
    /// build models for that grade alone.
    /// </summary>
    private static HashSet<string>? Grades;

    public static HashSet<string> GetGrades()
    {
        if (Grades is null)
        {
            Grades = [];
            Grades.Add(Constants.DefaultGrade.ToString());
        }

        return Grades;
    }

    /// <summary>
    /// Each call creates its own MLContext and engine, so repeated calls on one file yield separate
    /// engine instances.
    /// </summary>
    public static PredictionEngine<T, OnnxOutput> GetEngine<T>(string modelPath) where T : class, IOnnxInput, new()
    {
        var context = new MLContext();

        var onnxModelPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Models", modelPath);
        var predictionPipeline = context.Transforms.ApplyOnnxModel(onnxModelPath);

        // Create a prediction engine
        var transformer = GetPredictionPipeline<T>(context, predictionPipeline);
        return context.Model.CreatePredictionEngine<T, OnnxOutput>(transformer);
    }

    /// <summary>
    /// Loads the model and builds a new engine on every call; the overload taking an engine skips
    /// that by reusing a cached one.
    /// </summary>
    public static float Predict<T>(string modelPath, float[] input) where T : class, IOnnxInput, new()
    {
        var context = new MLContext();

        var onnxModelPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Models", modelPath);
        var predictionPipeline = context.Transforms.ApplyOnnxModel(onnxModelPath);

        // Create a prediction engine
        var transformer = GetPredictionPipeline<T>(context, predictionPipeline);
        var engine = context.Model.CreatePredictionEngine<T, OnnxOutput>(transformer);

        // Get the input
        var sample = GeneratePolynomialFeatures<T>(input);

        // Predict the output
        return engine.Predict(sample).variable[0];
    }

    public static float Predict<T>(PredictionEngine<T, OnnxOutput> engine, float[] input) where T : class, IOnnxInput, new()
    {
        var sample = GeneratePolynomialFeatures<T>(input);
        return engine.Predict(sample).variable[0];
    }

    /// <summary>
    /// Produces the bias, the raw inputs, then each square and pairwise product in order: for
    /// inputs [a, b] the vector is [1, a, b, a*a, a*b, b*b], and n inputs give 1 + n + n(n+1)/2
    /// values, so four inputs give 15.
    /// </summary>
    public static T GeneratePolynomialFeatures<T>(float[] inputs) where T : IOnnxInput, new()
    {
        var polynomialFeatures = new List<float>(inputs);
        for (int i = 0; i < inputs.Length; i++)
        {
            polynomialFeatures.Add(inputs[i] * inputs[i]);
            for (int j = i + 1; j < inputs.Length; j++)
            {
                polynomialFeatures.Add(inputs[i] * inputs[j]);
            }
        }

        var output = new T();
        // Inserted last so the bias lands at index 0, ahead of the raw inputs already in the list.
        polynomialFeatures.Insert(0, 1);
        output.float_input = polynomialFeatures.ToArray();
        return output;
    }

    private static ITransformer GetPredictionPipeline<T>(MLContext mlContext, OnnxScoringEstimator onnxPredictionPipeline) where T : class
    {
        // Train the pipeline
        var data = mlContext.Data.LoadFromEnumerable(Array.Empty<T>());
        // Fitting on an empty data view trains nothing; it only supplies the schema of T so the
        // ONNX transformer can be created.
        return onnxPredictionPipeline.Fit(data);
    }

    public static float CalcSpeed(float predictSpeed, float speed)
    {
        // Ratio of actual to predicted speed, e.g. speed 90 and predictSpeed 100 give 0.9; a
        // predictSpeed of 0 yields infinity or NaN rather than an exception.
        return (speed / predictSpeed);
    }

    public static float FlowsPrediction(float[,] inputs, short[] sw, uint grade, int i, FlowBounds bounds)
    {
        // Only the first four columns of row i are used, with the flow engine for this grade and
        // index i, so inputs needs at least i+1 rows and sw at least i+1 entries.
        float[] input = new float[4];
        for (int j = 0; j < 4; j++)
        {
            input[j] = inputs[i, j];
        }

        // The int cast truncates toward zero, then values below 10 become 0 and values above
        // bounds.UpperPercent are capped; e.g. 9.7 gives 9 then 0, and with an upper bound of 100,
        // 123.4 becomes 100 before multiplying by sw[i].
        var prediction = (int)Predict<Models.FourInput>(FlowPredictionEngines.GetEngine(grade.ToString(), i), input);
        if (prediction < 10)
        {
            prediction = 0;
        }
        else if (prediction > bounds.UpperPercent)
        {
            prediction = bounds.UpperPercent;
        }

        return prediction * sw[i];
    }

    public static float[] TemperaturesPrediction(List<float[]> inputs, uint grade, int bagIndex = 0)
        => TemperaturesPrediction(inputs, grade.ToString(), bagIndex);

    public static float[] TemperaturesPrediction(List<float[]> inputs, string grade, int bagIndex)
    {
        float prediction;
        float[] outputs = new float[TempPointCount];

        // Each point has its own model whose input type depends on the index; these ranges must
        // match those in TemperaturePredictionEngines.MakeEngines, or the engine cast throws
        // InvalidCastException. inputs needs at least TempPointCount arrays, and bagIndex must be
        // below the BagSize used when building.
        for (int i = 0; i < TempPointCount; i++)
        {
            prediction = i switch
            {
                0 or 1 or 2 or 3 or 4 or 5 => Predict<Models.OneInput>(TemperaturePredictionEngines.GetEngine<Models.OneInput>(grade, i, bagIndex), inputs[i]),
                6 or 7 => Predict<Models.TwoInput>(TemperaturePredictionEngines.GetEngine<Models.TwoInput>(grade, i, bagIndex), inputs[i]),
                8 or 9 or 10 => Predict<Models.ThreeInput>(TemperaturePredictionEngines.GetEngine<Models.ThreeInput>(grade, i, bagIndex), inputs[i]),
                11 or 12 => Predict<Models.FourInput>(TemperaturePredictionEngines.GetEngine<Models.FourInput>(grade, i, bagIndex), inputs[i]),
                13 or 14 => Predict<Models.FiveInput>(TemperaturePredictionEngines.GetEngine<Models.FiveInput>(grade, i, bagIndex), inputs[i]),
                15 or 16 => Predict<Models.SixInput>(TemperaturePredictionEngines.GetEngine<Models.SixInput>(grade, i, bagIndex), inputs[i]),
                17 or 18 or 19 => Predict<Models.SevenInput>(TemperaturePredictionEngines.GetEngine<Models.SevenInput>(grade, i, bagIndex), inputs[i]),
                20 or 21 => Predict<Models.EightInput>(TemperaturePredictionEngines.GetEngine<Models.EightInput>(grade, i, bagIndex), inputs[i]),
                22 or 23 => Predict<Models.NineInput>(TemperaturePredictionEngines.GetEngine<Models.NineInput>(grade, i, bagIndex), inputs[i]),
                24 or 25 or 26 => Predict<Models.TenInput>(TemperaturePredictionEngines.GetEngine<Models.TenInput>(grade, i, bagIndex), inputs[i]),
                27 or 28 => Predict<Models.ElevenInput>(TemperaturePredictionEngines.GetEngine<Models.ElevenInput>(grade, i, bagIndex), inputs[i]),
                29 or 30 => Predict<Models.TwelveInput>(TemperaturePredictionEngines.GetEngine<Models.TwelveInput>(grade, i, bagIndex), inputs[i]),
                31 or 32 => Predict<Models.ThirteenInput>(TemperaturePredictionEngines.GetEngine<Models.ThirteenInput>(grade, i, bagIndex), inputs[i]),
                33 or 34 or 35 => Predict<Models.FourteenInput>(TemperaturePredictionEngines.GetEngine<Models.FourteenInput>(grade, i, bagIndex), inputs[i]),
                36 or 37 => Predict<Models.FifteenInput>(TemperaturePredictionEngines.GetEngine<Models.FifteenInput>(grade, i, bagIndex), inputs[i]),
                38 or 39 => Predict<Models.SixteenInput>(TemperaturePredictionEngines.GetEngine<Models.SixteenInput>(grade, i, bagIndex), inputs[i]),
                40 or 41 or 42 or 43 => Predict<Models.SeventeenInput>(TemperaturePredictionEngines.GetEngine<Models.SeventeenInput>(grade, i, bagIndex), inputs[i]),
                44 or 45 => Predict<Models.EighteenInput>(TemperaturePredictionEngines.GetEngine<Models.EighteenInput>(grade, i, bagIndex), inputs[i]),
                46 or 47 or 48 => Predict<Models.NineteenInput>(TemperaturePredictionEngines.GetEngine<Models.NineteenInput>(grade, i, bagIndex), inputs[i]),
                _ => Predict<Models.TwentyInput>(TemperaturePredictionEngines.GetEngine<Models.TwentyInput>(grade, i, bagIndex), inputs[i])
            };

            outputs[i] = prediction;
        }

        return outputs;
    }
}
