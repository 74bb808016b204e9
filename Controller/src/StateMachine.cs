using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Valrolor.Log;
using Valrolor.Math.Control;
using Valrolor.Cyvelin.Calculations.Adaptation;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.DataLayer.Models.Database;
using Valrolor.Cyvelin.FlowsCorrection;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;
using Valrolor.Cyvelin.Settings;

using LogLevel = Valrolor.Log.LogLevel;

namespace Valrolor.Cyvelin.RunOut.StateMachine;

/// <summary>
/// Runs one piece after another from the packets of the Interface: the preliminary setup on a mill
/// setup, start tracking and control from start cooling until stop cooling, then the database. A
/// piece removed resets it; a watchdog goes to the Interface periodically.
/// </summary>
public class StateMachine
{
    public const int WatchdogPeriod = 1000;

    private static bool resetRequested;
    private static ILogger<Logger> Log = Microsoft.Extensions.Logging.Abstractions.NullLogger<Logger>.Instance;
    private static Piece Next;
    private static Task Cycle = Task.CompletedTask;
    private static Timer Watchdog;

    /// <summary>
    /// The piece's data the setups are sent with (piece id, side sweep, hot head and tail).
    /// </summary>
    public static Flows? Preliminary { get; private set; }

    public static bool TestDatabase { get; set; }

    /// <summary>
    /// True from a piece removed until the state machine has reset (or the next mill setup).
    /// </summary>
    public static bool ResetStateMachine() => Volatile.Read(ref resetRequested);

    private record Piece(MillSetup MillSetup, CalcperArgs CalcperArgs, Calcper Calcper, uint ActualSteelGrade);

    public static void Start(ILogger<Logger> logger)
    {
        Log = logger;
        GlobalSocket.Packet.Packet.PacketReceived += PacketReceived;
        Watchdog = new Timer(_ => GlobalSocket.Packet.SendWatchdog(), null, 0, WatchdogPeriod);
    }

    private static void PacketReceived(byte function, List<byte> data)
    {
        try
        {
            var bytes = data.ToArray();
            switch ((Functions)function)
            {
                case Functions.SendMillSetup:
                    MillSetupRecieve(Valrolor.Packet.Packet.FromBytes<MillSetup>(bytes)).GetAwaiter().GetResult();
                    break;
                case Functions.SendStartCooling:
                    StartCoolingRecieve(Valrolor.Packet.Packet.FromBytes<uint>(bytes), Valrolor.Packet.Packet.FromBytes<float>(bytes, sizeof(uint)));
                    break;
                case Functions.SendTemperatures:
                    TemperaturesRecieve(Valrolor.Packet.Packet.FromBytes<Temperatures>(bytes));
                    break;
                case Functions.SendMillSample:
                    MillSampleRecieve(Valrolor.Packet.Packet.FromBytes<MillSample>(bytes));
                    break;
                case Functions.SendStopCooling:
                    Control.StopCoolingRecieve(StopCooling.FromArray(bytes));
                    break;
                case Functions.SendPieceRemoved:
                    PieceRemovedRecieve();
                    break;
            }
        }
        catch (Exception ex)
        {
            Logger.ShowError($"Error in handling packet {(Functions)function}: {ex.Message}");
            Log.LogError(ex, "Error in handling packet {Function}", (Functions)function);
        }
    }

