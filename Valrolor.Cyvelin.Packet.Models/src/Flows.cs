using Valrolor.Cyvelin.DataLayer.Models;
using System.Linq;
using System.Runtime.InteropServices;

namespace Valrolor.Cyvelin.Packet.Models
{
    /// <summary>
    /// A cooling setup, preliminary or final, as the controller sends it: one flow per header.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Flows
    {
        public uint PieceId { get; set; }
        [field: MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.numFlow)]
        public short[] TopFlow { get; set; }
        [field: MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.numFlow)]
        public short[] BottomFlow { get; set; }
        public short SideSweep { get; set; }
        public ushort HotHead { get; set; }
        public ushort HotTail { get; set; }

        /// <summary>
        /// New flows for the piece of the preliminary setup; without bottom flows the bottom headers
        /// get the top flows times Constants.BottonFlowCoef.
        /// </summary>
        public static Flows Make(short[] topFlows, Flows preliminary, short[] bottomFlows = null)
        {
            return new Flows
            {
                PieceId = preliminary.PieceId,
                TopFlow = topFlows,
                BottomFlow = bottomFlows ?? topFlows.Select(x => (short)(x * Constants.BottonFlowCoef)).ToArray(),
                SideSweep = preliminary.SideSweep,
                HotHead = preliminary.HotHead,
                HotTail = preliminary.HotTail
            };
        }
    }
}
