/*
 * Checks the control and filter helpers against values worked out by hand: Butterworth filter
 * state carried across calls, PID sums and anti-windup, brute-force output selection and speed
 * extrapolation.
 */
using Valrolor.Math.Control;
using Valrolor.Math.Control.Filter;
using Xunit;

namespace Valrolor.Tests.Core;

public class MathControlTests
{
    /// <summary>
    /// The first array acts as feedback coefficients and the second as input coefficients: y0 =
    /// 0.3·1 = 0.3 and y1 = 0.3·2 + 0.2·1 − (−0.5)·0.3 = 0.95.
    /// </summary>
    static ButterworthCoefs Coefs() => new([1, -0.5, 0.2], [0.3, 0.2, 0.1]);

    [Fact]
    public void FilterArray_ContinuesTheStateOfEarlierCalls()
    {
        var whole = new ButterworthFilter(Coefs()).FilterArray([1, 2, 3, 4]);
        var split = new ButterworthFilter(Coefs());
        // One filter used over two calls must give the same output as a single call on all four
        // inputs.
        var parts = split.FilterArray([1, 2]).Concat(split.FilterArray([3, 4])).ToArray();

        Assert.Equal(0.3, whole[0], 12);
        Assert.Equal(0.3 * 2 + 0.2 * 1 + 0.5 * 0.3, whole[1], 12);
        Assert.Equal(whole, parts);
    }

    [Fact]
    public void PIDController_Compute_SumsProportionalIntegralAndDerivative()
    {
        // With a step of 0.1, an error of 10 gives integral 1 and slope 100, so 10 + 2·1 + 0.5·100
        // = 62; the next error of 5 raises the integral to 1.5 and gives slope −50, so −17.
        var pid = new PIDController(0.1, 1, 2, 0.5);
        Assert.Equal(10 + 2 * 1 + 0.5 * 100, pid.Compute(10, 0), 9);
        Assert.Equal(5 + 2 * 1.5 + 0.5 * -50, pid.Compute(10, 5), 9);
    }

    [Fact]
    public void FilteredPID_AntiWindupAtLimits_AndSaturationUndoneOncePerCompute()
    {
        var clamped = new FilteredPIDController(0.1, 1, 1, 0, 100, max: 5);
        Assert.Equal(11, clamped.Compute(10, 0), 9);
        Assert.Equal(11, clamped.Compute(10, 0), 9);   // integral held back at the max
        clamped.SaturationHappend();                   // already held back: not undone again
        Assert.Equal(11, clamped.Compute(10, 0), 9);
        var low = new FilteredPIDController(0.1, 1, 1, 0, 100, min: 0);
        low.Compute(-10, 0);
        Assert.Equal(-11, low.Compute(-10, 0), 9);    // and at the min

        // Unclamped, the integral reaches 1 after the first step; the first SaturationHappend
        // takes it back to 0, so the next Compute gives 11 again and the one after gives 12.
        var free = new FilteredPIDController(0.1, 1, 1, 0, 100);
        Assert.Equal(11, free.Compute(10, 0), 9);
        free.SaturationHappend();
        free.SaturationHappend();                     // second call in the same step does nothing
        Assert.Equal(11, free.Compute(10, 0), 9);
        Assert.Equal(12, free.Compute(10, 0), 9);
    }

    [Fact]
    public void BruteForce_ClosestSum_ZeroFirst_AndSwitchingCost()
    {
        // For 25 the outputs sum to 25 exactly, and for 12 the result is [10, 0]; given the
        // previous [0, 10] and a cost of 5, the solver keeps [0, 10]; with zero outputs forbidden,
        // target 1 can only get [10, 10].
        Assert.Equal([15.0, 10.0], InputSolver.BruteForce(25, 10, 20, 5, 2));
        Assert.Equal([10.0, 0.0], InputSolver.BruteForce(12, 10, 20, 5, 2));
        Assert.Equal([0.0, 10.0], InputSolver.BruteForce(12, 10, 20, 5, 2, [0, 10], 5));
        Assert.Equal([10.0, 10.0], InputSolver.BruteForce(1, 10, 20, 5, 2, allowZeroOutput: false));
    }

    [Fact]
    public void SpeedPredictor_ExtrapolatesFromTheLastSpeed()
    {
        var predictor = new SpeedPredictor(0.1f, 3);
        Assert.Equal(10f, predictor.GetPredictSpeed(10));
        // 12 + (12 − 10)·0.3 = 12.6, where 0.3 is 0.1 × 3; the first call has no earlier speed and
        // returns 10 unchanged.
        Assert.Equal(12.6f, predictor.GetPredictSpeed(12), 4);
    }
}
