/*
 * Builds an archive report for isothermal quenching, a two-zone cooling with a hold between the
 * zones. It uses the same start time, distance window and active-shower lookup as the continuous
 * report. From each sample it derives an isothermal temperature and a hold time. It then computes
 * separate cooling rates for the zone before the hold and the zone after it, and records them with
 * their targets.
 */
using Valrolor.Cyvelin.Calculations.Adaptation;
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.DataLayer.Models.Database;

namespace Valrolor.Cyvelin.Calculations.Report;

public class IsothermalQuenching
{
    public const float ExtraAreaValve = 2;

    public static ArchiveReport GetReport(List<MeasureFlows> measureFlows, float hotHeadLength,
        int firstZoneLastShowerIndex, int secondZoneFirstShowerIndex, float ctTarget, float coolingRate1Target,
        float coolingRate2Target, float isothermalTimeTarget, float isothermalTemperatureTarget, string pieceId, Func<float, float> ComputeAirCoolingRate)
    {
        int startFrom;
        for (startFrom = 0; startFrom < measureFlows.Count; startFrom++)
        {
            if (measureFlows[startFrom].UnixMiliSecond >=
                AdaptationData.StartTrackingExitTime)
                break;
        }

        double endDistance = measureFlows[^1].DistanceInMeter;

        var report = new List<ValrolorCoolingArchive>();
        var speed = new List<decimal>();
        var ft = new List<decimal>();

        hotHeadLength /= 1000;

        for (int i = startFrom; i < measureFlows.Count; i++)
        {
            var currentDistance = measureFlows[i].DistanceInMeter;

            // Lines come only from the window past DistanceToCT plus the scaled hot head and at
            // least FTtoCTDisatance before the last sample.
            if (currentDistance > ReportInputs.DistanceToCT + hotHeadLength &&
                currentDistance < endDistance - ReportInputs.FTtoCTDisatance)
            {
                /////////////////////// Calc top shower locations

                var topShowerLocation = new List<float>();
                for (int k = 0; k < Constants.numFlow; k++)
                {
                    var d = currentDistance - ReportInputs.CTtoShowerDistance(k);
                    var index = ReportInputs.ClosestIndex(measureFlows, d);

                    if (measureFlows[index].Top[k] > 100)
                        topShowerLocation.Add(ReportInputs.ShowerPosition(k));
                }

                //////////////////////// Create report line

                var line = ValrolorCoolingArchive.GetNew();

                var dcTemp = measureFlows[i].CT;
                var dcSpeed = measureFlows[i].Speed;
                // firstZoneLastShowerIndex acts as a one-based count (minus 1 here, a Take count
                // below), while secondZoneFirstShowerIndex is a zero-based index.
                var firstZoneLastShowerDistance = currentDistance - ReportInputs.CTtoShowerDistance(firstZoneLastShowerIndex - 1);
                var firstZoneLastShowerIndexValue = ReportInputs.ClosestIndex(measureFlows, firstZoneLastShowerDistance);
                var topShower = measureFlows[i].Top;
                // The isothermal temperature is the target shifted by the CT error, weighted by
                // the first zone's share of the current top flow and truncated to int. For
                // example, target 400, CT 520 against 500, and share 300/600 give 410.
                var isothermalTemperature = isothermalTemperatureTarget +
                                            (int)((dcTemp - ctTarget) *
                                            ((double)topShower.Take(firstZoneLastShowerIndex).Select(b => (int)b).Sum() /
                                            (double)topShower.Select(b => (int)b).Sum()));
                // Speed of the sample taken when this point passed the first zone's last shower.
                var secondZoneSpeed = measureFlows[firstZoneLastShowerIndexValue].Speed;
                // Hold time: the gap between the two zones' shower positions divided by the
                // current speed.
                var isothermalTime = (Constants.PositionShower[secondZoneFirstShowerIndex] -
                                      Constants.PositionShower[firstZoneLastShowerIndex - 1]) / dcSpeed;

                var ftDistance = currentDistance - ReportInputs.FTtoCTDisatance;
                var ftIndex = ReportInputs.ClosestIndex(measureFlows, ftDistance);
                var ftTemp = measureFlows[ftIndex].FT;
                var ftSpeed = measureFlows[ftIndex].Speed;

                if (topShowerLocation.Count >= 2)
                {
                    var lastShowerPosition = topShowerLocation.Max();
                    var firstShowerPosition = topShowerLocation.Min();

                    var tempFt = ftTemp - (firstShowerPosition - ReportInputs.DistanceToFT
                        ) * ComputeAirCoolingRate(ftSpeed);

                    var tempCt = dcTemp + (
                        ReportInputs.DistanceToCT - lastShowerPosition
                        ) * ComputeAirCoolingRate(dcSpeed);

                    // Zone one spans from the first active shower to the first zone's last shower,
                    // and zone two from the second zone's first shower to the last active one.
                    // Each drop is divided by its span plus 2 and multiplied by the mean of its
                    // end speed and secondZoneSpeed.
                    line.CoolingRate1 = (short)Math.Round(
                        (tempFt - isothermalTemperature) /
                        (ReportInputs.ShowerPosition(firstZoneLastShowerIndex - 1) -
                         firstShowerPosition + 2) * ((ftSpeed + secondZoneSpeed) / 2));

                    line.CoolingRate2 = (short)Math.Round(
                        (isothermalTemperature - tempCt) /
                        (lastShowerPosition - ReportInputs.ShowerPosition(secondZoneFirstShowerIndex) + 2) *
                        ((dcSpeed + secondZoneSpeed) / 2));

                }
                else
                {
                    // Without two active showers, the raw FT and CT readings are used. Zone one
                    // spans from position zero to its last shower, and zone two from its first
                    // shower to Constants.DistanceToCT.
                    line.CoolingRate1 = (short)Math.Round(
                        (ftTemp - isothermalTemperature) / (Constants.PositionShower[firstZoneLastShowerIndex - 1] + 2) *
                        ((ftSpeed + secondZoneSpeed) / 2));

                    line.CoolingRate2 = (short)Math.Round(
                        (isothermalTemperature - dcTemp) /
                        (Constants.DistanceToCT - Constants.PositionShower[secondZoneFirstShowerIndex] + 2) *
                        ((dcSpeed + secondZoneSpeed) / 2));

                }

                line.PieceId = pieceId;
                line.HeadOffset = (decimal)(currentDistance - ReportInputs.DistanceToCT);
                line.DcTemp = (decimal)dcTemp;
                line.DcTempTarget = (decimal)ctTarget;
                line.CoolingRate1Target = (short)coolingRate1Target;
                line.CoolingRate2Target = (short)coolingRate2Target;
                // The isothermal temperature and its target are truncated to short for the archive
                // line.
                line.IsothermalTemp = (short)isothermalTemperature;
                line.IsothermalTempTarget = (short)isothermalTemperatureTarget;
                line.IsothermalTimeTarget = (decimal)isothermalTimeTarget;
                line.IsothermalTime = (decimal)isothermalTime;

                report.Add(line);
                speed.Add((decimal)ftSpeed);
                ft.Add((decimal)ftTemp);
            }
        }

        return new ArchiveReport(report, ft, speed);
    }
}
