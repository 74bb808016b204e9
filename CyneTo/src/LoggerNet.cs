namespace CyneTo
{
    /// <summary>
    /// The native log behind a Logger: output goes through it only while it is enabled.
    /// </summary>
    internal struct NativeLog
    {
        internal int enabled;
    }

    /// <summary>
    /// The native logger a Logger creates; it starts with its NativeLog, so a pointer to one is
    /// a pointer to the other.
    /// </summary>
    internal struct LoggerNet
    {
        internal NativeLog log;
    }
}
