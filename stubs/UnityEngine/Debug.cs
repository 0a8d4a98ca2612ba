// Stand-in for Unity's UnityEngine.Debug: writes to the host's log; errors are also kept in Host.Errors.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogError(object message)
        {
            Host.Errors.Add(Convert.ToString(message));
            Write("error: ", message);
        }

        public static void LogException(Exception exception)
        {
            Host.Errors.Add(exception.ToString());
            Write("exception: ", exception);
        }

        private static void Write(string prefix, object message)
        {
            if (Host.Log != null) Host.Log.WriteLine("[log] " + prefix + message);
        }
    }
}
