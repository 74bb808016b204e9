/*
 * Start-rolling message; it carries just the id of the piece.
 */
namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L1L2_START_ROLLING
    {
        public string PieceId;
    }
}
