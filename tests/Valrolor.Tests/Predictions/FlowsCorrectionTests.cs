using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.FlowsCorrection;
using Valrolor.Cyvelin.Predictions;
using Xunit;
using static Valrolor.Tests.Predictions.EnginesFixture;

namespace Valrolor.Tests.Predictions;

[Collection("Engines")]
public class FlowsCorrectionTests
{
    static readonly short[] AllOn = Enumerable.Repeat((short)1, 19).ToArray();

    [Fact]
    public void Correction_SmoothsRunsToTheirMeanAndAppliesBounds()
    {
        // Under 25 and lone headers drop out; runs take their mean; over 45 is capped; 27 and 30
        // (within 0.7 of the lower bound 36) are raised to it, the run at the end included.
        float[] percu = [30, 40, 50, 0, 20, 0, 60, 0, 70, 80, 0, 26, 28, 0, 0, 0, 0, 30, 30];

        var flows = new FlowsCorrection().Correction(new float[68], new float[68], AllOn, percu, 3, 1, 3095, new FlowCorrectionArgs { Flag = true }, new FlowBounds(36, 45), new Positions());

        Assert.Equal([40, 40, 40, 0, 0, 0, 0, 0, 45, 45, 0, 36, 36, 0, 0, 0, 0, 36, 36], flows);
    }

    [Fact]
    public void Correction_IsothermalAndContinuousTrimsMoveOnlyTheirHeadersToTheTarget()
    {
        var bounds = new FlowBounds(10, 80);
        // Isothermal: hold starts at 20 (headers 0..6), hold end 30 is 4 flow points too cold.
        float[] start = Flows(30, 0, 10);
        float[] target = Flows(26, 0, 7);
        Array.Fill(target, 30, 7, 3);
        var iso = new Positions { Hold_First_Pos = 20, Hold_End_Pos = 30 };
        var isoFlows = new FlowsCorrection().Correction(Curve(3, start), Curve(3, target), AllOn, (float[])start.Clone(), 3, 1, 3095, new FlowCorrectionArgs { Isotermal = true }, bounds, iso);

        // Continuous: hold end 30 puts the trim on headers 9..17; CT point 51 is too hot.
        float[] cstart = Flows(30, 0, 16);
        float[] ctarget = Flows(30, 0, 16);
        Array.Fill(ctarget, 34, 9, 7);
        var cont = new Positions { Hold_End_Pos = 30 };
        var contFlows = new FlowsCorrection().Correction(Curve(3, cstart), Curve(3, ctarget), AllOn, (float[])cstart.Clone(), 3, 1, 3095, new FlowCorrectionArgs { IsContinues = true }, bounds, cont);

        Assert.Equal(6, iso.hold_first_pos_loc);
        Assert.Equal(target, isoFlows);
        Assert.Equal(10, cont.hold_pos_loc);
        Assert.Equal(ctarget, contFlows);
    }

    static FlowOptimizer Optimizer(QuenchingStrategies quenching, CoolingStrategies cooling = CoolingStrategies.Fast) => new(
        (flows, target, bag) => Prediction.TemperaturesPrediction(Calculations.Getting_Curve_Inputs.Get_Curve_Inputs(3, flows.Select(f => f / 2).ToArray()), 3095u, bag),
        Enumerable.Repeat(true, 19).ToArray(), cooling, quenching, Enumerable.Range(0, 19).Select(_ => new FlowBounds(10, 50)).ToArray());

    [Fact]
    public void Optimize_ContinuousFindsTheTargetFlowsIsothermalKeepsTheGapClosed()
    {
        float[] target = Curve(3, Flows(30, 0, 16)); // flow 60 on the main headers
        var continuous = Optimizer(QuenchingStrategies.Continuous).Optimize(Flows(50, 0, 16), target);

        var isothermal = Optimizer(QuenchingStrategies.Isothermal);
        Assert.Throws<ArgumentNullException>(() => isothermal.Optimize(Flows(50, 0, 16), target));
        isothermal.CurrentThermalValveIndices = new IsoThermalValveIndices(5, 8);
        var zoned = isothermal.Optimize(Flows(50, 0, 16), target);

        Assert.Equal(Flows(60, 0, 16), continuous);
        Assert.All(zoned[..5].Concat(zoned[8..16]), f => Assert.InRange(f, 20, 100));
        Assert.All(zoned[5..8].Concat(zoned[16..]), f => Assert.Equal(0, f));
        var reached = Curve(3, zoned.Select(f => f / 2).ToArray());
        Assert.Equal(target[Constants.DistanceToCT], reached[Constants.DistanceToCT], 10f);
    }

    [Fact]
    public void Optimize_KeepsEachZonesResult_WhateverTheInitialFlows()
    {
        float[] target = Curve(3, Flows(30, 0, 16));
        // A first zone of two headers has no post pass of its own, and the second zone's post
        // pass leaves it alone.
        foreach (var cooling in new[] { CoolingStrategies.Fast, CoolingStrategies.Late })
        {
            var optimizer = Optimizer(QuenchingStrategies.Isothermal, cooling);
            optimizer.CurrentThermalValveIndices = new IsoThermalValveIndices(2, 5);
            Assert.All(optimizer.Optimize(Flows(50, 0, 16), target)[..2], f => Assert.InRange(f, 20, 100));
        }
        // A second zone of one header: its post pass leaves the hold zone closed.
        var lastOnly = Optimizer(QuenchingStrategies.Isothermal);
        lastOnly.CurrentThermalValveIndices = new IsoThermalValveIndices(5, 15);
        Assert.All(lastOnly.Optimize(Flows(50, 0, 16), target)[5..15], f => Assert.Equal(0, f));
        // No flow in the second zone: the first zone is still optimised.
        var firstOnly = Optimizer(QuenchingStrategies.Isothermal);
        firstOnly.CurrentThermalValveIndices = new IsoThermalValveIndices(5, 8);
        Assert.NotEqual(Flows(50, 0, 5), firstOnly.Optimize(Flows(50, 0, 5), target));
        // Initial flows far over the upper bound.
        Assert.All(Optimizer(QuenchingStrategies.Continuous).Optimize(Flows(500, 0, 16), target), f => Assert.True(f == 0 || f is >= 20 and <= 100, $"{f}"));
    }
}
