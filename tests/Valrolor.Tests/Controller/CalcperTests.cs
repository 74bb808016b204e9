/*
 * Runs Calcper's flow and curve calculations against setups built by ControllerFixture.Setup and
 * cooling strategies read through Get, for grade 3095 (continuous) and 4436 (isothermal). Most
 * tests call CalcFlows or CurveCreate twice on one Calcper, so the second result can depend on
 * what the first call left behind. The flow tests zero the static AdaptationData.CTAdaptation
 * first. The class sits in the "Controller" collection, so it shares the ControllerFixture that
 * has already run Calcper.MakeEngines.
 */
using Valrolor.Cyvelin.Calculations.Adaptation;
using Valrolor.Cyvelin.Calculations.Report;
using Valrolor.Cyvelin.FlowsCorrection;
using Valrolor.Cyvelin.RunOut.StateMachine;
using Valrolor.Cyvelin.Settings;
using Xunit;

namespace Valrolor.Tests.Controller;

[Collection("Controller")]
public class CalcperTests
{
    /// <summary>
    /// CT starts at the strategy's desired value and FT at 870, with equal current and initial
    /// speeds, so no speed change is simulated.
    /// </summary>
    static MakeFlowsArgs Plant(CalcperArgs args, float speed) => new() { CT = args.CTDesired, FT = 870, CurrentSpeed = speed, InitialSpeed = speed };

    /// <summary>
    /// A zero flow is always accepted; any other flow must lie inside the bounds stored at its own
    /// index, and a failure names that index and value.
    /// </summary>
    static void AssertWithinBounds(float[] flows, CalcperArgs args) =>
        Assert.All(flows, (x, i) => Assert.True(x == 0 || (x >= args.FlowBounds[i].Lower && x <= args.FlowBounds[i].Upper), $"flow {i}: {x}"));

    [Fact]
    public void CalcFlows_Continuous_FirstFromMillSetup_ThenReoptimizedForAFasterStrip()
    {
        // CTAdaptation is static, so a value left by another test would shift the computed flows.
        AdaptationData.CTAdaptation = 0;
        var args = Get.CoolingStrategy(3095);
        var calcper = new Calcper(ControllerFixture.Setup(1, 3095, 2.0f, 9.5f), args);

        // The same instance is used for both calls: first at the setup speed 9.5, then again at
        // 11, where the total flow must come out larger.
        var first = calcper.CalcFlows(Plant(args, 9.5f));
        var faster = calcper.CalcFlows(Plant(args, 11f));

        AssertWithinBounds(first, args);
        AssertWithinBounds(faster, args);
        // Skip(16) keeps the last three of the 19 headers, which stay zero for this strategy.
        Assert.Equal([0, 0, 0], first.Skip(16));
        Assert.Contains(first, x => x > 0);
        Assert.True(faster.Sum() > first.Sum(), $"{faster.Sum()} <= {first.Sum()}");
    }

    [Fact]
    public void CalcFlows_Isothermal_LeavesTheHoldZoneClosed_AndMovesITWithTheCTError()
    {
        AdaptationData.CTAdaptation = 0;
        var args = Get.CoolingStrategy(4436);
        var calcper = new Calcper(ControllerFixture.Setup(2, 3095, 4.0f, 6.0f), args);

        var first = calcper.CalcFlows(Plant(args, 6f));
        // These static zone indices are read before the second CalcFlows call, which may overwrite
        // them.
        var (lastOfFirstZone, secondZone) = (ReportInputs.IsothermalFirstZoneLastValve, ReportInputs.IsothermalSecondZoneFirstIndex);
        // The with expression changes only CT, to 30 above the desired value, and reCalcIT asks
        // for IT to be recalculated.
        var hotter = calcper.CalcFlows(Plant(args, 6f) with { CT = args.CTDesired + 30 }, reCalcIT: true);

        AssertWithinBounds(first, args);
        // With, for example, lastOfFirstZone 5 and secondZone 8, headers 0–4 must hold some flow,
        // headers 5–7 must all be zero, and headers 8 and above must hold some flow.
        Assert.InRange(lastOfFirstZone, 1, secondZone - 2);
        Assert.All(first[lastOfFirstZone..secondZone], x => Assert.Equal(0, x));
        Assert.Contains(first[..lastOfFirstZone], x => x > 0);
        Assert.Contains(first[secondZone..], x => x > 0);
        Assert.NotEqual(first, hotter);
    }

