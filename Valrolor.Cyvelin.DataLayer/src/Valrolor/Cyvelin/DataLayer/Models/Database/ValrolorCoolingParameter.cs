/*
 * Stores the on and off delays of 19 top and 19 bottom valves as decimal columns and exchanges
 * them with four float arrays. GetArrays and FromArray each call a private helper once per side
 * and switch, and the helper loops Constants.numFlow times, building names such as
 * TopValve3DelayOn from the side, the one-based index and the switch, then reading or writing that
 * property by reflection. FieldToLevelOneFlowDelay, Id and the Station, Operator and LastUpd
 * columns are outside this exchange and must be set directly.
 */
using System;

namespace Valrolor.Cyvelin.DataLayer.Models.Database
{
    /// <summary>
    /// Base delay settings. Unlike ValrolorCoolingAdaptation, every delay here is non-nullable, so
    /// every valve always has a value.
    /// </summary>
    public class ValrolorCoolingParameter
    {
        /// <summary>
        /// The reflection helpers depend on the exact name pattern of Top or Bottom, Valve, number,
        /// Delay, On or Off, so renaming one of these properties breaks GetArrays and FromArray at
        /// run time rather than at compile time.
        /// </summary>
        public decimal TopValve1DelayOn { get; set; }
        public decimal TopValve1DelayOff { get; set; }
        public decimal TopValve2DelayOn { get; set; }
        public decimal TopValve2DelayOff { get; set; }
        public decimal TopValve3DelayOn { get; set; }
        public decimal TopValve3DelayOff { get; set; }
        public decimal TopValve4DelayOn { get; set; }
        public decimal TopValve4DelayOff { get; set; }
        public decimal TopValve5DelayOn { get; set; }
        public decimal TopValve5DelayOff { get; set; }
        public decimal TopValve6DelayOn { get; set; }
        public decimal TopValve6DelayOff { get; set; }
        public decimal TopValve7DelayOn { get; set; }
        public decimal TopValve7DelayOff { get; set; }
        public decimal TopValve8DelayOn { get; set; }
        public decimal TopValve8DelayOff { get; set; }
        public decimal TopValve9DelayOn { get; set; }
        public decimal TopValve9DelayOff { get; set; }
        public decimal TopValve10DelayOn { get; set; }
        public decimal TopValve10DelayOff { get; set; }
        public decimal TopValve11DelayOn { get; set; }
        public decimal TopValve11DelayOff { get; set; }
        public decimal TopValve12DelayOn { get; set; }
        public decimal TopValve12DelayOff { get; set; }
        public decimal TopValve13DelayOn { get; set; }
        public decimal TopValve13DelayOff { get; set; }
        public decimal TopValve14DelayOn { get; set; }
        public decimal TopValve14DelayOff { get; set; }
        public decimal TopValve15DelayOn { get; set; }
        public decimal TopValve15DelayOff { get; set; }
        public decimal TopValve16DelayOn { get; set; }
        public decimal TopValve16DelayOff { get; set; }
        public decimal TopValve17DelayOn { get; set; }
        public decimal TopValve17DelayOff { get; set; }
        public decimal TopValve18DelayOn { get; set; }
        public decimal TopValve18DelayOff { get; set; }
        public decimal TopValve19DelayOn { get; set; }
        public decimal TopValve19DelayOff { get; set; }
        public decimal BottomValve1DelayOn { get; set; }
        public decimal BottomValve1DelayOff { get; set; }
        public decimal BottomValve2DelayOn { get; set; }
        public decimal BottomValve2DelayOff { get; set; }
        public decimal BottomValve3DelayOn { get; set; }
        public decimal BottomValve3DelayOff { get; set; }
        public decimal BottomValve4DelayOn { get; set; }
        public decimal BottomValve4DelayOff { get; set; }
        public decimal BottomValve5DelayOn { get; set; }
        public decimal BottomValve5DelayOff { get; set; }
        public decimal BottomValve6DelayOn { get; set; }
        public decimal BottomValve6DelayOff { get; set; }
        public decimal BottomValve7DelayOn { get; set; }
        public decimal BottomValve7DelayOff { get; set; }
        public decimal BottomValve8DelayOn { get; set; }
        public decimal BottomValve8DelayOff { get; set; }
        public decimal BottomValve9DelayOn { get; set; }
        public decimal BottomValve9DelayOff { get; set; }
        public decimal BottomValve10DelayOn { get; set; }
        public decimal BottomValve10DelayOff { get; set; }
        public decimal BottomValve11DelayOn { get; set; }
        public decimal BottomValve11DelayOff { get; set; }
        public decimal BottomValve12DelayOn { get; set; }
        public decimal BottomValve12DelayOff { get; set; }
        public decimal BottomValve13DelayOn { get; set; }
        public decimal BottomValve13DelayOff { get; set; }
        public decimal BottomValve14DelayOn { get; set; }
        public decimal BottomValve14DelayOff { get; set; }
        public decimal BottomValve15DelayOn { get; set; }
        public decimal BottomValve15DelayOff { get; set; }
        public decimal BottomValve16DelayOn { get; set; }
        public decimal BottomValve16DelayOff { get; set; }
        public decimal BottomValve17DelayOn { get; set; }
        public decimal BottomValve17DelayOff { get; set; }
        public decimal BottomValve18DelayOn { get; set; }
        public decimal BottomValve18DelayOff { get; set; }
        public decimal BottomValve19DelayOn { get; set; }
        public decimal BottomValve19DelayOff { get; set; }
        public decimal FieldToLevelOneFlowDelay { get; set; }
        public string Station { get; set; }
        public string Operator { get; set; }
        public DateTime LastUpd { get; set; }
        public int Id { get; set; }

