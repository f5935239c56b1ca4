/*
 * Buffers formatted log lines in memory and writes them to a size-rotated trace file from a
 * background worker. Write and Write2 drop messages above TraceLevel, prefix a timestamp, process
 * and thread id and method name, and enqueue the line under the queue lock. The worker started by
 * StartLogThread drains the queue once a second into WriteToFile, which rotates the file past
 * LogFileSize and writes only while Ready is set. Lines dequeued before OpenTrace succeeds are
 * discarded, and setting terminate stops the worker, which then calls CloseTrace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;

namespace CalvivoTcl
{
    public enum LogCategory { Info, Error, Warning };

    public static class RMWALog
    {
        static readonly object sync = new object();
        /// <summary>
        /// Set by OpenTrace on success and cleared by CloseTrace or a failed open; WriteToFile
        /// discards lines while it is false.
        /// </summary>
        public static bool Ready = false;
        public const int LowTraceLevel = 1;
        public const int MidTraceLevel = 4;
        public const int HighTraceLevel = 10;
        /// <summary>
        /// Size in bytes (2 MiB) past which WriteToFile rotates the trace file; the check runs
        /// before each line is written, so a file can exceed it by one line.
        /// </summary>
        public const int LogFileSize = 2097152;

        /// <summary>
        /// Highest suffix kept by MoveOldLogFiles: the file ending in _10 is deleted on rotation,
        /// so at most ten old files remain beside the current one.
        /// </summary>
        public const int LogFileNumber = 10;

        /// <summary>
        /// Starts at the highest level, so every message passes the filter until TraceLevel is
        /// lowered.
        /// </summary>
        static int level = HighTraceLevel;

        public static List<string> withheldLogs = null;

        /// <summary>
        /// Clamps into LowTraceLevel..HighTraceLevel, e.g. 0 becomes 1 and 15 becomes 10; a message
        /// is kept when its level is at most this value, so level-1 messages always pass.
        /// </summary>
        public static int TraceLevel { get { return level; } set { if (value < LowTraceLevel) level = LowTraceLevel; else if (value > HighTraceLevel) level = HighTraceLevel; else level = value; } }

        // Background logging
        private const int MaxLogQueue = 10000;
        /// <summary>
        /// Polled by the worker before each one-second sleep and before each dequeue; once set, the
        /// worker closes the trace file and any lines still queued stay unwritten.
        /// </summary>
        public static bool terminate = false;

        private static BackgroundWorker LogWorker = new BackgroundWorker();
        /// <summary>
        /// Shared between producers and the worker; every access in this class locks the queue
        /// itself.
        /// </summary>
        public static Queue<string> queue = new Queue<string>(MaxLogQueue);
 
        /// <summary>
        /// A second call adds another DoWork handler, and while the worker is still busy
        /// RunWorkerAsync throws InvalidOperationException.
        /// </summary>
        public static void StartLogThread()
        {
            LogWorker.DoWork += new DoWorkEventHandler(LogWorker_DoWork);
            LogWorker.RunWorkerAsync();
        }

        static void LogWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            while (true)
            {
                int count = 0;
                if (terminate)
                    break;
                System.Threading.Thread.Sleep(1000);
                lock (queue)
                {
                    // Snapshot the count so this pass writes only lines queued so far; lines added
                    // meanwhile wait for the next pass.
                    count = queue.Count;
                }
                if (count > 0)
                {
                  
                    while (count-- > 0)
                    {
                        if (terminate)
                            goto ret;
                    
                        // The lock is held across the file write as well, so Write and Write2
                        // callers block while each line is written.
                        lock (queue)
                            WriteToFile(queue.Dequeue());
                    }   
                }
            }

        // Reached by both the break and the goto, so the trace file is closed on either exit path.
        ret:
            CloseTrace();
        }

        private static object writeMutex = new object();
        /// <summary>
        /// Resolved full path after OpenTrace; WriteToFile uses it for the size check and reopen,
        /// MoveOldLogFiles for the rotation names.
        /// </summary>
        public static string traceFile;
        private static StreamWriter fwrite;
        private static FileStream logFs;
        public static int numIndents = 0;
        



        /// <summary>
        /// Resolves fName, creates its folder and opens a shared stream at the file's end. A name
        /// whose second character is not ':' is placed under a Log folder beside the executing
        /// assembly, e.g. trace.log becomes &lt;exe folder&gt;\Log\trace.log. A name shorter than
        /// two characters throws inside the try and is handled like any other failure: an event log
        /// warning, Ready false and a false result.
        /// </summary>
        public static bool OpenTrace(string fName)
        {
            lock (sync)
            {
            traceFile = fName;
            //Reset Indents
            numIndents = 0;

            // Assuming fName is relative path from the application launch location.

            try
            {
                // if fName is not absolte path, prepend the executable folder path
                if (fName[1] != ':')
                {
                    // Get the full path+filename for executing assembly
                    string exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    string exeFolder = Path.GetDirectoryName(exePath);

                    // Make sure that the "Log" folder is present under exeFolder
                    if (!Directory.Exists(exeFolder + @"\Log"))
                        Directory.CreateDirectory(exeFolder + @"\Log");

                    traceFile = exeFolder + @"\Log\" + fName;
                }
                else
                {
                    // Get the FileInfo object to get the directory path
                    FileInfo logFile = new FileInfo(fName);
                    if (!Directory.Exists(logFile.DirectoryName))
                        Directory.CreateDirectory(logFile.DirectoryName);
                }

                // A new file is created with read/write access, an existing one is opened for
                // appending; FileShare.ReadWrite lets other processes open the file while it is
                // held.
                if (!File.Exists(traceFile))
                    logFs = new FileStream(traceFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                else
                    logFs = new FileStream(traceFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);

                fwrite = new StreamWriter(logFs);
                Ready = true;
                return true;
            }
            catch (Exception e)
            {
                EventLog.WriteEntry("Recovery Manager Web Access", "Could not open log file : " + traceFile + ". exception: " + e.Message, EventLogEntryType.Warning);
                Ready = false;
                return false;
            }
            }
        }

        /// <summary>
        /// Does nothing unless a trace is open, so repeated calls only flush and close once.
        /// </summary>
        public static void CloseTrace()
        {
            lock (sync)
            {
            if (Ready)
            {
                fwrite.Flush();
                fwrite.Close();
                logFs.Close();
                Ready = false;
            }
            }
        }

        /// <summary>
        /// Shifts each old file up one suffix, e.g. name to name_1 and name_1 to name_2, and
        /// deletes name_10. Counting down from LogFileNumber empties each destination before it is
        /// reused. Any exception ends the loop silently, leaving the remaining files unmoved.
        /// </summary>
        private static void MoveOldLogFiles()
        {
            try
            {
                //Move old logs
                if (File.Exists(traceFile))
                {
                    string grSource, grDestination;
                    for (int i = LogFileNumber; i >= 0; i--)
                    {
                        grSource = traceFile;
                        if (i != 0)
                            grSource += "_" + i;

                        grDestination = traceFile + "_" + (i + 1);
                        if (File.Exists(grSource))
                        {
                            if (i == LogFileNumber)
                                File.Delete(grSource);
                            else
                                File.Move(grSource, grDestination);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Logs at LowTraceLevel so the message passes any TraceLevel; Write recognises this method
        /// by name and reports its caller instead.
        /// </summary>
        public static void Always(string msg)
        {
            CalvivoTcl.RMWALog.Write(LogCategory.Info, RMWALog.LowTraceLevel, msg);
        }

        // Use when the caller can give the method name
        public static void Write2(LogCategory type, int level, string sMethodName, string msg)
        {
            // Filtered before any formatting work, so suppressed messages cost only this
            // comparison.
            if (level > TraceLevel)
                return;

            // Default method and Class names
            string methodName = "unknown";

            string strLogType = "[" + type.ToString() + "]";
            msg = strLogType + msg;

            methodName = sMethodName;


            // Get process and thread id
            int processId = Process.GetCurrentProcess().Id;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            DateTime now = DateTime.Now;

            // Generate the prefix string
            StringWriter header = new StringWriter();
            // Milliseconds are padded to four digits (45 becomes 0045), process and thread ids to
            // six.
            header.Write("[{0}-{1}-{2} {3}:{4}:{5}.{6} ({7}.{8})] [{9}]",
                now.Year,
                now.Month.ToString().PadLeft(2, '0'),
                now.Day.ToString().PadLeft(2, '0'),
                now.Hour.ToString().PadLeft(2, '0'),
                now.Minute.ToString().PadLeft(2, '0'),
                now.Second.ToString().PadLeft(2, '0'),
                now.Millisecond.ToString().PadLeft(4, '0'),
                processId.ToString().PadLeft(6, '0'),
                threadId.ToString().PadLeft(6, '0'),
                methodName);

            header.Flush();
            header.Close();

            lock (queue)
            {
                // When the queue already holds MaxLogQueue lines, the new line is dropped without
                // notice.
                if (queue.Count < MaxLogQueue)
                    queue.Enqueue(header.ToString() + " " + msg);
            }
            
        }


        // Use this only when the method name called within the method itself
        public static void Write(LogCategory type, int level, string msg)
        {
            if (level > TraceLevel)
                return;

            // Default method and Class names
            string methodName  = "unknown";
            string className     = "unknown";
            string strLogType = "[" + type.ToString() + "]";
            msg = strLogType + msg;

            // Get method and class name from the stack trace
            StackTrace stackTrace = new StackTrace();
            // Frame 0 is Write itself, so frame 1 is its caller.
            if (stackTrace.FrameCount >= 2)
            {
                // Gets the second level frame and its method info
                StackFrame stackFrame = stackTrace.GetFrame(1);
                System.Reflection.MethodBase mBase = stackFrame.GetMethod();

                // If already called from the LogAlways, dump one level deeper in stack trace.
                if (mBase.Name.Contains("Always") && stackTrace.FrameCount > 2)
                {
                    stackFrame = stackTrace.GetFrame(2);
                    mBase = stackFrame.GetMethod();
                }

                methodName = mBase.Name;
                className = mBase.ReflectedType.Name;
            }

            // Get process and thread id
            int processId = Process.GetCurrentProcess().Id;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            DateTime now = DateTime.Now;

            // Generate the prefix string
            StringWriter header = new StringWriter();
            header.Write("[{0}-{1}-{2} {3}:{4}:{5}.{6} ({7}.{8})] [{9}.{10}]",
                now.Year,
                now.Month.ToString().PadLeft(2, '0'),
                now.Day.ToString().PadLeft(2, '0'),
                now.Hour.ToString().PadLeft(2, '0'),
                now.Minute.ToString().PadLeft(2, '0'),
                now.Second.ToString().PadLeft(2, '0'),
                now.Millisecond.ToString().PadLeft(4, '0'),
                processId.ToString().PadLeft(6, '0'),
                threadId.ToString().PadLeft(6, '0'),
                className,
                methodName);
                
            header.Flush();
            header.Close();

            lock (queue)
            {
                if (queue.Count < MaxLogQueue)
                    queue.Enqueue(header.ToString() + " " + msg);
            }

        }


        /// <summary>
        /// Called by the worker for each dequeued line. A file larger than LogFileSize is first
        /// closed, rotated and reopened under the same path. Any exception, including FileInfo's
        /// when traceFile is still null or Length's when the file is missing, drops the line
        /// silently.
        /// </summary>
        public static void WriteToFile(string msg)
        {
            // write the log entries to trace file if and only if trace level is appropriate
            
            try
            {
                // trace file becomes enourmous, we want to discard it
                FileInfo file = new FileInfo(traceFile);

                if (file.Length > LogFileSize)
                {
                    CloseTrace();
                    MoveOldLogFiles();
                    // If this reopen fails, Ready stays false and every later line is discarded.
                    OpenTrace(traceFile);
                }
                
                if (Ready)
                {
                    fwrite.WriteLine(msg);
                    // Flushing each line keeps the file length current for the next size check.
                    fwrite.Flush();
                }
                
            }
            catch (Exception)
            {
            }
        }
    }
}