    [Fact]
    public void CalcFlows_Isothermal_NoGapInTheFlows_ZonesFromTheCurve_OrNoneWithoutACurve()
    {
        AdaptationData.CTAdaptation = 0;
        var args = Get.CoolingStrategy(4436);
        var setup = ControllerFixture.Setup(2, 3095, 4.0f, 6.0f);
        // Leaves only headers 0–3 and 8–10 with status 1.
        foreach (var k in new[] { 4, 5, 6, 7, 11, 12, 13, 14, 15, 16, 17, 18 }) setup.HeadStatus[k] = 0;

        var flows = new Calcper(setup, args).CalcFlows(Plant(args, 6f));

        // Each of those seven available headers gets a positive flow, with none skipped.
        Assert.All(flows[..4].Concat(flows[8..11]), x => Assert.True(x > 0));
        Assert.True(ReportInputs.IsothermalFirstZoneLastValve < ReportInputs.IsothermalSecondZoneFirstIndex);

        // A hold too long for the run-out: no curve, so no flows and no zones to split at.
        var longHold = Get.CoolingStrategy(4436);
        // Six seconds in the hold instead of the shipped 1.5 makes every flow zero.
        longHold.InIsothermalSeconds = 6;
        Assert.All(new Calcper(ControllerFixture.Setup(2, 3095, 4.0f, 6.0f), longHold).CalcFlows(Plant(longHold, 6f)), x => Assert.Equal(0, x));
    }

    [Fact]
    public void CurveCreate_Isothermal_SecondStageSpeedCapFollowsTheSecondRate()
    {
        var args = Get.CoolingStrategy(4436);
        (args.CoolingRate1, args.CoolingRate2) = (90, 30);
        var calcper = new Calcper(ControllerFixture.Setup(2, 3095, 4.0f, 6.0f), args);

        var first = calcper.CurveCreate(Plant(args, 6f), args.IsothermalTempratureDesired).Value;
        // Now after a previous curve: 30 °C/s over the second stage needs a slower strip, so that
        // stage is steeper and ends sooner.
        var capped = calcper.CurveCreate(Plant(args, 6f), args.IsothermalTempratureDesired).Value;

        // The second curve must end more than one position unit before the first.
        Assert.True(capped.EndPosition < first.EndPosition - 1, $"{capped.EndPosition} >= {first.EndPosition} - 1");
    }

    [Fact]
    public void CurveCreate_RunsFromFTToCT_WithTheAirRateOfTheStrip()
    {
        var args = Get.CoolingStrategy(3095);
        var calcper = new Calcper(ControllerFixture.Setup(3, 3095, 2.0f, 9.5f), args);

        var curve = calcper.CurveCreate(Plant(args, 9.5f), args.IsothermalTempratureDesired).Value;

        // 68 profile points, starting at 870 to one decimal place and ending within 20 of
        // CTDesired.
        Assert.Equal(68, curve.TempratureProfile.Length);
        Assert.Equal(870, curve.TempratureProfile[0], 1);
        Assert.InRange(curve.TempratureProfile[^1], args.CTDesired - 20, args.CTDesired + 20);
        Assert.True(curve.AirCoolingRate > 0);
        // CalculateAirRate is given the same thickness, grade and speed as the setup, so the
        // curve's rate must equal it exactly.
        Assert.Equal(curve.AirCoolingRate, Calcper.CalculateAirRate(2.0f, 3095, 9.5f));
    }
}
