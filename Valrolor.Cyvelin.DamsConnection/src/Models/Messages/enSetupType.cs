/*
 * Setup types; its single member marks adding a new sheet.
 */
namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    public enum enSetupType
    {
        ADD_NEW_SHEET
    }
}
