/*
 * Runs the start-tracking phase of cooling. OpenTime computes zone flows from the desired FT and
 * CT, starts a background task that opens each zone's valves as the strip head reaches it, and
 * polls for temperature samples until it decides to leave the phase. GetTemps and GetMillSample
 * are called from other threads; they publish values into static fields with volatile writes and
 * set a flag that the consumers read and clear. The flows and the multiplying factor are locals
 * captured by the background task, so each recalculation in the polling loop changes what the next
 * valve pass sends. The result is the final factor and the last top flows sent, or (-1, null)
 * after a state-machine reset.
 */
using Valrolor.Log;
using Valrolor.Math;
using Valrolor.Math.Control;
using Valrolor.Cyvelin.Calculations.Report;
using Valrolor.Cyvelin.DataLayer.Models;
using Valrolor.Cyvelin.FlowsCorrection;
using Valrolor.Cyvelin.Packet;
using Valrolor.Cyvelin.Packet.Models;
using Valrolor.Cyvelin.RunOut.StateMachine;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Adaptation = Valrolor.Cyvelin.Calculations.Adaptation;

namespace Valrolor.Cyvelin.RunOut.StateMachine
{
    public static class StartTracking
    {
        /// <summary>
        /// Latest cooling sample, written by GetTemps and read by OpenTime; CoolingSampleRecieved
        /// marks a sample not yet consumed.
        /// </summary>
        private static float Speed;
        private static float PredictedSpeed;
        private static float FT;
        private static bool CoolingSampleRecieved;
        private static bool MillSampleRecieved;
        private static double HeadOffset;
        private static float CT;
        /// <summary>
        /// Latest mill sample, written by GetMillSample and consumed by SendFlows.
        /// </summary>
        private static double MillSampleHeadOffset;
        private static float MillSampleSpeed;
        public static void GetTemps(Temperatures data, float predictedSpeed)
        {
            Volatile.Write(ref Speed, data.Speed);
            Volatile.Write(ref PredictedSpeed, predictedSpeed);
            Volatile.Write(ref FT, data.FT);
            // Divided by 1000, the same scaling OpenTime applies to HotHead, so the two are
            // compared in one unit.
            Volatile.Write(ref HeadOffset, data.HeadOffset / 1000.0);
            Volatile.Write(ref CT, data.CT);
            // The flag is written last: a volatile write has release semantics, so a reader that
            // sees true through Volatile.Read also sees the values written above.
            Volatile.Write(ref CoolingSampleRecieved, true);
        }
        public static void GetMillSample(MillSample data)
        {
            Volatile.Write(ref MillSampleHeadOffset, data.HeadOffset / 1000.0);
            Volatile.Write(ref MillSampleSpeed, data.Speed);
            Volatile.Write(ref MillSampleRecieved, true);
        }
        /// <summary>
        /// Returns new top flows when a mill sample arrived and the openings changed, otherwise
        /// prevTopFlows unchanged. The prev arrays are passed by ref so that a send replaces the
        /// caller's copies, which later passes compare against.
        /// </summary>
        private static float[] SendFlows(CalcperArgs calcperArgs, double hotHead, MillSetup millSetup, float flowCoefs, float[] flows, ref float[] prevTopFlows, ref float[] prevBottomFlows)
        {
            var topDelays = calcperArgs.ValvesTopOnDelays;
            var bottomDelays = calcperArgs.ValvesBottomOnDelays;

            if (Volatile.Read(in MillSampleRecieved))
            {
                float speed = Volatile.Read(in MillSampleSpeed);
                var headOffset = Volatile.Read(in MillSampleHeadOffset);
                // Cleared after reading, so each mill sample triggers at most one evaluation.
                Volatile.Write(ref MillSampleRecieved, false);
                float[] currentTopFlows = new float[Constants.numFlow], currentBottomFlows = new float[Constants.numFlow];
                for (var i = 0; i < Constants.numFlow; i++)
                {
                    // Distance left between zone i and the point hotHead behind the measured head;
                    // it shrinks as the head advances. Example: zone at 30, hotHead 5 and
                    // headOffset 32 give 3.
                    var positionPyrometer = Constants.GetDistanceAccordingToLastMillStand(Constants.PositionShower[i]) + hotHead - headOffset;

                    // A zone opens once that distance is within how far the strip travels at this
                    // speed during the valve's open delay; otherwise its flow stays 0.
                    if (positionPyrometer <= topDelays[i].GetDistanceOfValveOpenDelay(speed))
                    {
                        currentTopFlows[i] = flows[i].FlowMultiply(flowCoefs, calcperArgs.FlowBounds[i].Lower, calcperArgs.FlowBounds[i].Upper);
                    }
                    if (positionPyrometer <= bottomDelays[i].GetDistanceOfValveOpenDelay(speed))
                    {
                        currentBottomFlows[i] = (flows[i] * Constants.BottonFlowCoef).FlowMultiply(flowCoefs, calcperArgs.FlowBounds[i].Lower, calcperArgs.FlowBounds[i].Upper);
                    }
                    // Per zone and side, the new flow is compared with the last sent one, and
                    // AdaptationData records an opening when CheckOpened says so.
                    if (Adaptation.AdaptationData.CheckOpened(currentTopFlows[i], prevTopFlows[i]))
                    {
                        Adaptation.AdaptationData.AddOpenTop(i);
                    }
                    if (Adaptation.AdaptationData.CheckOpened(currentBottomFlows[i], prevBottomFlows[i]))
                    {
                        Adaptation.AdaptationData.AddOpenBottom(i);
                    }
                }
                // Nothing is logged or sent unless either side differs from what was last sent.
                if (!prevTopFlows.AreTheSame(currentTopFlows) || !prevBottomFlows.AreTheSame(currentBottomFlows))
                {
                    Logger.ShowMessage($"Sheet length : {headOffset:F1} m , Hot head : {hotHead:F0} m     ", 26, ConsoleColor.Green);
                    Logger.ShowFlows(FlowLogTypes.All, currentTopFlows, millSetup.HeadStatus, "Hot Head");
                    Logger.LogFlows(millSetup.PieceId, currentTopFlows, FlowLogTypes.AfterMaxTemperature, false, headOffset);
                    // The cast truncates, so 123.7 is sent as 123.
                    short[] setupTopFlows = currentTopFlows.Select(x => (short)x).ToArray(), setupBottomFlows = currentBottomFlows.Select(x => (short)x).ToArray();
                    GlobalSocket.Packet.SendFlowSetup(Flows.Make(setupTopFlows, StateMachine.Preliminary.Value, setupBottomFlows));
                    Adaptation.AdaptationData.AddSetupFlows(setupTopFlows, setupBottomFlows);

                    // Clones keep the stored previous flows separate from the array just returned.
                    prevTopFlows = (float[])currentTopFlows.Clone();
                    prevBottomFlows = (float[])currentBottomFlows.Clone();

                    return currentTopFlows;
                }
            }
            // With no new sample, or no change, the last sent top flows are returned again.
            return prevTopFlows;
        }
        public static async Task<(float, float[])> OpenTime(MillSetup millSetup, CalcperArgs calcperArgs, Calcper calcper, float startCoolingSpeed)
        {
            // Start at all zeros, so the first evaluation that opens any zone counts as a change
            // and is sent.
            float[] prevTopFlows = new float[Constants.numFlow], prevBottomFlows = new float[Constants.numFlow];
            float flowsCoef = Constants.FlowCoefInStartTracking;
            // Clears any sample left from before this run; the mill flag is cleared the same way
            // below.
            Volatile.Write(ref CoolingSampleRecieved, false);
            var hotHead = millSetup.HotHead / 1000.0;
            var tempreatureSamplePassedCounter = 0;
            bool reachedReferenceTemperature = false;
            var flowsCoefUpdateCounter = Constants.ExtraBeInStartTracking;
            // Per-sample decrement that takes the factor from its start value down to 1 over
            // ExtraBeInStartTracking samples, e.g. 1.5 over 5 samples gives 0.1.
            var step = (flowsCoef - 1f) / flowsCoefUpdateCounter;
            var tempreatureSampleRecievedCounter = 0;
            bool isCoolingStop = false;
            SpeedPredictor.Instance = new SpeedPredictor(Constants.SamplePeriod, Constants.NoSpeedPredictionSteps);
            var flowsArgs = new MakeFlowsArgs() { CurrentSpeed = startCoolingSpeed, FT = millSetup.DesiredFT, CT = calcperArgs.CTDesired, InitialSpeed = startCoolingSpeed };
            var flows = calcper.CalcFlows(flowsArgs);
            // Zones whose initial flow exceeds 100 count as active; flows {0, 150, 80, 200} give
            // {1, 3}.
            ReportInputs.ActiveStartFlowIndices = flows.Select((flow, index) => new { flow, index }).Where(x => x.flow > 100f).Select(x => x.index).ToArray();
            Logger.LogWithSlabId(millSetup.PieceId, "Start Tracking");
            Logger.LogSlabInformation(millSetup.PieceId, millSetup.SteelGrade, millSetup.DesiredFT, millSetup.DesiredSpeed, millSetup.Thickness, millSetup.HotHead, millSetup.HotTail, millSetup.HeadStatus);
            Logger.LogCoolingInformation(millSetup.PieceId, calcperArgs, Adaptation.AdaptationData.CTAdaptation, true, true, true, Constants.UseMT, Constants.MeasuredFlowToSeverDelay);
            Logger.ShowFlows(FlowLogTypes.All, prevTopFlows, millSetup.HeadStatus, "Hot Head");
            Volatile.Write(ref MillSampleRecieved, false);
            float[] currentTopFlows = null;
            var tokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;

            // Background loop re-evaluating valve openings about every 50 ms with the current
            // factor and flows; an exception from one pass is shown and the loop waits as usual and
            // keeps running until cancelled.
            var task = Task.Run(async () =>
            {
                try
                {
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            currentTopFlows = SendFlows(calcperArgs, hotHead, millSetup, flowsCoef, flows, ref prevTopFlows, ref prevBottomFlows);
                            await Task.Delay(50, token);
                        }
                        catch (Exception ex) when (ex is not TaskCanceledException)
                        {
                            Logger.ShowError($"Error sending flows: {ex.Message}");
                            await Task.Delay(50, token);
                        }
                    }
                }
                catch (TaskCanceledException) { }
            }, token);
            // Polls until a reset or an exit condition; only passes that find a new cooling sample
            // do any work.
            while (true)
            {
                if (StateMachine.ResetStateMachine())
                {
                    await Extensions.StopTask(tokenSource, task);
                    // A reset stops the background task first, then reports -1 with no flows.
                    return (-1, null);
                }
                if (Volatile.Read(in CoolingSampleRecieved))
                {
                    var headOffset = Volatile.Read(in HeadOffset);
                    var predictedSpeed = Volatile.Read(in PredictedSpeed);
                    var ct = Volatile.Read(in CT);
                    float refFT;
                    // The reference FT starts at the desired value, then blends linearly to the
                    // measured one over five samples. With UseDesiredFTInStartTrackingSteps = 5,
                    // sample index 5 uses ratio 0, index 7 uses 0.4, and from index 10 only the
                    // measured FT is used.
                    if (tempreatureSampleRecievedCounter < Constants.UseDesiredFTInStartTrackingSteps)
                    {
                        refFT = millSetup.DesiredFT;
                    }
                    else if (tempreatureSampleRecievedCounter < 10)
                    {
                        float ratio = (tempreatureSampleRecievedCounter - Constants.UseDesiredFTInStartTrackingSteps) / 5f;
                        refFT = (1 - ratio) * millSetup.DesiredFT + ratio * Volatile.Read(in FT);
                    }
                    else
                    {
                        refFT = Volatile.Read(in FT);
                    }
                    tempreatureSampleRecievedCounter++;
                    Volatile.Write(ref CoolingSampleRecieved, false);
                    // Counts samples with CT more than 20 above desired; the count is never reset,
                    // so three such samples, not necessarily in a row, meet the overshoot
                    // condition.
                    if (ct > calcperArgs.CTDesired + 20)
                    {
                        tempreatureSamplePassedCounter++;
                    }
                    bool isPassedOvershoot = tempreatureSamplePassedCounter >= 3;

                    flowsArgs = new MakeFlowsArgs() { CurrentSpeed = predictedSpeed, FT = (ushort)refFT, CT = calcperArgs.CTDesired, InitialSpeed = startCoolingSpeed };
                    // Reassigning flows here is picked up by the background task on its next pass,
                    // together with the current flowsCoef.
                    flows = calcper.CalcFlows(flowsArgs);
                    if (!reachedReferenceTemperature)
                    {
                        // Tapering starts only when three conditions all hold: the head has passed
                        // the CT point plus hotHead, CT is within 20 of desired, and the overshoot
                        // count is met.
                        if (headOffset >= Constants.GetDistanceAccordingToLastMillStand(Constants.DistanceToCT) + hotHead && ct.InRange(calcperArgs.CTDesired, temperatureTolerance: 20) && isPassedOvershoot)
                        {
                            reachedReferenceTemperature = true;
                        }
                    }
                    else
                    {
                        // Each later sample lowers the factor by step, clamped at 1; when the
                        // counter reaches 0, the phase ends normally.
                        flowsCoefUpdateCounter--;
                        flowsCoef -= step;
                        if (flowsCoef < 1.0f)
                        {
                            flowsCoef = 1.0f;
                        }
                        if (flowsCoefUpdateCounter == 0)
                        {
                            isCoolingStop = true;
                            Logger.LogWithSlabId(millSetup.PieceId, "Exit start tracking with normal conditoins");
                        }
                    }
                    // Separate exit: once the head has travelled twice the CT distance, the phase
                    // ends whatever the factor is.
                    if (headOffset >= 2 * Constants.GetDistanceAccordingToLastMillStand(Constants.DistanceToCT))
                    {
                        isCoolingStop = true;
                        Logger.LogWithSlabId(millSetup.PieceId, $"Exit start tracking with the worst conditoins. Flows Coef: {flowsCoef:F2}");
                    }
                    if (isCoolingStop)
                    {
                        break;
                    }
                }
            }
            Adaptation.AdaptationData.StartTrackingExitTime = Adaptation.AdaptationData.GetTime();
            Logger.ShowMessage($"Control State - Coef = {flowsCoef:F2}                                    ", 26, ConsoleColor.Green);
            // The task is stopped before returning, so no further flow setups are sent after the
            // exit is logged.
            await Extensions.StopTask(tokenSource, task);
            return (flowsCoef, currentTopFlows);
        }
    }
}
