/*
 * Holds the settings that flow correction is configured with: quenching and cooling choice, target
 * temperature and rates, per-flow bounds, four valve delay arrays, a feedback switch and two sets
 * of PID gains, plus the per-cycle inputs in MakeFlowsArgs. FillFlowBound fills the bounds array
 * that the constructor creates. FixDelays reads the four delay arrays, so they must be set before
 * it runs.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.FlowsCorrection;
public struct PIDCoef
{
    public float P { get; set; }
    public float I { get; set; }
    public float D { get; set; }
}

public class CalcperArgs
{
    public QuenchingStrategies QuenchingStrategy { get; set; }
    public CoolingStrategies CoolingStrategy { get; set; }
    public float CTDesired { get; set; }
    public float CoolingRate1 { get; set; }
    public float CoolingRate2 { get; set; }
    public float IsothermalTempratureDesired { get; set; }
    public float InIsothermalSeconds { get; set; }

    public FlowBounds[] FlowBounds { get; set; }
    public CalcperArgs()
    {
        FlowBounds = new FlowBounds[Constants.numFlow];
    }

    /// <summary>
    /// Each slot gets a fresh FlowBounds built from the given bound's LowerPercent and
    /// UpperPercent, so every flow ends up with the same limits.
    /// </summary>
    public void FillFlowBound(FlowBounds bound)
    {
        for (int i = 0; i < Constants.numFlow; i++)
        {
            FlowBounds[i] = new FlowBounds(bound.LowerPercent, bound.UpperPercent);
        }
    }
    public float[] ValvesTopOnDelays { get; set; }
    public float[] ValvesTopOffDelays { get; set; }
    public float[] ValvesBottomOnDelays { get; set; }
    public float[] ValvesBottomOffDelays { get; set; }
    public bool UseFeedback { get; set; } = true;
    public PIDCoef MainController { get; set; }
    public PIDCoef TrimmingController { get; set; }
    /// <summary>
    /// Works in place: subtracts Constants.MeasuredFlowToSeverDelay from every element and clamps
    /// at 0, so a delay shorter than that constant becomes 0.
    /// </summary>
    static void MakeDelays(Array delays)
    {
        for (int i = 0; i < delays.Length; i++)
        {
            float delay = MathF.Max(0, (float)delays.GetValue(i) - Constants.MeasuredFlowToSeverDelay);
            delays.SetValue(delay, i);
        }
    }
    /// <summary>
    /// The arrays are changed in place, so calling this twice subtracts the constant twice.
    /// </summary>
    public void FixDelays()
    {
        MakeDelays(ValvesTopOnDelays);
        MakeDelays(ValvesTopOffDelays);
        MakeDelays(ValvesBottomOnDelays);
        MakeDelays(ValvesBottomOffDelays);
    }
}
public struct MakeFlowsArgs
{
    public float CT { get; set; }
    public float CurrentSpeed { get; set; }
    public float InitialSpeed { get; set; }
    public float FT { get; set; }
}
