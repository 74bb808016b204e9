/*
 * Builds an archive report for continuous quenching from tracked flow samples. Samples are taken
 * from the tracking start time, inside a distance window. For each sample, the showers that were
 * on when that point of the strip passed them are found, and the FT reading taken FTtoCTDisatance
 * earlier is looked up. From these, one cooling rate is derived. Each line is returned together
 * with its FT temperature and speed.
 */
using Valrolor.Cyvelin.Calculations.Adaptation;
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.DataLayer.Models.Database;

namespace Valrolor.Cyvelin.Calculations.Report;

public class ContinuousQuenching
{
    public static ArchiveReport GetReport(List<MeasureFlows> measureFlows,
        float hotHeadLength, float ctTarget, float coolingRateTarget, string pieceId, Func<float, float> ComputeAirCoolingRate)
    {
        // Skips samples recorded before tracking began; if none qualify, startFrom equals Count
        // and the report is empty.
        int startFrom;
        for (startFrom = 0; startFrom < measureFlows.Count; startFrom++)
        {
            if (measureFlows[startFrom].UnixMiliSecond >=
                AdaptationData.StartTrackingExitTime)
                break;
        }

        // measureFlows must hold at least one sample for [^1] to read.
        double endDistance = measureFlows[^1].DistanceInMeter;

        var reports = new List<ValrolorCoolingArchive>();
        var speed = new List<decimal>();
        var ft = new List<decimal>();

        // Scaled down by 1000 before it is added to DistanceToCT.
        hotHeadLength /= 1000;

        for (int i = startFrom; i < measureFlows.Count; i++)
        {
            var currentDistance = measureFlows[i].DistanceInMeter;

            // A line is written only past DistanceToCT plus the hot head, and only while at least
            // FTtoCTDisatance remains before the last sample.
            if (currentDistance > ReportInputs.DistanceToCT + hotHeadLength
                && currentDistance < endDistance - ReportInputs.FTtoCTDisatance)
            {
                /////////////////////// Calc top shower locations

                var topShowerLocation = new List<float>();
                for (int k = 0; k < Constants.numFlow; k++)
                {
                    // Looks back to the sample taken when this point was under shower k; a top
                    // flow above 100 marks that shower as active.
                    var d = currentDistance - ReportInputs.CTtoShowerDistance(k);
                    var index = ReportInputs.ClosestIndex(measureFlows, d);

                    if (measureFlows[index].Top[k] > 100)
                        topShowerLocation.Add(ReportInputs.ShowerPosition(k));
                }

                //////////////////////// Create report line

                var line = ValrolorCoolingArchive.GetNew();

                var dcTemp = measureFlows[i].CT;
                var dcSpeed = measureFlows[i].Speed;

                var ftDistance = currentDistance - ReportInputs.FTtoCTDisatance;
                var ftIndex = ReportInputs.ClosestIndex(measureFlows, ftDistance);
                var ftTemp = measureFlows[ftIndex].FT;
                var ftSpeed = measureFlows[ftIndex].Speed;

                if (topShowerLocation.Count >= 2)
                {
                    var lastShowerPosition = topShowerLocation.Max();
                    var firstShowerPosition = topShowerLocation.Min();
                    var topShowerDistance = lastShowerPosition - firstShowerPosition;

                    // Extrapolates the FT reading forward to the first active shower and the CT
                    // reading back to the last one, using the air cooling rate at each reading's
                    // speed.
                    var tempFt = ftTemp - (firstShowerPosition - ReportInputs.DistanceToFT
                        ) * ComputeAirCoolingRate(ftSpeed);

                    var tempCt = dcTemp + (ReportInputs.DistanceToCT - lastShowerPosition
                        ) * ComputeAirCoolingRate(dcSpeed);

                    // Drop over the active span plus 2, times mean speed: 800 and 500 over a span
                    // of 10 at speeds 2 and 4 gives 300/12*3 = 75.
                    line.CoolingRate1 = (short)Math.Round((tempFt - tempCt) / (topShowerDistance + 2) * ((ftSpeed + dcSpeed) / 2));
                }
                else
                {
                    // With fewer than two active showers, the raw FT to CT drop is spread over
                    // FTtoCTDisatance plus 2.
                    line.CoolingRate1 = (short)Math.Round((ftTemp - dcTemp) / (ReportInputs.FTtoCTDisatance + 2) * ((ftSpeed + dcSpeed) / 2));
                }

                line.PieceId = pieceId;
                line.HeadOffset = (decimal)(currentDistance - ReportInputs.DistanceToCT);
                line.DcTemp = (decimal)dcTemp;
                line.DcTempTarget = (decimal)ctTarget;
                line.CoolingRate1Target = (short)coolingRateTarget;

                reports.Add(line);
                // Speed and ft both come from the FT sample of this line.
                speed.Add((decimal)ftSpeed);
                ft.Add((decimal)ftTemp);
            }
        }

        return new ArchiveReport(reports, ft, speed);
    }
}
