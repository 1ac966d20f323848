/*
 * Logs to standard error as local time, level word, tag and message; InitLogger only writes one
 * Info line saying the logger started.
 */
using System;

namespace HatfShared
{
    public enum HatfEnv
    {
        Android
    }

    public enum HLogTag
    {
        Misc,
        Http
    }

    public class HLogManager
    {
        public static void InitLogger(HatfEnv env, string level, bool writeToFile)
        {
            HLogger.Info(HLogTag.Misc, "Logger started for {0} at level {1}", env, level);
        }
    }

    /// <summary>
    /// Plain console logging.
    /// </summary>
    public class HLogger
    {
        public static void Info(HLogTag tag, string format, params object[] args)
        {
            // The message goes through string.Format, so literal braces must be doubled, and a
            // placeholder index past the args throws FormatException.
            Write("INFO", tag, string.Format(format, args));
        }

        public static void Error(HLogTag tag, string format, params object[] args)
        {
            Write("ERROR", tag, string.Format(format, args));
        }

        public static void Error(HLogTag tag, Exception exception)
        {
            Write("ERROR", tag, exception.ToString());
        }

        public static void Error(HLogTag tag, Exception exception, string format, params object[] args)
        {
            // Formatted message, then a line break, then the exception's full text with its stack
            // trace.
            Write("ERROR", tag, string.Format(format, args) + Environment.NewLine + exception);
        }

        static void Write(string level, HLogTag tag, string message)
        {
            Console.Error.WriteLine($"{DateTime.Now:HH:mm:ss} {level} [{tag}] {message}");
        }
    }
}
