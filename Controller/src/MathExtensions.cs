namespace Valrolor.Math
{
    /// <summary>
    /// Float helpers of the controller. Kept in the Controller so that Valrolor.Math is seen only where
    /// System.Math is written out.
    /// </summary>
    public static class FloatExtensions
    {
        /// <summary>
        /// Scales an open flow by coef and keeps it within [lower, upper]; a closed flow stays 0.
        /// </summary>
        public static float FlowMultiply(this float flow, float coef, float lower, float upper)
        {
            if (flow <= 0)
                return 0;
            return System.Math.Clamp(flow * coef, lower, upper);
        }

        public static bool InRange(this float value, float target, float temperatureTolerance) =>
            System.Math.Abs(value - target) <= temperatureTolerance;

        public static bool AreTheSame(this float[] first, float[] second) =>
            first.AsSpan().SequenceEqual(second);
    }
}
