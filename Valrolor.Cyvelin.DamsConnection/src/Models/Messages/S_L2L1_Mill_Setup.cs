namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L2L1_Mill_Setup
    {
        public int SetupType;
        public string PieceId;
        public string SteelGrade;
        public float TargetThickness;
        public float Speed;
        public float FT;
        public float HotHeadLength;
        public float HotTailLength;
        /// <summary>
        /// One flag per mill stand; nonzero marks a dummy (not rolling) stand.
        /// </summary>
        public short[] DummyStand;

        /// <summary>
        /// Index of the first dummy stand, or -1 when every stand rolls.
        /// </summary>
        public int GetDummyStand() => DummyStand == null ? -1 : Array.FindIndex(DummyStand, x => x != 0);
    }
}
