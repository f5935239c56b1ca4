/*
 * Parses the first command-line argument and dispatches it to one of several administrative
 * commands or to an XML request handler. The xml form reads a request file through arrayMgm,
 * creates the handler class whose name matches the request's command, and lets that handler write
 * the response. The other commands work on snapshots, stored DR state, log settings and a feature
 * flag through arrayMgm and cliLog. Each command checks that args holds exactly the entries it
 * expects before acting, and the two cleaning commands first ask the user to confirm through
 * GetUserInput. An exception that escapes a command ends the process with code -1.
 */
using System;
using System.Collections;


namespace DorneVan
{
    class MainCli
    {
        /// <summary>
        /// args[0] is the command word. The length checks below count each option flag and its
        /// value as two entries.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                if (args.Length == 0)
                {
                    Usage.PrintUsage();
                }

                switch (args[0])
                {
                    case "-v":
                        if (args.Length != 1)
                        {
                            Usage.PrintUsage();
                        }
                        // -v takes no other argument. The version comes from the executing
                        // assembly's name and the product text from its AssemblyProduct attribute,
                        // and exitWithMessage receives 0 as the code.
                        string sVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        System.Reflection.AssemblyProductAttribute p = (System.Reflection.AssemblyProductAttribute)System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyProductAttribute));
                        cliLog.exitWithMessage(FenroRix.LogLevel.info, "\n" + p.Product + " version " + sVersion, 0);
                        break;
                    case "-xml":
                    case "xml":        
                        if (args.Length < 2)
                        {
                            Usage.PrintUsage();
                        }
                        // args[1] is the request file path. Only a missing path is checked here;
                        // any entries after it are ignored.
                        ParseVMwareCommand(args[1]);
                        break;
                    case "-clean":
                    case "cleansnaps":
                        // The expected count starts at 1 for the command word. -sys, -user and
                        // -pass add 6, and -loglevel adds 2 more. So "cleansnaps -sys h -user u
                        // -pass p" is 7 entries, and with "-loglevel 3" it is 9. Any other count
                        // goes to usage.
                        int args_num = 1;
                        arrayMgm myArrayMg = new arrayMgm();
                        string syshostname = Usage.getCommandLineArg(args, "-sys");
                        string username = Usage.getCommandLineArg(args, "-user");
                        string password = Usage.getCommandLineArg(args, "-pass");
                        string loglevel = Usage.getCommandLineArg(args, "-loglevel");

                        if (string.IsNullOrEmpty(syshostname) ||
                            string.IsNullOrEmpty(username) ||
                            string.IsNullOrEmpty(password))
                        {
                            Usage.PrintUsage();
                        }
                        args_num = args_num + 6;

                        if (loglevel != null)
                        {
                            try
                            {
                                // The level is parsed as a decimal and truncated, so "3" and "3.9"
                                // both give 3. Accepted levels 1 to 5 map to LogLevel values 0 to
                                // 4 by subtracting one. Parse failures and out-of-range values
                                // both land in the catch below.
                                int iLevel = (int)Convert.ToDecimal(loglevel);
                                if (iLevel < 1 || iLevel > 5)
                                    throw new System.Exception("Invalid log level");
                                cliLog.SetLogLevel((FenroRix.LogLevel)(iLevel - 1));
                            }
                            catch (System.Exception )
                            {
                                cliLog.writeMessageToScreen("Invalid log level specified.", -1);
                                Usage.PrintUsage();
                            }
                            args_num = args_num + 2;
                        }
                            
                        if (args.Length != args_num)
                        {
                            Usage.PrintUsage();
                        }

                        // Nothing on the array changes until the user answers. "no", which
                        // includes end of input, returns before any snapshot is touched.
                        string sResponse = GetUserInput(5001, new string[]{"yes", "no"});
                        if (sResponse.Equals("no"))
                            return;


                        ArrayList RWArrayList = new ArrayList();

                        // The loop casts every entry to string. Each ID names both the volume
                        // "SRM_RW_" + ID to unexpose and the parent whose snapshots are removed.
                        myArrayMg.GetAllTestSnapshotParentID(ref RWArrayList, syshostname, username, password);

                        foreach (string RWID in RWArrayList)
                        {
                            // For each ID, the volume is unexposed from all hosts first, and only
                            // then are its snapshots removed.
                            myArrayMg.UnExposeVVFromAllHost("SRM_RW_" + RWID, syshostname, username, password, "");
                            myArrayMg.RemoveVVSnapshots(RWID, syshostname, username, password, "");
                        }
                        break;

                    case "cleanstate":
                        // The expected count is the command word plus the -sysid and -rcgroup
                        // pairs, 5 entries in all, for example "cleanstate -sysid 1234 -rcgroup
                        // g1".
                        int cleanarg_num = 1;
                        arrayMgm cleanMgr = new arrayMgm();
                        string sArrayId = Usage.getCommandLineArg(args, "-sysid");
                        string sRCGroup = Usage.getCommandLineArg(args, "-rcgroup");