        /// <summary>
        /// The tuple order is top-on, bottom-on, top-off, bottom-off, the same as
        /// ValrolorCoolingAdaptation.GetArrays.
        /// </summary>
        public (float[], float[], float[], float[]) GetArrays()
        {
            // Each array is sized to Constants.numFlow, so only that many valves per side are
            // copied; a count above 19 would name a missing property and throw.
            var topOnArray = new float[Constants.numFlow];
            var bottomOnArray = new float[Constants.numFlow];
            var topOffArray = new float[Constants.numFlow];
            var bottomOffArray = new float[Constants.numFlow];

            // The fill order differs from the return order without effect, since each call writes
            // only its own array; only the tuple order in the return matters to callers.
            FillArray(topOnArray, "Top", "On");
            FillArray(topOffArray, "Top", "Off");
            FillArray(bottomOnArray, "Bottom", "On");
            FillArray(bottomOffArray, "Bottom", "Off");

            return (topOnArray, bottomOnArray, topOffArray, bottomOffArray);
        }

        /// <summary>
        /// Parameters follow the GetArrays tuple order, so its four items can be passed back in
        /// sequence; each array needs at least Constants.numFlow entries, and a failure partway
        /// leaves the earlier properties already changed.
        /// </summary>
        public void FromArray(float[] topOnDelays, float[] bottomOnDelays, float[] topOffDelays, float[] bottomOffDelays)
        {
            FillProperties(topOnDelays, "Top", "On");
            FillProperties(topOffDelays, "Top", "Off");
            FillProperties(bottomOnDelays, "Bottom", "On");
            FillProperties(bottomOffDelays, "Bottom", "Off");

        }
        /// <summary>
        /// For example, i = 2 with "Top" and "On" reads TopValve3DelayOn into array[2].
        /// </summary>
        void FillArray(float[] array, string valvePosition, string valveOnOff)
        {
            for (int i = 0; i < Constants.numFlow; i++)
            {
                // The boxed value is a decimal, so it must be unboxed as decimal before converting
                // to float; casting the object straight to float would throw InvalidCastException.
                // A float keeps about seven significant digits, so a round trip through FromArray
                // can change the stored decimal slightly.
                array[i] = (float)(decimal)GetType().GetProperty($"{valvePosition}Valve{i + 1}Delay{valveOnOff}").GetValue(this);
            }
        }
        /// <summary>
        /// Writes array[i] into the property named exactly as FillArray reads it, so the two
        /// helpers address the same column for each index.
        /// </summary>
        void FillProperties(float[] array, string valvePosition, string valveOnOff)
        {
            for (int i = 0; i < Constants.numFlow; i++)
            {
                // The explicit float-to-decimal conversion throws OverflowException for NaN,
                // infinity or a magnitude beyond the decimal range, which stops the loop with the
                // earlier properties already set.
                GetType().GetProperty($"{valvePosition}Valve{i + 1}Delay{valveOnOff}").SetValue(this, (decimal)array[i]);
            }
        }
    }
}
