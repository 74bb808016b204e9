/*
 * Runs closed-loop cooling control for one piece. Other threads push temperature samples and the
 * release and stop-cooling signals into static fields through the public receive methods, and
 * ControlAlg polls those flags in a loop. On each sample it either runs the main PID step, which
 * turns a shaped CT or MT error into a target CT for the flow model, or recomputes feed-forward
 * flows until the strip has moved far enough for the last valve change to reach the pyrometer. A
 * second PID drives the trimming showers by the same distance rule and adds its flows to the main
 * ones before they are sent and recorded for adaptation. After a release signal, a background task
 * tracks the tail and closes each shower's valves as the tail approaches it, which also stops the
 * main loop from sending.
 */
using Microsoft.Extensions.Logging;
using Valrolor.Log;
using Valrolor.Math;
using Valrolor.Math.Control;
using Valrolor.Cyvelin.Calculations.Adaptation;
using Valrolor.Cyvelin.Calculations.Report;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.FlowsCorrection;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Valrolor.Cyvelin.RunOut.StateMachine
{
    /// <summary>
    /// Every field is static, so each ControlAlg call resets and then uses one shared set of
    /// controllers, bounds and flags.
    /// </summary>
    public static class Control
    {
        /// <summary>
        /// Main PID: its output is an offset added to the target CT passed to the flow model.
        /// InitCTofModels creates it anew for each run.
        /// </summary>
        private static Ipid mainPIDController = null;
        /// <summary>
        /// Trimming PID: its output is the total flow that the solver splits across the active
        /// trimming showers.
        /// </summary>
        private static Ipid fineTunePIDController = null;
        /// <summary>
        /// Set by GetTempSample and cleared by ControlAlg once it has read the sample. Both sides
        /// access it only through Volatile.
        /// </summary>
        private static bool CoolingSampleRecieved = false;
        /// <summary>
        /// Set by ReleaseSteelRecieve; ControlAlg clears it and starts the tail-tracking task each
        /// time it finds it set.
        /// </summary>
        private static bool ReleaseSteelRecieved = false;
        /// <summary>
        /// Latest sample temperatures. The trimming loop always uses CT; the main loop uses MT or
        /// CT according to Constants.UseMT.
        /// </summary>
        private static float CT = 0;
        private static float FT = 0;
        private static float MT = 0;
        /// <summary>
        /// Number of showers from index 16 upward whose head status is 1. Zero turns the trimming
        /// loop off through HasTrimming.
        /// </summary>
        private static int ActiveTrimmingShowerCount = 0;
        private static bool HasTrimming => ActiveTrimmingShowerCount > 0;
        /// <summary>
        /// Sum of the upper bounds of the active trimming showers; a solver total exactly equal to
        /// it counts as trimming saturation.
        /// </summary>
        private static double MaxSumFlowTrimming = 0;
        private static double MinFlowTrimming = 0;
        /// <summary>
        /// Incremented for each sample and zeroed on each main PID step, so it counts the samples
        /// since the last main step.
        /// </summary>
        private static int PIDCounter = 0;
        /// <summary>
        /// Last split from the trimming solver, passed back so the next split starts from it. Null
        /// after InitCTofModels.
        /// </summary>
        private static double[] PrevTrimningFlows = null;
        /// <summary>
        /// Main-loop bound: Constants.CTRange, or 15 per active trimming shower when trimming is
        /// active. For example, 4 active trimming showers give 60.
        /// </summary>
        private static float CTBoundMain;
        /// <summary>
        /// Assigned Constants.CTRange only when trimming is active. The main bound switches to it
        /// while trimming flow is zero.
        /// </summary>
        private static float CTBoundMainTrimmingOff;
        private static float CTBoundTrimming;   
        /// <summary>
        /// Bound the main transfer function uses now. It keeps its value between calls, which gives
        /// the switch in CTTransferFunctionForMain its hysteresis.
        /// </summary>
        private static float UseCTBoundForMain;   
        private static float Speed;   
        private static float MaxSumMainFlows;
        /// <summary>
        /// Scale of the cubic inside tanh: 2.5/B³ for trimming and 0.5/B³ for main. A deviation
        /// equal to the bound B therefore gives tanh(2.5)≈0.987 or tanh(0.5)≈0.46 of B.
        /// </summary>
        private static float TanhCoefTrimming;   
        private static float TanhCoefMain;
        private static double TailOffset;
        private static bool StopCoolingRecieved;
        private static float HeadOffset;
        /// <summary>
        /// (1 − tanh 2.5) times CTBoundTrimming, about 1.3% of the bound. This is how far the
        /// shaped trimming output stays short of the bound at a deviation of one bound, and it
        /// serves as the margin for the saturation and pass-through tests.
        /// </summary>
        private static float TrimmimgSaturation;
        private static float PredictedSpeed;
        /// <summary>
        /// Written before StopCoolingRecieved is set, so ControlAlg has this data whenever it sees
        /// the flag.
        /// </summary>
        private static StopCooling StopCoolingData;

        public static void GetTempSample(Temperatures temp, float predictedSpeed)
        {
            // Each value is published with Volatile.Write and the flag comes last, so a reader
            // that sees CoolingSampleRecieved also finds this sample's values.
            Volatile.Write(ref CT, temp.CT);
            Volatile.Write(ref MT, temp.MT);
            Volatile.Write(ref FT, temp.FT);
            Volatile.Write(ref PredictedSpeed, predictedSpeed);
            Volatile.Write(ref HeadOffset, temp.HeadOffset);
            // Divided by 1000, like HotTail in ControlAlg, so both share the units used by
            // GetDistanceToShower and CalcDistance.
            Volatile.Write(ref TailOffset, temp.TailOffset / 1000d);
            Volatile.Write(ref Speed, temp.Speed);
            var pidCounter = Volatile.Read(ref PIDCounter);
            pidCounter++;
            Volatile.Write(ref PIDCounter, pidCounter);
            // Raising the flag last marks the sample as complete for ControlAlg's next poll.
            Volatile.Write(ref CoolingSampleRecieved, true);
        }

        public static void ReleaseSteelRecieve()
        {
            Volatile.Write(ref ReleaseSteelRecieved, true);
        }
        
        public static void StopCoolingRecieve(StopCooling stopCooling)
        {
            // The data is stored before the flag is raised so the polling loop never returns a
            // stale StopCoolingData.
            StopCoolingData = stopCooling;
            Volatile.Write(ref StopCoolingRecieved, true);
        }

        /// <summary>
        /// Kind of change GetFirstChagedFlow found; it selects which valve delay
        /// CalcNeedDistanceAfterChange uses.
        /// </summary>
        private enum ValveChanges : int
        {
            Open,
            Close,
            Changed
        }

        /// <summary>
        /// Scans from startIndex upward and returns the first index where the flow opened (0 to
        /// positive), closed (positive to 0) or moved by more than FlowDifferenceToTaskAction,
        /// testing those in that order. Opening and closing are exact comparisons with zero.
        /// Returns (-1, Changed) when no flow changed.
        /// </summary>
        private static (int, ValveChanges) GetFirstChagedFlow(float[] preFlows, float[] newFlows, int startIndex)
        {
            for (int i = startIndex; i < Constants.numFlow; i++)
            {
                if(preFlows[i] == 0 && newFlows[i] > 0)return (i, ValveChanges.Open);
                if (preFlows[i] > 0 && newFlows[i] == 0) return (i, ValveChanges.Close);
                if (MathF.Abs(preFlows[i] - newFlows[i]) > Constants.FlowDifferenceToTaskAction) return (i, ValveChanges.Changed);
            }
            return (-1, ValveChanges.Changed);
        }

        /// <summary>
        /// Distance the strip must travel after a flow change before the first changed shower's
        /// effect reaches the pyrometer: pyrometer distance minus shower distance plus valve-delay
        /// distance. For example, pyrometer 100, shower 40 and an open delay of 0.5 at speed 10
        /// give 100 − 40 + 5 = 65. Returns 0 when nothing changed, so the next sample may run the
        /// loop again.
        /// </summary>
        private static float CalcNeedDistanceAfterChange(CalcperArgs calcper, float[] preFlows, float[] newFlows, float speed, float pyroDistance, int startIndex = 0)
        {
            var checkResult = GetFirstChagedFlow(preFlows, newFlows, startIndex);
            var index = checkResult.Item1;


            if (index >= 0)
            {

                float distance;

                switch (checkResult.Item2)
                {
                    case ValveChanges.Open:
                        // An opening waits for the slower of the top and bottom on-delays.
                        distance = Extensions.GetDistanceOfValveOpenDelay(MathF.Max(calcper.ValvesTopOnDelays[index], calcper.ValvesBottomOnDelays[index]), speed);
                        break;
                    case ValveChanges.Close:
                        // A closing uses the slower off-delay; the flow argument does not affect
                        // GetDistanceOfValveCloseDelay's result.
                        distance = Extensions.GetDistanceOfValveCloseDelay(MathF.Max(calcper.ValvesTopOffDelays[index], calcper.ValvesBottomOffDelays[index]), speed, newFlows[index]);
                        break;
                    default:
                        // A change in size only, with no open or close, waits a fixed time at the
                        // current speed.
                        distance = Constants.NeedTimeForValveChanges * speed;
                        break;
                }
                
                // The (int) cast drops the fractional part of the delay distance only.
                return pyroDistance - Constants.GetDistanceAccordingToLastMillStand(Constants.PositionShower[index]) + (int)distance;
            }
            else return 0;
        }

        /// <summary>
        /// The main loop measures at the MT or CT pyrometer according to UseMT and scans every
        /// shower from index 0.
        /// </summary>
        private static float CalcNeedDistanceAfterChangeInMainLoop(CalcperArgs calcper, float[] preFlows, float[] newFlows, float speed)
        {
            var pyroDistance = Constants.UseMT ? Constants.GetDistanceAccordingToLastMillStand(Constants.DistanceToMT) : Constants.GetDistanceAccordingToLastMillStand(Constants.DistanceToCT);
            return CalcNeedDistanceAfterChange(calcper, preFlows, newFlows, speed, pyroDistance);
        }

        /// <summary>
        /// The trimming loop always measures at the CT pyrometer and scans only trimming showers,
        /// from index 16.
        /// </summary>
        private static float CalcNeedDistanceAfterChangeInTrimmingLoop(CalcperArgs calcper, float[] preFlows, float[] newFlows, float speed)
        {
            var pyroDistance = Constants.GetDistanceAccordingToLastMillStand(Constants.DistanceToCT);
            return CalcNeedDistanceAfterChange(calcper, preFlows, newFlows, speed, pyroDistance, 16);
        }

        /// <summary>
        /// Head travel since the reference offset, divided by 1000 to match the distances from
        /// CalcNeedDistanceAfterChange.
        /// </summary>
        private static float DistanceAfterValveChanged(float headOffset, float changedHeadOffset) => (headOffset - changedHeadOffset) / 1000f;

        /// <summary>
        /// Calculates the distance that the steel has advanced, based on the velocity, in meters
        /// </summary>
        private static double CalcDistance(float speed) => speed * Constants.StopTrackingPredictionPeriod / 1000.0;

        /// <summary>
        /// Sums the Upper bounds (useMax) or the Lower bounds of heads in [startIndex, endIndex)
        /// whose status is 1. For example, active upper bounds of 100 and 80 plus an inactive 90
        /// give 180.
        /// </summary>
        private static double CalcSumFlowBound(int startIndex, int endIndex, FlowBounds[] flowBounds, short[] headStatus, bool useMax)
        {
            double sum = 0;
            for (int i = startIndex; i < endIndex; i++)
            {
                if (headStatus[i] == 1) sum += useMax ? flowBounds[i].Upper : flowBounds[i].Lower;
            }

            return sum;
        }

        /// <summary>
        /// Must run before MainLoop or TrimmingLoop, because it sets the controllers, bounds and
        /// tanh coefficients both loops read.
        /// </summary>
        private static void InitCTofModels(MillSetup millSetup, CalcperArgs calcperArgs)
        {

            double MCTpidP = calcperArgs.MainController.P;
            double MCTpidI = calcperArgs.MainController.I;
            double MCTpidD = calcperArgs.MainController.D;

            double TCTpidP = calcperArgs.TrimmingController.P;
            double TCTpidI = calcperArgs.TrimmingController.I;
            double TCTpidD = calcperArgs.TrimmingController.D;

            // Indices below 16 are main showers and 16 and up are trimming showers, a split used
            // throughout this class.
            ActiveTrimmingShowerCount = millSetup.HeadStatus.Skip(16).Count(x => x == 1);
            ReportInputs.ActiveTrimmingShowersCount = ActiveTrimmingShowerCount;

            PrevTrimningFlows = null;
            // 97% of the active main showers' upper-bound sum. MainLoop treats a main total at or
            // above it as saturation.
            MaxSumMainFlows = (float)CalcSumFlowBound(0, 16, calcperArgs.FlowBounds, millSetup.HeadStatus, true) * 0.97f;

            MaxSumFlowTrimming = CalcSumFlowBound(16, Constants.numFlow, calcperArgs.FlowBounds, millSetup.HeadStatus, true);
            MinFlowTrimming = calcperArgs.FlowBounds[16].Lower;

            // New controllers for each run, so no controller state carries over between calls of
            // ControlAlg.
            mainPIDController = new FilteredPIDController(Constants.SamplePeriod, MCTpidP, MCTpidI, MCTpidD, 1000, false);
            fineTunePIDController = new FilteredPIDController(Constants.SamplePeriod, TCTpidP, TCTpidI, TCTpidD, 1000, false);

            CTBoundMain = Constants.CTRange;
            // Without active trimming, CTBoundMainTrimmingOff and CTBoundTrimming are not assigned
            // here.
            if (HasTrimming)
            {
                CTBoundMainTrimmingOff = CTBoundMain;
                CTBoundMain = 15.0f * ActiveTrimmingShowerCount;
                CTBoundTrimming = CTBoundMain * Constants.CTBoundTrimmingToMainRatio;
            }
            UseCTBoundForMain = CTBoundMain;
            // Coefficients and saturation margin are derived from whichever bounds were just set.
            TanhCoefTrimming = 2.5f / MathF.Pow(CTBoundTrimming, 3);
            TanhCoefMain = 0.5f / MathF.Pow(CTBoundMain, 3);
            TrimmimgSaturation = (1 - MathF.Tanh(2.5f)) * CTBoundTrimming;
        }

        /// <summary>
        /// Returns target + bound·tanh(coef·(measure − target)³): small deviations shrink strongly
        /// and large ones approach ±bound. For example, with bound 60, coef 0.5/60³ and deviation
        /// 30, the argument is 27000·0.5/216000 = 0.0625, tanh is about 0.062, and the output is
        /// target + 3.7.
        /// </summary>
        private static float CTTransferFunction(float ctMeasure, float ctTarget, float tanhCoef, float bound)
        {
            return ctTarget + bound * MathF.Tanh(MathF.Pow(ctMeasure - ctTarget, 3) * tanhCoef);
        }
        private static float CTTransferFunctionForTrimming(float ctMeasure, float ctTarget)
        {
            // A measurement below target by nearly the whole bound or more passes through raw, so
            // a large undershoot is not capped. Anything above that point is shaped.
            if(ctMeasure > ctTarget - CTBoundTrimming + TrimmimgSaturation)
                return CTTransferFunction(ctMeasure, ctTarget, TanhCoefTrimming, CTBoundTrimming);
            return ctMeasure;
        }

        private static float CTTransferFunctionForMain(float ctMeasure, float ctTarget, double trimmingSumFlow)
        {
            // When trimming is active but its flow is zero, the bound switches. A measurement
            // below target by more than CTBoundMainTrimmingOff but less than CTBoundMain selects
            // the narrower trimming-off bound. One above target by more than
            // CTBoundMainTrimmingOff restores CTBoundMain. Anything else keeps the current choice.
            if(HasTrimming && trimmingSumFlow ==0)
            {
                if (ctMeasure > ctTarget - CTBoundMain && ctMeasure < ctTarget - CTBoundMainTrimmingOff)
                {
                    UseCTBoundForMain = CTBoundMainTrimmingOff;
                }
                else if(ctMeasure > ctTarget + CTBoundMainTrimmingOff)
                {
                    UseCTBoundForMain = CTBoundMain;
                }
            }

            var normal = CTTransferFunction(ctMeasure, ctTarget, TanhCoefMain, UseCTBoundForMain);

            // Blends the shaped and raw values with a smootherstep weight: fully shaped up to half
            // the bound, raw beyond the bound. For example, with bound 60 and deviation 45, x =
            // (45 − 30)/30 = 0.5, s = 0.5, and the result lies halfway between.
            float start = UseCTBoundForMain / 2;
            // float.Epsilon keeps the division finite when the bound is zero.
            float x = (MathF.Abs(ctMeasure - ctTarget) - start) / MathF.Max(UseCTBoundForMain - start, float.Epsilon);
            x = MathF.Max(MathF.Min(x, 1.0f), 0.0f);
            float s = 6 * MathF.Pow(x, 5) - 15 * MathF.Pow(x, 4) + 10 * MathF.Pow(x, 3);
            var newAlphaWeight = 1 - s;
            return ctMeasure + newAlphaWeight * (normal - ctMeasure);
        }

        /// <summary>
        /// One main step: shape the measurement, run the PID, then ask the flow model for flows at
        /// target plus PID output. On a CalcFlows failure it returns null, after CTModel and
        /// CT_Transfered have already been set.
        /// </summary>
        private static float[] MainLoop(Calcper calcper, float FT, float speed, float CTMeasure, float CTTarget, double trimmingSumFlows, float initialSpeed, out float CTModel, out float CT_Transfered, ILogger<Logger> logger)
        {
            CT_Transfered = CTTransferFunctionForMain(CTMeasure, CTTarget, trimmingSumFlows);
            // The PID output, stored as error, is an offset to the target CT rather than a
            // measured error.
            var error = (float)mainPIDController.Compute(CTTarget, CT_Transfered);

            AdaptationData.AddCTPid(error);

            
            var argflow = new MakeFlowsArgs()
            {
                CurrentSpeed = speed,
                FT = FT,
                CT = error + CTTarget,
                InitialSpeed = initialSpeed
            };
            // Resets the sample counter that GetTempSample advances.
            Volatile.Write(ref PIDCounter, 0);
            CTModel = argflow.CT;
            try
            {
                float[] mainFlows = calcper.CalcFlows(argflow, true, trimmingSumFlows);
                // A main total at the saturation limit tells the PID it is saturated.
                if(mainFlows.Sum() >= MaxSumMainFlows)
                    mainPIDController.SaturationHappend();
                return mainFlows;
            }
            catch
            {
                Logger.ShowError("Error in calculate flows");
                logger.LogError("Error in calculating flows in main loop of feedback");
            }
            return null;
        }

        /// <summary>
        /// One trimming step: the PID gives a total trimming flow, and the solver splits it over
        /// the active trimming showers using the shared bounds of shower 16. sumFlows becomes
        /// sumTrimmingFlow, which MainLoop uses for its bound switch.
        /// </summary>
        private static float[] TrimmingLoop(float CTMeasure, float CTTarget, FlowBounds flowBounds, short[] headStatus, out double pidSumFlow, out float CT_Transfered, out double sumFlows)
        {
            float[] trimmingFlows = new float[Constants.numFlow];
            CT_Transfered = CTTransferFunctionForTrimming(CTMeasure, CTTarget);
            pidSumFlow = fineTunePIDController.Compute(CTTarget, CT_Transfered);


            // Splits the PID total flow among the active trimming showers in steps of 1, starting
            // from the previous split, with a penalty of 15 for switching a shower on or off.
            var solverFlows = InputSolver.BruteForce(pidSumFlow, flowBounds.Lower, flowBounds.Upper, Constants.FlowOptimizationStepSizeInFineTuning, ActiveTrimmingShowerCount, PrevTrimningFlows, Constants.FineTuneSwitchPenalty);
            sumFlows = solverFlows.Sum();
            
            // A copy is kept as the next call's starting split.
            PrevTrimningFlows = (double[])solverFlows.Clone();

            // A total exactly at the maximum or at zero counts as saturation.
            if (sumFlows == MaxSumFlowTrimming || sumFlows == 0) fineTunePIDController.SaturationHappend();

            // A measurement within the saturation margin of either bound edge also counts as
            // saturation.
            if(CTMeasure > CTTarget + CTBoundTrimming - TrimmimgSaturation || CTMeasure < CTTarget - CTBoundTrimming + TrimmimgSaturation)
                fineTunePIDController.SaturationHappend();

            // The k-th solver value goes to the k-th active trimming shower. All other entries
            // stay 0, so the array can be added to every flow.
            var k = 0;
            for (int i = 16; i < Constants.numFlow; i++)
            {
                if (headStatus[i] == 1)
                {
                    trimmingFlows[i] = (float)solverFlows[k];
                    k++;
                }
            }
            return trimmingFlows;
        }

        /// <summary>
        /// Remaining distance between the tail and shower valveIndex; it drops to zero or below
        /// once the tail has reached it.
        /// </summary>
        private static double GetDistanceToShower(int valveIndex, double hotTail, double tailOffset)
        {
            return Constants.GetDistanceAccordingToLastMillStand(Constants.PositionShower[valveIndex]) - hotTail - tailOffset;
        }

        /// <summary>
        /// True as soon as any shower's remaining distance is within its top or bottom close-delay
        /// distance.
        /// </summary>
        private static bool StopTrackingInterMediate(double hotTail, float[] topDelay, float[] botDelay, float speed, double tailOffset, float[] flows)
        {
            for (int i = 0; i < Constants.numFlow; i++)
            {
                var delayTopTime = Extensions.GetDistanceOfValveCloseDelay(topDelay[i], speed, flows[i]);
                var delayBotTime = Extensions.GetDistanceOfValveCloseDelay(botDelay[i], speed, flows[i]);
                var distance = GetDistanceToShower(i, hotTail, tailOffset);
                if (distance <= delayTopTime || distance <= delayBotTime)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loops until a reset, which returns (false, null), or a stop-cooling signal, which
        /// returns (true, data). Both paths cancel and await the tail task first.
        /// </summary>
        public static async Task<(bool, StopCooling)> ControlAlg(Calcper calcper, MillSetup millSetup, CalcperArgs calcperArgs, float flowCoefs, float[] initialFlows, float initialSpeed, ILogger<Logger> logger)
        {
            Volatile.Write(ref CoolingSampleRecieved, false);
            Volatile.Write(ref ReleaseSteelRecieved, false);
            Volatile.Write(ref StopCoolingRecieved, false);
            InitCTofModels(millSetup, calcperArgs);
            float CTDesired = calcperArgs.CTDesired;
            float[] newFlow = new float[Constants.numFlow];
            // prevSentFlows is a copy, while preFlows refers to initialFlows itself until it is
            // replaced.
            var prevSentFlows = (float[])initialFlows.Clone();            
            float[] preFlows = initialFlows;
            // Both distance trackers start at zero, so the first sample with feedback enabled runs
            // MainLoop at once.
            float feedforwadLastDistance = 0;
            float lastDT = 0, ftKeepDistance = 0;
            float CT_Transfered = 0, trimmingCT_Transfered = 0;
            float loopDistance = 0, ftDistance = 0;

            PIDCounter = 0;
            float CTModel = 0;
            
            var watch = new Stopwatch();

            
            Logger.ShowMessage($"PID -> Main: {calcperArgs.MainController.P:F2}, {calcperArgs.MainController.I:F2}, {calcperArgs.MainController.D:F2}" +
                 $" -- Trimming: {calcperArgs.TrimmingController.P:F2}, {calcperArgs.TrimmingController.I:F2}, {calcperArgs.TrimmingController.D:F2}", 28, ConsoleColor.Magenta);

            var TopDelay = calcperArgs.ValvesTopOffDelays;
            var BotDelay = calcperArgs.ValvesBottomOffDelays;
            var hotTail = millSetup.HotTail / 1000.0;

            // Set by the tail task; once true, the loop stops computing and sending flows. The
            // lambda captures this local.
            var flgFirstValveIsClosedInStopTracking = false;


            var flowsTop = new float[Constants.numFlow];
            var flowsBottom = new float[Constants.numFlow];
            var trimingFlowDiffs = new float[Constants.numFlow];
            float trimmingLastDistance = 0, trimmingDistance = 0, trimmingKeepDistance = 0;
            double sumTrimmingFlow=0;


            Task activeTask = null;
            // Guards initTailOffset, which both the sample loop and the tail task write.
            var locker = new object();
            float speedFiltered = 0;
            double initTailOffset = 0;

            // Once set, the flag stays set for the rest of this run: flows come from
            // PreliminaryFlows and trimming is skipped.
            AdaptationData.HasErrorInControl = false;
            var cancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;

            while (true)
            {
                if (StateMachine.ResetStateMachine())
                {
                    await Extensions.StopTask(cancellationTokenSource, activeTask);
                    return (false, null);
                }
                // Checked before the sample, so a pending sample is dropped when stop cooling
                // arrives.
                if (Volatile.Read(ref StopCoolingRecieved))
                {
                    await Extensions.StopTask(cancellationTokenSource, activeTask);
                    Logger.LogWithSlabId(millSetup.PieceId, "Stop Cooling", Valrolor.Log.LogLevel.Information);
                    return (true, StopCoolingData);
                }
                if ( Volatile.Read(ref CoolingSampleRecieved ) )
                {
                    speedFiltered = Volatile.Read(ref Speed);
                    var predictedSpeed = Volatile.Read(ref PredictedSpeed);
                    var initTailOffsetRead = Volatile.Read(ref TailOffset);

                    // Only a positive tail offset replaces the tracked value; otherwise the task's
                    // estimate keeps advancing.
                    if (initTailOffsetRead > 0)
                    {
                        lock (locker)
                        {
                            initTailOffset = initTailOffsetRead;
                        }
                    }

                    Volatile.Write(ref CoolingSampleRecieved, false);
                    if(!Volatile.Read(ref flgFirstValveIsClosedInStopTracking))
                    {

                        var temp = Volatile.Read(ref CT);
                        var tempMT = Volatile.Read(ref MT);
                        var measuredFT = (ushort)Volatile.Read(ref FT);
                        var headOffset = Volatile.Read(ref HeadOffset);
                        var CTMeasure = Constants.UseMT ? tempMT : temp;

                        // A PID step runs only after the strip has travelled the distance the last
                        // change needs; until then flows are recomputed feed-forward.
                        if (calcperArgs.UseFeedback && feedforwadLastDistance >= lastDT)
                        {
                            watch.Restart();
                            var flows = MainLoop(calcper, measuredFT, predictedSpeed, CTMeasure, CTDesired, sumTrimmingFlow, initialSpeed, out CTModel, out CT_Transfered, logger);
                            if(flows is null)
                            {
                                // Reusing the previous flows makes the change distance 0, so the
                                // PID step is retried on the next sample.
                                flows = (float[])preFlows.Clone();                                
                            }
                            lastDT = CalcNeedDistanceAfterChangeInMainLoop(calcperArgs, preFlows, flows, speedFiltered);
                            feedforwadLastDistance = 0;
                            ftKeepDistance = headOffset;
                            preFlows = (float[])flows.Clone();                            
                            watch.Stop();
                            Logger.ShowMessage($"Loop (ms): {watch.ElapsedMilliseconds}, CTmodel: {CTModel + AdaptationData.CTAdaptation:F1}, CT_Transfered: {CT_Transfered:F1}     ", 27, ConsoleColor.Green);
                        }
                        else
                        {
                            // Measures travel since the last PID step and recomputes flows from
                            // the model with the CT that step asked for, the predicted speed, and
                            // no trimming flow.
                            feedforwadLastDistance = DistanceAfterValveChanged(headOffset, ftKeepDistance);

                            try
                            {
                                var argflow = new MakeFlowsArgs()
                                {
                                    CurrentSpeed = predictedSpeed,
                                    FT = FT,
                                    CT = CTModel,
                                    InitialSpeed = initialSpeed
                                };
                                preFlows = calcper.CalcFlows(argflow, false, 0);
                            }
                            catch
                            {
                                Logger.ShowError("Error in calculate flows");
                                logger.LogError("Error in calculating flows in feed forward");
                                // Switches this run to PreliminaryFlows.
                                AdaptationData.HasErrorInControl = true;
                            }

                        }

                        if(calcperArgs.UseFeedback && HasTrimming && !AdaptationData.HasErrorInControl)
                        {
                            if (trimmingDistance >= trimmingLastDistance)
                            {
                                double pidSumFlow;
                                // Uses the CT reading even when the main loop uses MT.
                                trimingFlowDiffs = TrimmingLoop(temp, CTDesired, calcperArgs.FlowBounds[16], millSetup.HeadStatus, out pidSumFlow, out trimmingCT_Transfered, out sumTrimmingFlow);
                                // newFlow still holds the previous cycle's combined flows, so the
                                // change is measured at trimming indices against what was last
                                // computed.
                                trimmingLastDistance = CalcNeedDistanceAfterChangeInTrimmingLoop(calcperArgs, newFlow, trimingFlowDiffs, speedFiltered);
                                trimmingDistance = 0;
                                trimmingKeepDistance = headOffset;
                                Logger.ShowMessage($"Fine Tune -> Sum Flows: {pidSumFlow:F2}, Need Dist. : {trimmingLastDistance:F1}, CT_Transfered : {trimmingCT_Transfered:F1}    ", 30, ConsoleColor.Yellow);
                            }
                            else
                            {
                                trimmingDistance = DistanceAfterValveChanged(headOffset, trimmingKeepDistance);
                            }
                        }

                        // The remaining distances are only displayed.
                        ftDistance = trimmingLastDistance - trimmingDistance;
                        loopDistance = lastDT - feedforwadLastDistance;
                        Logger.ShowMessage($"Remind distance ->  Main: {loopDistance:F1}, Trimming: {ftDistance:F1}             ", 26, ConsoleColor.Green);

                        for (int i = 0; i < Constants.numFlow; i++)
                        {
                            // Main flow scaled through FlowMultiply, plus the latest trimming
                            // flows, which stay in force between trimming steps.
                            if(!AdaptationData.HasErrorInControl)
                                newFlow[i] = preFlows[i].FlowMultiply(flowCoefs, calcperArgs.FlowBounds[i].Lower, calcperArgs.FlowBounds[i].Upper) + trimingFlowDiffs[i];
                            else
                                newFlow[i] = AdaptationData.PreliminaryFlows[i];
                        }

                        Logger.ShowFlows(FlowLogTypes.NewFlowTemps, newFlow, millSetup.HeadStatus);
                        Logger.LogControlData(millSetup.PieceId, temp, measuredFT, speedFiltered, predictedSpeed, tempMT, CTModel + AdaptationData.CTAdaptation, CT_Transfered, trimmingCT_Transfered, headOffset / 1000f);
                        Logger.LogFlows(millSetup.PieceId, newFlow, FlowLogTypes.Flow, AdaptationData.HasErrorInControl, 0, 0);

                        // Flows are truncated to short for the packet.
                        var setup = Flows.Make(
                                                    newFlow.Select(x => (short)x).ToArray(),
                                                    StateMachine.Preliminary.Value
                                                 );
                        // Tail closing may have started while the flows were calculated.
                        if (!Volatile.Read(ref flgFirstValveIsClosedInStopTracking))
                        {
                            GlobalSocket.Packet.SendFlowSetup(setup, true);
                            AdaptationData.AddSetupFlows(setup.TopFlow, setup.BottomFlow);
                        }

                        for (int i = 0; i < Constants.numFlow; i++)
                        {
                            // Opened and closed valves are detected against the last computed
                            // flows. Bottom closures are recorded with the flow scaled by
                            // BottonFlowCoef.
                            if(AdaptationData.CheckOpened(newFlow[i], prevSentFlows[i]))
                            {
                                AdaptationData.AddOpenTop(i);
                                AdaptationData.AddOpenBottom(i);
                            }
                            else if(AdaptationData.CheckClosed(newFlow[i], prevSentFlows[i]))
                            {
                                AdaptationData.AddCloseTop(i, prevSentFlows[i]);
                                AdaptationData.AddCloseBottom(i, prevSentFlows[i]*Constants.BottonFlowCoef);
                            }
                        }

                        // Updated even when tail closing suppressed the send.
                        prevSentFlows = (float[])newFlow.Clone();
                    }

                }

                if(Volatile.Read(ref ReleaseSteelRecieved))
                {
                    // The flag is cleared so each release signal starts one tracking task.
                    Volatile.Write(ref ReleaseSteelRecieved, false);
                    Logger.LogWithSlabId(millSetup.PieceId, "Stand 6 Released", Valrolor.Log.LogLevel.Information);
                    // Tracking starts at -5.5 until a positive tail sample replaces it.
                    initTailOffset = -5.5;

                    // Each period advances the tail offset by the distance covered at the last
                    // sampled speed. Once any shower's close point is reached, the task snapshots
                    // the flows and switches to closing valves.
                    activeTask = Task.Run(async () =>
                    {
                        try
                        {
                            while (!token.IsCancellationRequested)
                            {
                                double offset;
                                lock (locker)
                                {
                                    offset = initTailOffset;
                                }
                                if (StopTrackingInterMediate(hotTail, TopDelay, BotDelay, speedFiltered, offset, flowsTop))
                                {
                                    Volatile.Write(ref flgFirstValveIsClosedInStopTracking, true);
                                    // Snapshot of the last computed flows; bottom flows are scaled
                                    // by BottonFlowCoef.
                                    Array.Copy(newFlow, flowsTop, Constants.numFlow);
                                    Array.Copy(newFlow.Select(x => x * Constants.BottonFlowCoef).ToArray(), flowsBottom, Constants.numFlow);
                                    while (!token.IsCancellationRequested)
                                    {
                                        // Each valve is closed once when the tail comes within its
                                        // delay distance; entries already zeroed are skipped.
                                        var isClosed = false;
                                        lock (locker)
                                        {
                                            offset = initTailOffset;
                                        }
                                        for (int i = 0; i < Constants.numFlow; i++)
                                        {
                                            
                                            var delayTopTime = Extensions.GetDistanceOfValveCloseDelay(TopDelay[i], speedFiltered, newFlow[i]);
                                            var delayBotTime = Extensions.GetDistanceOfValveCloseDelay(BotDelay[i], speedFiltered, newFlow[i] * Constants.BottonFlowCoef);

                                            var distance = GetDistanceToShower(i, hotTail, offset);

                                            if (distance <= delayTopTime && flowsTop[i] > 0)
                                            {
                                                AdaptationData.AddCloseTop(i, flowsTop[i], true);
                                                flowsTop[i] = 0;
                                                isClosed = true;
                                            }

                                            if (distance <= delayBotTime && flowsBottom[i] > 0)
                                            {
                                                AdaptationData.AddCloseBottom(i, flowsBottom[i]);
                                                flowsBottom[i] = 0;
                                                isClosed = true;
                                            }
                                        }

                                        // A new setup is sent only when at least one valve closed
                                        // during this period.
                                        if (isClosed)
                                        {
                                            Logger.ShowMessage($"Tail Offset : {offset:F1}                            ", 26, ConsoleColor.Green);
                                            var sendFlows = flowsTop.Select(x => (short)x).ToArray();
                                            var sendFlowsBottom = flowsBottom.Select(x => (short)x).ToArray();
                                            GlobalSocket.Packet.SendFlowSetup(Flows.Make(sendFlows, StateMachine.Preliminary.Value, sendFlowsBottom), true);
                                            AdaptationData.AddSetupFlows(sendFlows, sendFlowsBottom);
                                            Logger.ShowFlows(FlowLogTypes.NewFlowTemps, flowsTop, millSetup.HeadStatus, "Hot Tail");
                                            Logger.LogFlows(millSetup.PieceId, flowsTop, FlowLogTypes.StandbyModeTemps, false, 0, offset);
                                        }
                                        lock (locker)
                                        {
                                            // Between samples the offset moves by speed × period /
                                            // 1000.
                                            initTailOffset += CalcDistance(speedFiltered);
                                        }
                                        // Cancellation throws TaskCanceledException here, which
                                        // ends the task.
                                        await Task.Delay(Constants.StopTrackingPredictionPeriod, token);
                                    }
                                }

                                lock (locker)
                                {
                                    initTailOffset += CalcDistance(speedFiltered);
                                }

                                await Task.Delay(Constants.StopTrackingPredictionPeriod, token);
                            }

                        }
                        catch (TaskCanceledException)
                        {
                            // Task was canceled
                        }
                    }, token);
                }
            }
        }
    }
}
