using Valrolor.Cyvelin.Calculations.Adaptation;
using Valrolor.Cyvelin.Calculations.Report;
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models.Database;
using Xunit;

namespace Valrolor.Tests.DataLayer;

// AdaptationData and ReportInputs are static: the tests that use them (and the database) run one at a time.
[Collection("DataLayer")]
public class ReportTests
{
    internal static MeasureFlows Mf(ulong time, float meter, byte top = 0, float ct = 600, float speed = 5) => new()
    {
        UnixMiliSecond = time, Distance = meter * 1000, CT = ct, FT = 850, Speed = speed,
        Top = Enumerable.Repeat(top, 19).ToArray(), Bottom = new byte[19]
    };

    // Samples 5 m and 1 s apart from 0 to 200 m; headers 'on' run at 150 on top.
    static List<MeasureFlows> Strip(params int[] on)
    {
        var flows = Enumerable.Range(0, 41).Select(j => Mf(1000 + (ulong)j * 1000, j * 5)).ToList();
        flows.ForEach(f => Array.ForEach(on, k => f.Top[k] = 150));
        return flows;
    }

    // Top: 0 at 100 then off, 1 at 50, 2 at 80; bottom: 0 at 90, 1 at 100; over 3 s.
    static List<MeasureFlows> TotalFlowSamples()
    {
        var flows = Enumerable.Range(0, 4).Select(j => Mf((ulong)j * 1000, j)).ToList();
        for (var j = 0; j < 4; j++)
            (flows[j].Top[0], flows[j].Top[1], flows[j].Top[2], flows[j].Bottom[0], flows[j].Bottom[1]) = ((byte)(j < 2 ? 100 : 0), 50, 80, 90, 100);
        return flows;
    }

    [Fact]
    public void TotalFlow_GetReport_AveragesOverTheSpan_TopAbove80_BottomWhereTopAbove20()
    {
        var top = TotalFlow.GetReport(TotalFlowSamples(), true);
        var bottom = TotalFlow.GetReport(TotalFlowSamples(), false);

        Assert.Equal(200.0 / 3, top[0], 6);
        Assert.Equal([0, 0], top[1..3]);
        Assert.Equal(60, bottom[0], 6);
        Assert.Equal(100, bottom[1], 6);
        Assert.Equal(0, bottom[2]);
    }

    [Fact]
    public void ContinuousQuenching_GetReport_LinesPastHotHeadAndTrackingStart()
    {
        AdaptationData.StartTrackingExitTime = 21000; // the sample at 100 m
        var report = ContinuousQuenching.GetReport(Strip(2, 5), 5500, 610, 20, "P1", _ => 1);
        AdaptationData.StartTrackingExitTime = 0;
        var plain = ContinuousQuenching.GetReport(Strip(), 5500, 610, 20, "P1", _ => 1);

        Assert.Equal(9, report.Archives.Count); // 100..140 m
        var line = report.Archives[0];
        Assert.Equal(("P1", 35.5m, 600m, 610m, (short)20), (line.PieceId, line.HeadOffset, line.DcTemp, line.DcTempTarget, line.CoolingRate1Target));
        // headers at 19.5 and 25.5 m: (850 - 13 - (600 + 39)) / (6 + 2) * 5
        Assert.Equal(124, line.CoolingRate1);
        Assert.All(report.FTs, ft => Assert.Equal(850m, ft));
        Assert.All(report.Speeds, s => Assert.Equal(5m, s));
        Assert.Equal(14, plain.Archives.Count); // 75..140 m
        Assert.Equal(21, plain.Archives[0].CoolingRate1); // (850 - 600) / 60 * 5
    }

    [Fact]
    public void IsothermalQuenching_GetReport_SplitsTheRateAtTheHoldZone()
    {
        AdaptationData.StartTrackingExitTime = 0;
        var strip = Strip(2, 12);
        // the sample 23.5 m behind the first line's: not the one under header 4 (35 m)
        strip[10] = strip[10] with { Speed = 15 };
        var report = IsothermalQuenching.GetReport(strip, 5500, 5, 10, 590, 30, 40, 2.4f, 700, "P2", _ => 1);

        var line = report.Archives[0];
        Assert.Equal(14, report.Archives.Count);
        Assert.Equal((short)705, line.IsothermalTemp); // 700 + (600 - 590) * 150 / 300
        Assert.Equal(2.8m, line.IsothermalTime); // (31 - 17) m / 5 m/s, from header 4, the last of the first zone
        Assert.Equal((short)110, line.CoolingRate1); // (837 - 705) / (23.5 - 19.5 + 2) * 5
        Assert.Equal((short)68, line.CoolingRate2); // (705 - 623) / (41.5 - 37.5 + 2) * 5
        Assert.Equal(((short)30, (short?)40, (short?)700, 2.4m), (line.CoolingRate1Target, line.CoolingRate2Target, line.IsothermalTempTarget, line.IsothermalTimeTarget));
    }

    [Fact]
    public void Make_TotalFlows_MeasuredAndSetupRows()
    {
        AdaptationData.Reset();
        AdaptationData.SetupFlows.AddRange([Mf(0, 0, 0), Mf(1000, 0, 0)]);
        for (var k = 0; k < 3; k++)
            (AdaptationData.SetupFlows[0].Top[k], AdaptationData.SetupFlows[0].Bottom[k]) = (150, 120);

        var (rows, openShowers, measured, setup) = Make.TotalFlows("P3", TotalFlowSamples());

        Assert.Equal([("TOP", "MEASURE"), ("BOT", "MEASURE"), ("TOP", "SETUP"), ("BOT", "SETUP")], rows.Select(r => (r.Position, r.Type)));
        Assert.All(rows, r => Assert.Equal("P3", r.PieceId));
        Assert.Equal((60m, 150m, 120m, 0m), (rows[1].Flow1, rows[2].Flow3, rows[3].Flow1, rows[2].Flow4));
        Assert.Equal(3, openShowers);
        Assert.Equal(200.0 / 3, (double)measured, 6);
        Assert.Equal(450m, setup);
    }

