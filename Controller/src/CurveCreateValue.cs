/*
 * Value types for building a temperature curve: a profile with cooling start, end and hold
 * positions and an air rate, plus a temperature array with a speed change.
 */
namespace Valrolor.Cyvelin.RunOut.StateMachine;
public struct CurveCreateValue
{
    public float[] TempratureProfile { get; set; }

    public float CoolingStartPositions { get; set; }

    public float EndPosition { get; set; }

    public float HoldEndPosition { get; set; }

    public float HoldFirstPosition { get; set; }

    public float AirCoolingRate { get; set; }
}
public struct TempratureProfile
{
    public float[] Tempratures { get; set; }

    public float ChangeSpeed { get; set; }
}
