/*
 * Transport contract for raw frames: start receiving, raise arrivals, send arrays.
 */
namespace Valrolor.Packet;

public interface IPacketProcess : IDisposable
{
    event Action<byte[]> PacketReceived;
    int PortNo { get; }
    int MinimumPacketSize { get; }
    void Start();
    void Send(byte[] data);
}
