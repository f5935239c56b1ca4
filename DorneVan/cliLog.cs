/*
 * Static logging helpers that write timestamped, level-filtered messages to the console and to a
 * log file in a configurable folder, rotating that file once it passes a size limit. The filter
 * level, folder, size limit and rotated-file count are static fields shared by every method, and
 * the size and count can be saved to and reloaded from string values under
 * HKLM\Software\ZENTETRA\SRM. writeMessage, writeMessageLogOnly and Always take the caller's name
 * from the stack, build a header, and pass the line to WriteToLogFile, which calls MoveOldLogFiles
 * before appending. Numeric message codes are turned into text through arrayMgm lookups in
 * GetFinalMessageString.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;
using FenroRix;

namespace DorneVan
{
    public partial class cliLog
    {
        // Constant used for function return values.
        public const int SUCCESS = 0;

        // File name to use for trace logging.
        public const string constLogFileName = @"ZENTETRA_SRA.log";

        /// <summary>
        /// A message is written only when its level is at or below this value in enum order
        /// (error=0 up to trivia=4). At info, verbose and trivia messages are dropped; error,
        /// warning and info pass.
        /// </summary>
        static FenroRix.LogLevel iUserLogLevel = LogLevel.info;

        /// <summary>
        /// Folder that holds the log file. It starts as the executable's folder, and SetLogFolder
        /// falls back to that folder when it fails.
        /// </summary>
        static string sLogFolder = Application.StartupPath;

        /// <summary>
        /// Size limit in bytes: 2 * 1024 * 1024 = 2,097,152. A file larger than this is rotated
        /// before the next write. The registry stores the limit in MB.
        /// </summary>
        static int iLogFileSize = 2 * 1024 * 1024;

        /// <summary>
        /// Highest rotation suffix kept. With 20, MoveOldLogFiles leaves at most
        /// ZENTETRA_SRA.log_0001 through _0020 next to the current file.
        /// </summary>
        static int iLogFileNumber = 20;

        /// <summary>
        /// All fields are static, so building an instance resets the level and folder for every
        /// caller. Size and count are left as they are.
        /// </summary>
        public cliLog()
        {
            iUserLogLevel = LogLevel.info;
            sLogFolder = Application.StartupPath;
        }
        /// <summary>
        /// The new level is set before the confirmation is logged at info. When the new level is
        /// error or warning, that confirmation is filtered out.
        /// </summary>
        public static void SetLogLevel(LogLevel iNewLogLevel)
        {
            using (new funcTrace())
            {
                iUserLogLevel = iNewLogLevel;
                writeMessage(LogLevel.info, iNewLogLevel.ToString(), 3036);
            }
        }

        public static void SetLogFileNumberToReg(int iMaxNumber)
        {
            using (new funcTrace())
            {
                int iMessageCode = 0;
                try
                {
                    string sKey = "Software\\ZENTETRA\\SRM";

                    // The key is opened for writing. If it does not exist, nothing is created and
                    // the new count lasts only for this process. An exception here, such as when
                    // write access to HKLM is denied, skips the in-memory update below.
                    RegistryKey myKey = Registry.LocalMachine.OpenSubKey(sKey,true);
                    if (myKey != null)
                    {
                        myKey.SetValue("LogNumber", iMaxNumber.ToString(), RegistryValueKind.String);
                        myKey.Close();
                    }
                    // The count takes effect even when the registry key is absent. Unlike
                    // LoadLogFileNumber, this method does not reject values below 1.
                    iLogFileNumber = iMaxNumber;
                    writeMessage(LogLevel.info, iLogFileNumber.ToString(), 3043);
                }
                catch (Exception exc)
                {
                    // Code 1001 is the generic code this class uses for any caught exception.
                    iMessageCode = 1001;
                    writeMessage(LogLevel.error, exc.ToString(), iMessageCode);
                }
            }
        }

        public static void SetLogSizeToReg(int iMBLogSize)
        {
            using (new funcTrace())
            {
                int iMessageCode = 0;
                try
                {
                    string sKey = "Software\\ZENTETRA\\SRM";

                    RegistryKey myKey = Registry.LocalMachine.OpenSubKey(sKey,true);
                    if (myKey != null)
                    {
                        // Stored as a string holding megabytes, because LoadLogSize reads it back
                        // with a string cast and TryParse.
                        myKey.SetValue("LogSize", iMBLogSize.ToString(), RegistryValueKind.String);
                        myKey.Close();
                    }
                    // Converted to bytes, so 5 becomes 5,242,880. The product is an int, so only
                    // sizes up to 2047 MB fit.
                    iLogFileSize = iMBLogSize * 1024 * 1024;
                    writeMessage(LogLevel.info, iLogFileSize.ToString(), 3042);
                }
                catch (Exception exc)
                {
                    iMessageCode = 1001;
                    writeMessage(LogLevel.error, exc.ToString(), iMessageCode);
                }
            }
        }

        /// <summary>
        /// The registry is read again on every call. If the value is missing or invalid, the
        /// current in-memory count is returned.
        /// </summary>
        public static int GetLogFileNumber()
        {
            using (new funcTrace())
            {
                LoadLogFileNumber();
                return cliLog.iLogFileNumber;
            }
        }

        /// <summary>
        /// Same pattern as GetLogFileNumber. The result is in bytes, not the MB stored in the
        /// registry.
        /// </summary>
        public static int GetLogSize()
        {
            using (new funcTrace())
            {
                LoadLogSize();
                return cliLog.iLogFileSize;
            }
        }

        public static void LoadLogFileNumber()
        {
            using (new funcTrace())
            {
                int iMessageCode = 0;
                try
                {
                    string sKey = "Software\\ZENTETRA\\SRM";
                    // The key is opened read-only. A value stored as anything other than a string
                    // makes the cast below throw, which is caught and logged as 1001.
                    RegistryKey myKey = Registry.LocalMachine.OpenSubKey(sKey);
                    if (myKey != null)
                    {
                        string sTemp = (string)myKey.GetValue("LogNumber", null);
                        if (!String.IsNullOrEmpty(sTemp))
                        {
                            int iTemp = 0;

                            // Only positive integers replace the count. An empty, non-numeric,
                            // zero or negative value leaves the current count in place.
                            if (int.TryParse(sTemp, out iTemp))
                            {
                                // log file number has to be larger than 0
                                if (iTemp > 0)
                                {
                                    cliLog.iLogFileNumber = iTemp;
                                }
                            }
                        }
                        myKey.Close();
                    }
                }
                catch (Exception exc)
                {
                    iMessageCode = 1001;
                    writeMessage(LogLevel.error, exc.ToString(), iMessageCode);
                }

                // The resulting count is logged on every path, even after a failure.
                writeMessage(LogLevel.info, iLogFileNumber.ToString(), 3045);
            }
        }

        public static void LoadLogSize()
        {
            using (new funcTrace())
            {
                int iMessageCode = 0;
                try
                {
                    string sKey = "Software\\ZENTETRA\\SRM";
                    RegistryKey myKey = Registry.LocalMachine.OpenSubKey(sKey);
                    if (myKey != null)
                    {
                        string sLogSizeMB = (string)myKey.GetValue("LogSize", null);
                        if (!String.IsNullOrEmpty(sLogSizeMB))
                        {
                            int iTemp = 0;

                            if (int.TryParse(sLogSizeMB, out iTemp))
                            {
                                // log file size has to be larger than 0
                                if (iTemp > 0)
                                {
                                    // For example, a registry value of "10" gives 10,485,760
                                    // bytes.
                                    cliLog.iLogFileSize = iTemp * 1024 * 1024;
                                }
                            }
                        }
                        myKey.Close();
                    }
                }
                catch (Exception exc)
                {
                    iMessageCode = 1001;
                    writeMessage(LogLevel.error, exc.ToString(), iMessageCode);
                }

                writeMessage(LogLevel.info, iLogFileSize.ToString(), 3044);
            }
        }

        /// <summary>
        /// Returns SUCCESS (0), or 2014 when the folder can't be created or checked. The message
        /// 3035 is logged before the switch, so it lands in the old folder.
        /// </summary>
        public static int SetLogFolder(string sNewLogFolder)
        {
            using (new funcTrace())
            {
                int iMessageCode = SUCCESS;

                writeMessage(LogLevel.info, sNewLogFolder, 3035);

                // make sure the specified log folder exists
                try
                {
                    if (!Directory.Exists(sNewLogFolder))
                    {
                        // A missing folder is created, including any missing parent folders.
                        Directory.CreateDirectory(sNewLogFolder);
                    }

                    // The folder is switched only after it is confirmed or created, so later
                    // writes never aim at a folder that failed here.
                    cliLog.sLogFolder = sNewLogFolder;
                }
                catch (Exception ex)
                {
                    writeMessage(LogLevel.error, ex.Message, 1001);
                    iMessageCode = 2014;

                    // use default log folder
                    cliLog.sLogFolder = Application.StartupPath;
                }

                return iMessageCode;
            }
        }

        public static void exitWithMessage(FenroRix.LogLevel iMsgLogLevel,
            string sMessage,
            int iMessageCode)
        {
            // This check only decides whether the text reaches the console; nothing goes to the
            // log file. The process exits with the message code as its exit code whatever the
            // level.
            if (iUserLogLevel >= iMsgLogLevel)
            {
                Console.WriteLine(sMessage);
            }
            Environment.Exit(iMessageCode);
        }

        /// <summary>
        /// SUCCESS returns the caller's text unchanged. Any other code looks up a template and, if
        /// the code has a tag name, puts the caller's text in place of "{tag}". For example, a
        /// template "Folder {path} invalid" with tag "path" and text "D:\x" gives "Folder D:\x
        /// invalid". Without a tag, the caller's text is dropped.
        /// </summary>
        private static string GetFinalMessageString(string sOptionalMsg,
            int iMessageCode)
        {
            if (iMessageCode == SUCCESS)
            {
                return sOptionalMsg;
            }

            string sFuncMsg = arrayMgm.GetMessageStringById(iMessageCode);
            string sFinalMsg = "";
            string sTagName = arrayMgm.GetCustomMessageTagName(iMessageCode);
            if (!String.IsNullOrEmpty(sTagName))
            {
                sFinalMsg = sFuncMsg.Replace("{" + sTagName + "}", sOptionalMsg);
            }
            else
            {
                sFinalMsg = sFuncMsg;
            }

            return sFinalMsg;
        }

        /// <summary>
        /// sFuncName is the caller name worked out by the public wrappers. The code is padded to
        /// four digits in the header, so 35 becomes "ZENTETRA_0035". The process id separates lines
        /// from several processes that share one log file.
        /// </summary>
        public static void writeMessageInner(string sFuncName,
            LogLevel iMsgLogLevel,
            bool writeToConsole,
            string sOptionalMsg,
            int iMessageCode)
        {
            // Does the current loglevel allow writing the desired message?
            if (iUserLogLevel >= iMsgLogLevel)
            {
                // Start the message with a standard time stamp and function
                string sMessage = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                    " '" + sFuncName + "' ZENTETRA_" + iMessageCode.ToString("0000") + " " +                    
                    iMsgLogLevel.ToString() + " (id=" + Process.GetCurrentProcess().Id.ToString()  + ")]  ";

                // WriteToLogFile swallows its own errors, so this catch mostly sees failures from
                // the message lookup or the console. It logs a 1001 line and then rethrows to the
                // caller.
                try
                {
                    // Construct the correct message string.
                    sMessage += GetFinalMessageString(sOptionalMsg, iMessageCode);

                    // Write the string to the console or log file based on the
                    //  parameter and input value that was passed to the function.
                    if (writeToConsole)
                    {
                        Console.WriteLine(sMessage);
                    }
                    // The file always gets the line. writeToConsole only controls the console
                    // copy.
                    WriteToLogFile(sMessage, false);
                }
                catch (Exception exc)
                {
                    sMessage = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                        " '" + sFuncName + "' ZENTETRA_1001 " +                        
                        iMsgLogLevel.ToString() + " (id=" + Process.GetCurrentProcess().Id.ToString() + ")]  " + exc.Message;
                    Console.WriteLine(sMessage);
                    WriteToLogFile(sMessage, false);
                    throw exc;
                }
            }
        }

        public static void writeMessageLogOnly(LogLevel iMsgLogLevel,
            string sOptionalMsg,
            int iMessageCode)
        {
            // Frame 1 is the method that called writeMessageLogOnly. It must be called directly; a
            // helper in between would have its own name recorded.
            StackFrame callerFrame = new StackFrame(1, true);
            string sInternalFuncName = callerFrame.GetMethod().ReflectedType.Name + "." + callerFrame.GetMethod().Name;

            writeMessageInner(sInternalFuncName, iMsgLogLevel, false, sOptionalMsg, iMessageCode);
        }

        public static void writeMessage(LogLevel iMsgLogLevel, string sOptionalMsg,
            int iMessageCode)
        {
            // Frame 1 resolves to the direct caller, as in writeMessageLogOnly.
            StackFrame callerFrame = new StackFrame(1, true);
            string sInternalFuncName = callerFrame.GetMethod().ReflectedType.Name + "." + callerFrame.GetMethod().Name;

            writeMessageInner(sInternalFuncName, iMsgLogLevel, true, sOptionalMsg, iMessageCode);
        }

        /// <summary>
        /// Ignores the level filter and writes nothing to the console. It logs a 9999 header line,
        /// then the contents of filePath. If that file does not exist, the path text itself is
        /// written as a line.
        /// </summary>
        public static void AlwaysFileContent(string filePath)
        {
            StackFrame callerFrame = new StackFrame(1, true);
            string sInternalFuncName = callerFrame.GetMethod().ReflectedType.Name + "." + callerFrame.GetMethod().Name;

            try
            {
                WriteToLogFile("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                " '" + sInternalFuncName + "' ZENTETRA_9999 " +
                 LogLevel.info.ToString() + " (id=" + Process.GetCurrentProcess().Id.ToString() + ")]  ", false);
                WriteToLogFile(filePath,true);
            }
            catch (Exception exc)
            {
                WriteToLogFile("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                    " '" + sInternalFuncName + "' ZENTETRA_1001 " +                    
                    LogLevel.info.ToString() + " (id=" + Process.GetCurrentProcess().Id.ToString() + ")]  " + exc.Message
                    , false);
                throw exc;
            }
        }

        /// <summary>
        /// Ignores the level filter. Code 9999 and level info are fixed in the header, and the line
        /// goes to both the console and the log file.
        /// </summary>
        public static void Always(string Message)
        {
            StackFrame callerFrame = new StackFrame(1, true);
            string sInternalFuncName = callerFrame.GetMethod().ReflectedType.Name + "." + callerFrame.GetMethod().Name;
            string sMessage = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                " '" + sInternalFuncName + "' ZENTETRA_9999 " +                
                 LogLevel.info.ToString() + " (id=" + Process.GetCurrentProcess().Id.ToString() + ")]  " + Message;

            try
            {
                Console.WriteLine(sMessage);
                WriteToLogFile(sMessage, false);
            }
            catch (Exception exc)
            {
                sMessage = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                    " '" + sInternalFuncName + "' ZENTETRA_1001 " +
                    LogLevel.info.ToString() + " (id=" + Process.GetCurrentProcess().Id.ToString() + ")]  " + exc.Message;
                Console.WriteLine(sMessage);
                WriteToLogFile(sMessage, false);
                throw exc;
            }
        }

        /// <summary>
        /// A code of -1 prints the text as given. Any other code goes through
        /// GetFinalMessageString, so 0 also prints the text unchanged. Nothing is written to the
        /// log file.
        /// </summary>
        public static void writeMessageToScreen(string sOptionalMsg, int iMessageCode)
        {
            if (iMessageCode != -1)
            {
                string sMessage = GetFinalMessageString(sOptionalMsg, iMessageCode);

                Console.WriteLine(sMessage);
            }
            else
            {
                Console.WriteLine(sOptionalMsg);
            }
        }

        public static bool WriteClassContentToLogFile(object element)
        {
            // The dump runs only when the level equals verbose exactly, so trivia skips it as
            // well. It returns true whether or not anything was written.
            if (iUserLogLevel != LogLevel.verbose)
            {
                return true;
            }

            string sfullPath;
            // The separator is added only when the folder does not already end in one, so
            // "C:\logs" and "C:\logs\" give the same path.
            if (sLogFolder.EndsWith("\\"))
            {
                sfullPath = sLogFolder + constLogFileName;
            }
            else
            {
                sfullPath = sLogFolder + "\\" + constLogFileName;
            }

            try
            {
                // If the file exists append to it, rotating the files first when it is too large
                if (File.Exists(sfullPath))
                {
                    FileInfo fi = new FileInfo(sfullPath);
                    // The size is checked before writing, so a file can grow past the limit by one
                    // entry before it is rotated.
                    if (fi.Length > iLogFileSize)
                    {
                        MoveOldLogFiles(sfullPath);
                    }
                    StreamWriter sw = File.AppendText(sfullPath);
                    if (sw != null)
                    {
                        ClassObjectDumper.WriteContent(element, 10, sw);
                        sw.Close();
                    }
                }
                else
                {
                    // A missing file is created here. Any exception in either branch is swallowed.
                    TextWriter tw = new StreamWriter(sfullPath);
                    if (tw != null)
                    {
                        ClassObjectDumper.WriteContent(element, 10, tw);
                        tw.Close();
                    }
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// When bInputFilePath is true and logEntry names an existing file, that file's contents
        /// are copied in; otherwise logEntry is written as one line. Errors are swallowed and the
        /// result is always true, so failures never reach callers.
        /// </summary>
        private static bool WriteToLogFile(string logEntry,bool bInputFilePath)
        {
            string sfullPath;
            if (sLogFolder.EndsWith("\\"))
            {
                sfullPath = sLogFolder + constLogFileName;
            }
            else
            {
                sfullPath = sLogFolder + "\\" + constLogFileName;
            }

            try
            {
                // If the file exists append to it, rotating the files first when it is too large
                if (File.Exists(sfullPath))
                {
                    FileInfo fi = new FileInfo(sfullPath);
                    if (fi.Length > iLogFileSize)
                    {
                        // Rotation moves the current file to _0001, so the AppendText call below
                        // starts a new file.
                        MoveOldLogFiles(sfullPath);
                    }
                    StreamWriter sw = File.AppendText(sfullPath);
                    if (sw != null)
                    {
                        if (bInputFilePath && File.Exists(logEntry))
                        {
                            CopyFileContentTo(logEntry, sw);
                        }
                        else
                        {
                            sw.WriteLine(logEntry);
                        }
                        sw.Close();
                    }
                }
                else
                {
                    TextWriter tw = new StreamWriter(sfullPath);
                    if (tw != null)
                    {
                        if (bInputFilePath && File.Exists(logEntry))
                        {
                            CopyFileContentTo(logEntry, tw);
                        }
                        else
                        {
                            tw.WriteLine(logEntry);
                        }
                        tw.Close();
                    }
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Reads the whole source file into memory and adds a trailing newline. Any read or write
        /// failure is ignored, and the reader is not closed if the failure comes before Close.
        /// </summary>
        public static void CopyFileContentTo(string sSourceFile, TextWriter tw)
        {
            try
            {
                TextReader tr = new StreamReader(sSourceFile);
                tw.Write(tr.ReadToEnd());
                tw.WriteLine();
                tr.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// With a count of 20, this first deletes suffixes 20 and above. It then moves _0019 to
        /// _0020 and so on down, and finally moves the current file to _0001. This frees the base
        /// name for the next write. An error stops the rotation where it is, without notice.
        /// </summary>
        private static void MoveOldLogFiles(string sTraceFile)
        {
            try
            {
                if (!File.Exists(sTraceFile))
                {
                    return;
                }

                // Cleanup old log files
                FileInfo fileinfo = new FileInfo(sTraceFile);
                DirectoryInfo di = fileinfo.Directory;

                // Matches rotated files such as ZENTETRA_SRA.log_0003. A suffix that is not
                // numeric makes Convert.ToInt32 throw, and that file is skipped.
                FileInfo[] afileinfo = di.GetFiles(constLogFileName + "_*");
                foreach (FileInfo fileToDel in afileinfo)
                {
                    // get extension
                    string extension = fileToDel.Name.Replace(constLogFileName + "_", "");
                    try
                    {
                        int iExtension = Convert.ToInt32(extension);
                        // Suffix values are compared as numbers, so "0020" counts as 20 and is
                        // removed when the count is 20.
                        if (iExtension >= iLogFileNumber)
                        {
                            File.Delete(fileToDel.FullName);
                        }
                    }
                    catch (Exception)
                    {
                        // just ignore
                    }
                }

                // Move from the "last" file to the first one, deleting the last one on the way
                for (int iFile = iLogFileNumber; iFile >= 0; iFile--)
                {
                    // The files other than the first one have an extension on the file name
                    string fileName = sTraceFile;
                    // Index 0 stands for the current, unsuffixed file.
                    if (iFile != 0)
                    {
                        // {1:0000} pads the index, so 7 becomes "ZENTETRA_SRA.log_0007". This
                        // matches the suffix parsing above.
                        fileName = string.Format("{0}_{1:0000}", fileName, iFile);
                    }

                    // The destination file is based on the extension number
                    string destFile = string.Format("{0}_{1:0000}", sTraceFile, iFile + 1);

                    // Gaps in the sequence are skipped rather than treated as errors.
                    if (!File.Exists(fileName)) continue;

                    // If the source is the last file then delete it
                    if (iFile == iLogFileNumber)
                    {
                        // The top index was already removed by the cleanup above, so this branch
                        // acts only if that delete failed earlier.
                        File.Delete(fileName);
                    }
                    else
                    {
                        // Files are moved from the highest index down, so each destination has
                        // just been emptied. If the destination still exists, the move throws and
                        // the outer catch ends the rotation.
                        File.Move(fileName, destFile);
                    }
                } 
            } catch (Exception)
            {
            }           
        }
    }
}
