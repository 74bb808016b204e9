namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    /// <summary>
    /// Speed and Offset hold one value per mill stand.
    /// </summary>
    public struct S_L1L2_MillSample
    {
        public bool MetalInLastStand;
        public float DcPinchrollSpeed;
        public float[] Speed;
        public float[] Offset;
    }
}
