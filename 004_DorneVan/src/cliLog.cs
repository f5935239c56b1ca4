namespace DorneVan
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    class cliLog
    {
        public cliLog()
        {
        }

        /*** CLI EXECUTION INFO ***/
        static public bool isDisabled = false;
        static public bool isCLILog = false;
        /// <summary>
        /// Messages above this level are dropped; info is the default until changed.
        /// </summary>
        static public FenroRix.LogLevel logLevel = FenroRix.LogLevel.info;

        /// <summary>
        /// Write a message out into cli log
        /// </summary>
        /// <param name="mLevel"> message level</param>
        /// <param name="msg"> message itself, string</param>
        static public void writeMessage(FenroRix.LogLevel mLevel, string msg, int executionStage = 0)
        {
            // Writes only when logging is switched on and has not been disabled by an earlier
            // failure.
            if (cliLog.isDisabled == true || cliLog.isCLILog == false)
                return;

            try
            {
                // Check log level against config file log level
                if (mLevel > cliLog.logLevel)
                    return;

                // Write message to the log file
                StreamWriter sw = File.AppendText(Environment.GetEnvironmentVariable("CALVIVO_SRA_LOG_FILE", EnvironmentVariableTarget.Process));
                sw.WriteLine(msg + " " + ((executionStage == 0) ? "" : executionStage.ToString()));
                // Flush and close on every call so each line reaches the file even if the process
                // ends right after.
                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
                // Once writing fails, later calls return at the top instead of retrying; the
                // exception still reaches the caller.
                cliLog.isDisabled = true;
                throw e;
            }
        }

        /// <summary>
        /// Kept out of inlining so the stack frame that funcTrace reads one level up stays the
        /// traced method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public void writeMessageInner(string methodName, FenroRix.LogLevel mLevel, bool entered, string msg, int executionStage = 0)
        {
            if (cliLog.isDisabled == true || cliLog.isCLILog == false)
                return;

            try
            {
                // Check log level against config file log level
                if (mLevel == FenroRix.LogLevel.none || mLevel > cliLog.logLevel)
                    return;

                // Write message to the log file
                StreamWriter sw = File.AppendText(Environment.GetEnvironmentVariable("CALVIVO_SRA_LOG_FILE", EnvironmentVariableTarget.Process));
                // Example: methodName "a.Run", verbose, stage 3030, entered gives
                // "MSG:;LOGLEVEL=verbose;METHODNAME=a.Run;3030;ENTERED".
                sw.WriteLine(String.Format("MSG:{0};LOGLEVEL={1};METHODNAME={2}{3}{4}", msg, mLevel.ToString(), methodName, (executionStage == 0) ? "" : (";" + executionStage.ToString()), entered ? ";ENTERED" : ";EXITED" ));
                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
                cliLog.isDisabled = true;
                throw e;
            }
        }
    }

}
