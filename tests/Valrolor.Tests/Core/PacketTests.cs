/*
 * Checks the framing layer and the structure marshalling of the packet library. Analizer escapes
 * marker bytes when building a frame and undoes that when receiving one. Packet sends through a
 * loopback process that hands each frame straight back. GetBytes and FromBytes convert a packed
 * struct with a fixed-length array.
 */
using System.Runtime.InteropServices;
using Valrolor.Packet;
using Xunit;

namespace Valrolor.Tests.Core;

public class PacketTests
{
    /// <summary>
    /// Pack = 1 removes padding: 2 bytes for the ushort and 3·4 for the floats give 14.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct Sample
    {
        public ushort Id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] Values;
    }

    /// <summary>
    /// Send raises PacketReceived at once, so a frame comes back before SendPacket returns.
    /// </summary>
    class Loopback : IPacketProcess
    {
        public event Action<byte[]> PacketReceived;
        public int PortNo => 0;
        public int MinimumPacketSize => 0;
        public void Start() { }
        public void Send(byte[] data) => PacketReceived?.Invoke(data);
        public void Dispose() { }
    }

    [Fact]
    public void Analizer_MakeAndRecieved_RoundTripMarkerBytes()
    {
        byte[] payload = [0x01, 0xFD, 0xFE, 0xFF, 0x02];
        var frame = Analizer.Make(payload);

        // Frame 0xFE … 0xFF; payload bytes 0xFD, 0xFE and 0xFF each become 0xFD followed by 0x00,
        // 0x01 and 0x02.
        Assert.Equal([0xFE, 0x01, 0xFD, 0x00, 0xFD, 0x01, 0xFD, 0x02, 0x02, 0xFF], frame);
        // Bytes outside the frame markers are ignored.
        Assert.Equal(payload, Analizer.Recieved([0x33, .. frame, 0x44]));
    }

    [Fact]
    public void Packet_SendPacket_HandsFunctionCodeAndDataToTheReceiver()
    {
        var packet = new Packet.Packet(new Loopback(), 0, 0);
        (byte function, List<byte> data) got = default;
        packet.PacketReceived += (f, d) => got = (f, d);

        packet.SendPacket(7, [0xFF, 0x10]);

        Assert.Equal(7, got.function);
        Assert.Equal([0xFF, 0x10], got.data);

        got = default;
        // After this send, got stays at its default, so the receiver was never called.
        packet.SendPacket(new byte[0]); // a frame with no payload is dropped
        Assert.Null(got.data);
    }

    [Fact]
    public void GetBytesAndFromBytes_RoundTripByValArray_WithAndWithoutOffset()
    {
        var sample = new Sample { Id = 513, Values = [1.5f, -2f, 870f] };
        var bytes = Packet.Packet.GetBytes(sample);
        Assert.Equal(14, bytes.Length);

        var back = Packet.Packet.FromBytes<Sample>(bytes);
        // Offset 2 skips the two leading 9s.
        var shifted = Packet.Packet.FromBytes<Sample>([9, 9, .. bytes], 2);

        Assert.Equal(513, back.Id);
        Assert.Equal(sample.Values, back.Values);
        Assert.Equal(sample.Values, shifted.Values);
    }
}
