using Valrolor.Packet.IP;

namespace Valrolor.Cyvelin.Packet
{
    /// <summary>
    /// The one packet link of a program to the other.
    /// </summary>
    public static class GlobalSocket
    {
        public static PacketSocket Packet { get; private set; }

        /// <summary>
        /// Opens the link and starts receiving. The Interface takes the default names, the controller
        /// passes partner: true to take the other end.
        /// </summary>
        public static void StartPacket(bool partner = false)
        {
            var process = new IPProcess(partner);
            Packet = new PacketSocket(new global::Valrolor.Packet.Packet(process, process.PortNo, process.MinimumPacketSize));
            Packet.Packet.Start();
        }
    }
}
