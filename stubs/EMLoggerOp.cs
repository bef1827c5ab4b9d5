// Stand-in for the vendor's EMLoggerOp assembly: writes log messages to the console, errors to
// standard error.
using System;

namespace EMLoggerOp
{
    public static class EMLogger
    {
        public static void LogInfoSystemOperation(string message) => Console.WriteLine(message);

        public static void LogException(string message, bool showUser) => Console.Error.WriteLine(message);
    }
}
