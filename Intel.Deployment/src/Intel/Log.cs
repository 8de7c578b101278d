using System;
using System.Diagnostics;

namespace Intel
{
    /// <summary>
    /// The setup's log. Lines go to <see cref="Sink"/>, which writes to the trace listeners until the
    /// setup application points it at the engine's log.
    /// </summary>
    public static class Log
    {
        public static Action<string> Sink { get; set; } = message => Trace.WriteLine(message);

        public static void WriteLine(string message)
        {
            Sink?.Invoke(message);
        }

        public static void WriteLine(string format, params object[] args)
        {
            WriteLine(string.Format(format, args));
        }

        public static void WriteException(string message)
        {
            WriteLine("Error: " + message);
        }

        public static void WriteException(Exception exception)
        {
            WriteException(exception.ToString());
        }

        public static void WriteException(Exception exception, string message)
        {
            WriteException(message);
            WriteException(exception);
        }
    }
}
