using Valrolor.Cyvelin.DataLayer;

namespace Valrolor.Cyvelin.Packet.Models
{
    /// <summary>
    /// One cooling sample of a piece as the Interface collects it until stop cooling.
    /// </summary>
    public class StopCoolingData
    {
        public MeasureFlows Flows { get; set; }
        public float WaterTemprature { get; set; }
        public byte CTSelectedPyro { get; set; }
    }
}
