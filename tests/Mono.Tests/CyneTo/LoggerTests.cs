/*
 * Checks the CyneTo Logger through its static methods by capturing console output: which levels
 * pass, how long messages are cut into entries, and that only an enabled, undisposed logger
 * writes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CyneTo;
using Xunit;

namespace Mono.Tests.CyneTo
{
    // One class: the level and the native logger the static methods write through are shared.
    public class LoggerTests
    {
        // What the logger wrote, one "LEVEL text" entry per message or piece.
        private static string[] Capture(Action act)
        {
            TextWriter old = Console.Out;
            StringWriter w = new StringWriter();
            Console.SetOut(w);
            try { act(); } finally { Console.SetOut(old); }
            // Splits at each line-start timestamp; the empty text ahead of the first is dropped
            // and each entry loses its one trailing newline, so a newline inside a message stays
            // in its entry.
            return Regex.Split(w.ToString(), @"(?m)^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} ")
                .Where(e => e.Length > 0)
                .Select(e => e.Substring(0, e.Length - Environment.NewLine.Length)).ToArray();
        }

        [Fact]
        public void LevelDropsLessSevereMessages()
        {
            using (Logger logger = new Logger())
            {
                logger.Level = TraceLevel.WARNING_LEVEL;
                string[] got = Capture(() =>
                {
                    Logger.Debug("d"); Logger.Info("i"); Logger.Warning("w"); Logger.Error("e");
                });
                // Set back before the assert so a failing check does not leave WARNING_LEVEL to
                // later tests.
                logger.Level = TraceLevel.DEGUG_LEVEL;
                Assert.Equal(new[] { "WARNING_LEVEL w", "ERROR_LEVEL e" }, got);
            }
        }

        [Fact]
        public void LongMessagesSplitAtNewlineOrSpaceDroppingOnlyTheBreak()
        {
            // In the second case the space sits at index 220 and the newline at 281, more than 256
            // on, so the cut is at the space and the 81-character rest goes out as one entry.
            string a = new string('a', 220), b = new string('b', 60), c = new string('c', 20);
            using (Logger logger = new Logger())
            {
                logger.Level = TraceLevel.DEGUG_LEVEL;
                // At a newline.
                Assert.Equal(new[] { "INFO_LEVEL " + a, "INFO_LEVEL " + b + " " + b },
                    Capture(() => Logger.Info(a + "\n" + b + " " + b)));
                // At a space: a newline more than 256 on gives way.
                Assert.Equal(new[] { "INFO_LEVEL " + a, "INFO_LEVEL " + b + "\n" + c },
                    Capture(() => Logger.Info(a + " " + b + "\n" + c)));
                // No break left: the rest goes out whole.
                string x = new string('x', 600);
                Assert.Equal(new[] { "ERROR_LEVEL " + x }, Capture(() => Logger.Error(x)));
            }
        }

        [Fact]
        public void OnlyAnEnabledLogWrites()
        {
            // No using here: Dispose is called inside the capture so the fourth message is tried
            // on a disposed logger.
            Logger logger = new Logger();
            logger.Level = TraceLevel.DEGUG_LEVEL;
            string[] got = Capture(() =>
            {
                Logger.Info("1");
                logger.DisableLog();
                Logger.Info("2");
                logger.EnableLog();
                Logger.Info("3");
                logger.Dispose();
                Logger.Info("4");
            });
            Assert.Equal(new[] { "INFO_LEVEL 1", "INFO_LEVEL 3" }, got);
        }
    }
}
