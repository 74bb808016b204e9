/*
 * Derives a cooling-temperature adaptation and speed from one run, and looks up stored adaptations
 * for reuse. Compute splits the samples into stretches of steady CT, picks the one with the most
 * samples, and averages AdaptationData's CT PID values within that stretch's time span.
 * GetAdaptationCT queries the newest stored rows for a grade, widening the speed and thickness
 * band until some rows match.
 */
using Microsoft.EntityFrameworkCore;
using Valrolor.Cyvelin.DataLayer;

namespace Valrolor.Cyvelin.Calculations.Adaptation;

public class CT
{
    /// <summary>
    /// Limits speed and thickness to ±range around the given values, written with two decimals. For
    /// example, speed 5 with range 0.1 gives BETWEEN 4.50 AND 5.50. A range of exactly 1 drops both
    /// limits.
    /// </summary>
    static string MakeAdaptionQuery(float speed, float thickness, float range)
    {
        string Float2String(float value) => value.ToString("F2");

        if(range!=1)
        {
            float minSpeed = speed * (1 - range);
            float maxSpeed = speed * (1 + range);

            float minThickness = thickness * (1 - range);
            float maxThickness = thickness * (1 + range);

            string minS = Float2String(minSpeed);
            string maxS = Float2String(maxSpeed);

            string minT = Float2String(minThickness);
            string maxT = Float2String(maxThickness);

            // Doubled braces leave literal {0} and {1}, which FromSqlRaw fills as parameters with
            // the two grade strings.
            return $@"SELECT *
FROM (
    SELECT *
    FROM hsm_cyvelin.valrolor_cooling_adaptation
    WHERE ct_adp IS NOT NULL
      AND speed_adp IS NOT NULL
      AND thickness IS NOT NULL
      AND steel_grade in ({{0}}, {{1}})
      AND thickness BETWEEN {minT} AND {maxT}
      AND speed_adp BETWEEN {minS} AND {maxS}
    ORDER BY last_upd DESC
)
WHERE ROWNUM <= 10;";

        }
        return @"SELECT *
FROM (
    SELECT *
    FROM hsm_cyvelin.valrolor_cooling_adaptation
    WHERE ct_adp IS NOT NULL
      AND speed_adp IS NOT NULL
      AND thickness IS NOT NULL
      AND steel_grade in ({0}, {1})
    ORDER BY last_upd DESC
)
WHERE ROWNUM <= 10;";
    }

    public static async Task<float> GetAdaptationCT(Valrolor.Cyvelin.DataLayer.Models.Database.AppDbContext db, string grade, float speed,
        float thickness)
    {
        // The band starts at ±10% and widens by 0.1 after each empty result. The search stops once
        // rows come back or the range passes 1.
        var range = 0.1F;
        List<Valrolor.Cyvelin.DataLayer.Models.Database.ValrolorCoolingAdaptation> res;
        do
        {
            res = await db.ValrolorCoolingAdaptations
                .FromSqlRaw(MakeAdaptionQuery(speed, thickness, range), grade, "7" + grade)
                .ToListAsync();
                range += 0.1f;
        } while (res.Count == 0 && range <= 1F);

        if (res.Count == 0)
            return 0f;
        // The query only returns rows with a non-null ct_adp, so the mean can be taken directly.
        return (float)res.Average(x => x.CtAdp)!.Value;

    }

    public static (decimal? CT, decimal? speed) Compute(List<MeasureFlows> measureFlows, double ctTolerance,
        float minWindowsDistance)
    {
        var stableWindows = FindStableWindows(measureFlows, ctTolerance, minWindowsDistance);
        if (stableWindows == null || stableWindows.Count == 0)
            return (null, null);
        // On ties in sample count, OrderByDescending keeps the earlier window.
        var maximumWindow = stableWindows.OrderByDescending(w => w.Count).First();
        var averageSpeed = maximumWindow.Average(w => w.Speed);
        return (ComputeCTPidOfWindows(maximumWindow), (decimal)averageSpeed);
    }

    static decimal ComputeCTPidOfWindows(List<MeasureFlows> windows)
    {
        var first = windows.First();
        var last = windows.Last();

        // Only CT PID samples strictly between the window's first and last timestamps are
        // averaged.
        var ctPid = AdaptationData.CTPids.Where(x => x.Ticks > first.UnixMiliSecond && x.Ticks < last.UnixMiliSecond).Select(x => x.Flow).Average();
        return (decimal)ctPid;
    }

    /// <summary>
    /// A window grows while every CT value stays within a tolCT fraction of the window mean. When a
    /// new sample breaks this, the window without that sample is kept if it spans more than
    /// minWindowDistance, and the sample starts a new window. Example with tolCT 0.05: CT values
    /// 600, 605, 700 have a mean of 635 and limits of 603.25 to 666.75, so 600 fails.
    /// </summary>
    static List<List<MeasureFlows>>? FindStableWindows(List<MeasureFlows> data, double tolCT,
        float minWindowDistance)
    {
        var outputs = new List<List<MeasureFlows>>();
        var previousWindow = new List<MeasureFlows>();

        for (var i = 0; i < data.Count; i++)
        {
            previousWindow.Add(data[i]);

            if (!IsWithinTolerance(previousWindow.Select(x => x.CT), tolCT))
            {
                var windowTemp = previousWindow.Take(previousWindow.Count - 1).ToList();
                if (DistanceOfWindow(windowTemp) > minWindowDistance)
                    outputs.Add(windowTemp);
                previousWindow = new List<MeasureFlows> { data[i] };
            }
        }

        // The window still open at the end passes the same distance and tolerance checks.
        if (DistanceOfWindow(previousWindow) > minWindowDistance)
            if (IsWithinTolerance(previousWindow.Select(x => x.CT), tolCT))
                outputs.Add(previousWindow);
        return outputs;
    }

    static bool IsWithinTolerance(IEnumerable<float> values, double tolerancePercent)
    {
        var list = values.ToList();
        // An empty list counts as out of tolerance.
        if (list.Count == 0) return false;

        var avg = list.Average();
        var minAllowed = avg * (1 - tolerancePercent);
        var maxAllowed = avg * (1 + tolerancePercent);

        return list.All(v => v >= minAllowed && v <= maxAllowed);
    }

    static float DistanceOfWindow(List<MeasureFlows> list)
    {
        if (list.Count == 0)
            return 0;
        return list.Last().DistanceInMeter - list.First().DistanceInMeter;
    }
}
