namespace CyneTo
{
    /// <summary>
    /// The native log behind a Logger: output goes through it only while it is enabled.
    /// </summary>
    internal struct JalvaTia
    {
        internal int enabled;
    }

    /// <summary>
    /// The native logger a Logger creates; it starts with its JalvaTia, so a pointer to one is
    /// a pointer to the other.
    /// </summary>
    internal struct LoggerNet
    {
        internal JalvaTia tia;
    }
}