    [Fact]
    public void Make_CoolingReport_StatisticsPerStrategy()
    {
        // header 2 (19.5 m) opens at 30 m of strip and closes when the tail is 8 m past it
        var flows = Enumerable.Range(0, 11).Select(j => Mf((ulong)j * 1000, j * 10)).ToList();
        for (var j = 3; j < 10; j++) flows[j].Top[2] = 150;
        flows[9] = flows[9] with { TailOffset = 5000 };
        flows[10] = flows[10] with { TailOffset = 8000 };
        AdaptationData.Reset();
        AdaptationData.AddCloseTop(2, 150, true);
        (ReportInputs.ActiveStartFlowIndices, ReportInputs.ActiveTrimmingShowersCount) = ([2], 2);
        ValrolorCoolingArchive Line(decimal dc, short rate) => new() { PieceId = "P4", DcTemp = dc, DcTempTarget = 600, CoolingRate1 = rate, CoolingRate1Target = 20 };
        var archive = new ArchiveReport([Line(600, 20), Line(605, 21), Line(615, 19), Line(640, 30)], [850, 860, 870, 880], [5, 5, 6, 6]);
        CoolingReport Report(decimal mode) => Make.CoolingReport(3.456f, 5.2f, 2500, 3000, 3095, 860, "CONTINUOUS - FAST", mode, true, 2, 30.5f, 450, 440, 3, flows, archive);

        var r = Report(1);
        ReportInputs.ActiveStartFlowIndices = null;

        Assert.Equal(("P4", 3.46m, 100m, 2.5m, 3m, "3095"), (r.PieceId, r.Thick, r.CoilLen, r.HotHeadLen, r.HotTailLen, r.SteelGrade));
        Assert.Equal((450m, 440m, 3m, (byte)2), (r.TotReqFlow, r.TotProvFlow, r.OpenedBanks, r.NoTrimmingShowers));
        Assert.Equal((10.5m, 11.5m), (r.HotHeadLenMeasured, r.HotTailLenMeasured));
        Assert.Equal((865m, 75m), (r.FinishingTempAv, r.PercInTolFinish));
        Assert.Equal((5.5m, 5m, 6m, 0.5m), (r.SpeedAvg, r.SpeedMin, r.SpeedMax, r.SpeedStDev));
        Assert.Equal((615m, 600m, 640m), (r.DcTempAverage, r.DcTempMin, r.DcTempMax));
        Assert.Equal((50m, 75m, 75m, 50m), (r.DcPercIn10, r.DcPercIn20, r.DcPercIn30, r.DcPercInTol));
        Assert.Equal(((short)20, (short)19, (short)30, 22.5m), (r.CoolingRate1Target, r.CoolingRate1Min, r.CoolingRate1Max, r.CoolingRate1Avg));
        Assert.Equal((75m, 75m, 75m), (r.CoolingRate1PercIn5, r.CoolingRate1PercIn20, r.CoolingRate1PercInTol));
        Assert.Null(r.CoolingRate2Avg);
        Assert.Null(r.IsothermalTempAvg);

        for (var i = 0; i < 4; i++)
        {
            var line = archive.Archives[i];
            (line.CoolingRate2, line.CoolingRate2Target) = ((short)(40 + i), 40);
            (line.IsothermalTemp, line.IsothermalTempTarget) = ((short)(700 + 10 * i), 700);
            (line.IsothermalTime, line.IsothermalTimeTarget) = (2.4m + 0.1m * i, 2.4m);
        }
        var iso = Report(3);
        Assert.Equal(((short?)40, 41.5m, 75m), (iso.CoolingRate2Target, iso.CoolingRate2Avg, iso.CoolingRate2PercIn5));
        Assert.Equal(((short?)700, (short?)730, 715m), (iso.IsothermalTempMin, iso.IsothermalTempMax, iso.IsothermalTempAvg));
        Assert.Equal((2.4m, 2.55m, 50m), (iso.IsothermalTimeTarget, iso.IsothermalTimeAvg, iso.IsothermalTimePercIn5));
        Assert.Null(iso.HotHeadLenMeasured);

        var level1 = Report(0);
        Assert.Equal((0m, null, null), (level1.CoolingRate1Avg, level1.CoolingRate2Avg, level1.IsothermalTimeAvg));
    }

    [Fact]
    public void ReportInputs_ClosestIndex_PercentsAndStats()
    {
        var flows = new[] { 0f, 10, 20, 30 }.Select(m => Mf(0, m)).ToList();
        Assert.Equal([0, 3, 1, 1, 2, 2], new[] { -5f, 100, 14, 15, 16, 20 }.Select(t => ReportInputs.ClosestIndex(flows, t)));

        decimal[] values = [1, 2, 3, 4, 5, 6, 7, 12];
        Assert.Equal(87.5m, ReportInputs.PercentInRange(values, 4, 3));
        Assert.Equal(0m, ReportInputs.PercentInRange([], 4, 3));
        Assert.Equal(50m, ReportInputs.PencentInPercentRange([38, 42, 43, 37], 40, 5));
        Assert.Equal(0m, ReportInputs.PencentInPercentRange([-40], -40, 5));

        Assert.Equal((5m, 2m, 9m, 2m), ReportInputs.ComputeStats([2, 4, 4, 4, 5, 5, 7, 9]));
    }
}
