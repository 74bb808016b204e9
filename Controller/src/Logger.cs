/*
 * Writes the controller's log lines to a file and to the console, each switched on its own by
 * LogOnFile and LogOnConsole. LogBase stamps a line with the time and appends it to the file. The
 * public helpers format piece data, pass it to LogBase and, where they print, write to the console
 * through Write in a color. ShowMessage overwrites a fixed console row and puts the cursor back,
 * or prints a plain line when output is redirected.
 */
using System;
using System.Linq;
using Valrolor.Cyvelin.FlowsCorrection;

namespace Valrolor.Log
{
    public enum LogLevel
    {
        Debug,
        Information,
        Warning,
        Error
    }

    public enum FlowLogTypes
    {
        All,
        AfterMaxTemperature,
        Flow,
        NewFlowTemps,
        StandbyModeTemps
    }

    /// <summary>
    /// The controller's log: lines go to the console and to log.txt beside the program. ShowMessage
    /// writes a status line at a fixed console row when the console is a terminal.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Serializes each file append and each console write, so a color change and its text are
        /// not mixed with another thread's output.
        /// </summary>
        private static readonly object lockObj = new object();

        public static bool LogOnConsole { get; set; } = true;

        public static bool LogOnFile { get; set; } = true;

        public static string LogFileName { get; set; } = AppDomain.CurrentDomain.BaseDirectory + "log.txt";

        public static void LogBase(string message)
        {
            lock (lockObj)
            {
                // In a custom format "/" is the culture's date separator, so the fixed en-US
                // culture keeps slashes whatever the machine culture is.
                var log = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff", new System.Globalization.CultureInfo("en-US")) + " -> \t" + message + Environment.NewLine;
                // AppendAllText opens, appends and closes the file on each call; an IO failure is
                // thrown back to the caller.
                if (LogOnFile)
                    System.IO.File.AppendAllText(LogFileName, log);
            }
        }

        public static void LogWithSlabId(uint pieceId, string message, LogLevel level = LogLevel.Information)
        {
            // For id 7, Warning and "x" the line is "[Warning] Piece 7: x"; only Error prints in
            // red on the console.
            var line = $"[{level}] Piece {pieceId}: {message}";
            LogBase(line);
            if (LogOnConsole)
                Write(line, level == LogLevel.Error ? ConsoleColor.Red : ConsoleColor.Gray);
        }

        public static void ShowError(string message)
        {
            // The file line carries the "[Error]" prefix, while the console line is the bare
            // message in red.
            LogBase("[Error] " + message);
            if (LogOnConsole)
                Write(message, ConsoleColor.Red);
        }

        public static void ShowMessage(string message, int line, ConsoleColor color)
        {
            if (!LogOnConsole)
                return;
            lock (lockObj)
            {
                // A redirected output has no cursor to move, so the message goes out as an
                // ordinary line without its trailing whitespace.
                if (Console.IsOutputRedirected)
                {
                    Console.WriteLine(message.TrimEnd());
                    return;
                }
                // The cursor is saved and restored so that later Write lines continue where they
                // were, not at the status row.
                var (left, top) = Console.GetCursorPosition();
                Console.SetCursorPosition(0, line);
                Console.ForegroundColor = color;
                Console.Write(message);
                Console.ResetColor();
                Console.SetCursorPosition(left, top);
            }
        }

        public static void ShowFlows(FlowLogTypes type, float[] flows, short[] headStatus, string title = null)
        {
            // Without a title the line is labeled with the type's name.
            if (LogOnConsole)
                Write($"{title ?? type.ToString()}: {FormatFlows(flows, headStatus)}", ConsoleColor.Cyan);
        }

        public static void LogFlows(uint pieceId, float[] flows, FlowLogTypes type, bool hasErrorInControl, double headOffset, double tailOffset = 0)
        {
            // Goes only to the file, and without head status, so every flow is printed as a
            // number.
            LogBase($"Piece {pieceId}: {type} Error: {hasErrorInControl} Head: {headOffset:F1} Tail: {tailOffset:F1} Flows: {FormatFlows(flows, null)}");
        }

        public static void LogControlData(uint pieceId, float ct, float ft, float speed, float predictedSpeed, float mt, float ctModel, float ctTransfered, float trimmingCtTransfered, float headOffset)
        {
            LogBase($"Piece {pieceId}: CT: {ct:F1}, FT: {ft:F1}, MT: {mt:F1}, Speed: {speed:F2}, Predicted Speed: {predictedSpeed:F2}, CT Model: {ctModel:F1}, CT Transfered: {ctTransfered:F1}, Trimming CT Transfered: {trimmingCtTransfered:F1}, Head: {headOffset:F1}");
        }

        public static void LogSlabInformation(uint pieceId, uint steelGrade, double desiredFT, double desiredSpeed, double thickness, double hotHead, double hotTail, short[] headStatus)
        {
            // Head statuses are joined with no separator: {1,0,1} gives "101".
            LogBase($"Piece {pieceId}: Grade: {steelGrade}, FT: {desiredFT:F0}, Speed: {desiredSpeed:F2}, Thickness: {thickness:F2}, Hot Head: {hotHead:F0}, Hot Tail: {hotTail:F0}, Heads: {string.Join("", headStatus)}");
        }

        public static void LogCoolingInformation(uint pieceId, CalcperArgs args, float ctAdaptation, bool ftFeedForward, bool speedFeedForward, bool useSpeedPredictor, bool useMT, float measuredFlowToSeverDelay)
        {
            LogBase($"Piece {pieceId}: {args.QuenchingStrategy} - {args.CoolingStrategy}, CT: {args.CTDesired:F0}, CR1: {args.CoolingRate1:F1}, CR2: {args.CoolingRate2:F1}, IT: {args.IsothermalTempratureDesired:F0} ({args.InIsothermalSeconds:F1} s), CT Adaptation: {ctAdaptation:F1}, " +
                $"FT FF: {ftFeedForward}, Speed FF: {speedFeedForward}, Speed Predictor: {useSpeedPredictor}, Use MT: {useMT}, Flow To Sever Delay: {measuredFlowToSeverDelay:F2}");
        }

        /// <summary>
        /// Each flow is rounded to a whole number, and a head with status 0 shows "-": flows {12.6,
        /// 30} with status {1, 0} give "13 -". A non-null headStatus needs an entry for each flow.
        /// </summary>
        private static string FormatFlows(float[] flows, short[] headStatus) =>
            string.Join(" ", flows.Select((x, i) => headStatus != null && headStatus[i] == 0 ? "-" : x.ToString("F0")));

        private static void Write(string message, ConsoleColor color)
        {
            lock (lockObj)
            {
                // Setting the color, writing the line and resetting the color under one lock keeps
                // another thread's line from taking this color.
                Console.ForegroundColor = color;
                Console.WriteLine(message);
                Console.ResetColor();
            }
        }
    }
}
