using System.Runtime.InteropServices;

namespace Valrolor.Cyvelin.Packet.Models
{
    /// <summary>
    /// A cooling sample: the pyrometer temperatures, offsets in millimetres and the speed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Temperatures
    {
        public float FT { get; set; }
        public float MT { get; set; }
        public float CT { get; set; }
        public float HeadOffset { get; set; }
        public float TailOffset { get; set; }
        public float Speed { get; set; }
    }
}
