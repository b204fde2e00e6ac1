/*
 * Logs messages to standard error, one line per call, through a single private writer that every
 * level method calls. Each line holds the local time to the millisecond, the level name and the
 * text.
 */
using System;

namespace LogWrapper
{
    /// <summary>
    /// Writes one line per call, with time and level, to standard error.
    /// </summary>
    public static class Logger
    {
        public static void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        /// <summary>
        /// The format and args go through string.Format, so a brace in the format that is not a
        /// valid placeholder throws a FormatException.
        /// </summary>
        public static void Info(string format, params object[] args)
        {
            Write("INFO", string.Format(format, args));
        }

        public static void Warn(string message)
        {
            Write("WARN", message);
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        private static void Write(string level, string message)
        {
            // DateTime.Now is local time, unlike the UTC creation time that events carry.
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, level, message);
        }
    }
}
