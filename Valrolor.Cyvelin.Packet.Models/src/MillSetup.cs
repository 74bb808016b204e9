using Valrolor.Cyvelin.DataLayer.Models;
using System.Runtime.InteropServices;

namespace Valrolor.Cyvelin.Packet.Models
{
    /// <summary>
    /// The mill setup of a piece with the plant's header status and side sweep; lengths in
    /// millimetres.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MillSetup
    {
        public uint PieceId { get; set; }
        public uint SteelGrade { get; set; }
        public float Thickness { get; set; }
        public float DesiredSpeed { get; set; }
        public ushort DesiredFT { get; set; }
        public ushort HotHead { get; set; }
        public ushort HotTail { get; set; }
        /// <summary>
        /// 1 where the header is active, one per header.
        /// </summary>
        [field: MarshalAs(UnmanagedType.ByValArray, SizeConst = Constants.numFlow)]
        public short[] HeadStatus { get; set; }
        public short SideSweep { get; set; }
    }
}
