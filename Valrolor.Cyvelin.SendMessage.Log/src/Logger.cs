/*
 * Appends timestamped messages to log.txt in the app's base directory and to the console, each
 * switched by a static flag, with one shared lock serializing calls.
 */
using System;

namespace Valrolor.Cyvelin.SendMessage.Log
{
   public class Logger
    {
        private static object lockObj = new object();

        public static bool LogOnConsole { get; set; } = true;

        public static bool LogOnFile { get; set; } = true;

        public static void Send(string message)
        {
            lock (lockObj)
            {
                // The en-US culture keeps the timestamp format fixed; since this text already ends
                // in a newline, Console.WriteLine adds a second one.
                var log = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", new System.Globalization.CultureInfo("en-US")) + " -> \t" + message + Environment.NewLine;
                if (LogOnFile)
                    System.IO.File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "log.txt", log);

                if (LogOnConsole)
                    Console.WriteLine(log);
            }
        }
    }
}
