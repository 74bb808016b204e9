/*
 * Start-cooling message carrying the piece id and its speed.
 */
namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L1L2StartCooling
    {
        public string PieceId;
        public float Speed;
    }
}
