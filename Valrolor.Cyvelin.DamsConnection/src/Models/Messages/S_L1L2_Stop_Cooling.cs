namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    /// <summary>
    /// Only its arrival is used.
    /// </summary>
    public struct S_L1L2_Stop_Cooling
    {
    }
}
