/*
 * Defines the setup/measure and top/bottom enums and a row type holding 19 flow values for one
 * piece, one side and one flow type. FromArray sets the text labels and PieceId, applies
 * AppDbContext.FillCommonProperties, then copies the flows in by reflection.
 */
using Microsoft.EntityFrameworkCore;
using System;

namespace Valrolor.Cyvelin.DataLayer.Models.Database
{
    public enum FlowTypes
    {
        Setup,
        Measure
    }

    public enum FlowPositions
    {
        Top,
        Bottom
    }

    public class PmPieceHistCooling
    {
        public static PmPieceHistCooling FromArray(string pieceId, double[] flows, FlowPositions position, FlowTypes type)
        {
            // Any position other than Top, including an out-of-range cast value, is stored as
            // "BOT"; likewise any type other than Setup becomes "MEASURE".
            var ret = new PmPieceHistCooling()
            {
                Position = position == FlowPositions.Top ? "TOP" : "BOT",
                Type = type == FlowTypes.Setup ? "SETUP" : "MEASURE",
                PieceId = pieceId
            };
            AppDbContext.FillCommonProperties(ret);

            FillFlows(flows, ret);

            return ret;
        }

        /// <summary>
        /// Element i goes to Flow{i+1}, so flows[0] fills Flow1; the array needs at least
        /// Constants.numFlow entries, and a NaN or infinite double throws OverflowException on the
        /// decimal conversion.
        /// </summary>
        private static void FillFlows(double[] array, PmPieceHistCooling ret)
        {
            for (int i = 0; i < Constants.numFlow; i++)
                ret.GetType().GetProperty($"Flow{i + 1}").SetValue(ret, (decimal)array[i]);
        }

        public string PieceId { get; set; }
        public string Position { get; set; }
        public string Type { get; set; }
        public decimal Flow1 { get; set; }
        public decimal Flow2 { get; set; }
        public decimal Flow3 { get; set; }
        public decimal Flow4 { get; set; }
        public decimal Flow5 { get; set; }
        public decimal Flow6 { get; set; }
        public decimal Flow7 { get; set; }
        public decimal Flow8 { get; set; }
        public decimal Flow9 { get; set; }
        public decimal Flow10 { get; set; }
        public decimal Flow11 { get; set; }
        public decimal Flow12 { get; set; }
        public decimal Flow13 { get; set; }
        public decimal Flow14 { get; set; }
        public decimal Flow15 { get; set; }
        public decimal Flow16 { get; set; }
        public decimal Flow17 { get; set; }
        public decimal Flow18 { get; set; }
        public decimal Flow19 { get; set; }
        public string Station { get; set; }
        public string Operator { get; set; }
        public DateTime LastUpd { get; set; }
    }
}
