/*
 * Holds one piece's identifier together with an array of up-flow float values.
 */
using System.Text.Json.Serialization;

namespace Valrolor.Cyvelin.Packet.Models
{
    public class PieceData
    {
        
        public float[] Piece_Data_UpFlows { get; set; }
        public uint PieceId { get; set; }
        




    }
}
