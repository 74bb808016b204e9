/*
 * Builds the temperature and flow prediction engines once for every test in the "Engines"
 * collection, then checks the prediction layer against them. Flows and Curve are shared helpers:
 * Flows fills a 19-header flow array, and Curve turns a thickness and flows into a predicted
 * temperature curve for grade 3095. The tests cover polynomial feature order, curve shape and flow
 * ordering, flow clipping with the header switch, and loading a model file by name.
 */
using Calculations;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.Predictions;
using Valrolor.Cyvelin.Predictions.Models;
using Xunit;

namespace Valrolor.Tests.Predictions;

/// <summary>Builds the engines of the shipped grade 3095 models once for the tests that predict.</summary>
public class EnginesFixture
{
    /// <summary>
    /// xUnit runs this constructor once for the collection, so the engines must be ready before any
    /// Curve or FlowsPrediction call.
    /// </summary>
    public EnginesFixture()
    {
        TemperaturePredictionEngines.MakeEngines();
        FlowPredictionEngines.MakeEngines();
    }

    /// <summary>
    /// Sets the half-open range [from, to) of 19 headers; Flows(30, 0, 16) gives 30 on headers 0 to
    /// 15 and 0 on 16 to 18.
    /// </summary>
    public static float[] Flows(float value, int from, int to)
    {
        var flows = new float[19];
        for (int i = from; i < to; i++) flows[i] = value;
        return flows;
    }

    public static float[] Curve(float thickness, float[] flows)
        => Prediction.TemperaturesPrediction(Getting_Curve_Inputs.Get_Curve_Inputs(thickness, flows), 3095u);
}

[CollectionDefinition("Engines")]
public class EnginesCollection : ICollectionFixture<EnginesFixture> { }

[Collection("Engines")]
public class PredictionTests
{
    [Fact]
    public void GeneratePolynomialFeatures_BiasInputsThenEachSquareWithLaterProducts()
    {
        var features = Prediction.GeneratePolynomialFeatures<ThreeInput>([2, 3, 5]);

        // Trace for [2, 3, 5]: bias 1, the inputs, then 2·2=4, 2·3=6, 2·5=10, 3·3=9, 3·5=15,
        // 5·5=25.
        Assert.Equal([1, 2, 3, 5, 4, 6, 10, 9, 15, 25], features.float_input);
    }

    [Fact]
    public void TemperaturesPrediction_FallsAlongTheLineAndMoreFlowCoolsMore()
    {
        var dry = EnginesFixture.Curve(3, new float[19]);
        var wet = EnginesFixture.Curve(3, EnginesFixture.Flows(30, 0, 16));
        var wetter = EnginesFixture.Curve(3, EnginesFixture.Flows(40, 0, 16));

        Assert.Equal(68, wet.Length);
        Assert.Equal(870, wet[0], 1);
        for (int i = 1; i < 68; i++)
        {
            Assert.True(wet[i] <= wet[i - 1], $"rise at point {i}");
            Assert.True(wetter[i] <= wet[i] && wet[i] <= dry[i], $"flow order at point {i}");
        }
        Assert.InRange(wet[Constants.DistanceToCT], 500, 650);
        Assert.True(wetter[Constants.DistanceToCT] < wet[Constants.DistanceToCT] - 20);
        // Thin strip cools faster in air.
        Assert.True(EnginesFixture.Curve(2, new float[19])[60] < EnginesFixture.Curve(10, new float[19])[60]);
    }

    [Fact]
    public void FlowsPrediction_DropsUnderTenCapsAtUpperAndHonoursTheSwitch()
    {
        // Thickness 3: the models give flow = (T_a - T_c - 3.8) / 0.4.
        float[,] rows = new float[19, 4];
        // Row 0 predicts 5, under the lower bound 10, so it becomes 0. Row 1 predicts 57.5, which
        // is capped to 50. Row 3 gives 0 because its entry in sw is 0.
        float[] drops = [5.8f, 26.8f, 16.0f, 16.0f]; // 5, 57.5, 30.5, 30.5 percent
        for (int i = 0; i < drops.Length; i++)
        {
            rows[i, 0] = 800;
            rows[i, 1] = 800 - drops[i] / 2;
            rows[i, 2] = 800 - drops[i];
            rows[i, 3] = 3;
        }
        short[] sw = [1, 1, 1, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1];
        var bounds = new FlowBounds(10, 50);

        // Each index i asks for the flow of one header row.
        var flows = Enumerable.Range(0, 4).Select(i => Prediction.FlowsPrediction(rows, sw, 3095u, i, bounds));

        Assert.Equal([0f, 50f, 30f, 0f], flows);
    }

    [Fact]
    public void Predict_LoadsTheModelFileFromModelsFolder()
    {
        // Point 5 at thickness 3: 870 - 2.2*4 + 0.1*4*3.
        Assert.Equal(862.4f, Prediction.Predict<OneInput>("Temp5_model3095_Mid.onnx", [3f]), 2);
    }
}
