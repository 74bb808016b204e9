/*
 * Loads settings from an encrypted JSON file in the application's base directory: Decode decrypts
 * it with AesUtil and deserializes it into the internal root types. GetSettings reads only the
 * control settings. CoolingStrategy reads the full document, picks one grade's entry and builds
 * CalcperArgs from it. Both copy the control settings into the static Constants fields through
 * UpdateConstants, so later readers of Constants see the most recently loaded values. Each call
 * decrypts and parses the file again.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.FlowsCorrection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Valrolor.Cyvelin.Settings;

/// <summary>
/// One entry under "grades"; CoolingStrategy matches it by SteelGrade.
/// </summary>
internal class SteelGradeData
{
    /// <summary>
    /// Read either as an enum name in camelCase or as an integer, because of the converter set up
    /// in Decode.
    /// </summary>
    public QuenchingStrategies StrategyMode { get; set; }
    public uint SteelGrade { get; set; }
    public float CT { get; set; }
    public float CoolingRate1 { get; set; }
    public float CoolingRate2 { get; set; }
    public float IsothermalTemp { get; set; }
    public float IsothermalTime { get; set; }
    public CoolingStrategies StrategyChoice { get; set; }
}
internal class SteelGradeRoot 
{
    [JsonPropertyName("grades")]
    public List<SteelGradeData> Grades { get; set; }
    /// <summary>
    /// A single Lower/Upper pair that CoolingStrategy applies to every flow.
    /// </summary>
    public Bound FlowBounds { get; set; }
    public ValveDelays ValveDelays { get; set; }
    public Controllers Controllers { get; set; }
    public ControlSettings ControlSettings { get; set; }
}
internal class ControlSettingRoot
{
    public ControlSettings ControlSettings { get; set; }
}
internal class Delays
{
    /// <summary>
    /// Passed to CalcperArgs as they are, with no check on length.
    /// </summary>
    public float[] On { get; set; }
    public float[] Off { get; set; }
}
internal class ValveDelays
{
    public Delays Tops { get; set; }
    public Delays Bottoms { get; set; }
}
internal class Bound
{
    public int Upper { get; set; }
    public int Lower { get; set; }
}
internal class Controllers
{
    public PIDCoef Main { get; set; }
    public PIDCoef Trimming { get; set; }
}
internal class ControlSettings
{
    public float FlowCoefInStartTracking { get; set; }
    public bool UseMT { get; set; }
    public float DistanceXrayToLastMillStand { get; set; }

}

public class Get
{
    public const string Password = "PASSWORD_PLACEHOLDER";

    public static readonly string JsonFileName = AppDomain.CurrentDomain.BaseDirectory + "Data.json";
    public static readonly string JsonEncryptedFileName = AppDomain.CurrentDomain.BaseDirectory + "Data.enc";

    /// <summary>
    /// Writes shared static state, so settings loaded later replace those loaded earlier.
    /// </summary>
    private static void UpdateConstants(ControlSettings settings)
    {
        Constants.UseMT = settings.UseMT;
        Constants.FlowCoefInStartTracking = settings.FlowCoefInStartTracking;
        Constants.DistanceXrayToLastMillStand = settings.DistanceXrayToLastMillStand;
    }
    public static void GetSettings()
    {
        var serialized = Decode<ControlSettingRoot>();

        UpdateConstants(serialized.ControlSettings);
    }


    private static T Decode<T>()
    {
        // JSON comments are skipped. Property names match case-sensitively, so keys must be
        // spelled like the C# properties, except "grades", which is named explicitly.
        var options = new JsonSerializerOptions
        {
            Converters =
            {
                new JsonStringEnumConverter( JsonNamingPolicy.CamelCase, allowIntegerValues: true)
            },
            ReadCommentHandling = JsonCommentHandling.Skip
        };
        return JsonSerializer.Deserialize<T>(AesUtil.DecryptFile(JsonEncryptedFileName, Password), options);
    }
    public static CalcperArgs CoolingStrategy(uint grade)
    {
        var serialized = Decode<SteelGradeRoot>();

        // Grade 1234 with no entry falls back to the Constants.DefaultGrade entry. If that entry
        // is also absent, gradeData is null and building args throws NullReferenceException.
        SteelGradeData gradeData =
            serialized.Grades.FirstOrDefault(g => g.SteelGrade == grade) ??
            serialized.Grades.FirstOrDefault(g => g.SteelGrade == Constants.DefaultGrade); // default

        var bounds = serialized.FlowBounds;

        // UseFeedback is set to true here whatever the file contains.
        var args = new CalcperArgs
        {
            CoolingRate1 = gradeData.CoolingRate1,
            CoolingRate2 = gradeData.CoolingRate2,
            CoolingStrategy = gradeData.StrategyChoice,
            CTDesired = gradeData.CT,
            InIsothermalSeconds = gradeData.IsothermalTime,
            IsothermalTempratureDesired = gradeData.IsothermalTemp,
            QuenchingStrategy = gradeData.StrategyMode,

            ValvesTopOnDelays = serialized.ValveDelays.Tops.On,
            ValvesTopOffDelays = serialized.ValveDelays.Tops.Off,
            ValvesBottomOnDelays = serialized.ValveDelays.Bottoms.On,
            ValvesBottomOffDelays = serialized.ValveDelays.Bottoms.Off,

            MainController = serialized.Controllers.Main,
            TrimmingController = serialized.Controllers.Trimming,

            UseFeedback = true,

            FlowBounds = new FlowBounds[Constants.numFlow]
        };

        // Builds Constants.numFlow separate entries, all from the same Lower and Upper values.
        for (int i = 0; i < Constants.numFlow; i++)
            args.FlowBounds[i] = FlowBounds.FromFlowValues(bounds.Lower, bounds.Upper);

        // Side effect: loading a grade also refreshes Constants, just as GetSettings does.
        UpdateConstants(serialized.ControlSettings);

        return args;
    }
}
