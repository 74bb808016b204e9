/*
 * New-cooling-setup message naming only the affected piece by id.
 */
namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public struct S_L2L2_Cooling_New_Setup
    {
        public string PieceId;
    }
}
