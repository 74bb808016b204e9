/*
 * Piece-removed message; it holds only the removed piece's id.
 */
namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L1L2_PIECE_REMOVED
    {
        public string PieceId;
    }
}