                        if (string.IsNullOrEmpty(sArrayId) ||
                            string.IsNullOrEmpty(sRCGroup))
                        {
                            Usage.PrintUsage();
                        }
                        cleanarg_num = cleanarg_num + 4;

                        if (args.Length != cleanarg_num)
                        {
                            Usage.PrintUsage();
                        }
                        sResponse = GetUserInput(5002, new string[] { "yes", "no" });
                        if (sResponse.Equals("no"))
                            return;

                        // The third argument is true here, while prepareReverseReplication passes
                        // false. A nonzero return prints message 5004, and zero prints 5005.
                        if (cleanMgr.RemoveCurrentDRStateInReg(sArrayId, sRCGroup, true) != 0)
                            cliLog.writeMessageToScreen("", 5004);
                        else
                            cliLog.writeMessageToScreen("", 5005);

                        break;

                    case "viewstate":
                        
                        arrayMgm viewStateMgr = new arrayMgm();
                        ArrayList regSysInfo = new ArrayList();



                        // Fills regSysInfo with records that the loop below splits on ':' into
                        // system ID, group name and state. The read happens before the argument
                        // count is checked.
                        viewStateMgr.GetAllDRStateInReg(ref regSysInfo);

                        if (args.Length != 1)
                        {
                            Usage.PrintUsage();
                        }
                        if (regSysInfo.Count > 0)
                        {
                            // Column width is 20
                            PrintOutputRow("SysID", "RC Group Name", "State", ' ');
                            // Padding "=" with '=' to width 20 turns each column into 20 '='
                            // characters, giving a 60-character rule under the header.
                            PrintOutputRow("=", "=", "=", '=');
                            for (int i = 0; i < regSysInfo.Count; i++)
                            {
                                string sRegRecord = (string)regSysInfo[i];
                                // Only the first three colon-separated fields are printed, each in
                                // a 20-character column.
                                string[] elements = sRegRecord.Split(':');
                                if (elements != null)
                                    PrintOutputRow(elements[0], elements[1], elements[2], ' ');
                            }
                        }
                        else
                            cliLog.writeMessageToScreen("", 5003);
                        
                        break;

                    case "log":
                        int log_args_num = 1;

                        int iSize = 0;
                        int iCnt = 0;
                        

                        // -size and -cnt are each optional. With neither one, the command only
                        // reports the current settings and exits with code 0.
                        string size = Usage.getCommandLineArg(args, "-size");
                        string cnt = Usage.getCommandLineArg(args, "-cnt");

                        if (size == null && cnt == null)
                        {
                            if (args.Length != 1)
                            {
                                Usage.PrintUsage();
                            }

                            // Integer division yields whole units of 1024*1024, so 3,145,728
                            // becomes 3 and anything below 1,048,576 shows as 0.
                            int iLogSize = cliLog.GetLogSize() / (1024*1024);
                            Console.WriteLine(arrayMgm.GetMessageStringById(5006), iLogSize.ToString(), (cliLog.GetLogFileNumber()).ToString());
                            Environment.Exit(0);
                        }

                        // An option adds 2 to the expected count only when its value parses as a
                        // positive integer. So "-size 0" or "-size abc" leaves the count short,
                        // and the length check sends the command to usage. "log -size 10 -cnt 4"
                        // expects 5 entries.
                        if (size != null && int.TryParse(size, out iSize) == true && iSize > 0)
                        {
                            log_args_num = log_args_num + 2;
                        }

                        if (cnt != null && int.TryParse(cnt, out iCnt) == true && iCnt > 0)
                        {
                            log_args_num = log_args_num + 2;
                        }

                        if (args.Length != log_args_num)
                        {
                            Usage.PrintUsage();
                        }

                        // Only options that passed validation are written; the other setting keeps
                        // its current value.
                        if (iSize > 0)
                            cliLog.SetLogSizeToReg(iSize);
                        if (iCnt > 0)
                            cliLog.SetLogFileNumberToReg(iCnt);
                        break;
                    case "dynamic":
                        arrayMgm dynamicFunMgr = new arrayMgm();
                        bool bEnable, bDisable;

                        // With -enable or -disable present, exactly two entries are expected: the
                        // command word and the flag. The setting is written and then read back
                        // through GetFeatureSupportInReg, so the printed state is the stored one.
                        bEnable = Usage.hasCommandLineArg(args, "-enable");
                        bDisable = Usage.hasCommandLineArg(args, "-disable");

