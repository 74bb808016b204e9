/*
 * Frames byte payloads and unframes them. Make wraps data between a begin byte and an end byte and
 * escapes reserved values. Recieved reverses that, so Recieved(Make(x).ToArray()) gives back x.
 */
namespace Valrolor.Packet;

public static class Analizer
{
    public const byte PACKET_BEGIN_BYTE = 0xFE;
    public const byte PACKET_END_BYTE = 0xFF;
    /// <summary>
    /// Payload bytes from 0xFD up are reserved, so Make sends each of them as this escape byte
    /// followed by its offset from 0xFD.
    /// </summary>
    public const byte PACKET_DYMMY_BYTE = 0xFD;

    public static List<byte> Recieved(byte[] list)
    {
        bool isDummy = false;
        List<byte> pkt = new List<byte>();

        // Cleared at the first end byte, so any bytes after it, including a further frame, are
        // ignored.
        bool store = true;
        foreach (byte b in list)
        {
            if (store)
            {
                switch (b)
                {
                    case PACKET_BEGIN_BYTE:
                        isDummy = false;
                        // Drops whatever was collected before the begin byte, so stray leading
                        // bytes are discarded.
                        pkt.Clear();
                        break;
                    case PACKET_END_BYTE:
                        store = false;
                        break;
                    case PACKET_DYMMY_BYTE:
                        isDummy = true;
                        break;
                    default:
                        if (isDummy)
                        {
                            // Undoes the escape: 0xFD 0x01 decodes to 0x01 + 0xFD = 0xFE.
                            pkt.Add((byte)(b + PACKET_DYMMY_BYTE));
                            isDummy = false;
                        }
                        else
                        {
                            pkt.Add(b);
                        }
                        break;
                }
            }
        }

        return pkt;
    }

    public static List<byte> Make(byte[] list)
    {
        List<byte> pkt = new List<byte>() { PACKET_BEGIN_BYTE };

        for (int i = 0; i < list.Length; i++)
        {
            byte b = list[i];
            if (b < PACKET_DYMMY_BYTE)
            {
                pkt.Add(b);
            }
            else
            {
                pkt.Add(PACKET_DYMMY_BYTE);
                pkt.Add((byte)(b - PACKET_DYMMY_BYTE));
            }
        }

        pkt.Add(PACKET_END_BYTE);
        return pkt;
    }
}
