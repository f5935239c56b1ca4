/*
 * Helpers that report through RMWALog at LowTraceLevel, so their entries pass any trace level.
 */
using System;

namespace CalvivoTcl
{
    public class Util
    {
        /// <summary>
        /// Each part becomes its own queued entry; only the first inner exception's message is
        /// logged.
        /// </summary>
        public static void PrintException(Exception e)
        {
            RMWALog.Write(LogCategory.Error, RMWALog.LowTraceLevel, "Exception : " + e.Message);

            if (e.InnerException != null)
            {
                RMWALog.Write(LogCategory.Error, RMWALog.LowTraceLevel, "Inner Exception is " + e.InnerException.Message);
            }
            RMWALog.Write(LogCategory.Error, RMWALog.LowTraceLevel, "Source: " + e.Source);
            RMWALog.Write(LogCategory.Error, RMWALog.LowTraceLevel, "StackTrace:");
            RMWALog.Write(LogCategory.Error, RMWALog.LowTraceLevel, e.StackTrace);
        }

        /// <summary>
        /// A null string converts to 0 and returns true; a failed conversion logs the input, sets
        /// val to -1 and returns false.
        /// </summary>
        public static bool ConvertToInt(string st, out int val)
        {
            try
            {
                val = Convert.ToInt32(st);
                return true;
            }
            catch (Exception e)
            {
                RMWALog.Write(LogCategory.Info, RMWALog.LowTraceLevel, "Number conversion failed. Input string is '" + st + "'. Exception is " + e.Message);
                val = -1;
                return false;
            }
        }
    }
}
