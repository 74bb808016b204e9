/*
 * Stores flow bounds as percentages and exposes them as flow values twice as large.
 */
namespace Valrolor.Cyvelin.DataLayer.Models
{
    public class FlowBounds
    {
        private const int PercentCoef = 2;

        /// <summary>
        /// Takes the lower bound first, then the upper.
        /// </summary>
        public FlowBounds(int lowerPercent, int upperPecent)
        {
            UpperPercent = upperPecent;
            LowerPercent = lowerPercent;
        }

        public int UpperPercent { get; set; }
        public int LowerPercent { get; set; }

        public int Upper
        {
            get
            {
                return UpperPercent * PercentCoef;
            }
        }

        public int Lower
        {
            get
            {
                return LowerPercent * PercentCoef;
            }
        }

        /// <summary>
        /// Integer division truncates: FromFlowValues(15, 201) stores 7 and 100, so Lower returns
        /// 14 and Upper returns 200.
        /// </summary>
        public static FlowBounds FromFlowValues(int lower, int upper)
        {
            return new FlowBounds(lower / PercentCoef, upper / PercentCoef);
        }
    }
}
