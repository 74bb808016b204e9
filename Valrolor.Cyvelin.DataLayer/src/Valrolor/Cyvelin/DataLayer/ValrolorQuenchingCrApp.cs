/*
 * Declares the two enums that describe a cooling strategy, and a report row summarising how one
 * piece was cooled. CoolingReport holds piece, speed, flow and temperature data, and for
 * CoolingRate1, CoolingRate2, IsothermalTime and IsothermalTemp a target with minimum, maximum,
 * average, standard deviation, PercInTol, PercIn5, PercIn10 and PercIn20 figures. The CoolingRate2
 * and Isothermal groups are nullable, like their counterparts in ValrolorCoolingArchive, while the
 * CoolingRate1 group is not.
 */
using System;
using Microsoft.ML.Data;
using Valrolor.Cyvelin.DataLayer;
using Valrolor.Cyvelin.DataLayer.Models.Database;

namespace Valrolor.Cyvelin.DataLayer
{
    /// <summary>
    /// How a piece is quenched. ValrolorCoolingStrategy.GetStrategy and GetStrategyId map each
    /// combination to a numeric code, so adding a member needs a matching code in both methods.
    /// </summary>
    public enum QuenchingStrategies
    {
        /// <summary>
        /// Being the zero value, Continuous is what default(QuenchingStrategies) yields, matching
        /// the fallback pair in GetStrategy.
        /// </summary>
        Continuous,
        /// <summary>
        /// The enum values 0 and 1 are not the stored strategy codes; those come only from
        /// GetStrategyId.
        /// </summary>
        Isothermal
    }

    /// <summary>
    /// Cooling timing that pairs with the quenching strategy. Only Continuous may be paired with
    /// Late; ValrolorCoolingStrategy.GetStrategy never produces Isothermal with Late.
    /// </summary>
    public enum CoolingStrategies
    {
        /// <summary>
        /// Fast is the zero value, so an unset CoolingStrategies field reads as Fast.
        /// </summary>
        Fast,
        Late,
    }
}
namespace Valrolor.Cyvelin.DataLayer.Models.Database
{
    /// <summary>
    /// Targets, minima and maxima of the rates and the isothermal temperature are short, while
    /// averages, deviations and percentages are decimal, so an average can hold fractions the
    /// limits cannot.
    /// </summary>
    public class CoolingReport
    {
        public string PieceId { get; set; }
        public decimal Thick { get; set; }
        public decimal CoilLen { get; set; }
        public decimal HotHeadLen { get; set; }
        public decimal HotTailLen { get; set; }
        public decimal SelectedPyro { get; set; }
        public string SteelGrade { get; set; }
        /// <summary>
        /// Held as free text here, unlike the byte code in ValrolorCoolingStrategy, so the two are
        /// not interchangeable without a conversion.
        /// </summary>
        public string Strategy { get; set; }
        public decimal CoolingMode { get; set; }
        public decimal TotReqFlow { get; set; }
        public decimal TotProvFlow { get; set; }
        public decimal HtcCoeff { get; set; }
        public decimal WaterTemp { get; set; }
        public decimal OpenedBanks { get; set; }
        /// <summary>
        /// Nullable, like UseFeedback in ValrolorCoolingStrategy, so null stays distinct from
        /// false.
        /// </summary>
        public bool? FeebackIsUsed { get; set; }
        public decimal? HotHeadLenMeasured { get; set; }
        public decimal? HotTailLenMeasured { get; set; }
        public byte NoTrimmingShowers { get; set; }
        public decimal FinishingTempAv { get; set; }
        public decimal FinishingTempStDev { get; set; }
        public decimal FinishingTempTarg { get; set; }
        public decimal PercInTolFinish { get; set; }
        public decimal Speed { get; set; }
        public decimal SpeedMin { get; set; }
        public decimal SpeedMax { get; set; }
        public decimal SpeedAvg { get; set; }
        public decimal SpeedStDev { get; set; }
        public decimal TargetTemp { get; set; }
        /// <summary>
        /// The DcTemp figures have no target of their own and use PercIn10, PercIn20 and PercIn30
        /// bands rather than the 5, 10 and 20 of the rate and isothermal groups.
        /// </summary>
        public decimal DcTempAverage { get; set; }
        public decimal DcTempStDev { get; set; }
        public decimal DcTempMin { get; set; }
        public decimal DcTempMax { get; set; }
        public decimal DcPercInTol { get; set; }
        public decimal DcPercIn10 { get; set; }
        public decimal DcPercIn20 { get; set; }
        public decimal DcPercIn30 { get; set; }
        public short CoolingRate1Target { get; set; }
        public short CoolingRate1Min { get; set; }
        public short CoolingRate1Max { get; set; }
        public decimal CoolingRate1Avg { get; set; }
        public decimal CoolingRate1StDev { get; set; }
        public decimal CoolingRate1PercInTol { get; set; }
        public decimal CoolingRate1PercIn5 { get; set; }
        public decimal CoolingRate1PercIn10 { get; set; }
        public decimal CoolingRate1PercIn20 { get; set; }
        public short? CoolingRate2Target { get; set; }
        public short? CoolingRate2Min { get; set; }
        public short? CoolingRate2Max { get; set; }
        public decimal? CoolingRate2Avg { get; set; }
        public decimal? CoolingRate2StDev { get; set; }
        public decimal? CoolingRate2PercInTol { get; set; }
        public decimal? CoolingRate2PercIn5 { get; set; }
        public decimal? CoolingRate2PercIn10 { get; set; }
        public decimal? CoolingRate2PercIn20 { get; set; }
        public decimal? IsothermalTimeTarget { get; set; }
        public decimal? IsothermalTimeMin { get; set; }
        public decimal? IsothermalTimeMax { get; set; }
        public decimal? IsothermalTimeAvg { get; set; }
        public decimal? IsothermalTimeStDev { get; set; }
        public decimal? IsothermalTimePercInTol { get; set; }
        public decimal? IsothermalTimePercIn5 { get; set; }
        public decimal? IsothermalTimePercIn10 { get; set; }
        public decimal? IsothermalTimePercIn20 { get; set; }
        /// <summary>
        /// Short here, as in ValrolorCoolingArchive, while ValrolorCoolingStrategy holds
        /// IsothermalTemp as decimal?, so a value copied from a strategy needs an explicit cast,
        /// which drops any fraction.
        /// </summary>
        public short? IsothermalTempTarget { get; set; }
        public short? IsothermalTempMin { get; set; }
        public short? IsothermalTempMax { get; set; }
        public decimal? IsothermalTempAvg { get; set; }
        public decimal? IsothermalTempStDev { get; set; }
        public decimal? IsothermalTempPercInTol { get; set; }
        public decimal? IsothermalTempPercIn5 { get; set; }
        public decimal? IsothermalTempPercIn10 { get; set; }
        public decimal? IsothermalTempPercIn20 { get; set; }
        public string Station { get; set; }
        public string Operator { get; set; }
        public DateTime LastUpd { get; set; }
    }
}
