/*
 * Blends stored cooling-adaptation delay records into a cooling parameter set. Compute loads
 * adaptation rows from the last three months and splits them into four non-overlapping age bands:
 * today, the rest of the past week, the rest of the past month, and older. ProcessGroup averages
 * each of the four delay arrays per flow index within a band. CalculateWeightedAverage then
 * combines the band averages with fixed weights, falling back to the parameter's current arrays,
 * and FromArray writes the result back into parameters.
 */
using Microsoft.EntityFrameworkCore;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.DataLayer.Models.Database;

namespace Valrolor.Cyvelin.Calculations.Adaptation
{
    public static class ValveDelays
    {
        public static async Task Compute(AppDbContext context, ValrolorCoolingAdaptation? currentDelays, ValrolorCoolingParameter? parameters)
        {
            // Local date; every band boundary below is compared against LastUpd.Date, so time of
            // day is ignored.
            var today = DateTime.Now.Date;
            var lastWeek = today.AddDays(-7);
            var lastMonth = today.AddMonths(-1);
            var lastThreeMonths = today.AddMonths(-3);

            // The rows are materialised here, so the band filters below run in memory over this
            // one list.
            var recentDelays = await context.ValrolorCoolingAdaptations
                .Where(x => x.LastUpd.Date >= lastThreeMonths)
                .ToListAsync();

            // Without a parameter set there is neither a default to fall back on nor a target for
            // the results.
            if (parameters is null)
                return;

            // Filter and store delays by timeframe
            var todayDelays = recentDelays
                .Where(x => x.LastUpd.Date == today).ToList();
            // A null currentDelays is left out; the in-memory record counts alongside any rows
            // already stored today.
            if (currentDelays is not null)
                todayDelays.Add(currentDelays);
            // Bands are half-open and share boundaries, so each row lands in at most one band. A
            // row dated exactly seven days ago falls in this band, and one dated eight days ago
            // falls in the month band.
            var lastWeekDelays = recentDelays
                .Where(x => x.LastUpd.Date >= lastWeek && x.LastUpd.Date < today)
                .ToList();
            var lastMonthDelays = recentDelays
                .Where(x => x.LastUpd.Date >= lastMonth && x.LastUpd.Date < lastWeek)
                .ToList();
            var lastThreeMonthsDelays = recentDelays
                .Where(x => x.LastUpd.Date >= lastThreeMonths && x.LastUpd.Date < lastMonth)
                .ToList();

            // Calculate averages from different time periods for each timeframe
            var (todayTopOn, todayBottomOn, todayTopOff, todayBottomOff) = ProcessGroup(todayDelays);
            var (weekTopOn, weekBottomOn, weekTopOff, weekBottomOff) = ProcessGroup(lastWeekDelays);
            var (monthTopOn, monthBottomOn, monthTopOff, monthBottomOff) = ProcessGroup(lastMonthDelays);
            var (threeMonthsTopOn, threeMonthsBottomOn, threeMonthsTopOff, threeMonthsBottomOff) = ProcessGroup(lastThreeMonthsDelays);

            // These current parameter values are used for a flow index only when every band has no
            // value there.
            var (defaultTopOn, defaultBottomOn, defaultTopOff, defaultBottomOff) = parameters.GetArrays();

            var topOn = CalculateWeightedAverage(todayTopOn, weekTopOn, monthTopOn, threeMonthsTopOn, defaultTopOn);
            var bottomOn = CalculateWeightedAverage(todayBottomOn, weekBottomOn, monthBottomOn, threeMonthsBottomOn, defaultBottomOn);
            var topOff = CalculateWeightedAverage(todayTopOff, weekTopOff, monthTopOff, threeMonthsTopOff, defaultTopOff);
            var bottomOff = CalculateWeightedAverage(todayBottomOff, weekBottomOff, monthBottomOff, threeMonthsBottomOff, defaultBottomOff);

            // Assign values to the parameters
            parameters.FromArray(topOn, bottomOn, topOff, bottomOff);
        }

