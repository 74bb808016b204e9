/*
 * Connects an IPacketProcess transport to function-coded messages. SendPacket frames data with
 * Analizer.Make before sending it. Incoming raw arrays are unframed by Analizer.Recieved, split
 * into a leading function byte and its payload, and raised through PacketReceived. Start hands
 * control to the transport, and Dispose disposes it. GetBytes and FromBytes turn structs into and
 * out of their marshalled byte layout for use as payloads.
 */
using System.Runtime.InteropServices;

namespace Valrolor.Packet;

public class Packet : IDisposable
{
    readonly IPacketProcess Socket;
    public int PortNo { get; private set; }
    public int MinimumPacketSize { get; private set; }

    public event Action<byte, List<byte>> PacketReceived;

    public Packet(IPacketProcess packetProcess, int portNo, int minimumPacketSize)
    {
        PortNo = portNo;
        MinimumPacketSize = minimumPacketSize;

        Socket = packetProcess;
        Socket.PacketReceived += Socket_PacketReceived;
    }

    public void Start()
    {
        Socket.Start();
    }

    void Socket_PacketReceived(byte[] obj)
    {
        // The first unwrapped byte is the function code; a frame with no payload is dropped.
        var pkt = Analizer.Recieved(obj);
        if (pkt.Count == 0)
            return;
        byte function = pkt[0];
        pkt.RemoveAt(0);
        PacketReceived?.Invoke(function, pkt);
    }

    public void SendPacket(byte[] data)
    {
        Socket.Send(Analizer.Make(data).ToArray());
    }

    public void SendPacket(byte function, byte[] data = null)
    {
        // The function byte goes first, which Socket_PacketReceived later strips off: function
        // 0x10 with data {0xFE} is framed as FE 10 FD 01 FF.
        List<byte> pkt = new() { function };
        if (data is not null)
            pkt.AddRange(data);

        SendPacket(pkt.ToArray());
    }

    public void Dispose()
    {
        Socket?.Dispose();
    }

    public static byte[] GetBytes<T>(T packet) where T : struct
    {
        // This is the marshalled size, which can differ from the managed size; the bytes pass
        // through unmanaged memory that is freed in finally.
        var size = Marshal.SizeOf(packet);

        byte[] bytePacket = new byte[size];

        IntPtr pack = IntPtr.Zero;
        try
        {
            pack = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(packet, pack, false);
            Marshal.Copy(pack, bytePacket, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(pack);
        }
        return bytePacket;
    }

    /// <summary>
    /// The counterpart of GetBytes: reads the marshalled layout of T from data at offset.
    /// </summary>
    public static T FromBytes<T>(byte[] data, int offset = 0) where T : struct
    {
        var size = Marshal.SizeOf<T>();
        IntPtr pack = IntPtr.Zero;
        try
        {
            pack = Marshal.AllocHGlobal(size);
            // Throws unless data holds at least offset plus the marshalled size of T.
            Marshal.Copy(data, offset, pack, size);
            return Marshal.PtrToStructure<T>(pack);
        }
        finally
        {
            Marshal.FreeHGlobal(pack);
        }
    }
}
