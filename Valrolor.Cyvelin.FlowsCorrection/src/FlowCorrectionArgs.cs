/*
 * Holds boolean switches for flow correction. All of them are false after the empty constructor,
 * and nothing in this class reads them.
 */
namespace Valrolor.Cyvelin.FlowsCorrection;

public class FlowCorrectionArgs
{
    public bool IsContinues { get; set; }

    public bool Isotermal { get; set; }


    public bool SecC { get; set; }
    public bool Flag { get; set; }
    public bool Flag2 { get; set; }
    public bool FlagC2Iso { get; set; }
    public bool FlagC2CLate { get; set; }
    public bool FlagC2CFast { get; set; }
    public bool FirstC { get; set; }

    public FlowCorrectionArgs()
    { }
}
