namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L1L2_PLANT_STATUS
    {
        /// <summary>
        /// One flag per mill stand; nonzero marks a stand in service.
        /// </summary>
        public short[] StandActive;
        /// <summary>
        /// One status per spray header (19, top and bottom together); 1 is available.
        /// </summary>
        public short[] HeadStatus;
        public short SideSweep;

        /// <summary>
        /// Index of the last stand in service, or -1 when none is.
        /// </summary>
        public int GetLastActiveStandNo() => StandActive == null ? -1 : Array.FindLastIndex(StandActive, x => x != 0);
    }
}
