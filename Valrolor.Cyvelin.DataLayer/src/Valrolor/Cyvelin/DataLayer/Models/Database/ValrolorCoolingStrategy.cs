/*
 * Holds one cooling strategy row and translates its numeric Strategy code to and from a pair of
 * quenching and cooling enums.
 */
using System;

namespace Valrolor.Cyvelin.DataLayer.Models.Database
{
    public class ValrolorCoolingStrategy
    {
        public const short Level1Cooling = 0;

        public short Id { get; set; }
        public string SteelGrade { get; set; }
        public decimal Thickness { get; set; }
        public byte Strategy { get; set; }
        public short CoolingRate1 { get; set; }
        public short? CoolingRate2 { get; set; }
        public decimal? IsothermalTime { get; set; }
        public decimal? IsothermalTemp { get; set; }
        public decimal Ct { get; set; }
        public bool? UseFeedback { get; set; }
        public string Station { get; set; }
        public string Operator { get; set; }
        public DateTime LastUpd { get; set; }

        public (QuenchingStrategies Quenching, CoolingStrategies Cooling) GetStrategy()
        {
            // Code 2 gives Continuous with Late and 3 gives Isothermal with Fast; every other
            // code, including Level1Cooling (0) and 1, falls to Continuous with Fast.
            switch (Strategy)
            {
                case 2:
                    return (QuenchingStrategies.Continuous, CoolingStrategies.Late);
                case 3:
                    return (QuenchingStrategies.Isothermal, CoolingStrategies.Fast);
                default:
                    return (QuenchingStrategies.Continuous, CoolingStrategies.Fast);
            }
        }
        /// <summary>
        /// Returns 0 whenever level 2 is inactive, whatever the enums; otherwise Continuous with
        /// Fast gives 1, Continuous with Late gives 2 and any other pair gives 3. The result is an
        /// int while Strategy is a byte, so storing it needs a cast.
        /// </summary>
        public static int GetStrategyId(QuenchingStrategies quenching, CoolingStrategies cooling, bool isLevel2Active)
        {
            if (!isLevel2Active) return Level1Cooling;
            if (quenching == QuenchingStrategies.Continuous && cooling == CoolingStrategies.Fast)
                return 1;
            if (quenching == QuenchingStrategies.Continuous && cooling == CoolingStrategies.Late)
                return 2;
            return 3;
        }
    }
}
