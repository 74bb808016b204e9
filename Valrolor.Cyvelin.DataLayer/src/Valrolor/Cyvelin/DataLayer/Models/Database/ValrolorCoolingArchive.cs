/*
 * Holds one archived cooling record for a piece, pairing each measured value with its target; the
 * second cooling rate and the isothermal time and temperature are nullable, while the first rate
 * and DcTemp are always present.
 */
using System;

namespace Valrolor.Cyvelin.DataLayer.Models.Database
{
    public class ValrolorCoolingArchive
    {
        public string PieceId { get; set; }
        public decimal HeadOffset { get; set; }
        public short CoolingRate1 { get; set; }
        public short CoolingRate1Target { get; set; }
        public short? CoolingRate2 { get; set; }
        public short? CoolingRate2Target { get; set; }
        public decimal? IsothermalTime { get; set; }
        public decimal? IsothermalTimeTarget { get; set; }
        public short? IsothermalTemp { get; set; }
        public short? IsothermalTempTarget { get; set; }
        public decimal DcTemp { get; set; }
        public decimal DcTempTarget { get; set; }
        public string Station { get; set; }
        public string Operator { get; set; }
        public DateTime LastUpd { get; set; }

        /// <summary>
        /// Applies AppDbContext.FillCommonProperties to the new row; every other property keeps its
        /// default until the caller sets it.
        /// </summary>
        public static ValrolorCoolingArchive GetNew()
        {
            var res = new ValrolorCoolingArchive();
            AppDbContext.FillCommonProperties(res);
            return res;
        }
    }
}
