/*
 * Defines a class with no members of its own in this namespace.
 */
using System.Text.Json.Serialization;

namespace Valrolor.Cyvelin.Packet.Models
{
    public class PieceIds
    {
        



    }
}
