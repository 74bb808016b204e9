using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.FlowsCorrection;
using Xunit;

namespace Valrolor.Tests.Predictions;

public class CurveCreatTests
{
    static void Near(float[] expected, float[] actual)
        => Assert.All(expected.Zip(actual), p => Assert.Equal(p.First, p.Second, 0.05f));

    [Fact]
    public void GenerateCoolingStrategies_FastTakesFirstValidStartLateTheLastNoneGivesZeros()
    {
        // Start 0 is skipped; 6 ends wet at 28.1, 20 at 40.9, 40 at 59.1 (past 52).
        float[] starts = [0, 6, 20, 40];

        var (fastStart, fast) = Curve_Creat.generate_cooling_strategies(870, 600, 10, 52, starts, 2, CoolingStrategies.Fast);
        var (lateStart, late) = Curve_Creat.generate_cooling_strategies(870, 600, 10, 52, starts, 2, CoolingStrategies.Late);
        var (noStart, none) = Curve_Creat.generate_cooling_strategies(870, 600, 10, 52, [0, 40], 2, CoolingStrategies.Fast);

        Assert.Equal(6, fastStart);
        Near([870, 868, 858, 848], [fast[0], fast[1], fast[6], fast[7]]);
        Assert.Equal(20, lateStart);
        // Air to 20, water at 10 per point to 40.9 (621), then air at 0.7 of the rate.
        Near([860, 830, 630, 615.26f], [late[5], late[20], late[40], late[45]]);
        Assert.Equal(0, noStart);
        Assert.All(none, t => Assert.Equal(0, t));
    }

    [Fact]
    public void GenerateTwoStageCoolingWithAir_AirWaterHoldWaterAirOrNothingWhenTooLong()
    {
        // Start 6: 858 at start, 700 at 13.9, hold to 18.9 (691), second water ends at 29 (590).
        var (start, temps, end, holdEnd, firstEnd) =
            Curve_Creat.generate_two_stage_cooling_with_air(870, 700, 550, 20, 10, 60, [0, 6, 20], 2, 5);
        var failed = Curve_Creat.generate_two_stage_cooling_with_air(870, 700, 550, 20, 10, 20, [0, 6, 20], 2, 5);

        Near([6, 29, 18.9f, 13.9f], [start, end, holdEnd, firstEnd]);
        Near([866, 778, 698.02f, 680, 600, 572.4f], [temps[2], temps[10], temps[15], temps[20], temps[28], temps[40]]);
        Assert.Equal((0f, 0f, 0f, 0f), (failed.start_pos, failed.end_pos, failed.isotherm_pos, failed.second_wetting_position));
        Assert.All(failed.temperatures, t => Assert.Equal(0, t));
    }
}
