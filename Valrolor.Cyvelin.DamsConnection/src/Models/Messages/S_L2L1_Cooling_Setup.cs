/*
 * Cooling setup message for a piece: a message counter, top and bottom header flows, side sweep,
 * and hot head and tail lengths.
 */
namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L2L1_Cooling_Setup
    {
        public string PieceId1;
        public short MsgCnt;
        public short[] TopHeadFlow;
        public short[] BotHeadFlow;
        public short SideSweep;
        public float HotHeadLen;
        public float HotTailLen;
    }
}
