/*
 * Drives CyneTo's static logging through one Logger instance, whose constructor makes it the
 * target of the static calls; leaving the using block disables its native log again.
 */
using System;
using CyneTo;

// The CyneTo logger's example: level filtering, a long message split, silence after DisableLog.
internal static class Program
{
    private static void Main()
    {
        using (Logger logger = new Logger())
        {
            logger.Level = TraceLevel.INFO_LEVEL;
            Logger.Debug("debug: dropped, below the level");
            Logger.Info("info: written");
            Logger.Warning("warning: written");
            Logger.Error("error: written");

            string words = "";
            // Builds a text over 256 characters with spaces in it, so SplitLog sends it out in
            // several pieces.
            for (int i = 1; words.Length < 400; i++)
            {
                words += "word" + i + " ";
            }
            Logger.Info("long message: " + words.Trim());

            logger.DisableLog();
            Logger.Error("error after DisableLog: dropped");
            Console.WriteLine("DisableLog called: the error logged after it is not shown.");
        }
    }
}
