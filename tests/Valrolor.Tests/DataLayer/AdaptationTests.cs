/*
 * Covers the adaptation calculations. The valve events recorded in AdaptationData are matched
 * against measured samples to give on and off delays. CT.Compute picks a stable window of measured
 * CT. CT.GetAdaptationCT and ValveDelays.Compute work from stored adaptation rows. The database
 * tests insert rows, run the query or update, and check the averaged values.
 */
using Microsoft.EntityFrameworkCore;
using Valrolor.Cyvelin.Calculations.Adaptation;
using Valrolor.Cyvelin.DataLayer.Models.Database;
using Xunit;
using static Valrolor.Tests.DataLayer.ReportTests;

namespace Valrolor.Tests.DataLayer;

// The database tests use the MariaDB of `bash .ci/db start` through AppDbContext (VALROLOR_DB) and
// delete the rows they insert (piece ids "DLT-...").
[Collection("DataLayer")]
public class AdaptationTests
{
    [Fact]
    public void AdaptationData_ValveEvents_GiveTheDelaysOfTheFirstMatchingSample()
    {
        // The pairs 130/0 and 0/130 qualify, while 130/50 and 0/100 do not.
        Assert.True(AdaptationData.CheckOpened(130, 0));
        Assert.False(AdaptationData.CheckOpened(130, 50));
        Assert.True(AdaptationData.CheckClosed(0, 130));
        Assert.False(AdaptationData.CheckClosed(0, 100));

        // Reset clears earlier events; before and after bracket the times at which the events
        // below are recorded.
        AdaptationData.Reset();
        var before = AdaptationData.GetTime();
        AdaptationData.AddOpenTop(0);
        AdaptationData.AddOpenBottom(1);
        AdaptationData.AddCloseTop(2, 150, true);
        // A repeated close of top header 2 still gives a single entry in ActiveStopFlowIndices,
        // the only one added with true.
        AdaptationData.AddCloseTop(2, 150, true);
        AdaptationData.AddCloseBottom(3, 150);
        AdaptationData.AddOpenTop(4);
        var after = AdaptationData.GetTime();
        // s1 leaves every header as before, while s2, 2 s after the last event, shows the changes;
        // each delay therefore lies between 2000 ms and 2000 ms plus the time the events took,
        // read as seconds.
        var (s1, s2) = (Mf(after + 1000, 0, 100), Mf(after + 2000, 0, 100));
        Array.Fill(s1.Bottom, (byte)100);
        Array.Fill(s2.Bottom, (byte)100);
        (s2.Top[0], s2.Bottom[1], s2.Top[2], s2.Bottom[3]) = (150, 130, 50, 70);

        var delays = AdaptationData.ComputeValveDelays([s1, s2], 3095, "P5", 3.456f, 612.5m, 5.5m);

        // Header index i maps to valve i + 1, so the top open at index 0 is TopValve1DelayOn.
        foreach (var delay in new[] { delays.TopValve1DelayOn, delays.BottomValve2DelayOn, delays.TopValve3DelayOff, delays.BottomValve4DelayOff })
            Assert.InRange(delay!.Value, 2m, 2m + (after - before) / 1000m);
        // Top 5 is opened, but no sample shows it, and top 1 is never closed, so both stay null.
        Assert.Null(delays.TopValve5DelayOn);
        Assert.Null(delays.TopValve1DelayOff);
        // Thickness 3.456 is rounded to two decimals, giving 3.46.
        Assert.Equal(("3095", "P5", 3.46m, 612.5m, 5.5m), (delays.SteelGrade, delays.PieceId, delays.Thickness, delays.CtAdp, delays.SpeedAdp));
        Assert.Equal(Environment.MachineName, delays.Station);
        Assert.Equal([2], AdaptationData.ActiveStopFlowIndices);
    }

    [Fact]
    public void CT_Compute_TakesTheLongestStableWindowAndItsControllerCT()
    {
        // 0..120 m at 600 (13 samples), then 130..300 m at about 700 (18 samples, 1 s apart, around now)
        var now = AdaptationData.GetTime();
        // Distances run 0–300 m in 10 m steps, over 15 s either side of now; CT is 600 for j below
        // 13, 705 at j 20 and 700 otherwise, and the last argument is 5 or 6.
        var flows = Enumerable.Range(0, 31).Select(j => Mf(now - 15000 + (ulong)j * 1000, j * 10, 0,
            j < 13 ? 600 : j == 20 ? 705 : 700, j < 13 ? 5 : 6)).ToList();
        AdaptationData.Reset();
        AdaptationData.AddCTPid(620);

        // The longer window (130–300 m) gives its last argument, 6, together with the 620 recorded
        // through AddCTPid, not a measured CT.
        Assert.Equal((620m, 6m), CT.Compute(flows, 0.02, 100));
        Assert.Equal((null, null), CT.Compute(flows.Take(10).ToList(), 0.02, 100)); // 90 m only
    }

