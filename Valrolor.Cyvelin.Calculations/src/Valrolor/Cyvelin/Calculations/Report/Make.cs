/*
 * Builds per-piece cooling report data from a sequence of flow measurements and archived process
 * values. TotalFlows turns measured and setup flows into time-weighted averages per shower, using
 * TotalFlow.GetReport, and wraps them in four history rows. CoolingReport fills one CoolingReport
 * entity from its arguments, from static state in ReportInputs and Adaptation.AdaptationData, and
 * from statistics that ReportInputs computes over the archives. Hot head and hot tail lengths come
 * from the first sample at which each listed shower crosses a flow threshold, reduced to one value
 * by averaging half of the sorted results.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.DataLayer.Models.Database;

namespace Valrolor.Cyvelin.Calculations.Report;

public static class Make
{
    /// <summary>
    /// Returns the four history rows (measured top, measured bottom, setup top, setup bottom), the
    /// count of setup top showers with a positive average, and the sums of measured top and setup
    /// top averages.
    /// </summary>
    public static (List<PmPieceHistCooling>, int, decimal, decimal) TotalFlows(string pieceId, IList<MeasureFlows> measureFlows)
    {
        var topFlows = TotalFlow.GetReport(measureFlows, true);
        var bottomFlows = TotalFlow.GetReport(measureFlows, false);
        // Setup flows go through the same GetReport as the measurements, so the same gating
        // thresholds and time weighting apply to them.
        var setupTopFlows = TotalFlow.GetReport(Adaptation.AdaptationData.SetupFlows, true);
        var setupBottomFlows = TotalFlow.GetReport(Adaptation.AdaptationData.SetupFlows, false);

        List<PmPieceHistCooling> report =
        [
            PmPieceHistCooling.FromArray(pieceId, topFlows, FlowPositions.Top, FlowTypes.Measure),
            PmPieceHistCooling.FromArray(pieceId, bottomFlows, FlowPositions.Bottom, FlowTypes.Measure),
            PmPieceHistCooling.FromArray(pieceId, setupTopFlows, FlowPositions.Top, FlowTypes.Setup),
            PmPieceHistCooling.FromArray(pieceId, setupBottomFlows, FlowPositions.Bottom, FlowTypes.Setup),
        ];

        // A shower counts as open when its time-weighted setup top flow is above zero; bottom
        // flows do not affect this count.
        var openShower = setupTopFlows.Count(x => x > 0);

        return (report, openShower, (decimal)topFlows.Sum(), (decimal)setupTopFlows.Sum());
    }

    /// <summary>
    /// Sorts the values and averages the lowest half for a head, or the highest half for a tail;
    /// for odd counts the middle value is left out. Example: [4,1,3,2] sorts to [1,2,3,4], k=2,
    /// head gives 1.5 and tail gives 3.5. Null or empty input gives 0.
    /// </summary>
    private static decimal ComputeHotHeadOrTail(List<decimal> hots, bool hotHead)
    {
        if (hots == null || hots.Count == 0) return 0m;

        var sorted = hots.OrderBy(x => x).ToList();
        var n = sorted.Count;
        var k = n / 2;
        // With a single value, k is 0 and Take or Skip would yield nothing to average, so that
        // value is returned as it is.
        if (k == 0) return sorted[0];

        return hotHead
            ? sorted.Take(k).Average()
            : sorted.Skip(n - k).Average();
    }

    /// <summary>
    /// For each listed shower, scans the samples in list order and keeps only the first one whose
    /// Top flow is at least 95; showers that never reach it, or whose index is outside Top, add
    /// nothing.
    /// </summary>
    private static decimal ComputeHotHead(IList<MeasureFlows> measureFlows, int[] openShowers)
    {
        if (measureFlows == null || measureFlows.Count == 0 || openShowers == null || openShowers.Length == 0) return 0m;

        var hotHeads = new List<decimal>();
        var topThreshold = 95f;

        foreach (var idx in openShowers)
        {
            foreach (var mf in measureFlows)
            {
                if (mf.Top != null && idx < mf.Top.Length && mf.Top[idx] >= topThreshold)
                {
                    // The head length is the sample's distance minus the shower position, both
                    // measured from the last mill stand.
                    hotHeads.Add((decimal)(mf.DistanceInMeter - Constants.GetDistanceAccordingToLastMillStand(Constants.PositionShower[idx])));
                    break;
                }
            }
        }

        // Head lengths use the lower half of the sorted results.
        return ComputeHotHeadOrTail(hotHeads, true);
    }

    /// <summary>
    /// Mirrors ComputeHotHead, but only samples with a positive TailOffset are scanned, and a
    /// shower matches at its first sample with Top flow at most 100.
    /// </summary>
    private static decimal ComputeHotTail(IList<MeasureFlows> measureFlows, int[] openShowers)
    {
        if (measureFlows == null || measureFlows.Count == 0 || openShowers == null || openShowers.Length == 0) return 0m;

        var hotTails = new List<decimal>();
        var bottomThreshold = 100f;
        // Where is lazy, so the filter runs again for each shower in the outer loop.
        var filteredMeasureFlows = measureFlows.Where(static x => x.TailOffset > 0);

        foreach (var idx in openShowers)
        {
            foreach (var mf in filteredMeasureFlows)
            {
                if (mf.Top != null && idx < mf.Top.Length && mf.Top[idx] <= bottomThreshold)
                {
                    // The tail length is the shower position, from the last mill stand, minus the
                    // sample's tail offset in meters.
                    hotTails.Add((decimal)(Constants.GetDistanceAccordingToLastMillStand(Constants.PositionShower[idx]) - mf.TailOffsetInMeter));
                    break;
                }
            }
        }

        // Tail lengths use the upper half of the sorted results.
        return ComputeHotHeadOrTail(hotTails, false);
    }

    /// <summary>
    /// Requires coolingArchives.Archives and measureFlows to be non-empty, since index 0 and Last()
    /// are read, and every statistics call below throws on an empty sequence.
    /// </summary>
    public static CoolingReport CoolingReport(
        float thickness,
        float speed,
        ushort hotHeadLen,
        ushort hotTailLen,
        uint steelGrade,
        ushort FTTarget,
        string strategy,
        decimal coolingMode,
        bool isFeedbackUsed,
        byte CTSelectedPyro,
        float waterTemprature,
        decimal totalSetupFlow,
        decimal totalMeasureFlow,
        int opennedBanks,
        IList<MeasureFlows> measureFlows,
        ArchiveReport coolingArchives)
    {
        var coolingReport = new CoolingReport();
        AppDbContext.FillCommonProperties(coolingReport);
        // Piece id, DC temperature target and each optional target are all taken from the first
        // archive entry.
        coolingReport.PieceId = coolingArchives.Archives[0].PieceId;
        coolingReport.Thick = AppDbContext.GetThickness(thickness);
        // Coil length is the distance of the last measurement, so measureFlows is expected in
        // increasing distance order.
        coolingReport.CoilLen = (decimal)measureFlows.Last().DistanceInMeter;
        // The ushort lengths are divided by 1000 as floats, e.g. 2500 becomes 2.5.
        coolingReport.HotHeadLen = (decimal)(hotHeadLen / 1000f);
        coolingReport.HotTailLen = (decimal)(hotTailLen / 1000f);
        coolingReport.SelectedPyro = CTSelectedPyro;
        coolingReport.SteelGrade = steelGrade.ToString();
        coolingReport.Strategy = strategy;
        coolingReport.CoolingMode = coolingMode;
        coolingReport.TotReqFlow = totalSetupFlow;
        coolingReport.TotProvFlow = totalMeasureFlow;
        coolingReport.WaterTemp = (decimal)waterTemprature;
        coolingReport.OpenedBanks = opennedBanks;
        coolingReport.FeebackIsUsed = isFeedbackUsed;
        coolingReport.NoTrimmingShowers = (byte)ReportInputs.ActiveTrimmingShowersCount;

        // Measured head and tail lengths are set only when the shower index sets are present;
        // otherwise they keep the entity's default.
        if (ReportInputs.ActiveStartFlowIndices is not null)
        {
            coolingReport.HotHeadLenMeasured = ComputeHotHead(measureFlows, ReportInputs.ActiveStartFlowIndices);
        }

        if (Adaptation.AdaptationData.ActiveStopFlowIndices.Count > 0)
        {
            coolingReport.HotTailLenMeasured = ComputeHotTail(measureFlows, [.. Adaptation.AdaptationData.ActiveStopFlowIndices]);
        }

        coolingReport.FinishingTempTarg = FTTarget;
        // ComputeStats returns (avg, min, max, stdev), read here as Item1 to Item4.
        var finishingTemp = ReportInputs.ComputeStats(coolingArchives.FTs);
        coolingReport.FinishingTempAv = finishingTemp.Item1;
        coolingReport.FinishingTempStDev = finishingTemp.Item4;
        // Finishing temperature tolerance is an absolute band of plus or minus 10 around the
        // target.
        coolingReport.PercInTolFinish = ReportInputs.PercentInRange(coolingArchives.FTs, FTTarget, 10);



        coolingReport.Speed = (decimal)speed;
        var speedStats = ReportInputs.ComputeStats(coolingArchives.Speeds);
        coolingReport.SpeedMin = speedStats.Item2;
        coolingReport.SpeedMax = speedStats.Item3;
        coolingReport.SpeedAvg = speedStats.Item1;
        coolingReport.SpeedStDev = speedStats.Item4;

        // dcTempValues is a lazy query, enumerated again by each call that uses it.
        var dcTempValues = coolingArchives.Archives.Select(x => x.DcTemp);
        var dcTempStats = ReportInputs.ComputeStats(dcTempValues);
        coolingReport.TargetTemp = coolingArchives.Archives[0].DcTempTarget;
        coolingReport.DcTempAverage = dcTempStats.Item1;
        coolingReport.DcTempStDev = dcTempStats.Item4;
        coolingReport.DcTempMin = dcTempStats.Item2;
        coolingReport.DcTempMax = dcTempStats.Item3;
        // DC temperature bands are absolute: plus or minus 10, 20 and 30 around the target; the
        // tolerance figure reuses the 10 band.
        coolingReport.DcPercIn10 = ReportInputs.PercentInRange(dcTempValues, coolingReport.TargetTemp, 10);
        coolingReport.DcPercIn20 = ReportInputs.PercentInRange(dcTempValues, coolingReport.TargetTemp, 20);
        coolingReport.DcPercIn30 = ReportInputs.PercentInRange(dcTempValues, coolingReport.TargetTemp, 30);
        coolingReport.DcPercInTol = coolingReport.DcPercIn10;

        // Cooling rate and isothermal statistics are filled only when coolingMode is non-zero.
        if (coolingMode != 0)
        {
            var coolingRateValues = coolingArchives.Archives.Select(x => (decimal)x.CoolingRate1);
            var coolingRate1Stats = ReportInputs.ComputeStats(coolingRateValues);
            coolingReport.CoolingRate1Target = coolingArchives.Archives[0].CoolingRate1Target;
            // The explicit decimal to short conversion truncates the fraction and throws
            // OverflowException when the value is out of the short range.
            coolingReport.CoolingRate1Min = (short)coolingRate1Stats.Item2;
            coolingReport.CoolingRate1Max = (short)coolingRate1Stats.Item3;
            coolingReport.CoolingRate1Avg = coolingRate1Stats.Item1;
            coolingReport.CoolingRate1StDev = coolingRate1Stats.Item4;
            // These bands are relative to the target: a target of 40 with 5 percent gives plus or
            // minus 2, so 38 to 42.
            coolingReport.CoolingRate1PercIn5 = ReportInputs.PencentInPercentRange(coolingRateValues, coolingReport.CoolingRate1Target, 5);
            coolingReport.CoolingRate1PercIn10 = ReportInputs.PencentInPercentRange(coolingRateValues, coolingReport.CoolingRate1Target, 10);
            coolingReport.CoolingRate1PercIn20 = ReportInputs.PencentInPercentRange(coolingRateValues, coolingReport.CoolingRate1Target, 20);
            coolingReport.CoolingRate1PercInTol = coolingReport.CoolingRate1PercIn5;

            // Each optional block is chosen by the first archive's target only, yet every
            // archive's value is then read with .Value, which throws InvalidOperationException if
            // any of them is null.
            if (coolingArchives.Archives[0].CoolingRate2Target is not null)
            {
                var coolingRate2Values = coolingArchives.Archives.Select(x => (decimal)x.CoolingRate2!.Value);
                var coolingRate2Stats = ReportInputs.ComputeStats(coolingRate2Values);
                coolingReport.CoolingRate2Target = coolingArchives.Archives[0].CoolingRate2Target;
                coolingReport.CoolingRate2Min = (short)coolingRate2Stats.Item2;
                coolingReport.CoolingRate2Max = (short)coolingRate2Stats.Item3;
                coolingReport.CoolingRate2Avg = coolingRate2Stats.Item1;
                coolingReport.CoolingRate2StDev = coolingRate2Stats.Item4;
                coolingReport.CoolingRate2PercIn5 = ReportInputs.PencentInPercentRange(coolingRate2Values, (decimal)coolingReport.CoolingRate2Target, 5);
                coolingReport.CoolingRate2PercIn10 = ReportInputs.PencentInPercentRange(coolingRate2Values, (decimal)coolingReport.CoolingRate2Target, 10);
                coolingReport.CoolingRate2PercIn20 = ReportInputs.PencentInPercentRange(coolingRate2Values, (decimal)coolingReport.CoolingRate2Target, 20);
                coolingReport.CoolingRate2PercInTol = coolingReport.CoolingRate2PercIn5;
            }

            if (coolingArchives.Archives[0].IsothermalTempTarget is not null)
            {
                var isothermalTempValues = coolingArchives.Archives.Select(x => (decimal)x.IsothermalTemp!.Value);
                var isothermalTempStats = ReportInputs.ComputeStats(isothermalTempValues);
                coolingReport.IsothermalTempTarget = coolingArchives.Archives[0].IsothermalTempTarget;
                coolingReport.IsothermalTempMin = (short)isothermalTempStats.Item2;
                coolingReport.IsothermalTempMax = (short)isothermalTempStats.Item3;
                coolingReport.IsothermalTempAvg = isothermalTempStats.Item1;
                coolingReport.IsothermalTempStDev = isothermalTempStats.Item4;
                coolingReport.IsothermalTempPercIn5 = ReportInputs.PencentInPercentRange(isothermalTempValues, (decimal)coolingReport.IsothermalTempTarget, 5);
                coolingReport.IsothermalTempPercIn10 = ReportInputs.PencentInPercentRange(isothermalTempValues, (decimal)coolingReport.IsothermalTempTarget, 10);
                coolingReport.IsothermalTempPercIn20 = ReportInputs.PencentInPercentRange(isothermalTempValues, (decimal)coolingReport.IsothermalTempTarget, 20);
                coolingReport.IsothermalTempPercInTol = coolingReport.IsothermalTempPercIn5;
            }

            if (coolingArchives.Archives[0].IsothermalTimeTarget is not null)
            {
                var isothermalTimeValues = coolingArchives.Archives.Select(x => x.IsothermalTime!.Value);
                var isothermalTimeStats = ReportInputs.ComputeStats(isothermalTimeValues);
                coolingReport.IsothermalTimeTarget = coolingArchives.Archives[0].IsothermalTimeTarget;
                coolingReport.IsothermalTimeMin = isothermalTimeStats.Item2;
                coolingReport.IsothermalTimeMax = isothermalTimeStats.Item3;
                coolingReport.IsothermalTimeAvg = isothermalTimeStats.Item1;
                coolingReport.IsothermalTimeStDev = isothermalTimeStats.Item4;
                coolingReport.IsothermalTimePercIn5 = ReportInputs.PencentInPercentRange(isothermalTimeValues, (decimal)coolingReport.IsothermalTimeTarget, 5);
                coolingReport.IsothermalTimePercIn10 = ReportInputs.PencentInPercentRange(isothermalTimeValues, (decimal)coolingReport.IsothermalTimeTarget, 10);
                coolingReport.IsothermalTimePercIn20 = ReportInputs.PencentInPercentRange(isothermalTimeValues, (decimal)coolingReport.IsothermalTimeTarget, 20);
                coolingReport.IsothermalTimePercInTol = coolingReport.IsothermalTimePercIn5;
            }
        }

        return coolingReport;
    }
}
