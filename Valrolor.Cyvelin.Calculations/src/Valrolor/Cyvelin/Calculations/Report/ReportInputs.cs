/*
 * Holds static inputs shared with Make, and the helpers Make uses to compute report figures:
 * distance conversions, a nearest-sample search by distance, and percent-in-band and summary
 * statistics over decimal sequences.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;

namespace Valrolor.Cyvelin.Calculations.Report;

public class ReportInputs
{
    public static int IsothermalFirstZoneLastValve { get; set; }
    public static int IsothermalSecondZoneFirstIndex { get; set; }
    public static int ActiveTrimmingShowersCount { get; set; }
    /// <summary>
    /// Read by Make.CoolingReport; when null, the measured hot head length is not computed.
    /// </summary>
    public static int[]? ActiveStartFlowIndices { get; set; }


    public static float DistanceToCT => Constants.GetDistanceAccordingToLastMillStand(Constants.DistanceToCT);
    public static float DistanceToFT => Constants.GetDistanceAccordingToLastMillStand(Constants.DistanceToFT);
    public static float FTtoCTDisatance => 58f;


    public static float ShowerPosition(int index)
    {
        return Constants.GetDistanceAccordingToLastMillStand(Constants.PositionShower[index]);
    }
    /// <summary>
    /// Unlike ShowerPosition, this subtracts the raw constants without converting to the
    /// last-mill-stand reference.
    /// </summary>
    public static float CTtoShowerDistance(int index)
    {
        return Constants.DistanceToCT - Constants.PositionShower[index];
    }

    /// <summary>
    /// Binary search that needs measureFlows sorted by DistanceInMeter in ascending order. Example:
    /// distances [0,10,20] and target 14 end with lo=2, and index 1 is returned because 4 is
    /// smaller than 6.
    /// </summary>
    public static int ClosestIndex(IList<MeasureFlows> measureFlows, float target)
    {
        // iterative version of lower_bound binary search 
        int lo = 0, hi = measureFlows.Count() - 1;
        while (lo <= hi)
        {
            int mid = (lo + hi) / 2;
            float v = measureFlows[mid].DistanceInMeter;
            if (v < target) lo = mid + 1;
            else if (v > target) hi = mid - 1;
            else return mid;
        }
        // An empty list also reaches this line and returns 0.
        if (lo == 0) return 0;
        if (lo >= measureFlows.Count()) return measureFlows.Count() - 1;

        // Choose whichever neighbor is closer
        var diffLower = Math.Abs(measureFlows[lo - 1].DistanceInMeter - target);
        var diffUpper = Math.Abs(measureFlows[lo].DistanceInMeter - target);
        // On equal distances the lower index wins.
        return diffLower <= diffUpper ? lo - 1 : lo;
    }
    public static decimal PercentInRange(IEnumerable<decimal> values, decimal target, decimal range)
    {
        int count = values?.Count() ?? 0;
        if (values == null || count == 0) return 0m;

        decimal lower = target - range;
        decimal upper = target + range;
        var inRange = values.Count(v => v >= lower && v <= upper);
        // The band is inclusive at both ends. Example: [95,100,112], target 100, range 10 gives
        // 2/3*100, about 66.67.
        return (decimal)inRange / count * 100m;
    }

    public static decimal PencentInPercentRange(IEnumerable<decimal> values, decimal target, decimal percent)
    {
        var range = target * (percent / 100m);
        return ReportInputs.PercentInRange(values, target, range);
    }

    /// <summary>
    /// Standard deviation divides by n, not n-1, and is computed in double; Average throws on an
    /// empty sequence. Example: [2,4] gives mean 3 and stdev 1.
    /// </summary>
    public static (decimal avg, decimal min, decimal max, decimal stDeviation) ComputeStats(IEnumerable<decimal> values)
    {
        var mean = values.Average();
        var stdev = (decimal)Math.Sqrt(values.Select(v => Math.Pow((double)(v - mean), 2)).Average());
        var min = values.Min();
        var max = values.Max();
        return (mean, min, max, stdev);
    }
}
