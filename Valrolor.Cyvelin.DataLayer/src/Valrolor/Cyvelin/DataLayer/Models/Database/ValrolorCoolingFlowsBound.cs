/*
 * Holds a lower and an upper flow bound for each numbered flow as flat Min and Max columns, and
 * converts them to and from a FlowBounds array. GetArray and FromArray loop Constants.numFlow
 * times and reach the columns by reflection through GetValue and SetValue, which build the
 * property name from the prefix and the one-based index. The loop count must not exceed the 19
 * numbered pairs, because a name with no matching property makes GetProperty return null and the
 * access throw.
 */
using System;

namespace Valrolor.Cyvelin.DataLayer.Models.Database
{
    public class ValrolorCoolingFlowsBound
    {
        public byte Id { get; set; }
        public int Min1 { get; set; }
        public int Min2 { get; set; }
        public int Min3 { get; set; }
        public int Min4 { get; set; }
        public int Min5 { get; set; }
        public int Min6 { get; set; }
        public int Min7 { get; set; }
        public int Min8 { get; set; }
        public int Min9 { get; set; }
        public int Min10 { get; set; }
        public int Min11 { get; set; }
        public int Min12 { get; set; }
        public int Min13 { get; set; }
        public int Min14 { get; set; }
        public int Min15 { get; set; }
        public int Min16 { get; set; }
        public int Min17 { get; set; }
        public int Min18 { get; set; }
        public int Min19 { get; set; }
        public int Max1 { get; set; }
        public int Max2 { get; set; }
        public int Max3 { get; set; }
        public int Max4 { get; set; }
        public int Max5 { get; set; }
        public int Max6 { get; set; }
        public int Max7 { get; set; }
        public int Max8 { get; set; }
        public int Max9 { get; set; }
        public int Max10 { get; set; }
        public int Max11 { get; set; }
        public int Max12 { get; set; }
        public int Max13 { get; set; }
        public int Max14 { get; set; }
        public int Max15 { get; set; }
        public int Max16 { get; set; }
        public int Max17 { get; set; }
        public int Max18 { get; set; }
        public int Max19 { get; set; }
        public string Station { get; set; }
        public string Operator { get; set; }
        public DateTime LastUpd { get; set; }

        private string GetMinMaxString(bool isMax)
        {
            return isMax ? "Max" : "Min";
        }
        private int GetValue(int index, bool isMax)
        {
            // Index is zero-based: index 4 with isMax true reads the property Max5, and the cast
            // unboxes the stored int.
            return (int)GetType().GetProperty($"{GetMinMaxString(isMax)}{index + 1}").GetValue(this);
        }
        private void SetValue(int index, int value, bool isMax)
        {
            GetType().GetProperty($"{GetMinMaxString(isMax)}{index + 1}").SetValue(this, value);
        }

        public FlowBounds[] GetArray()
        {
            var res = new FlowBounds[Constants.numFlow];
            for (int i = 0; i < Constants.numFlow; i++)
            {
                // FromFlowValues receives the Min column first and the Max column second.
                res[i] = FlowBounds.FromFlowValues(GetValue(i, false), GetValue(i, true));
            }

            return res;
        }

        /// <summary>
        /// flowBounds needs at least Constants.numFlow entries; a shorter array throws
        /// IndexOutOfRangeException partway, leaving the earlier columns already overwritten.
        /// </summary>
        public void FromArray(FlowBounds[] flowBounds)
        {
            for (int i = 0; i < Constants.numFlow; i++)
            {
                SetValue(i, flowBounds[i].Upper, true);
                SetValue(i, flowBounds[i].Lower, false);
            }
        }
    }
}
