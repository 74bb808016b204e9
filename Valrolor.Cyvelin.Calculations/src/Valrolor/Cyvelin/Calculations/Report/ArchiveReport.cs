/*
 * Carries cooling archive records plus FTs and Speeds decimal lists as one report value.
 */
using Valrolor.Cyvelin.DataLayer.Models.Database;
using System.Collections.Generic;

namespace Valrolor.Cyvelin.Calculations.Report
{
    /// <summary>
    /// Record equality compares these list references, not their contents.
    /// </summary>
    public record ArchiveReport(List<ValrolorCoolingArchive> Archives, List<decimal> FTs, List<decimal> Speeds);
}
