/*
 * Wraps one login session to an InServ system through the Calvivo web service and offers array
 * queries and remote-copy CLI commands to callers. The constructor stores the encrypted login,
 * starts the shared static login endpoint only if it is not yet initialized, and keeps a session
 * ID cut from the returned endpoint URL; every later call passes the InServ name, the user and
 * that session ID. Query methods check the reply header's State for "OK", most log the result, and
 * report any failure through the ref errMsg while returning null or false. Remote-copy commands
 * are built as CLI strings, screened by CheckCliArgument, sent through GetRawData, and their
 * Tcl-list replies are split by ExtractTclListItems. CloseCalvivoConnection must be called last,
 * with the isInit value the constructor returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Text.RegularExpressions;

using TalteNia;
using CalvivoTclWebService;
using System.Reflection;

namespace DorneVan
{
    public class InServCmdCalvivo
    {
        /// <summary>
        /// Each instance owns its own service client; only the login endpoint started in the
        /// constructor is shared between instances.
        /// </summary>
        public CalvivoTclLoginSvc calvivoSvc = new CalvivoTclLoginSvc();
        
        /// <summary>
        /// Filled by the constructor only when password encryption succeeds, then used for the
        /// InServ name and user on every service call.
        /// </summary>
        private CalvivoLogin loginInfo = new CalvivoLogin();
        /// <summary>
        /// Static, so it holds the endpoint resources started by the first instance and is later
        /// locked and either used to close a session or released through CloseCalvivoConnection.
        /// </summary>
        private static CalvivoGlobalResource CalvivoGlobResObj;
        /// <summary>
        /// Session key taken from the endpoint URL in the constructor; empty until then, and passed
        /// with every service call.
        /// </summary>
        private string sSessID = "";

        //--- operation result
        public GetInServSystemResult sysInfo = null;
        public GetInServLicenseResult licenseInfo = null;
        public GetInServVersionResult versionInfo = null;
        public GetInServVVResult vvInfo = null;

        /// <summary>
        /// Splits a reply shaped as a Tcl list into its top-level items. The outer braces are
        /// removed, then TclListExtractorEx must match the rest as exactly one run of items, and
        /// each capture of the Items group becomes one trimmed element. Nested lists keep their
        /// braces: "{0 {group stopped}}" becomes "0 {group stopped}" and yields ["0", "{group
        /// stopped}"]. "{}" or "{  }" yields an empty array, and input not wrapped in braces
        /// throws.
        /// </summary>
        private string[] ExtractTclListItems(string inp)
        {
            string[] outputArray;
            // Trimming first lets a reply padded with whitespace or a trailing newline still pass
            // the brace check.
            string testString = inp.Trim();
            if (!testString.StartsWith("{") || !testString.EndsWith("}"))
            {
                throw new Exception("Input is not a valid InServ data List. InServ data List must start with { and end with }\r\n" +
                    "                    " + inp);
            }
            // Only the outermost opening brace is dropped here; inner braces stay for the regex to
            // balance.
            testString = testString.Substring(1);
            // LastIndexOf finds the closing brace checked above, and Remove cuts it off together
            // with anything after it.
            testString = testString.Remove(testString.LastIndexOf("}"));
            testString = testString.Trim();
            // An empty list is valid and gives an empty array; the command methods that then read
            // outItems[0] fail inside their own try.
            if (String.IsNullOrEmpty(testString))
            {
                outputArray = new string[0];
            }
            else
            {
                MatchCollection mc = TclListExtractorEx.Matches(testString);
                // Zero matches or several mean stray braces split the text, so the list is
                // rejected as a whole rather than partly parsed.
                if (mc.Count != 1)
                {
                    throw new Exception("Malformed InServ Data List: " + inp);
                }
                // Captures holds one entry for each repetition of the Items group, so its count is
                // the number of top-level items.
                outputArray = new string[mc[0].Groups["Items"].Captures.Count];

                for (int i = 0; i < mc[0].Groups["Items"].Captures.Count; i++)
                {
                    // A capture can include whitespace matched around the item by the pattern;
                    // Trim removes it.
                    outputArray[i] = mc[0].Groups["Items"].Captures[i].Value.Trim();    
                }
            }
            return outputArray;
        }
        /// <summary>
        /// An item is either a braced group whose nested braces balance, or a run of characters
        /// that are neither braces nor whitespace, each with optional whitespace around it. The
        /// balancing group pushes "number" on each '{' and pops it on each '}', and (?(number)(?!))
        /// fails the match if any push is left over, so "{a {b} c}" is one item while "{a {b c}" is
        /// not. Atomic groups stop backtracking into text already consumed.
        /// </summary>
        private Regex TclListExtractorEx = new Regex(@"
                   (?<Items>
                        (?:\s*)\{
                            (?>
                                [^{}]+ 
                                |    \{ (?<number>)
                                |    \} (?<-number>)
                            )* 
                            (?(number)(?!))
                        \}(?:\s*)
                        |
                        (?:\s*)(?>[^{}\s]+)(?:\s*)
                   )+  
            ", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

        //--- characters that would let an argument break out of a CLI command
        private static readonly Regex UnsafeCliArgEx = new Regex(@"[\s;\[\]{}$""\\`]");

        /// <summary>
        /// Rejects a name containing whitespace, ';', square or curly brackets, '$', a double
        /// quote, a backslash or a backtick, because the name is pasted straight into a CLI command
        /// line. Null and empty pass, so an optional target can be left out; "grp_1" passes while
        /// "grp 1" throws CalvivoSRAException.
        /// </summary>
        private static void CheckCliArgument(string arg)
        {
            if (!String.IsNullOrEmpty(arg) && UnsafeCliArgEx.IsMatch(arg))
            {
                throw new CalvivoSRAException("Invalid argument: " + arg);
            }
        }

        /// <summary>
        /// Encrypts the password before storing it and opens a fresh session. isInit reports
        /// whether the shared endpoint already existed before this call; pass the same value to
        /// CloseCalvivoConnection.
        /// </summary>
        public InServCmdCalvivo(string sInServName, string sUserName, string sPassword, string sSignature, bool bUseSSL, ref bool isInit)
        {
            using (new funcTrace())
            {
                StringBuilder sb = new StringBuilder();
                // The first argument true selects encryption and the result is written into sb;
                // loginInfo is filled only when the call returns true.
                if (CalvivoCrypto.GenerateEncryptedDecryptedString(true, sPassword, sb, CalvivoCrypto._MAX_STRING_LENGTH))
                {
                    loginInfo.InServ = sInServName;
                    loginInfo.User = sUserName;
                    loginInfo.Password = sb.ToString();
                    // PassType marks Password as holding the AES-encrypted text produced above,
                    // not the plain password.
                    loginInfo.PassType = PasswordType.AESEncrypt;
                    loginInfo.UseSSL = bUseSSL;
                    loginInfo.Signature = sSignature;
                }
                //--- Initialized only once
                isInit = CalvivoTclLoginSvc.IsInitialized;
                // IsInitialized is static, so only the first instance starts the endpoint and sets
                // CalvivoGlobResObj, which later instances reuse.
                if (isInit == false)
                {
                    CalvivoGlobResObj = CalvivoTclLoginSvc.StartLoginEndPoint(false);
                    //--- disable session timeout
                    CalvivoGlobResObj.SetSessionTimeOut(-1);

                    //--- disable keep-alive timeout
                    CalvivoGlobResObj.SetCalvivoKeepAliveTimeout(-1);
                }

                //--- always get new session
                String sSessInfo = calvivoSvc.GetServiceEndPointUrl2(loginInfo);
                // The session ID is the last path segment of the returned URL: ".../service/ab12"
                // gives "ab12"; with no '/', LastIndexOf returns -1 and the whole string is kept.
                int iEndOffset = sSessInfo.LastIndexOf("/");
                sSessID = sSessInfo.Substring(iEndOffset + 1);
            } // using
        }
        /// <summary>
        /// Ends this object's use of the service. Passing true closes only this object's session
        /// and leaves the shared endpoint in place for other instances; passing false, which is
        /// what the instance that started the endpoint received, releases the shared resources
        /// instead of closing the session.
        /// </summary>
        public void CloseCalvivoConnection(bool bIsAlreadyInit)
        {
            // Locks the shared resources so concurrent closes do not interleave. This throws if no
            // instance has ever set CalvivoGlobResObj.
            lock (CalvivoGlobResObj)
            {
                //--- only close the session if the endpoint was already initialized
                if (bIsAlreadyInit)
                {
                    CalvivoGlobResObj.CloseSession(sSessID);
                }
                else
                {
                    CalvivoGlobResObj.ReleaseResources();    
                }
            }
        }
        /// <summary>
        /// Fetches system, license and version info in that order into the public fields, logging
        /// each. No State check is made here; any exception stops at that step, leaves earlier
        /// fields filled, and returns false with the message in errMsg.
        /// </summary>
        public bool getBaseInfo(ref string errMsg)
        {
            using (new funcTrace())
            {
                try
                {
                    sysInfo = calvivoSvc.GetSystemInfo(loginInfo.InServ, loginInfo.User, sSessID);
                    cliLog.WriteClassContentToLogFile(sysInfo);

                    licenseInfo = calvivoSvc.GetLicenseInfo(loginInfo.InServ, loginInfo.User, sSessID);
                    cliLog.WriteClassContentToLogFile(licenseInfo);

                    versionInfo = calvivoSvc.GetVersionInfo(loginInfo.InServ, loginInfo.User, sSessID);
                    cliLog.WriteClassContentToLogFile(versionInfo);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the date info or null. A reply whose State is not "OK" is turned into a
        /// CalvivoSRAException so it shares the catch with transport errors, and a null reply
        /// reaches the same catch through a NullReferenceException; most query methods below follow
        /// this pattern.
        /// </summary>
        public GetInServDateResult getInServTimeInfo(ref string errMsg)
        {
            GetInServDateResult dateRes = null;
            using (new funcTrace())
            {
                try
                {
                    dateRes = calvivoSvc.GetDateInfo(loginInfo.InServ, loginInfo.User, sSessID);
                    if (!dateRes.RespHeader.State.Equals("OK") ) {
                        throw new CalvivoSRAException(dateRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(dateRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return dateRes;            
        }
        /// <summary>
        /// The trailing null is passed to GetInServPort as-is; the reply is logged only after its
        /// State is confirmed "OK".
        /// </summary>
        public GetInServPortResult getInServPortInfo(ref string errMsg)
        {
            GetInServPortResult portRes = null;
            using (new funcTrace())
            {
                try
                {
                    portRes = calvivoSvc.GetInServPort(loginInfo.InServ, loginInfo.User, sSessID, null);
                    if (!portRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(portRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(portRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return portRes;
        }
        /// <summary>
        /// Returns the host collection, logged on success; a failure gives null with errMsg set.
        /// </summary>
        public GetInServHostResult getInServHostInfo(ref string errMsg)
        {
            GetInServHostResult hostRes = null;
            using (new funcTrace())
            {
                try
                {
                    hostRes = calvivoSvc.GetHostCollection(loginInfo.InServ, loginInfo.User, sSessID);
                    if (!hostRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(hostRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(hostRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return hostRes;
        }
        /// <summary>
        /// Looks up one remote-copy group by name. On a non-OK reply the activity history, when
        /// present and not empty, is logged before throwing, so the steps behind the failure reach
        /// the log while the caller only gets ErrorMessage.
        /// </summary>
        public GetInServRemoteCopyResult getInServRCGroupInfo(ref string errMsg, string sRCGroupName)
        {
            GetInServRemoteCopyResult rcRes = null;
            using (new funcTrace())
            {
                try
                {
                    rcRes = calvivoSvc.GetRemoteCopy(loginInfo.InServ, loginInfo.User, sSessID, sRCGroupName);
                    if (!rcRes.RespHeader.State.Equals("OK"))
                    {
                        if (rcRes.RespHeader.activityHistoryList != null && rcRes.RespHeader.activityHistoryList.Count > 0)
                        {
                            cliLog.WriteClassContentToLogFile(rcRes.RespHeader.activityHistoryList);
                        }
                        throw new CalvivoSRAException(rcRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(rcRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return rcRes;
        }
        public GetInServRemoteCopyResult getInServRemoteCopyInfo(ref string errMsg, InServRemoteCopyFilter rcFilter)
        {
            GetInServRemoteCopyResult rcRes = null;
            using (new funcTrace())
            {
                try
                {
                    // The all member maps to an empty filter string; any other member is sent as
                    // its enum name.
                    string sFilter = (rcFilter == InServRemoteCopyFilter.all) ?
                        "" : rcFilter.ToString();
                    rcRes = calvivoSvc.GetRemoteCopyCollection(loginInfo.InServ, loginInfo.User, sSessID, sFilter);
                    // Same failure handling as getInServRCGroupInfo: history logged if present,
                    // then ErrorMessage becomes errMsg.
                    if (!rcRes.RespHeader.State.Equals("OK"))
                    {
                        if (rcRes.RespHeader.activityHistoryList != null && rcRes.RespHeader.activityHistoryList.Count > 0)
                        {
                            cliLog.WriteClassContentToLogFile(rcRes.RespHeader.activityHistoryList);
                        }
                        throw new CalvivoSRAException(rcRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(rcRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return rcRes;
        }

        /// <summary>
        /// Stops a remote-copy group through a raw CLI command: "stoprcopygroup -remote grp1" with
        /// bIsRemote, otherwise "stoprcopygroup grp1". The reply is a Tcl list whose first item "0"
        /// is taken as success; any other first item throws with the second item as message, and on
        /// success the second item is returned. Any error inside the try gives null and errMsg.
        /// </summary>
        public string stopInServRCGroup(ref string errMsg, string sRCGroupName, bool bIsRemote)
        {
            GetInServRawDataResult rdRes = null;
            string[] outItems = null;
            using (new funcTrace())
            {
                try
                {
                    // Checked before the command string is built, so a rejected name never reaches
                    // the log or GetRawData.
                    CheckCliArgument(sRCGroupName);
                    String sStopRC = "stoprcopygroup " + (bIsRemote ? "-remote " : "") + sRCGroupName;
                
                    // The exact command text is logged at verbose level before sending, so a
                    // failing reply can be matched to its command.
                    cliLog.writeMessage(FenroRix.LogLevel.verbose, sStopRC, 0);
                    rdRes = calvivoSvc.GetRawData(loginInfo.InServ, loginInfo.User, sSessID, sStopRC);
                    if (!rdRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(rdRes.RespHeader.ErrorMessage);
                    }
                    // Parse errors from ExtractTclListItems, and an empty list making outItems[0]
                    // fail, are caught below like service errors.
                    outItems = ExtractTclListItems(rdRes.oRawData);
                    if (!outItems[0].Equals("0")) {
                        throw new CalvivoSRAException(outItems[1]);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            // Reached only after a "0" status; this read sits after the catch, so the reply must
            // carry a second item.
            return outItems[1];
        }

        /// <summary>
        /// Sends "setrcopygroup failover -nostart &lt;group&gt;"; the reply is parsed and judged
        /// exactly as in stopInServRCGroup.
        /// </summary>
        public string failoverInServRCGroup(ref string errMsg, string sRCGroupName, string sRCTarget)
        {
            GetInServRawDataResult rdRes = null;
            string[] outItems = null;
            using (new funcTrace())
            {
                try
                {
                    CheckCliArgument(sRCGroupName);
                    string sFailoverRC = "setrcopygroup failover -nostart " + sRCGroupName;

                    cliLog.writeMessage(FenroRix.LogLevel.verbose, sFailoverRC, 0);
                    rdRes = calvivoSvc.GetRawData(loginInfo.InServ, loginInfo.User, sSessID, sFailoverRC);
                    if (!rdRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(rdRes.RespHeader.ErrorMessage);
                    }

                    outItems = ExtractTclListItems(rdRes.oRawData);
                    if (!outItems[0].Equals("0"))
                    {
                        throw new CalvivoSRAException(outItems[1]);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outItems[1];
        }

        /// <summary>
        /// Builds "setrcopygroup restore", adds "-remote" when bIsRemote, then "-nostart -t
        /// &lt;target&gt; &lt;group&gt;"; the -t option is always written here.
        /// </summary>
        public string restoreInServRCGroup(ref string errMsg, string sRCGroupName, string sRCTarget, bool bIsRemote)
        {
            GetInServRawDataResult rdRes = null;
            string[] outItems = null;
            using (new funcTrace())
            {
                try
                {
                    CheckCliArgument(sRCGroupName);
                    CheckCliArgument(sRCTarget);
                    // Example: bIsRemote true, target "t1", group "g1" gives "setrcopygroup
                    // restore  -remote  -nostart -t t1 g1", the doubled spaces coming from the
                    // pieces' own padding.
                    string sRestoreRC = "setrcopygroup restore " + (bIsRemote ? " -remote " : "") +
                        " -nostart -t " + sRCTarget + " " + sRCGroupName;

                    cliLog.writeMessage(FenroRix.LogLevel.verbose, sRestoreRC, 0);
                    rdRes = calvivoSvc.GetRawData(loginInfo.InServ, loginInfo.User, sSessID, sRestoreRC);
                    if (!rdRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(rdRes.RespHeader.ErrorMessage);
                    }
                    outItems = ExtractTclListItems(rdRes.oRawData);
                    if (!outItems[0].Equals("0"))
                    {
                        throw new CalvivoSRAException(outItems[1]);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outItems[1];
        }

        /// <summary>
        /// Sends "setrcopygroup reverse -current", adds "-local" when bIsLocal and "-t
        /// &lt;target&gt;" only when a target is given. Example: bIsLocal false, empty target,
        /// group "g1" gives "setrcopygroup reverse -current  g1".
        /// </summary>
        public string reverseInServRCGroup(ref string errMsg, string sRCGroupName, string sRCTarget, bool bIsLocal)
        {
            GetInServRawDataResult rdRes = null;
            string[] outItems = null;
            using (new funcTrace())
            {
                try
                {
                    CheckCliArgument(sRCGroupName);
                    CheckCliArgument(sRCTarget);
                    string sReverseRC = "setrcopygroup reverse -current " +
                        (bIsLocal? " -local ":"") +
                        (String.IsNullOrEmpty(sRCTarget) ? "" : " -t " + sRCTarget)
                        + " " + sRCGroupName;

                    cliLog.writeMessage(FenroRix.LogLevel.verbose, sReverseRC, 0);
                    rdRes = calvivoSvc.GetRawData(loginInfo.InServ, loginInfo.User, sSessID, sReverseRC);
                    if (!rdRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(rdRes.RespHeader.ErrorMessage);
                    }
                    outItems = ExtractTclListItems(rdRes.oRawData);
                    if (!outItems[0].Equals("0"))
                    {
                        throw new CalvivoSRAException(outItems[1]);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outItems[1];
        }

        /// <summary>
        /// Sends "setrcopygroup recover", with "-t &lt;target&gt;" only for a non-empty target:
        /// target "t1", group "g1" gives "setrcopygroup recover  -t t1 g1", and an empty target
        /// gives "setrcopygroup recover  g1".
        /// </summary>
        public string recoverInServRCGroup(ref string errMsg, string sRCGroupName, string sRCTarget)
        {
            GetInServRawDataResult rdRes = null;
            string[] outItems = null;
            using (new funcTrace())
            {
                try
                {
                    CheckCliArgument(sRCGroupName);
                    CheckCliArgument(sRCTarget);
                    string sRecoverRC = "setrcopygroup recover " +
                        (String.IsNullOrEmpty(sRCTarget) ? "" : " -t " + sRCTarget)
                        + " " + sRCGroupName;

                    cliLog.writeMessage(FenroRix.LogLevel.verbose, sRecoverRC, 0);
                    rdRes = calvivoSvc.GetRawData(loginInfo.InServ, loginInfo.User, sSessID, sRecoverRC);
                    if (!rdRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(rdRes.RespHeader.ErrorMessage);
                    }
                    outItems = ExtractTclListItems(rdRes.oRawData);
                    if (!outItems[0].Equals("0"))
                    {
                        throw new CalvivoSRAException(outItems[1]);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outItems[1];
        }

        /// <summary>
        /// Sends "syncrcopy" with an optional "-t &lt;target&gt;": target "t1", group "g1" gives
        /// "syncrcopy  -t t1 g1", and an empty target gives "syncrcopy  g1".
        /// </summary>
        public string syncInServRCGroup(ref string errMsg, string sRCGroupName, string sRCTarget)
        {
            GetInServRawDataResult rdRes = null;
            string[] outItems = null;
            using (new funcTrace())
            {
                try
                {
                    CheckCliArgument(sRCGroupName);
                    CheckCliArgument(sRCTarget);
                    string sSyncRC = "syncrcopy " +
                        (String.IsNullOrEmpty(sRCTarget) ? " " : " -t " + sRCTarget + " ")
                        + sRCGroupName;

                    cliLog.writeMessage(FenroRix.LogLevel.verbose, sSyncRC, 0);
                    rdRes = calvivoSvc.GetRawData(loginInfo.InServ, loginInfo.User, sSessID, sSyncRC);
                    if (!rdRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(rdRes.RespHeader.ErrorMessage);
                    }
                    outItems = ExtractTclListItems(rdRes.oRawData);
                    if (!outItems[0].Equals("0"))
                    {
                        throw new CalvivoSRAException(outItems[1]);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outItems[1];
        }

        /// <summary>
        /// Sends "startrcopygroup" with an optional "-t &lt;target&gt;", built the same way as
        /// syncInServRCGroup; the reply is judged as in stopInServRCGroup.
        /// </summary>
        public string startInServRCGroup(ref string errMsg, string sRCGroupName, string sRCTarget)
        {
            GetInServRawDataResult rdRes = null;
            string[] outItems = null;
            using (new funcTrace())
            {
                try
                {
                    CheckCliArgument(sRCGroupName);
                    CheckCliArgument(sRCTarget);
                    string sStartRC = "startrcopygroup " +
                        (String.IsNullOrEmpty(sRCTarget) ? " " : " -t " + sRCTarget + " ")
                        + sRCGroupName;
                    cliLog.writeMessage(FenroRix.LogLevel.verbose, sStartRC, 0);
                    rdRes = calvivoSvc.GetRawData(loginInfo.InServ, loginInfo.User, sSessID, sStartRC);
                    if (!rdRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(rdRes.RespHeader.ErrorMessage);
                    }
                    outItems = ExtractTclListItems(rdRes.oRawData);
                    if (!outItems[0].Equals("0"))
                    {
                        throw new CalvivoSRAException(outItems[1]);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outItems[1];
        }

        /// <summary>
        /// Returns the whole VV collection; unlike most queries, the result is not logged.
        /// </summary>
        public GetInServVVResult getInServVVList(ref string errMsg)
        {
            GetInServVVResult vvRes = null;
            using (new funcTrace())
            {
                try
                {
                    vvRes = calvivoSvc.GetVvCollection(loginInfo.InServ, loginInfo.User, sSessID);
                    if (!vvRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(vvRes.RespHeader.ErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return vvRes;
        }
        /// <summary>
        /// Logs the requested name in angle brackets first, so an empty or space-padded name shows
        /// up in the log.
        /// </summary>
        public GetInServVVResult getSingleInServVV(ref string errMsg, string vvName)
        {
            GetInServVVResult vvRes = null;
            using (new funcTrace())
            {
                try
                {
                    cliLog.writeMessage(FenroRix.LogLevel.verbose, "Get VV: <" + vvName + ">", 0);
                    vvRes = calvivoSvc.GetVv(loginInfo.InServ, loginInfo.User, sSessID, vvName);
                    if (!vvRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(vvRes.RespHeader.ErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return vvRes;
        }
        /// <summary>
        /// Pages through the event log and returns copies of the kept entries. The request object
        /// starts with every cursor field at "0"; each reply's token, fnum, prnode, prstate and
        /// nomoreevents are copied back into it so the next GetEventLogs call continues from there.
        /// Any failure on any page discards everything gathered so far and returns null with
        /// errMsg.
        /// </summary>
        public List<DerivedEventLog> getInServEventList(ref string errMsg, EventFilter[] eventFilterList)
        {
            List<DerivedEventLog> outputList = new List<DerivedEventLog>();
            GetEventLogResult oEventLogRes = new GetEventLogResult();
            oEventLogRes.oEventLogTop = new EventLogTop();
            oEventLogRes.oEventLogTop.token = "0";
            oEventLogRes.oEventLogTop.fnum = "0";
            oEventLogRes.oEventLogTop.nomoreevents = "0";
            oEventLogRes.oEventLogTop.prnode = "0";
            oEventLogRes.oEventLogTop.prstate = "0";
            using (new funcTrace())
            {
                try
                {
                    // Runs at least once, because nomoreevents starts at "0", and stops as soon as
                    // a reply sets it to anything else.
                    while (oEventLogRes.oEventLogTop.nomoreevents.Equals("0"))
                    {
                        GetEventLogResult oEventLogResDetail = null;
                        oEventLogResDetail = calvivoSvc.GetEventLogs(loginInfo.InServ, loginInfo.User, sSessID, oEventLogRes);
                        if (!oEventLogResDetail.RespHeader.State.Equals("OK"))
                        {
                            throw new CalvivoSRAException(oEventLogResDetail.RespHeader.ErrorMessage);
                        }
                        //--- client-side filter
                        int i;
                        for (i = 0; i < oEventLogResDetail.oEventLogTop.evlist.Count; i++)
                        {
                            // A null filter list keeps every entry; an empty array keeps none,
                            // because no filter can match.
                            if (eventFilterList != null) { 
                                foreach (EventFilter filter in eventFilterList)
                                {
                                    // An entry matches when its type equals filter.sType exactly,
                                    // case included, and its lowercased data contains
                                    // filter.sMessage, so sMessage must be lowercase to match:
                                    // data "Group G1 Stopped" matches "stopped" but not "Stopped".
                                    if (string.Compare(oEventLogResDetail.oEventLogTop.evlist[i].type, filter.sType) == 0 &&
                                        oEventLogResDetail.oEventLogTop.evlist[i].data.ToLower().Contains(filter.sMessage))
                                        {

                                            // Each entry must be a DerivedEventLog instance,
                                            // otherwise the cast throws and the whole call returns
                                            // null; CloneData gives a shallow copy, so
                                            // reference-typed members stay shared with the reply.
                                            DerivedEventLog destData1 = DerivedEventLog.CloneData((DerivedEventLog)oEventLogResDetail.oEventLogTop.evlist[i]);


                                            outputList.Add(destData1);   
                                            // Stops at the first matching filter, so an entry
                                            // matched by several filters is added once.
                                            break;
                                        }
                                }
                            }
                            else {
                                DerivedEventLog destData1 = DerivedEventLog.CloneData((DerivedEventLog)oEventLogResDetail.oEventLogTop.evlist[i]);
                                outputList.Add(destData1);   
                            }
                        }
                        // These values become the next request's cursor, and nomoreevents also
                        // decides whether the loop runs again.
                        oEventLogRes.oEventLogTop.token = oEventLogResDetail.oEventLogTop.token;
                        oEventLogRes.oEventLogTop.fnum = oEventLogResDetail.oEventLogTop.fnum;
                        oEventLogRes.oEventLogTop.prnode = oEventLogResDetail.oEventLogTop.prnode;
                        oEventLogRes.oEventLogTop.prstate = oEventLogResDetail.oEventLogTop.prstate;
                        oEventLogRes.oEventLogTop.token = oEventLogResDetail.oEventLogTop.token;
                        oEventLogRes.oEventLogTop.nomoreevents = oEventLogResDetail.oEventLogTop.nomoreevents;
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outputList;
        }
        /// <summary>
        /// Logs the request before sending it, so the promote parameters are on record even if the
        /// call fails; on a non-OK reply the activity history is logged too, but a successful reply
        /// is not logged.
        /// </summary>
        public GetInServPromoteResult promoteVC(ref string errMsg, GetInServPromoteResult promoteInfo)
        {
            GetInServPromoteResult outputRes = null;
            using (new funcTrace())
            {
                try
                {
                    cliLog.WriteClassContentToLogFile(promoteInfo);

                    outputRes = calvivoSvc.PromoteVC(loginInfo.InServ, loginInfo.User, sSessID, promoteInfo);
                    if (!outputRes.RespHeader.State.Equals("OK"))
                    {
                        if (outputRes.RespHeader.activityHistoryList != null && outputRes.RespHeader.activityHistoryList.Count > 0)
                        {
                            cliLog.WriteClassContentToLogFile(outputRes.RespHeader.activityHistoryList);
                        }

                        throw new CalvivoSRAException(outputRes.RespHeader.ErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outputRes;
        }
        /// <summary>
        /// Deletes a VV only if the lookup for it returns State "OK"; any other lookup State counts
        /// as nothing to remove and returns true. Deletion is tried up to three times: i = 0 and 1
        /// log and sleep 30 s, and i = 2 throws, so a lasting failure costs about a minute before
        /// returning false with DeleteVv's last reply as errMsg.
        /// </summary>
        public bool removeInServVV(ref string errMsg, string vvName)
        {
            string removeVvRes = "";
            using (new funcTrace())
            {
                try
                {
                    //--- only remove the VV if it exists
                    GetInServVVResult getvvres = calvivoSvc.GetVv(loginInfo.InServ, loginInfo.User, sSessID, vvName);
                    if (getvvres.RespHeader.State.Equals("OK"))
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.verbose, "Removing VV: " + vvName, 0);
                            // DeleteVv returns a plain string rather than a result object, and
                            // only the exact text "OK" counts as success.
                            removeVvRes = calvivoSvc.DeleteVv(loginInfo.InServ, loginInfo.User,
                                sSessID, vvName, false);

                            if (removeVvRes.Equals("OK"))
                            {
                                break;
                            }
                            else if (i == 2)
                            {
                                throw new CalvivoSRAException(removeVvRes);
                            }
                            else
                            {
                                cliLog.writeMessage(FenroRix.LogLevel.verbose,
                                    "Removing VV failed: " + removeVvRes + "...Retry again...", 0);
                                // The 30 000 ms pause blocks the calling thread between attempts.
                                Thread.Sleep(30000);
                            }                                
                        }                            
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Sends vcInfo to CreateVC; failure handling matches promoteVC, and the reply is logged on
        /// success.
        /// </summary>
        public GetInServVCResult createInServVC(ref string errMsg, GetInServVCResult vcInfo)
        {
            GetInServVCResult outRes = null;
            using (new funcTrace())
            {
                try
                {
                    outRes = calvivoSvc.CreateVC(loginInfo.InServ, loginInfo.User, sSessID, vcInfo);
                    if (!outRes.RespHeader.State.Equals("OK"))
                    {
                        if (outRes.RespHeader.activityHistoryList != null && outRes.RespHeader.activityHistoryList.Count > 0)
                        {
                            cliLog.WriteClassContentToLogFile(outRes.RespHeader.activityHistoryList);
                        }
                        throw new CalvivoSRAException(outRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(outRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outRes;
        }
        /// <summary>
        /// The empty string is passed to GetTasks as-is; the task list is not logged on success.
        /// </summary>
        public GetInServTaskResult getInServTaskList(ref string errMsg)
        {
            GetInServTaskResult taskRes = null;
            using (new funcTrace())
            {
                try
                {
                    taskRes = calvivoSvc.GetTasks(loginInfo.InServ, loginInfo.User, sSessID, "");
                    if (!taskRes.RespHeader.State.Equals("OK"))
                    {
                        if (taskRes.RespHeader.activityHistoryList != null && taskRes.RespHeader.activityHistoryList.Count > 0)
                        {
                            cliLog.WriteClassContentToLogFile(taskRes.RespHeader.activityHistoryList);
                        }
                        throw new CalvivoSRAException(taskRes.RespHeader.ErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return taskRes;
        }
        /// <summary>
        /// taskId comes before errMsg here, unlike most methods; the task detail is logged on
        /// success.
        /// </summary>
        public GetInServTaskResult getInServTaskById(string taskId, ref string errMsg)
        {
            GetInServTaskResult taskRes = null;
            using (new funcTrace())
            {
                try
                {
                    taskRes = calvivoSvc.GetTaskDetail(loginInfo.InServ, loginInfo.User, sSessID, taskId);
                    if (!taskRes.RespHeader.State.Equals("OK"))
                    {
                        if (taskRes.RespHeader.activityHistoryList != null && taskRes.RespHeader.activityHistoryList.Count > 0)
                        {
                            cliLog.WriteClassContentToLogFile(taskRes.RespHeader.activityHistoryList);
                        }
                        throw new CalvivoSRAException(taskRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(taskRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return taskRes;
        }
        /// <summary>
        /// bIsTemplate selects the name of VLUNOPTION.Template as the option; otherwise the option
        /// string is empty.
        /// </summary>
        public GetInServVlunResult getInServVlunList(ref string errMsg, bool bIsTemplate)
        {
            GetInServVlunResult vlunRes = null;
            using (new funcTrace())
            {
                try
                {
                    vlunRes = calvivoSvc.GetVlunCollection(loginInfo.InServ, loginInfo.User, sSessID,
                        bIsTemplate? 
                            VLUNOPTION.Template.ToString() :
                                ""
                        );

                    if (!vlunRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(vlunRes.RespHeader.ErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return vlunRes;
        }
        /// <summary>
        /// bIsTemplate picks GetVlunTemplate, otherwise GetVlunActive, both keyed by vvName.
        /// </summary>
        public GetInServVlunResult getSingleInServVlun(string vvName, ref string errMsg, bool bIsTemplate)
        {
            GetInServVlunResult vlunRes = null;
            using (new funcTrace())
            {
                try
                {
                    if (bIsTemplate)
                    {
                        vlunRes = calvivoSvc.GetVlunTemplate(loginInfo.InServ, loginInfo.User, sSessID, vvName);
                    }
                    else
                    {
                        vlunRes = calvivoSvc.GetVlunActive(loginInfo.InServ, loginInfo.User, sSessID, vvName);
                    }

                    if (!vlunRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(vlunRes.RespHeader.ErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return vlunRes;
        }
        /// <summary>
        /// A null or empty HostName asks for every host set; any other value asks only for the sets
        /// holding that host.
        /// </summary>
        public GetInServHostSetResult getInServHostSetList(string HostName, ref string errMsg)
        { 
            GetInServHostSetResult hostSetRes = null;
            using (new funcTrace())
            { 
                try
                {
                    if (String.IsNullOrEmpty(HostName))
                    {
                        hostSetRes = calvivoSvc.GetHostSetCollection(loginInfo.InServ, loginInfo.User, sSessID);
                    }
                    else
                    {
                        hostSetRes = calvivoSvc.GetHostSetByHostName(loginInfo.InServ, loginInfo.User, sSessID,
                            HostName);
                    }
                    if (!hostSetRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(hostSetRes.RespHeader.ErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return hostSetRes;

        }
        /// <summary>
        /// A null or empty VVName asks for every VV set; any other value asks only for the sets
        /// holding that VV.
        /// </summary>
        public GetInServVVSetResult getInServVVSetList(string VVName, ref string errMsg)
        {
            GetInServVVSetResult vvSetRes = null;
            using (new funcTrace())
            {
                try
                {
                    if (String.IsNullOrEmpty(VVName))
                    {
                        vvSetRes = calvivoSvc.GetVvSetCollection(loginInfo.InServ, loginInfo.User, sSessID);
                    }
                    else
                    {
                        vvSetRes = calvivoSvc.GetVvSetByVVName(loginInfo.InServ, loginInfo.User, sSessID,
                            VVName);
                    }
                    if (!vvSetRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(vvSetRes.RespHeader.ErrorMessage);
                    }
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return vvSetRes;
        }

        /// <summary>
        /// Sends vlunInfo to ManageVlun and logs the reply on success; a failure gives null and
        /// errMsg.
        /// </summary>
        public GetInServVlunAttributeResult removeInServVlun(ref string errMsg, GetInServVlunAttributeResult vlunInfo)
        {
            GetInServVlunAttributeResult outputRes = null;
            using (new funcTrace())
            {
                try
                {
                    outputRes = calvivoSvc.ManageVlun(loginInfo.InServ, loginInfo.User, sSessID, vlunInfo);
                    if (!outputRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(outputRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(outputRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outputRes;
        }
        /// <summary>
        /// Sends vlunInfo to CreateVlun, with the same logging and failure reporting as
        /// removeInServVlun.
        /// </summary>
        public GetInServVlunResult createInServVlun(ref string errMsg, GetInServVlunResult vlunInfo)
        {
            GetInServVlunResult outputRes = null;
            using (new funcTrace())
            {
                try
                {
                    outputRes = calvivoSvc.CreateVlun(loginInfo.InServ, loginInfo.User, sSessID, vlunInfo);
                    if (!outputRes.RespHeader.State.Equals("OK"))
                    {
                        throw new CalvivoSRAException(outputRes.RespHeader.ErrorMessage);
                    }
                    cliLog.WriteClassContentToLogFile(outputRes);
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return null;
                }
            }
            return outputRes;
        }
        /// <summary>
        /// Posts an informational user event naming this component and the executing assembly's
        /// version through a raw CLI command. The reply's State is not checked and the reply is not
        /// parsed; any exception returns null with no message, since this method has no errMsg
        /// parameter.
        /// </summary>
        public GetInServRawDataResult sendInServUserEvent()
        {
            GetInServRawDataResult outputRes = null;
            using (new funcTrace())
            {
                try
                {
                    // Version.ToString gives the full dotted version, which is placed inside the
                    // braced event text.
                    string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    outputRes = calvivoSvc.GetRawData(loginInfo.InServ, loginInfo.User, sSessID, 
                        "userevent -type command -severity info -class notify -component es_replication -comp_name SRA {Comp:SRA Ver:" + version + " Message:SRA queries InServ information.}"
                        );
                    
                    return outputRes;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Holds a task's ID, type, name, status and start time as strings, each defaulting to empty.
    /// </summary>
    public class TaskObj
    {
        public string sTaskID = "";
        public string sTaskType = "";
        public string sTaskName = "";
        public string sTaskStatus = "";
        public string sStartTime = "";
    }
}
