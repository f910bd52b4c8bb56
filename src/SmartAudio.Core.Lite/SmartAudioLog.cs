/*
 * Writes tab-separated log lines to a file in the user's temp folder, one line per call.
 */
using System;
using System.IO;

namespace SmartAudio.Core
{
    public enum Severity
    {
        Info,
        Error
    }

    public static class SmartAudioLog
    {
        private static readonly object _lock = new object();
        private static readonly string _logFile = Path.Combine(Path.GetTempPath(), "SmartAudio3.log");

        /// <summary>
        /// Appends one line to the log file: time, severity, source, message and exception.
        /// </summary>
        public static void Log(string source, Severity severity, string message, Exception ex = null)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}", DateTime.Now, severity, source, message, ex);
            lock (_lock)
            {
                try
                {
                    // Replacing newlines keeps a multi-line exception on one line. The lock orders
                    // writes from several threads, and the empty catch keeps a logging failure
                    // from reaching the caller.
                    File.AppendAllText(_logFile, line.Replace(Environment.NewLine, " ") + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
