/*
 * Reduces a sequence of flow samples to one time-weighted average flow per shower, for top or
 * bottom flows, over the whole time between the first and last sample.
 */
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
namespace Valrolor.Cyvelin.Calculations.Report;

public class TotalFlow
{
    private static double MiliSecondToHour(ulong miliSecond)
    {
        // 2.78e-07 is about 1/3,600,000, so milliseconds become hours.
        return miliSecond * 2.78e-07;
    }

    public static double[] GetReport(IList<MeasureFlows> measureFlows, bool isTopFlows)
    {
        var report = new double[Constants.numFlow];
        var allTime = MiliSecondToHour(measureFlows.Last().UnixMiliSecond - measureFlows.First().UnixMiliSecond);
        for (int i = 0; i < Constants.numFlow; i++)
        {
            for (int j = 0; j < measureFlows.Count - 1; j++)
            {
                var curMeasureFlows = measureFlows[j];
                var nextMeasureFlows = measureFlows[j + 1];
                // Top flow counts when above 80; bottom flow counts only when the top flow is
                // above 20 and the bottom flow above 80. Each sample's value holds until the next
                // one, so the last sample adds nothing.
                if (isTopFlows ? curMeasureFlows.Top[i] > 80 : curMeasureFlows.Top[i] > 20 && curMeasureFlows.Bottom[i] > 80)
                {
                    var deltaTime = MiliSecondToHour(nextMeasureFlows.UnixMiliSecond - curMeasureFlows.UnixMiliSecond);
                    report[i] += (isTopFlows ? curMeasureFlows.Top[i] : curMeasureFlows.Bottom[i]) * deltaTime;
                }
            }

            // Dividing by the total duration turns the weighted sum into an average; with one
            // sample, or equal first and last timestamps, this is 0/0 and gives NaN.
            report[i] /= allTime;
        }

        return report;
    }
}
