/*
 * Mill sample payload, laid out sequentially with 4-byte packing: speed, head offset and a release
 * flag.
 */
using System.Runtime.InteropServices;

namespace Valrolor.Cyvelin.Packet.Models
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MillSample
    {
        public float Speed { get; set; }
        /// <summary>
        /// Millimetres.
        /// </summary>
        public float HeadOffset { get; set; }
        public bool SheetIsReleasedFromLastMillingStand { get; set; }
    }
}