        /// <summary>
        /// The arrays must hold at least Constants.numFlow entries. For each index, weights of 0.4,
        /// 0.3, 0.2 and 0.1 apply to the bands present, and the weighted sum is divided by the sum
        /// of those weights only.
        /// </summary>
        private static float[] CalculateWeightedAverage(
        float?[] today, float?[] lastWeek, float?[] lastMonth, float?[] lastThreeMonths, float[] defaultValues)
        {
            float[] result = new float[Constants.numFlow];

            for (int i = 0; i < Constants.numFlow; i++)
            {
                var todayValue = today[i];
                var lastWeekValue = lastWeek[i];
                var lastMonthValue = lastMonth[i];
                var lastThreeMonthsValue = lastThreeMonths[i];

                float weightedSum = 0;
                float weightSum = 0;

                if (todayValue.HasValue)
                {
                    weightedSum += todayValue.Value * 0.40f; // Weight for today
                    weightSum += 0.40f;
                }
                if (lastWeekValue.HasValue)
                {
                    weightedSum += lastWeekValue.Value * 0.30f; // Weight for last week
                    weightSum += 0.30f;
                }
                if (lastMonthValue.HasValue)
                {
                    weightedSum += lastMonthValue.Value * 0.20f; // Weight for last month
                    weightSum += 0.20f;
                }
                if (lastThreeMonthsValue.HasValue)
                {
                    weightedSum += lastThreeMonthsValue.Value * 0.10f; // Weight for last three months
                    weightSum += 0.10f;
                }

                // Calculate the weighted average only for available data
                if (weightSum > 0)
                {
                    // Dividing by the weights actually used rescales the result. For example,
                    // today at 10 and last month at 4, with the other bands null, gives (4.0 +
                    // 0.8) / 0.6 = 8 rather than being pulled toward zero.
                    result[i] = weightedSum / weightSum;
                }
                else
                {
                    // If all values are null, fall back to the default values
                    result[i] = defaultValues[i];
                }
            }

            return result;
        }

        /// <summary>
        /// For each flow index, averages the non-null values across the group's records. A record
        /// whose whole array is null is skipped through the null-conditional index. Values 2, null
        /// and 4 average to 3, and an empty group or all-null column yields null.
        /// </summary>
        private static (float?[], float?[], float?[], float?[]) ProcessGroup(List<ValrolorCoolingAdaptation> group)
        {
            float?[] topOn = new float?[Constants.numFlow]; float?[] bottomOn = new float?[Constants.numFlow];
            float?[] topOff = new float?[Constants.numFlow]; float?[] bottomOff = new float?[Constants.numFlow];

            // GetArrays is called once per record up front rather than inside the per-index loop.
            var arrays = group.Select(x => x.GetArrays()).ToList();

            for (int i = 0; i < Constants.numFlow; i++)
            {
                var delays = arrays.Select(a => a.topOn?[i]).Where(v => v.HasValue).Select(v => v!.Value).ToList();
                topOn[i] = delays.Any() ? delays.Average() : (float?)null;
                delays = arrays.Select(a => a.bottomOn?[i]).Where(v => v.HasValue).Select(v => v!.Value).ToList();
                bottomOn[i] = delays.Any() ? delays.Average() : (float?)null;
                delays = arrays.Select(a => a.topOff?[i]).Where(v => v.HasValue).Select(v => v!.Value).ToList();
                topOff[i] = delays.Any() ? delays.Average() : (float?)null;
                delays = arrays.Select(a => a.bottomOff?[i]).Where(v => v.HasValue).Select(v => v!.Value).ToList();
                bottomOff[i] = delays.Any() ? delays.Average() : (float?)null;
            }
            return (topOn, bottomOn, topOff, bottomOff);
        }
    }

}
