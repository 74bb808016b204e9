/*
 * Cooling watchdog message holding only its message counter.
 */
namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L2L1_COOLING_WATCHDOG
    {
        public short MsgCnt;
    }
}