    /// <summary>
    /// FillCommonProperties sets the shared columns, and LastUpd is then replaced only when a time
    /// is given.
    /// </summary>
    static ValrolorCoolingAdaptation Row(string id, string grade, decimal thickness, decimal? speed, decimal? ct, DateTime? at = null)
    {
        var row = new ValrolorCoolingAdaptation { PieceId = id, SteelGrade = grade, Thickness = thickness, SpeedAdp = speed, CtAdp = ct };
        AppDbContext.FillCommonProperties(row);
        row.LastUpd = at ?? row.LastUpd;
        return row;
    }

    /// <summary>
    /// Run before and after each database test, so rows left by a failed run do not skew the
    /// averages.
    /// </summary>
    static Task Clean(AppDbContext db) => db.ValrolorCoolingAdaptations.Where(x => x.PieceId.StartsWith("DLT-")).ExecuteDeleteAsync();

    [Fact]
    public async Task CT_GetAdaptationCT_WidensTheWindowUntilRowsOfTheGradeAreFound()
    {
        await using var db = new AppDbContext();
        await Clean(db);
        try
        {
            db.AddRange(Row("DLT-1", "9901", 3.0m, 12.5m, 10), Row("DLT-2", "79901", 3.1m, 12.6m, 20),
                Row("DLT-3", "9902", 3m, 10m, 100), Row("DLT-4", "9901", 3m, 16m, 1000), Row("DLT-5", "9901", 3m, 10m, null));
            await db.SaveChangesAsync();

            // speed 10, thickness 3: nothing in +-10% and +-20% (DLT-5 has no CT), DLT-1 and DLT-2 in +-30%
            Assert.Equal(15f, await CT.GetAdaptationCT(db, "9901", 10, 3));
            // A grade with no rows gives 0.
            Assert.Equal(0f, await CT.GetAdaptationCT(db, "9903", 10, 3));
        }
        finally { await Clean(db); }
    }

    [Fact]
    public async Task ValveDelays_Compute_WeighsThePeriodsAndUpdatesTheParameters()
    {
        // Each row is dated at noon the given number of days back; the other delay columns stay
        // null.
        ValrolorCoolingAdaptation Delays(string id, int daysAgo, decimal? topOn1, decimal? bottomOff2)
        {
            var row = Row(id, "9901", 3, null, null, DateTime.Today.AddDays(-daysAgo).AddHours(12));
            (row.TopValve1DelayOn, row.BottomValve2DelayOff) = (topOn1, bottomOff2);
            return row;
        }
        var parameter = new ValrolorCoolingParameter { FieldToLevelOneFlowDelay = 0.5m, Station = "test", Operator = "test", LastUpd = DateTime.Now };
        var defaults = Enumerable.Repeat(0.9f, 19).ToArray();
        // Every delay starts at 0.9.
        parameter.FromArray(defaults, defaults, defaults, defaults);

        await using var db = new AppDbContext();
        await Clean(db);
        try
        {
            db.Add(parameter);
            db.AddRange(Delays("DLT-T", 0, 1, null), Delays("DLT-W", 3, 3, null), Delays("DLT-M", 14, 5, 4),
                Delays("DLT-Q", 60, 7, 8), Delays("DLT-O", 120, 100, 100));
            await db.SaveChangesAsync();

            await ValveDelays.Compute(db, null, parameter); // no record of this piece: the stored rows alone
            // The second call adds this piece's own TopValve1DelayOn of 2.
            await ValveDelays.Compute(db, new ValrolorCoolingAdaptation { TopValve1DelayOn = 2 }, parameter);
            await db.SaveChangesAsync();

            await using var check = new AppDbContext();
            var stored = await check.ValrolorCoolingParameters.SingleAsync(x => x.Id == parameter.Id);
            // today (1 and 2) 0.4, week 0.3, month 0.2, three months 0.1; only present periods count
            Assert.Equal(1.5m * 0.4m + 3 * 0.3m + 5 * 0.2m + 7 * 0.1m, stored.TopValve1DelayOn);
            // Only the month and three-month periods hold values: (4·0.2 + 8·0.1) / (0.2 + 0.1) =
            // 5.333.
            Assert.Equal(5.333m, stored.BottomValve2DelayOff);
            // A header with no rows keeps 0.9, and FieldToLevelOneFlowDelay is left as it was.
            Assert.Equal((0.9m, 0.5m), (stored.TopValve5DelayOff, stored.FieldToLevelOneFlowDelay));
        }
        finally
        {
            await db.ValrolorCoolingParameters.Where(x => x.Id == parameter.Id).ExecuteDeleteAsync();
            await Clean(db);
        }
    }
}
