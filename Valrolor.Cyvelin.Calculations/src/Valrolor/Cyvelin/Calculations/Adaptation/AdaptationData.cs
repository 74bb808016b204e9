/*
 * Records timestamped events from one cooling run in static per-valve lists, then turns them into
 * valve response delays. Reset must run before any Add method, because it allocates every list
 * these methods write into. The per-valve arrays hold Constants.numFlow lists, so valveNo must lie
 * in 0 to numFlow-1. During the run, callers record valve commands, setup flow snapshots and CT
 * PID samples, each stamped by GetTime. Afterwards ComputeValveDelays matches each command against
 * the measured flow samples and packs the delays into a ValrolorCoolingAdaptation.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.Calculations.Adaptation;

public static class AdaptationData
{
    public static List<MeasureFlows> SetupFlows;
    private static List<ulong>[] TopOpens;
    /// <summary>
    /// Command times per valve; close entries also keep the flow value the caller passed from
    /// before the close.
    /// </summary>
    private static List<(ulong Ticks, float Flow)>[] TopCloses;
    private static List<ulong>[] BottomOpens;
    private static List<(ulong Ticks, float Flow)>[] BottomCloses;

    public static bool HasErrorInControl { get; set; }

    public static float[] PreliminaryFlows { get; set; }

    public static float CTAdaptation { get; set; }

    public static ulong StartTrackingExitTime { get; set; }

    public static List<(ulong Ticks, float Flow)> CTPids { get; private set; }

    /// <summary>
    /// Valves closed through AddCloseTop with the flag set; because this is a set, repeated closes
    /// of one valve are stored once.
    /// </summary>
    public static HashSet<int> ActiveStopFlowIndices { get; private set; }

    public static void Reset()
    {
        TopOpens = new List<ulong>[Constants.numFlow];
        TopCloses = new List<(ulong Ticks, float Flow)>[Constants.numFlow];
        BottomOpens = new List<ulong>[Constants.numFlow];
        BottomCloses = new List<(ulong Ticks, float Flow)>[Constants.numFlow];
        SetupFlows = new List<MeasureFlows>();
        CTPids = new List<(ulong Ticks, float Flow)>();
        ActiveStopFlowIndices = new HashSet<int>();
        for (var i = 0; i < Constants.numFlow; i++)
        {
            TopOpens[i] = new List<ulong>();
            TopCloses[i] = new List<(ulong Ticks, float Flow)>();
            BottomOpens[i] = new List<ulong>();
            BottomCloses[i] = new List<(ulong Ticks, float Flow)>();
        }

        // The previous run's lists are no longer referenced once replaced, and a full collection
        // is forced here.
        GC.Collect();
    }

    public static void AddCTPid(float ctPid)
    {
        CTPids.Add((GetTime(), ctPid));
    }

    public static void AddSetupFlows(short[] topFlows, short[] bottomFlows)
    {
        // The casts narrow each short to a byte; ComputeDelay later reads these bytes per valve
        // through its flow selector.
        SetupFlows.Add(new MeasureFlows
        {
            UnixMiliSecond = GetTime(),
            Top = topFlows.Select(x => (byte)x).ToArray(),
            Bottom = bottomFlows.Select(x => (byte)x).ToArray()
        });
    }

    public static ulong GetTime()
    {
        // ComputeDelay subtracts these stamps from the samples' UnixMiliSecond values and divides
        // by 1000 to get seconds.
        return (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public static void AddOpenTop(int valveNo)
    {
        TopOpens[valveNo].Add(GetTime());
    }

    public static void AddOpenBottom(int valveNo)
    {
        BottomOpens[valveNo].Add(GetTime());
    }

    public static void AddCloseTop(int valveNo, float prevValue, bool addValveIdexToArray = false)
    {
        TopCloses[valveNo].Add((GetTime(), prevValue));
        if (addValveIdexToArray)
            ActiveStopFlowIndices.Add(valveNo);
    }

    public static void AddCloseBottom(int valveNo, float prevValue)
    {
        BottomCloses[valveNo].Add((GetTime(), prevValue));
    }

    public static bool CheckOpened(float currentFlow, float prevFlow)
    {
        // An open is a rise from exactly zero to above the open trigger.
        return currentFlow > Constants.ShowerOpenValueTrigger && prevFlow == 0f;
    }

    public static bool CheckClosed(float currentFlow, float prevFlow)
    {
        // A close is a drop to exactly zero from above the close trigger.
        return currentFlow == 0f && prevFlow > Constants.ShowerCloseValueTrigger;
    }

    /// <summary>
    /// Writes the seconds from a command time to the first later sample whose selected flow for
    /// this valve meets triggerCondition. Opens pass setupCloses as null and use the first recorded
    /// open. Closes use the last recorded close. With no command or no matching sample, the slot
    /// stays null. Example: a command at 10000 ms and a first match at 12500 ms give
    /// (12500-10000)/1000 = 2.5 s.
    /// </summary>
    private static void ComputeDelay(List<MeasureFlows> measureFlows, float?[] delayArray, int valveNo, IReadOnlyList<ulong> setupTimes,
        IReadOnlyList<(ulong Ticks, float Flow)>? setupCloses, Func<Valrolor.Cyvelin.DataLayer.MeasureFlows, byte[]> flowSelector, Func<float, bool> triggerCondition)
    {
        // if still open or still close (in case of close) 
        // if nothing is in the array, return and keep the value null
        ulong setupTime;
        if (setupCloses != null)
        {
            if (setupCloses.Count == 0)
                return;
            setupTime = setupCloses[setupCloses.Count - 1].Ticks;
        }
        else
        {
            if (setupTimes.Count == 0)
                return;
            setupTime = setupTimes[0];
        }

        // Only strictly later samples count, and list order decides which match is first.
        var flow = measureFlows.FirstOrDefault(x => x.UnixMiliSecond > setupTime && triggerCondition(flowSelector(x)[valveNo]));
        if(!flow.Equals(default(Valrolor.Cyvelin.DataLayer.MeasureFlows)))
            delayArray[valveNo] = (flow.UnixMiliSecond - setupTime) / 1000f;
    }

    public static Valrolor.Cyvelin.DataLayer.Models.Database.ValrolorCoolingAdaptation ComputeValveDelays(
        List<MeasureFlows> measureFlows, uint grade, string pieceId, float thickness, decimal? CtAdp, decimal? speedAdp)
    {
        var ret = new Valrolor.Cyvelin.DataLayer.Models.Database.ValrolorCoolingAdaptation()
        {
            SteelGrade = grade.ToString(),
            PieceId = pieceId,
            CtAdp = CtAdp,
            SpeedAdp = speedAdp
        };


        var topOpens = new float?[Constants.numFlow];
        var bottomOpens = new float?[Constants.numFlow];
        var topCloses = new float?[Constants.numFlow];
        var bottomCloses = new float?[Constants.numFlow];

        // An open counts as reached when flow exceeds the open trigger. A close counts as reached
        // when flow falls below the top or bottom end value.
        for (var i = 0; i < Constants.numFlow; i++)
        {
            ComputeDelay(measureFlows, topOpens, i, TopOpens[i], null,
                x => x.Top, val => val > Constants.ShowerOpenValueTrigger);
            ComputeDelay(measureFlows, bottomOpens, i, BottomOpens[i], null,
                x => x.Bottom, val => val > Constants.ShowerOpenValueTrigger);

            ComputeDelay(measureFlows, topCloses, i, Array.Empty<ulong>(), TopCloses[i],
                x => x.Top, val => val < Constants.TopShowerCloseValveEnd);
            ComputeDelay(measureFlows, bottomCloses, i, Array.Empty<ulong>(), BottomCloses[i],
                x => x.Bottom, val => val < Constants.BottomShowerCloseValveEnd);
        }

        ret.Thickness = Valrolor.Cyvelin.DataLayer.Models.Database.AppDbContext.GetThickness(thickness);
        ret.FromArray(topOpens, bottomOpens, topCloses, bottomCloses);
        Valrolor.Cyvelin.DataLayer.Models.Database.AppDbContext.FillCommonProperties(ret);
        return ret;
    }
}
