/*
 * Writes timestamped, level-tagged messages to the console through static methods gated by one
 * shared threshold. Constructing a Logger allocates a native record, enables it and makes it the
 * record that every static call checks. Each level method compares the threshold with its own
 * level, then SplitLog cuts long messages into pieces and Log prints each piece. EnableLog,
 * DisableLog and Dispose call Module1 on the instance's record.
 */
namespace CyneTo
{
    using Microsoft.VisualC;
    using System;
    using System.Runtime.InteropServices;

    public partial class Logger : IDisposable
    {
        /// <summary>
        /// A message is written only when its level is at least this value; the default is the
        /// lowest level, so every level passes.
        /// </summary>
        private static TraceLevel enabledLevel = TraceLevel.DEGUG_LEVEL;
        private unsafe LoggerNet* log;

        /// <summary>
        /// The native logger the last constructor created; the static methods write through it.
        /// </summary>
        private static unsafe LoggerNet* current;

        /// <summary>
        /// Each new instance replaces current, so static calls that follow read the newest
        /// instance's record.
        /// </summary>
        public unsafe Logger()
        {
            this.log = (LoggerNet*) Marshal.AllocHGlobal(sizeof(LoggerNet));
            Module1.Enable((NativeLog*) this.log);
            current = this.log;
        }

        private static unsafe void Log(string s, TraceLevel lev)
        {
            // Nothing is written before a Logger is constructed, or while the record's enabled
            // field is zero.
            if (current != null && current->log.enabled != 0)
            {
                Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + lev + " " + s);
            }
        }

        private unsafe void ReleaseLog()
        {
           Module1.Disable((NativeLog*) this.log);
        }

        public unsafe void DisableLog()
        {
            Module1.Disable((NativeLog*) this.log);
        }

        public unsafe void EnableLog()
        {
           Module1.Enable((NativeLog*) this.log);
        }

        public static void Error(string s)
        {
            // Lower values are more verbose: with the threshold at WARNING_LEVEL (2), Warning and
            // Error are written while Info and Debug return.
            if (enabledLevel <= TraceLevel.ERROR_LEVEL)
            {
                SplitLog(s, TraceLevel.ERROR_LEVEL);
            }
        }

        public static void Info(string s)
        {
            if (enabledLevel <= TraceLevel.INFO_LEVEL)
            {
                SplitLog(s, TraceLevel.INFO_LEVEL);
            }
        }

        private static void SplitLog(string s, TraceLevel lev)
        {
            string piece;
            int start = 0;
            int end;
            // Only messages over 256 characters are split; shorter ones, including empty ones,
            // reach Log whole.
            if (s.Length > 0x100)
            {
                int length = s.Length;
                while (start < length)
                {
                    if ((length - start) < 0x100)
                    {
                        piece = s.Substring(start);
                        end = length;
                    }
                    else
                    {
                        // The break search starts 206 past start, or 50 before the end if sooner;
                        // with start 0 and length 600 it starts at 206.
                        end = s.IndexOf('\n', Math.Min((start + 0x100) - 50, length - 50));
                        // A newline more than 256 past start gives way to a space, which is used at
                        // any distance.
                        if (end < 0 || (end - start) > 0x100)
                        {
                            end = s.IndexOf(' ', Math.Min((start + 0x100) - 50, length - 50));
                        }
                        // When no break is found, the rest of the message goes out as one piece,
                        // however long.
                        if (end < 0)
                        {
                            piece = s.Substring(start);
                            end = length;
                        }
                        else
                        {
                            piece = s.Substring(start, end - start);
                        }
                    }
                    Log(piece, lev);
                    // Moving one past end drops the newline or space at the break: with length 600
                    // and a newline at 230, the next piece starts at 231 and its search begins at
                    // 437.
                    start = end + 1;
                }
            }
            else
            {
                Log(s, lev);
            }
        }

        /// <summary>
        /// Only a call with disposing set to true releases the log.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseLog();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public static void Debug(string s)
        {
            if (enabledLevel <= TraceLevel.DEGUG_LEVEL)
            {
                SplitLog(s, TraceLevel.DEGUG_LEVEL);
            }
        }

        public static void Warning(string s)
        {
            if (enabledLevel <= TraceLevel.WARNING_LEVEL)
            {
                SplitLog(s, TraceLevel.WARNING_LEVEL);
            }
        }

        /// <summary>
        /// This is an instance property, but it reads and writes the static threshold that all
        /// instances share.
        /// </summary>
        public TraceLevel Level
        {
            get
            {
                return enabledLevel;
            }
            set
            {
                enabledLevel = value;
            }
        }
    }
}
