namespace Valrolor.Cyvelin.DamsConnection.Models.Messages
{
    /// <summary>
    /// Level 1 cooling sample: pyrometer temperatures, strip position and speed, measured header flows.
    /// Offsets in millimetres.
    /// </summary>
    public struct S_L1L2CoolingSample
    {
        public string PieceId1;
        public short OperativeMode1;
        public float HeadOffset1;
        public float TailOffset1;
        public float Speed1;
        public float FT1;
        public float MT1;
        public float CT1;
        public short[] SelectedPyro;
        public short[] TopHeadFlow;
        public short[] BotHeadFlow;
        public float LpLineTemperature;

        /// <summary>
        /// Finishing, middle and coiling temperature, in that order.
        /// </summary>
        public float[] GetTemperatures() => [FT1, MT1, CT1];
    }
}
