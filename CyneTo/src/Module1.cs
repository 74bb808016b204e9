namespace CyneTo
{
    internal static class Module1
    {
        /// <summary>Enables the native log.</summary>
        internal static unsafe void Enable(NativeLog* log)
        {
            log->enabled = 1;
        }

        /// <summary>Disables the native log, also on release: nothing more reaches the output.</summary>
        internal static unsafe void Disable(NativeLog* log)
        {
            log->enabled = 0;
        }
    }
}
