/*
 * Checks the curve helpers on small made-up inputs. Get_Curve_Inputs builds the input list for
 * each of the 68 points. Calc_air_cooling_rate smooths a rise in a profile in place, and
 * GetMiddleSpeedChangeAllPoints computes an exponent per point. The tests also cover zone lookup,
 * taking temperatures per header, and the grade speed polynomials.
 */
using Calculations;
using Valrolor.Cyvelin.Calculation;
using Valrolor.Cyvelin.Calculations;
using Xunit;

namespace Valrolor.Tests.DataLayer;

public class CalculationsTests
{
    [Fact]
    public void Get_Curve_Inputs_GrowsThePrefixOfFlowsAtEachZoneBoundary()
    {
        var percu = Enumerable.Range(1, 19).Select(x => (float)x).ToArray();
        // With flows 1–19, each entry starts with the first argument, 3.5, followed by a growing
        // prefix of the flows.
        var inputs = Getting_Curve_Inputs.Get_Curve_Inputs(3.5f, percu);

        Assert.Equal(68, inputs.Count);
        Assert.Equal([3.5f], inputs[5]);
        Assert.Equal([3.5f, 1f], inputs[6]);
        Assert.Equal([3.5f, 1f, 2f], inputs[8]);
        // Entry 48 already holds 19 values (3.5 and 18 flows), and entry 67 holds all 20.
        Assert.Equal(19, inputs[48].Length);
        Assert.Equal([3.5f, .. percu], inputs[67]);
    }

    [Fact]
    public void Calc_air_cooling_rate_ReplacesARiseByTheMeanSlope()
    {
        var temps = Enumerable.Range(0, 68).Select(i => 800f - 2 * i).ToArray();
        // The linear profile 800 − 2i is broken by a rise at index 31, to 745 against 740 at index
        // 30.
        temps[31] = temps[30] + 5;
        var m1 = (-8f / 5f + -20f / 11f) / 2f;

        var result = Calculate_air_cooling_rate.Calc_air_cooling_rate(temps);

        // The same array instance comes back, changed in place: index 31 becomes 740 plus the mean
        // slope m1, and index 32 keeps 736.
        Assert.Same(temps, result);
        Assert.Equal(740 + m1, temps[31], 3);
        Assert.Equal(736f, temps[32]);
    }

    [Fact]
    public void GetMiddleSpeedChangeAllPoints_RaisesTheExponentFasterUnderAnOpenHeader()
    {
        var preMid = Enumerable.Repeat(1f, 68).ToArray();
        var flows = new float[19];
        flows[0] = 100; // header 0 covers points 7..9

        Calculate_air_cooling_rate.GetMiddleSpeedChangeAllPoints(preMid, flows, 2f);

        Assert.Equal(1f, preMid[0]);
        // The exponent grows 0.00174 per point and 0.013 per point across the three points under
        // header 0, so point 67 has had 64 ordinary steps and 3 steps under the header.
        Assert.Equal(System.Math.Pow(2, 7 * 0.00174), preMid[7], 4);
        Assert.Equal(System.Math.Pow(2, 7 * 0.00174 + 3 * 0.013), preMid[10], 4);
        Assert.Equal(System.Math.Pow(2, 64 * 0.00174 + 3 * 0.013), preMid[67], 4);
    }

    [Fact]
    public void FindLoc_ReturnsTheFirstZoneEndingAfterX_AndZeroPastTheLast()
    {
        // 0 and 9 give zones 0 and 1, 51.5 gives zone 18, and 60, past the last zone, gives 0.
        Assert.Equal(0, CalcLoc.FindLoc(0));
        Assert.Equal(1, CalcLoc.FindLoc(9));
        Assert.Equal(18, CalcLoc.FindLoc(51.5f));
        Assert.Equal(0, CalcLoc.FindLoc(60));
    }

    [Fact]
    public void Make_Temperature_TakesThreePointsPerHeaderAndTheThickness()
    {
        var profile = Enumerable.Range(0, 68).Select(i => (float)i).ToArray();
        var rows = Make_Temps.Make_Temperature(profile, 3f);

        // Nineteen rows, one per header: three profile points and then the thickness 3.
        Assert.Equal(19, rows.GetLength(0));
        Assert.Equal(new[] { 6f, 7f, 8f, 3f }, Enumerable.Range(0, 4).Select(c => rows[0, c]));
        Assert.Equal(new[] { 44f, 45f, 46f, 3f }, Enumerable.Range(0, 4).Select(c => rows[16, c]));
        Assert.Equal(new[] { 49f, 50f, 51f, 3f }, Enumerable.Range(0, 4).Select(c => rows[18, c]));
        // The highest profile index used is 51, so a 52-value profile gives the same rows.
        Assert.Equal(rows, Make_Temps.Make_Temperature(profile[..52], 3f)); // 52 values are enough
    }

    [Fact]
    public void GradesHelper_GetSpeed_EvaluatesTheGradePolynomialHighestPowerFirst()
    {
        Assert.Equal(-1.09160948535173 * 3 + 8.20247646310125, Models.GradesHelper.GetSpeed("5899", 3), 10);
        // Grade "73095" is cubic, with powers 8, 4 and 2 of x = 2 before the constant; grade
        // "5899" is linear.
        Assert.Equal(-0.0585813728195594 * 8 + 1.12313995723339 * 4 - 7.36885970474754 * 2 + 19.5054082885573,
            Models.GradesHelper.GetSpeed("73095", 2), 10);
    }
}
