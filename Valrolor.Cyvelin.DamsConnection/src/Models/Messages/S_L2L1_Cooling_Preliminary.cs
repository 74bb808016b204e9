/*
 * Preliminary cooling setup for a piece: top and bottom header flows, side sweep state, and hot
 * head and tail lengths.
 */
namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L2L1_Cooling_Preliminary
    {
        public string PieceId;
        public short[] TopHeadFlow;
        public short[] BotHeadFlow;
        public short SideSweepSts;
        public float HotHeadLen;
        public float HotTailLen;
    }
}
