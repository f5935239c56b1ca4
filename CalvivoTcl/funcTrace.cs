/*
 * Logs method entry on construction and exit on Dispose at HighTraceLevel, naming the method found
 * at stack frame 1, the one that constructed it.
 */
using System;
using System.Diagnostics;

namespace CalvivoTcl
{
    public class funcTrace : IDisposable
    {
        private string sMethodName = "";

        public funcTrace()
        {
            StackFrame traceFrame = new StackFrame(1, true);
            sMethodName = traceFrame.GetMethod().Name;
            RMWALog.Write2(LogCategory.Info, RMWALog.HighTraceLevel, sMethodName, "Call Enter.");
        }

        public void Dispose()
        {
            RMWALog.Write2(LogCategory.Info, RMWALog.HighTraceLevel, sMethodName, "Call End.");
        }
    }
}
