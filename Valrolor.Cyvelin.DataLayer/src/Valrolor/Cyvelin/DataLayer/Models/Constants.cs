/*
 * Gathers the algorithm's tuning switches, limits and position tables in one static class. Most
 * values are compile-time constants, which are copied into callers at build time, so changing one
 * means rebuilding every assembly that uses it. The four static properties can instead be changed
 * at run time, and the whole process shares them.
 */
namespace Valrolor.Cyvelin.DataLayer.Models {
    /// <summary>
    /// Cyvelin Algorithm Constants
    /// in a stand percent 1.3 increase in velocity effect in 5 Cp decrease
    /// </summary>
    public class Constants {
        public const bool UseFTFeedForwardInStartTracking = true;

        public const bool FTFeedForward = true;

        public const bool SpeedFeedForward = true;

        public const bool UseSpeedPredictor = true;

        public const int NoSpeedPredictionSteps = 4;

        public const int TOTAL_STAND_NUM = 7;

        /// <summary>
        /// in one second water flow(in m3) coming out of the water curtain
        /// </summary>
        public const float WaterCurtainFlowRate = 100;

        /// <summary>
        /// The open and close triggers have the same value.
        /// </summary>
        public const float ShowerOpenValueTrigger = 120.00001f;
        public const float ShowerCloseValueTrigger = 120.00001f;
        public const float TopShowerCloseValveEnd = 80;
        public const float BottomShowerCloseValveEnd = 80;

        public const float CTToreranceForAdaptationStableWindow = 0.02F;

        public const float MinimumDistanceInStableWindows = 100;

        public const bool OnlyDefaultGrade = true;

        /// <summary>
        /// Matches the "3095" entry of GradesHelper.Grades. Here it is a number, while
        /// GradesHelper.GetSpeed looks grades up by string.
        /// </summary>
        public const uint DefaultGrade = 3095;

        public const bool UseLowerValueForUpperBoundInFlowCorrection = false;

        public const float CTRange = 10;

        public const float CTBoundCoefWithTrimming = 1.5f;

        public const float CTBoundTrimmingToMainRatio = 0.75F;

        public const float NeedTimeForValveChanges = 2;

        public const float CTBoundCoefWithoutTrimming = 1;

        public const int FlowOptimizationStepSizeInFineTuning = 1;

        public const double FineTuneSwitchPenalty = 15;

        public const int FlowOptimizationStepSize = 5;

        public const int FlowOptimizationStepsCount = 4;

        public const bool UseAverageInCalculatingFlows = true;

        public const bool AllowZeroFlowForTrimmingShowers = true;

        public const int UseDesiredFTInStartTrackingSteps = 5;

        public const int ExtraBeInStartTracking = 8;

        public const float FlowDifferenceToTaskAction = 20;

        public const int NoPeriodAddedForNoAction = 12;

        public const int StopTrackingPredictionPeriod = 50;

        public const int error_bound = 1;

        public const int FlowLowerBound = 10;

        public const float BottonFlowCoef = 0.9f;

        public const int iteration = 5;

        public const int co = 1;

        public const int c = 3;

        /// <summary>
        /// Length of the per-position flow arrays in MeasureFlows and of each position table below.
        /// </summary>
        public const int numFlow = 19;

        public const int numFlowTrimming = 3;

        /// <summary>
        /// Each of these five tables has 19 entries, one per flow position. Entry by entry,
        /// distance1 is PositionShower minus 1, distance3 is plus 1, distance4 is plus 11 and
        /// allowed_start_positions is minus 2. For the first position that gives 7, 9, 19 and 6
        /// against 8. Changing one table alone breaks this pattern.
        /// </summary>
        public static readonly int[] PositionShower = {8, 10, 13, 15, 17, 19, 22, 24, 26, 29,
            31, 33, 35, 38, 40, 42, 46, 48, 51 };

        public static readonly int[] distance1 = {7, 9, 12, 14, 16, 18, 21, 23, 25, 28,
            30, 32, 34, 37 ,39, 41, 45, 47, 50 };

        public static readonly int[] distance3 = {9, 11, 14, 16, 18, 20, 23, 25, 27, 30,
            32, 34, 36, 39, 41, 43, 47, 49, 52 };

        public static readonly int[] distance4 = {19, 21, 24, 26, 28, 30, 33, 35, 37, 40,
            42, 44, 46, 49, 51 ,53, 57, 59, 62 };

        public static readonly short[] allowed_start_positions = {6, 8, 11, 13, 15, 17, 20, 22, 24,
            27, 29, 31, 33, 36, 38, 40, 44, 46, 49 };

        /// <summary>
        /// With FlowBounds' factor of 2, an upper bound of 100 percent equals this value.
        /// </summary>
        public const int MaxFlow = 200;

        public const int SampleRate = 2;

        public const int DistanceToCT = 58;

        public const int DistanceToMT = 44;
        public const int DistanceToFT = 0;

        public const int NoOfFieldSamples = 68;

        public const float RollingRollersDistance = 5.5f;

        public const float MaxSpeedCoeficient = 0.95f;  // to start tracking smoother

        public static bool UseMT { get; set; } = false;

        public static float MeasuredFlowToSeverDelay { get; set; } = 0;

        public static float FlowCoefInStartTracking { get; set; } = 1.2f;

        public static float DistanceXrayToLastMillStand { get; set; } = 6.5f;

        /// <summary>
        /// This is one over SampleRate: 2 samples per second give 0.5 seconds.
        /// </summary>
        public static float SamplePeriod => 0.5f;

        /// <summary>
        /// Adds DistanceXrayToLastMillStand, so with its default of 6.5 a distance of 58 gives
        /// 64.5. The result follows any run-time change to that property.
        /// </summary>
        public static float GetDistanceAccordingToLastMillStand(int distance) {
            return distance + DistanceXrayToLastMillStand;
        }
    }
}