    /// <summary>
    /// Prepares the piece: strategy of the grade, CT adaptation and valve delays from the database,
    /// preliminary flows (sent as the preliminary setup) and the new setup notice.
    /// </summary>
    public static async Task MillSetupRecieve(MillSetup millSetup)
    {
        Volatile.Write(ref resetRequested, false);
        var actualSteelGrade = millSetup.SteelGrade;
        // The models know only the default grade; the actual grade picks the strategy and is saved.
        if (Constants.OnlyDefaultGrade)
            millSetup.SteelGrade = Constants.DefaultGrade;
        var calcperArgs = Get.CoolingStrategy(actualSteelGrade);
        AdaptationData.CTAdaptation = 0;
        try
        {
            using var db = new AppDbContext();
            AdaptationData.CTAdaptation = await CT.GetAdaptationCT(db, actualSteelGrade.ToString(), millSetup.DesiredSpeed, millSetup.Thickness);
            var parameters = (await db.ValrolorCoolingParameters.ToListAsync()).FirstOrDefault();
            if (parameters is not null)
            {
                (calcperArgs.ValvesTopOnDelays, calcperArgs.ValvesBottomOnDelays, calcperArgs.ValvesTopOffDelays, calcperArgs.ValvesBottomOffDelays) = parameters.GetArrays();
                Constants.MeasuredFlowToSeverDelay = (float)parameters.FieldToLevelOneFlowDelay;
            }
        }
        catch (Exception ex)
        {
            Logger.ShowError("Error reading adaptation from database");
            Log.LogError(ex, "Error reading adaptation from database");
        }
        calcperArgs.FixDelays();
        AdaptationData.Reset();

        var calcper = new Calcper(millSetup, calcperArgs);
        var flows = calcper.CalcFlows(new MakeFlowsArgs() { CT = calcperArgs.CTDesired, FT = millSetup.DesiredFT, CurrentSpeed = millSetup.DesiredSpeed, InitialSpeed = millSetup.DesiredSpeed });
        AdaptationData.PreliminaryFlows = flows;
        Preliminary = Flows.Make(flows.Select(x => (short)x).ToArray(), new Flows()
        {
            PieceId = millSetup.PieceId,
            SideSweep = millSetup.SideSweep,
            HotHead = millSetup.HotHead,
            HotTail = millSetup.HotTail
        });
        Next = new Piece(millSetup, calcperArgs, calcper, actualSteelGrade);
        GlobalSocket.Packet.SendPreliminary(Preliminary.Value);
        // The link holds one packet at a time: the notice waits until the Interface took the setup.
        await Task.Delay(100);
        GlobalSocket.Packet.SendNewSetup(new CoolingNewSetup() { PieceId = millSetup.PieceId });
        Logger.LogWithSlabId(millSetup.PieceId, $"Mill setup: grade {actualSteelGrade}, {calcperArgs.QuenchingStrategy} - {calcperArgs.CoolingStrategy}, CT {calcperArgs.CTDesired:F0}, CT adaptation {AdaptationData.CTAdaptation:F1}");
    }

    /// <summary>
    /// Starts the piece cycle of the last mill setup; ignored without one or while a piece cools.
    /// </summary>
    public static Task StartCoolingRecieve(uint pieceId, float speed)
    {
        var piece = Next;
        if (piece is null || !Cycle.IsCompleted)
        {
            Logger.ShowError($"Start cooling of {pieceId} ignored: no mill setup or a piece is cooling");
            return Cycle;
        }
        Next = null;
        Cycle = Task.Run(() => RunPiece(piece, speed));
        return Cycle;
    }

    private static async Task RunPiece(Piece piece, float startCoolingSpeed)
    {
        var (millSetup, calcperArgs, calcper, actualSteelGrade) = piece;
        try
        {
            var (flowsCoef, flows) = await StartTracking.OpenTime(millSetup, calcperArgs, calcper, startCoolingSpeed);
            if (flowsCoef < 0)
            {
                Reset(millSetup.PieceId);
                return;
            }
            var (stopped, stopCooling) = await Control.ControlAlg(calcper, millSetup, calcperArgs, flowsCoef, flows ?? new float[Constants.numFlow], startCoolingSpeed, Log);
            if (!stopped)
            {
                Reset(millSetup.PieceId);
                return;
            }
            await AddToDatabase.Add(Log, millSetup, calcperArgs, stopCooling, actualSteelGrade, TestDatabase, stopCooling.IsCoolingLevel2IsActive);
        }
        catch (Exception ex)
        {
            Logger.ShowError($"Error in piece cycle: {ex.Message}");
            Log.LogError(ex, "Error in piece cycle");
        }
        Logger.LogWithSlabId(millSetup.PieceId, "Ready for the next piece");
    }

    private static void Reset(uint pieceId)
    {
        Volatile.Write(ref resetRequested, false);
        Logger.LogWithSlabId(pieceId, "Piece removed, state machine reset", LogLevel.Warning);
    }

    public static void TemperaturesRecieve(Temperatures temperatures)
    {
        var predictedSpeed = SpeedPredictor.Instance?.GetPredictSpeed(temperatures.Speed) ?? temperatures.Speed;
        StartTracking.GetTemps(temperatures, predictedSpeed);
        Control.GetTempSample(temperatures, predictedSpeed);
    }

    public static void MillSampleRecieve(MillSample millSample)
    {
        StartTracking.GetMillSample(millSample);
        if (millSample.SheetIsReleasedFromLastMillingStand)
            Control.ReleaseSteelRecieve();
    }

    public static void PieceRemovedRecieve()
    {
        // Without a piece cooling there is nothing to stop; the next mill setup clears the flag.
        Next = null;
        Volatile.Write(ref resetRequested, true);
    }
}
