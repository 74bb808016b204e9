/*
 * Stores the results for one cooled piece. When level 2 control is active and no control error is
 * flagged, it first derives adaptation values and valve delays. It then builds an archive report
 * for the chosen quenching strategy, a cooling report and per-position flow history rows.
 * Everything goes through one AppDbContext: the entities added here are written at
 * SaveChangesAsync, and only then are the history rows inserted with raw SQL. Any exception is
 * caught and logged, so the caller gets no failure signal.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

using Valrolor.Log;
using Valrolor.Cyvelin.Calculations.Adaptation;
using Valrolor.Cyvelin.Calculations.Report;
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.DataLayer.Models.Database;
using Valrolor.Cyvelin.FlowsCorrection;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;

using LogLevel = Valrolor.Log.LogLevel;

namespace Valrolor.Cyvelin.RunOut.StateMachine;

static class AddToDatabase
{
    public static async Task Add(ILogger<Valrolor.Log.Logger> logger, MillSetup millSetup, CalcperArgs calcperArgs, StopCooling stopCoolingData, uint actualSteelGrade, bool testDatabase, bool isLeve2Active)
    {
        var measureFlows = stopCoolingData.Flows;
        // Level 2 counts as active only if the caller enabled it and AdaptationData reports no
        // control error. This narrowed flag gates adaptation, the archive rows, the strategy id
        // and the type label below.
        isLeve2Active = isLeve2Active && !Valrolor.Cyvelin.Calculations.Adaptation.AdaptationData.HasErrorInControl;
        try
        {
            using var db = new AppDbContext();
            var pieceId = millSetup.PieceId.ToString();
            // Test runs get an "S-" prefix, so 1234 becomes "S-1234". This prefixed id goes into
            // every stored row, while the log calls still use the raw millSetup.PieceId.
            if (testDatabase)
                pieceId = "S-" + pieceId;

            if (isLeve2Active)
            {
                decimal? params_CT = null;
                decimal? params_Speed = null;
                if (calcperArgs.UseFeedback)
                {
                    // A failure inside CT.Compute is swallowed and leaves both values null, so the
                    // piece is logged as "No Data" and the delays are computed without a measured
                    // CT or speed.
                    try
                    {
                        (params_CT, params_Speed) = CT.Compute(measureFlows, Constants.CTToreranceForAdaptationStableWindow, Constants.MinimumDistanceInStableWindows);
                    }
                    catch { }
                    if (params_CT is not null)
                    {
                        // SustainedCoolingAdaptation 
                        decimal ADP_CT = params_CT.Value + (decimal)AdaptationData.CTAdaptation;
                        // The adapted CT is the measured stable-window CT plus the stored
                        // CTAdaptation offset, for example 600 + (-15) = 585. Both values are
                        // logged, then params_CT is replaced by the adapted value for
                        // ComputeValveDelays.
                        Logger.LogWithSlabId(millSetup.PieceId, $"Adaptation -> Grade: {actualSteelGrade}, Thickness: {millSetup.Thickness:F1}, Speed: {params_Speed:F1}, CT : (PID: {params_CT:F0}, ADP: {ADP_CT:F0})", LogLevel.Information);
                        params_CT = ADP_CT;
                    }
                    else
                        Logger.LogWithSlabId(millSetup.PieceId, $"Adaptation -> Grade: {actualSteelGrade}, Thickness: {millSetup.Thickness:F1}, No Data", LogLevel.Information);
                }

                // Both params stay null when feedback is off or no stable window was found.
                ValrolorCoolingAdaptation delays = AdaptationData.ComputeValveDelays(measureFlows, actualSteelGrade, pieceId, millSetup.Thickness, params_CT, params_Speed);

                db.Add(delays);

                // This loads every parameter row and takes the first one. With an empty table the
                // valve delay step is skipped, but the delays row is still added.
                var parameters = (await db.ValrolorCoolingParameters.ToListAsync()).FirstOrDefault();
                if (parameters is not null)
                {
                    await Valrolor.Cyvelin.Calculations.Adaptation.ValveDelays.Compute(db, delays, parameters);
                }
            }

            Valrolor.Cyvelin.Calculations.Report.ArchiveReport archive;
            // Any strategy other than Continuous takes the isothermal path. Both paths get a
            // callback that returns the air cooling rate at a given speed for this piece's
            // thickness and grade.
            if (calcperArgs.QuenchingStrategy == QuenchingStrategies.Continuous)
                archive = ContinuousQuenching.GetReport(measureFlows,
                    millSetup.HotHead,
                    calcperArgs.CTDesired,
                    calcperArgs.CoolingRate1,
                    pieceId,
                    speed => Calcper.CalculateAirRate(millSetup.Thickness,
                                                      millSetup.SteelGrade,
                                                      speed));
            else
                archive = IsothermalQuenching.GetReport(measureFlows,
                    millSetup.HotHead,
                    ReportInputs.IsothermalFirstZoneLastValve,
                    ReportInputs.IsothermalSecondZoneFirstIndex,
                    calcperArgs.CTDesired,
                    calcperArgs.CoolingRate1,
                    calcperArgs.CoolingRate2,
                    calcperArgs.InIsothermalSeconds,
                    calcperArgs.IsothermalTempratureDesired,
                    pieceId,
                    speed => Calcper.CalculateAirRate(millSetup.Thickness,
                                                      millSetup.SteelGrade,
                                                      speed));

            // The archive is built in every case because the cooling report takes it, but its rows
            // are stored only with level 2 active.
            if (isLeve2Active)
                db.AddRange(archive.Archives);

            // TotalFlows supplies the history rows along with the hsm id and the measured hot head
            // and tail lengths used in the report.
            var (PmPieceHistCoolings, hsmId, HotTailLenMeasured, HotHeadLenMeasured) = Make.TotalFlows(pieceId, measureFlows);

            var strategyId = ValrolorCoolingStrategy.GetStrategyId(calcperArgs.QuenchingStrategy, calcperArgs.CoolingStrategy, isLeve2Active);
            var typeStr = "LEVEL 1";
            // A control error labels the piece PRELIMINARY. Active level 2 uses the quenching
            // strategy name, with the cooling strategy appended for Continuous, e.g. "CONTINUOUS -
            // X". Otherwise the label stays LEVEL 1.
            if (Valrolor.Cyvelin.Calculations.Adaptation.AdaptationData.HasErrorInControl)
                typeStr = "PRELIMINARY";
            else if (isLeve2Active)
            {
                typeStr = calcperArgs.QuenchingStrategy.ToString();
                if (calcperArgs.QuenchingStrategy == QuenchingStrategies.Continuous)
                    typeStr += $" - {calcperArgs.CoolingStrategy}";
            }

            typeStr = typeStr.ToUpper();

            CoolingReport report = Make.CoolingReport(millSetup.Thickness,
                                                millSetup.DesiredSpeed,
                                                millSetup.HotHead,
                                                millSetup.HotTail,
                                                actualSteelGrade,
                                                millSetup.DesiredFT,
                                                typeStr,
                                                strategyId,
                                                calcperArgs.UseFeedback,
                                                stopCoolingData.CTSelectedPyro,
                                                stopCoolingData.WaterTemprature,
                                                HotHeadLenMeasured,
                                                HotTailLenMeasured,
                                                hsmId,
                                                measureFlows,
                                                archive);

            // A negative measured tail is clamped to 0, and the lengths are logged, only when both
            // lengths are present.
            if (report.HotHeadLenMeasured != null && report.HotTailLenMeasured != null)
            {
                if (report.HotTailLenMeasured < 0)
                    report.HotTailLenMeasured = 0;

                Logger.LogWithSlabId(millSetup.PieceId, $"Measured Hot Head: {report.HotHeadLenMeasured?.ToString("0.0")}, Measured Hot Tail: {report.HotTailLenMeasured?.ToString("0.0")}", LogLevel.Information);
            }

            db.Add(report);
            // This writes the delays, the archives and the report added above in one call.
            await db.SaveChangesAsync();

            foreach (var item in PmPieceHistCoolings)
            {
                // Each interpolated value is sent as a database parameter. Rows are inserted one
                // statement at a time after the save above, so a failure here leaves the report
                // already stored.
                await db.Database.ExecuteSqlInterpolatedAsync($@"
                        INSERT INTO ""HSM_CYVELIN"".""PM_PIECE_HIST_COOLING"" 
                        (PIECE_ID, POSITION, TYPE, FLOW1, FLOW2, FLOW3, FLOW4, FLOW5, FLOW6, FLOW7, FLOW8, FLOW9, FLOW10, FLOW11, FLOW12, FLOW13, FLOW14, FLOW15, FLOW16, FLOW17, FLOW18, FLOW19, STATION, OPERATOR, LAST_UPD)
                        VALUES 
                        ({item.PieceId}, {item.Position}, {item.Type},
                         {item.Flow1}, {item.Flow2}, {item.Flow3}, {item.Flow4}, {item.Flow5}, {item.Flow6}, {item.Flow7}, {item.Flow8}, 
                         {item.Flow9}, {item.Flow10}, {item.Flow11}, {item.Flow12}, {item.Flow13}, {item.Flow14},
                         {item.Flow15}, {item.Flow16}, {item.Flow17}, {item.Flow18}, {item.Flow19},
                         {item.Station}, {item.Operator}, {item.LastUpd})");
            }

            var informationMsg = "Data is saved to database.";
            if (!isLeve2Active)
                informationMsg += " Cooling Level 2 is not activated.";
            Logger.LogWithSlabId(millSetup.PieceId, informationMsg, LogLevel.Information);
        }
        catch (Exception ex)
        {
            // The error goes both to the user-facing log and, with the exception, to the injected
            // logger. It is not rethrown.
            Logger.ShowError("Error saving reports to database");
            logger.LogError(ex, "Error saving reports to database");
        }
    }
}
