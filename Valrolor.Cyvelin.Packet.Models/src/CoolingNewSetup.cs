using System.Runtime.InteropServices;

namespace Valrolor.Cyvelin.Packet.Models
{
    /// <summary>
    /// Tells the Interface that the piece gets a new setup (L2L2_COOLING_NEW_SETUP).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct CoolingNewSetup
    {
        public uint PieceId { get; set; }
    }
}