                        if (bEnable || bDisable)
                        {
                            if (bEnable && bDisable != false)
                                Usage.PrintUsage();
                            else if (args.Length != 2)
                                Usage.PrintUsage();

                            // bEnable is the value written, so "dynamic -disable" stores false.
                            dynamicFunMgr.SetFeatureSupportInReg("DynamicAccessRestriction", bEnable);
                            bEnable = dynamicFunMgr.GetFeatureSupportInReg("DynamicAccessRestriction");
                            Console.WriteLine(arrayMgm.GetMessageStringById(5007), bEnable ? "enabled" : "disabled", (cliLog.GetLogFileNumber()).ToString());
                        }
                        else
                        {
                            if (args.Length != 1)
                            {
                                Usage.PrintUsage();
                            }
                            // Without a flag, the command only reports the stored state and exits
                            // with code 0.
                            bool bStatus = dynamicFunMgr.GetFeatureSupportInReg("DynamicAccessRestriction");
                            Console.WriteLine(arrayMgm.GetMessageStringById(5007), bStatus ? "enabled" : "disabled", (cliLog.GetLogFileNumber()).ToString());
                            Environment.Exit(0);
                        }
                        break;
                    default:
                        Usage.PrintUsage();
                        break;
                }
            }
            catch (Exception cliAppExceptionInfo)
            {
                // Any exception that escapes a command prints only its message, and the exit code
                // tells the failure.
                System.Console.WriteLine("Error Occurred : " + cliAppExceptionInfo.Message);
                Environment.Exit(-1);
            }

        }

        private enum TextAlignment
        {
            left,
            center,
            right
        }

        /// <summary>
        /// Prints one table row of three left-aligned columns, each padded with sOptFillChar to 20
        /// characters.
        /// </summary>
        private static void PrintOutputRow(string col1, string col2, string col3, char sOptFillChar)
        {
            // Col width is 20
            Console.WriteLine(string.Format("{0}{1}{2}", AlignOutputText(col1, 20, TextAlignment.left, sOptFillChar),
                                                         AlignOutputText(col2, 20, TextAlignment.left, sOptFillChar),
                                                         AlignOutputText(col3, 20, TextAlignment.left, sOptFillChar)));
        }


        /// <summary>
        /// Pads inputString to colWidth with charOptFillChar and never truncates it. A string
        /// already wider than colWidth comes back unchanged, so its row runs past the column. For
        /// center with "abc" and width 20, PadRight(20 - 17/2 = 12) adds 9 fill characters and
        /// PadLeft(20) adds 8 in front, so an odd leftover goes to the right.
        /// </summary>
        private static string AlignOutputText(string inputString, int colWidth, TextAlignment textAlign, char charOptFillChar)
        {
            char chPad = charOptFillChar;
            switch (textAlign)
            {
                case TextAlignment.left:
                    return inputString.PadRight(colWidth, chPad);
                case TextAlignment.center:
                    return inputString.PadRight((colWidth - (colWidth - inputString.Length) / 2), chPad).PadLeft(colWidth, chPad);
                case TextAlignment.right:
                    return inputString.PadLeft(colWidth, chPad);
                default:
                    return new String(chPad, colWidth);
            }
        }

        /// <summary>
        /// Loops until the input matches one of expectedString, ignoring case, and returns the
        /// expected spelling, so "YES" returns "yes". The end of the input answers "no".
        /// </summary>
        private static string GetUserInput(int iMessageId, string[] expectedString)
        {
            string sOut;
            while(true)
            {
                // The prompt is printed again on every pass, so an unrecognised answer shows the
                // question again.
                System.Console.WriteLine(arrayMgm.GetMessageStringById(iMessageId));
                sOut = System.Console.ReadLine();
                if (sOut == null)
                    return "no";
                
                foreach (string expcStr in expectedString)
                {
                    if (string.Compare(expcStr, sOut, true) == 0)
                        return expcStr;
                }
            }
        }
        
        
        
        
        /// <summary>
        /// Handles "xml" requests. A missing file path is passed to exitWithMessage with -1. Any
        /// exception while reading the request or while creating or running the handler is logged
        /// with its full text and also gets -1.
        /// </summary>
        private static void ParseVMwareCommand(string xmlInputFile)
        {
            if (!System.IO.File.Exists(xmlInputFile))
            {
                cliLog.exitWithMessage(FenroRix.LogLevel.info, "Invalid xml input file path.", -1);
            }

            try
            {
                arrayMgm mainArrayMg = new arrayMgm();

                // ReadXmlRequest must run first, because GetRequestCommand and each handler's use
                // of xmlCmd read what it loaded.
                mainArrayMg.ReadXmlRequest(xmlInputFile);

                string xmlCmdName = "DorneVan." + mainArrayMg.GetRequestCommand();

                // The command name selects the handler class by reflection: command "queryStrings"
                // resolves to type DorneVan.queryStrings. That type must implement SRAInterface and
                // have a public parameterless constructor. An unknown name makes GetType return
                // null, and CreateInstance then throws, which ends in the catch with exit code -1.
                SRAInterface subClass = (SRAInterface)Activator.CreateInstance(Type.GetType(xmlCmdName));

                // Messages 3033 and 3034 bracket the handler run, so a log with 3033 but no 3034
                // points to a handler that threw.
                cliLog.writeMessage(FenroRix.LogLevel.info, mainArrayMg.GetRequestCommand(), 3033);

                subClass.Run(mainArrayMg);

                cliLog.writeMessage(FenroRix.LogLevel.info, mainArrayMg.GetRequestCommand(), 3034);
            }
            catch (Exception cliErrorExceptionInfo)
            {
                cliLog.exitWithMessage(FenroRix.LogLevel.info, "Error. " + cliErrorExceptionInfo.ToString(), -1);
            }

        }
    }
}
