/*
 * Serves one request against one storage array. ReadXmlRequest loads the request into xmlCmd, and
 * CheckInServConnectivity opens the web-service session held in calvivoCmdObj. The query and
 * action methods then read or change volumes, exports, snapshots, remote copy groups and tasks
 * through that session, and WriteXmlResponse serializes the answer and closes it. Several queries
 * also have a _ShowCmd twin, which runs a text CLI command through cmdInServ with the first
 * address and credentials in xmlCmd and finds columns by their header names. Long array operations
 * hand back task IDs that GetTaskStatus or GetTaskStatusByType poll until the task is done or
 * failed. DR state, feature flags and the wait and delay settings are kept in a registry subtree
 * under HKEY_LOCAL_MACHINE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Threading;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.Serialization;

namespace DorneVan
{
    /// <summary>
    /// Wraps one array connection: calvivoCmdObj for web-service calls and cmdInServ for raw CLI
    /// commands. Public methods return 0 on success or an DorneVanErrorCodes value and report text
    /// through sErrMsg. Internally, CalvivoSRAException only carries control to the catch with iRetCode
    /// already set; any other exception is turned into generalError with its full text logged.
    /// </summary>
    public class arrayMgm
    {
        /// <summary>
        /// CLI runner used only by the _ShowCmd methods. Every call passes the first address, user
        /// and password from xmlCmd, so ReadXmlRequest must have run first. Finish calls its
        /// Cleanup.
        /// </summary>
        InServCmd cmdInServ = new InServCmd();
        /// <summary>
        /// Warnings collected during the request. AddGlobalWarning grows its Warning array by one
        /// element per call and also logs each warning.
        /// </summary>
        public GalvoNex.Warnings globalWarningList = new GalvoNex.Warnings();
        private const string ARRAY_PRODUCT = "HP ZENTETRA Storage System";
        /// <summary>
        /// Also serves as the fallback whenever a promote wait setting is zero or negative, and as
        /// the retry window of StartRemoteCopyGroup; 720 minutes is 12 hours.
        /// </summary>
        public const int MAX_PROMOTE_WAIT_TIMEOUT = 720; //720 minutes

        //Add new SRA version in the array below if a new SRA is added to support
        //including the persisted data format change.
        public static string[] sraSupportedVersions = new string[] { "2.3.1", "3.1.1" };

        //Verifying time zones can be found on Windows
        //http://support.microsoft.com/kb/973627
        //Please notice the table below are the timezone data got from that page and adjusted by UTC offset.
        static string[][] TimeZones = new string[][]
        {                       new string[] {  "ACDT" ,"+1030", "Australian Central Daylight"  },
                                new string[] {  "ACST" ,"+0930", "Australian Central Standard"  },
                                new string[] {  "ADT" ,"-0300",  "(US) Atlantic Daylight"  },
                                new string[] {  "AEDT" ,"+1100", "Australian East Daylight"  },
                                new string[] {  "AEST" ,"+1000", "Australian East Standard"  },
                                new string[] {  "AHDT" ,"-0900",  ""  },
                                new string[] {  "AHST" ,"-1000",  ""  },
                                new string[] {  "AST" ,"-0400",  "(US) Atlantic Standard"  },
                                new string[] {  "AT" ,"-0200", "Azores"  },
                                new string[] {  "AWDT" ,"+0900", "Australian West Daylight"  },
                                new string[] {  "AWST" ,"+0800", "Australian West Standard"  },
                                new string[] {  "BAT" ,"+0300","Bhagdad"  },
                                new string[] {  "BDST" ,"+0200", "British Double Summer"  },
                                new string[] {  "BET" ,"-1100", "Bering Standard"  },
                                new string[] {  "BST" ,"-0300", "Brazil Standard"  },
                                new string[] {  "BT" ,"+0300", "Baghdad"  },
                                new string[] {  "BZT2" ,"-0300", "Brazil Zone 2"  },
                                new string[] {  "CADT" ,"+1030", "Central Australian Daylight"  },
                                new string[] {  "CAST" ,"+0930", "Central Australian Standard"  },
                                new string[] {  "CAT" ,"-1000", "Central Alaska"  },
                                new string[] {  "CCT" ,"+0800", "China Coast"  },
                                new string[] {  "CDT" ,"-0500",  "(US) Central Daylight"  },
                                new string[] {  "CED" ,"+0200", "Central European Daylight"  },
                                new string[] {  "CET" ,"+0100", "Central European"  },
                                new string[] {  "CST" ,"-0600",  "(US) Central Standard"  },
                                new string[] {  "CENTRAL" ,"-0600",  "(US) Central Standard"  },
                                new string[] {  "EAST" ,"+1000", "Eastern Australian Standard"  },
                                new string[] {  "EDT" ,"-0400",  "(US) Eastern Daylight"  },
                                new string[] {  "EED" ,"+0300", "Eastern European Daylight"  },
                                new string[] {  "EET" ,"+0200", "Eastern Europe"  },
                                new string[] {  "EEST" ,"+0300", "Eastern Europe Summer"  },
                                new string[] {  "EST" ,"-0500",  "(US) Eastern Standard"  },
                                new string[] {  "EASTERN" ,"-0500",  "(US) Eastern Standard"  },
                                new string[] {  "FST" ,"+0200", "French Summer"  },
                                new string[] {  "FWT" ,"+0100", "French Winter"  },
                                new string[] {  "GMT" ,"-0000", "Greenwich Mean"  },
                                new string[] {  "GST" ,"+1000", "Guam Standard"  },
                                new string[] {  "HDT" ,"-0900",  "Hawaii Daylight"  },
                                new string[] {  "HST" ,"-1000",  "Hawaii Standard"  },
                                new string[] {  "IDLE" ,"+1200", "Internation Date Line East"  },
                                new string[] {  "IDLW" ,"-1200", "Internation Date Line West"  },
                                new string[] {  "IST" ,"+0530", "Indian Standard"  },
                                new string[] {  "IT" ,"+0330",  "Iran"  },
                                new string[] {  "JST" ,"+0900", "Japan Standard"  },
                                new string[] {  "JT" ,"+0700", "Java"  },
                                new string[] {  "MDT" ,"-0600",  "(US) Mountain Daylight"  },
                                new string[] {  "MED" ,"+0200", "Middle European Daylight"  },
                                new string[] {  "MET" ,"+0100", "Middle European"  },
                                new string[] {  "MEST" ,"+0200", "Middle European Summer"  },
                                new string[] {  "MEWT" ,"+0100", "Middle European Winter"  },
                                new string[] {  "MST" ,"-0700",  "(US) Mountain Standard"  },
                                new string[] {  "MOUNTAIN" ,"-0700", "(US) Mountain Standard"  },
                                new string[] {  "MT" ,"+0800", "Moluccas"  },
                                new string[] {  "NDT" ,"-0230", "Newfoundland Daylight"  },
                                new string[] {  "NFT" ,"-0330", "Newfoundland"  },
                                new string[] {  "NT" ,"-1100", "Nome"  },
                                new string[] {  "NST" ,"+0630", "North Sumatra"  },
                                new string[] {  "NZ" ,"+1100",       "New Zealand " },
                                new string[] {  "NZST" ,"+1200", "New Zealand Standard"  },
                                new string[] {  "NZDT" ,"+1300", "New Zealand Daylight "},
                                new string[] {  "NZT" ,"+1200", "New Zealand"  },
                                new string[] {  "PDT" ,"-0700", "(US) Pacific Daylight"  },
                                new string[] {  "PST" ,"-0800",  "(US) Pacific Standard"  },
                                new string[] {  "PACIFIC" ,"-0800",  "(US) Pacific Standard"  },
                                new string[] {  "ROK" ,"+0900", "Republic of Korea"  },
                                new string[] {  "SAD" ,"+1000", "South Australia Daylight"  },
                                new string[] {  "SAST" ,"+0900", "South Australia Standard"  },
                                new string[] {  "SAT" ,"+0900", "South Australia Standard"  },
                                new string[] {  "SDT" ,"+1000", "South Australia Daylight"  },
                                new string[] {  "SST" ,"+0200", "Swedish Summer"  },
                                new string[] {  "SWT" ,"+0100", "Swedish Winter"  },
                                new string[] {  "USZ3" ,"+0400", "USSR Zone 3"  },
                                new string[] {  "USZ4" ,"+0500", "USSR Zone 4"  },
                                new string[] {  "USZ5" ,"+0600",  "USSR Zone 5"  },
                                new string[] {  "USZ6" ,"+0700", "USSR Zone 6"  },
                                new string[] {  "UT" ,"-0000", "Universal Coordinated"  },
                                new string[] {  "UTC" ,"-0000", "Universal Coordinated"  },
                                new string[] {  "UZ10" ,"+1100", "USSR Zone 10"  },
                                new string[] {  "WAT" ,"-0100", "West Africa"  },
                                new string[] {  "WET" ,"-0000", "West European"  },
                                new string[] {  "WST" ,"+0800", "West Australian Standard"  },
                                new string[] {  "YDT" ,"-0800", "Yukon Daylight"  },
                                new string[] {  "YST" ,"-0900", "Yukon Standard"  },
                                new string[] {  "ZP4" ,"+0400", "USSR Zone 3"  },
                                new string[] {  "ZP5" ,"+0500", "USSR Zone 4"  },
                                new string[] {  "ZP6" ,"+0600", "USSR Zone 5"  },
        };

        // Enumeration used to persist the DR state:
        //    prepareFailover: when prepareFailover is called but failover is not
        //    failover: when failover has been called
        public enum RegDRState { prepareFailover, failover };

        //Holds command parameters
        public FenroRix.Command xmlCmd;
        /// <summary>
        /// Session shared by most methods. CheckInServConnectivity assigns it when the request has
        /// connections, and WriteXmlResponse closes it. GetAllTestSnapshotParentID,
        /// UnExposeVVFromAllHost and RemoveVVSnapshots declare a local of the same name and open
        /// and close their own session, leaving this field untouched.
        /// </summary>
        public InServCmdCalvivo calvivoCmdObj;
        /// <summary>
        /// Filled by the connection constructor and handed back to CloseCalvivoConnection, which
        /// WriteXmlResponse calls after the response is written.
        /// </summary>
        bool bIsInit = false;



        #region server methods

        #region query methods

        /// <summary>
        /// Builds one VvInfo per array volume and attaches the export rows (vluns) whose vname
        /// equals the volume name. Results are appended, so entries the caller already had stay,
        /// and a failure part way leaves the volumes added so far. GetVVInfoByVVID,
        /// GetVvAssocVLunInfo and FillTestSnapshotInfo later search this list and sort it in place.
        /// </summary>
        public int GetInServVVInformation(ref ArrayList arrayVVInfoClass, ref string sErrMsg)
        {
            // The using block ends the trace on every exit, including the return after the catch;
            // the same pattern wraps most methods here.
            using (funcTrace t = new funcTrace())
            {
                // 0 means success. A failure path sets its own code just before throwing, so the
                // catch keeps that code.
                int iRetCode = 0;
                try
                {
                    //Get all volume info and store in DorneVanVVInfo
                    TalteNia.GetInServVVResult vvResult = null;
                    // The code set here survives the catch because the exception thrown is a
                    // CalvivoSRAException.
                    if ((vvResult = calvivoCmdObj.getInServVVList(ref sErrMsg)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServVVFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    //Get all vlun info and store in DorneVanVVInfo
                    TalteNia.GetInServVlunResult vlunResult = null;
                    // Both lists are fetched before any matching, so a failure of either query
                    // returns without adding anything.
                    if ((vlunResult = calvivoCmdObj.getInServVlunList(ref sErrMsg, false)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServVlunFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    // Volumes are processed in the order the array returned them.
                    foreach (TalteNia.InServVV vvItem in vvResult.oInServVV)
                    {
                        VvInfo vvInfo = new VvInfo();
                        vvInfo.sVVID = vvItem.id;
                        vvInfo.sVVName = vvItem.name;
                        vvInfo.sVVWWN = vvItem.wwn;
                        // Exact, case-sensitive name match. A volume with no matching rows still
                        // gets its VvInfo, with no exports added.
                        Predicate<TalteNia.InServVlun> pre = item => item.vname.Equals(vvItem.name);
                        // FindAll rescans all export rows for every volume, so the work grows with
                        // the number of volumes times the number of rows.
                        TalteNia.InServVlun[] lunArray = Array.FindAll<TalteNia.InServVlun>(vlunResult.oInServVlun, pre);
                        foreach (TalteNia.InServVlun vlunItem in lunArray)
                        {
                            bool isExisted = false;
                            // A row is skipped when its LUN and host WWN both equal, ignoring
                            // case, those of an entry already added. Example: rows (lun 5, hwwn
                            // 'ab12') and (lun 5, hwwn 'AB12') give one VLunInfo.
                            foreach (VLunInfo vluninfo in vvInfo.listVLunInfo)
                            {
                                //check whether we already added such entry into the arraylist
                                if (String.Compare(vluninfo.sVLunID, vlunItem.lun, true) == 0 &&
                                    String.Compare(vluninfo.sExposedHostWWN, vlunItem.hwwn, true) == 0)
                                {
                                    isExisted = true;
                                    break;
                                }
                            }
                            if (!isExisted)
                            {
                                VLunInfo vlunInfo = new VLunInfo();
                                vlunInfo.sVLunID = vlunItem.lun;
                                vlunInfo.sExposedHostWWN = vlunItem.hwwn;
                                vlunInfo.sExposedHostName = vlunItem.hname;
                                // The port type is stored upper-cased, so 'fc' becomes 'FC'. A
                                // null porttype throws here, and the whole call then returns
                                // generalError.
                                vlunInfo.sExposedHostType = vlunItem.porttype.ToUpper();
                                vvInfo.listVLunInfo.Add(vlunInfo);
                            }
                        }
                        // Added only after its exports are attached.
                        arrayVVInfoClass.Add(vvInfo);
                    }

                }
                catch (Exception e)
                {
                    // A CalvivoSRAException means the code and message were set before the throw.
                    // Any other exception, such as a null field in the array's result, becomes
                    // generalError with e.Message as the caller's message.
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    // For generalError the full exception text with its stack is logged; for known
                    // failures only the message is logged.
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }


        /// <summary>
        /// Opens a separate session with the given server and credentials and collects the parent
        /// ID (prnt) of each volume whose name starts with 'SRM_RO_'. The session is closed on
        /// success and on failure. The locals calvivoCmdObj and bIsInit hide the fields of the same
        /// names. Messages go to the log and the screen; no message is handed back to the caller.
        /// </summary>
        public int GetAllTestSnapshotParentID(ref ArrayList snapVVList, string sServer, string sUserName, string sPassword)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;
                string errorMessage = "";
                InServCmdCalvivo calvivoCmdObj = null;
                bool bIsInit = false;

                try
                {
                    // Created inside the try, so a constructor exception still reaches the catch;
                    // the local then stays null and no close is attempted.
                    calvivoCmdObj = new InServCmdCalvivo(sServer, sUserName, sPassword, "RemoveAllTestSnapshot", false, ref bIsInit);
                    //Get all volume info and store in DorneVanVVInfo
                    TalteNia.GetInServVVResult vvResult = null;
                    if ((vvResult = calvivoCmdObj.getInServVVList(ref errorMessage)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServVVFailed;
                        throw new CalvivoSRAException(errorMessage);
                    }
                    //Get all vlun info and store in DorneVanVVInfo
                    TalteNia.GetInServVlunResult vlunResult = null;
                    if ((vlunResult = calvivoCmdObj.getInServVlunList(ref errorMessage, false)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServVlunFailed;
                        throw new CalvivoSRAException(errorMessage);
                    }
                    foreach (TalteNia.InServVV vvItem in vvResult.oInServVV)
                    {
                        // 'SRM_RO_' is the prefix CreateRCGroupSnapshotForTest gives its read-only
                        // test snapshots. The match is case-sensitive, so 'srm_ro_1' is not
                        // collected. A parent shared by two such snapshots is added twice.
                        if (vvItem.name.StartsWith("SRM_RO_"))
                        {
                            snapVVList.Add(vvItem.prnt);
                        }
                    }
                    // Closed here on the success path; the catch closes it on failure.
                    calvivoCmdObj.CloseCalvivoConnection(bIsInit);

                }
                catch (Exception e)
                {
                    //Always close the connection no matter the succ or fail
                    if (calvivoCmdObj != null)
                    {
                        calvivoCmdObj.CloseCalvivoConnection(bIsInit);
                    }

                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        errorMessage = e.Message;
                    }
                    // The log gets the full text for generalError and only the message otherwise.
                    cliLog.writeMessageLogOnly(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);

                    // Write trimmed error message to the screen.
                    cliLog.writeMessageToScreen(e.Message, iRetCode);
                }
                return iRetCode;
            }
        }


        /// <summary>
        /// Finds a volume by ID. It sorts the caller's list in place with the byVVID comparer, then
        /// binary-searches for a probe VvInfo that holds only the ID. The returned object is the
        /// list element itself, so changes to it show in the list. Null means no match, or a
        /// compare that threw.
        /// </summary>
        public VvInfo GetVVInfoByVVID(ArrayList arrayInServVVList, string sVVID)
        {
            using (new funcTrace())
            {
                //
                // sort the array list
                //
                VvInfo vv = new VvInfo();
                vv.sVVID = sVVID;
                VvInfoComparer vvComp = new VvInfoComparer();
                vvComp.comType = VvInfoComparer.VVComparerType.byVVID;
                // Also reorders arrayInServVVList for the caller. GetVvAssocVLunInfo later
                // re-sorts by the default ordering before its own search.
                arrayInServVVList.Sort(vvComp);

                //
                // do a binary search
                //
                int index = 0;
                try
                {
                    // BinarySearch must use the same comparer as the Sort, otherwise the order it
                    // relies on does not hold.
                    index = arrayInServVVList.BinarySearch(vv, vvComp);
                }
                catch (Exception)
                {
                    return null;
                }
                // A negative result is the complement of the insertion point, meaning there was no
                // exact match.
                if (index < 0) return null;

                //
                // fill out the data
                //
                return ((VvInfo)arrayInServVVList[index]);
            }
        }

        /// <summary>
        /// Asks the web service for one group and returns the grpstate of the entry whose group
        /// name and target both match. A group that exists only under another target is reported as
        /// remoteCopyGroupIsNotFound.
        /// </summary>
        public int GetRCGroupStatus(string sTargetRCSys, string sRCGroupName, ref string sRCGroupStatus, ref string sErrMsg)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;
                bool bFound = false;


                try
                {
                    // Group info is requested by name, but the loop still checks the name, because
                    // the answer may hold several entries.
                    TalteNia.GetInServRemoteCopyResult outObj = calvivoCmdObj.getInServRCGroupInfo(ref sErrMsg, sRCGroupName);
                    if (outObj == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServRemoteCopyFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    foreach (TalteNia.InServRemoteCopyGroupdata inServObj in outObj.oInServRemoteCopy.groupdata)
                    {
                        // CompareTo is a culture-aware, case-sensitive comparison, so 'GrpA' does
                        // not match 'grpa'.
                        if (inServObj.groupinfo.grpname.CompareTo(sRCGroupName) == 0 && inServObj.groupinfo.grptarget.CompareTo(sTargetRCSys) == 0)
                        {
                            sRCGroupStatus = inServObj.groupinfo.grpstate;
                            bFound = true;
                            break;
                        }
                    }
                    // When nothing matches, the query's sErrMsg text is kept as the message.
                    if (!bFound)
                    {
                        iRetCode = (int)DorneVanErrorCodes.remoteCopyGroupIsNotFound;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }

        /// <summary>
        /// Get the group status by parsing the result returned by InServ CLI [showrcopy groups groupName].
        /// The value returned is in the following format:
        ///                                       Target             ....
        ///          Name        LocalVV  ID RemoteVV  ID SyncStatus ....
        ///         Odysseus.r28               Odyssey_test0  1314         709 Syncing  ....
        ///
        /// </summary>
        /// <param name="sTargetRCSys">Remote copy target system name</param>
        /// <param name="sRCGroupName">Remote copy group name to be queried</param>
        /// <param name="sRCGroupStatus">Holds the group status in Stop/Start/Syncing/Prepared</param>
        /// <param name="sErrMsg">Holds the error message if any error occurs</param>
        /// <returns>Return code indicates any major errors, 0 indicates success</returns>
        public int GetRCGroupStatus_ShowCmd(string sTargetRCSys, string sRCGroupName, ref string sRCGroupStatus, ref string sErrMsg)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;
                bool bFound = false;


                try
                {
                    StringBuilder stdOut = new StringBuilder();
                    StringBuilder stdErr = new StringBuilder();

                    // The group name is appended to the command line, so only names made of word
                    // characters, dots and hyphens are sent. 'grp.r28' passes; 'grp;x' or 'a b'
                    // stops here with the name as the message. An empty name passes, and the
                    // command then carries no name.
                    if (!IsSafeCliArgument(sRCGroupName))
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServRemoteCopyFailed;
                        sErrMsg = sRCGroupName;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // The empty fourth argument skips the setime command. Any code other than
                    // success is replaced by getInServRemoteCopyFailed, with stdErr as the
                    // message.
                    if ((iRetCode = cmdInServ.RunInServCommand(xmlCmd.Connections[0].Addresses[0].Value,
                                                               xmlCmd.Connections[0].Username,
                                                               xmlCmd.Connections[0].Password,
                                                               "", //setime command is skipped
                                                               "showrcopy -d groups " + sRCGroupName,
                                                               ref stdOut,
                                                               ref stdErr)) != (int)DorneVanErrorCodes.retSucc)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServRemoteCopyFailed;
                        sErrMsg = stdErr.ToString();
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // Output that is completely empty is a separate failure, _noOutputFromCLI,
                    // with the command text as the message.
                    if (stdOut != null && stdOut.Length > 0)
                    {
                        // Lines are split on '\n' only; the split characters below remove any
                        // trailing '\r'.
                        String[] outstring = stdOut.ToString().Split('\n');
                        for (int i = 0; i < outstring.Length; i++)
                        {
                            // A line holding both 'Target' and 'Role' is taken as a column header,
                            // and the very next line as its data row. Example: header
                            // 'Name,Target,Status,Role,Mode' gives Target 1, Status 2, Role 3 and
                            // Mode 4. With sTargetRCSys 'tgtA', the data row
                            // 'grp1,tgtA,Started,Primary,Periodic' then yields the status
                            // 'Started'.
                            if (outstring[i].Contains("Target") && outstring[i].Contains("Role"))
                            {
                                // A header on the last line has no data row after it, so the scan
                                // stops.
                                if (i + 1 == outstring.Length) break;
                                //Found header, analyze it
                                string[] contentMap = null;
                                int targetNameIndex = -1, targetStatIndex = -1, targetRoleIndex = -1, targetModeIndex = -1;
                                // The header is split on spaces too and drops empty entries, while
                                // the data row below is split only on commas and '\r' and keeps
                                // empty fields. The indices line up only when each header field is
                                // a single word and no header field is empty.
                                if ((contentMap = outstring[i].Split(new char[] { ',', '\r',' ' }, StringSplitOptions.RemoveEmptyEntries)) != null)
                                {
                                    for (int iMap = 0; iMap < contentMap.Length; iMap++)
                                    {
                                        // Tokens containing 'Name' or 'ID' get no index. For the
                                        // other tokens the first matching word in the chain wins,
                                        // so 'TargetStatus' counts as Target.
                                        if (!(contentMap[iMap].Contains("Name") || contentMap[iMap].Contains("ID")))
                                        {
                                            if (contentMap[iMap].Contains("Target"))
                                                targetNameIndex = iMap;
                                            else if (contentMap[iMap].Contains("Status"))
                                                targetStatIndex = iMap;
                                            else if (contentMap[iMap].Contains("Role"))
                                                targetRoleIndex = iMap;
                                            else if (contentMap[iMap].Contains("Mode"))
                                                targetModeIndex = iMap;
                                        }
                                    }
                                }
                                // Moves to the data row; the loop's own i++ then steps past it, so
                                // the next header search starts after this group.
                                i++;

                                string[] contentArray;
                                if ((contentArray = outstring[i].Split(new char[] { ',', '\r' })) != null)
                                {
                                    // Exact, case-sensitive target match. A header lacking a
                                    // Target or Status column leaves the index at -1, and the
                                    // index then throws here, which the catch reports as
                                    // generalError.
                                    if (sTargetRCSys.Equals(contentArray[targetNameIndex]))
                                    {
                                        // There is no break, so when several header and row pairs
                                        // match, the last one decides the status.
                                        sRCGroupStatus = contentArray[targetStatIndex];
                                        bFound = true;
                                    }
                                }


                            }
                        }
                    }
                    else
                    {
                        iRetCode = (int)DorneVanErrorCodes._noOutputFromCLI;
                        sErrMsg = "showrcopy -d groups " + sRCGroupName; ;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // When nothing matched, the whole CLI output becomes the message, so the log
                    // shows what was parsed.
                    if (!bFound)
                    {
                        iRetCode = (int)DorneVanErrorCodes.remoteCopyGroupIsNotFound;
                        sErrMsg = stdOut.ToString();
                        throw new CalvivoSRAException(sErrMsg);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }


        /// <summary>
        /// Send instrumentation command to check whether the link for the given target is up.
        /// </summary>
        /// <param name="sRCTarget">Target system name waiting to check the link status</param>
        /// <param name="bIsLinkUp">true if .up and false if down</param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int CheckRCLinkStatus(string sRCTarget, ref bool bIsLinkUp, ref string sErrMsg)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;
                // Cleared first, so every exit, including failures, reports the link as down
                // unless an Up link is found.
                bIsLinkUp = false;

                try
                {
                    // Only link records are requested.
                    TalteNia.GetInServRemoteCopyResult outObj = calvivoCmdObj.getInServRemoteCopyInfo(ref sErrMsg, InServRemoteCopyFilter.links);
                    if (outObj == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServRemoteCopyLinkStatusFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // A null linkinfo throws here and becomes generalError.
                    foreach (TalteNia.InServRemoteCopyLinkinfo inServObj in outObj.oInServRemoteCopy.linkinfo)
                    {
                        // The target name must match exactly, and the status must equal 'Up'
                        // ignoring case. One Up link among several makes the result true. Example:
                        // links to 'T1' with status 'Down' and 'UP' give true.
                        if (inServObj.lnktarget.CompareTo(sRCTarget) == 0 && (String.Compare(inServObj.lnkstatus, "Up", true) == 0))
                        {
                            bIsLinkUp = true;
                            break;
                        }
                    }

                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// this function uses the old show command to get Remote Copy link status
        /// as the new function can't tell link status when link is disconnected
        /// return the output like the follow:
        ///  R_Socrates0  Up     LAN         1       D      rcip0    2001:0DB8:BD40:0001:0002:ACFF:FE53:744E
        /// </summary>
        /// <param name="sRCTarget">string holds target system name waiting to check the link status</param>
        /// <param name="bIsLinkUp">true if .up and false if down</param>
        /// <param name="sErrMsg">string holds error message</param>
        /// <returns>0 if successful and other code if fails</returns>
        public int CheckRCLinkStatus_ShowCmd(string sRCTarget, ref bool bIsLinkUp, ref string sErrMsg)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;
                bIsLinkUp = false;

                try
                {

                    StringBuilder stdOut = new StringBuilder();
                    StringBuilder stdErr = new StringBuilder();

                    // Same CLI call pattern as GetRCGroupStatus_ShowCmd; here a failure maps to
                    // getInServRemoteCopyLinkStatusFailed.
                    if ((iRetCode = cmdInServ.RunInServCommand(xmlCmd.Connections[0].Addresses[0].Value,
                                                               xmlCmd.Connections[0].Username,
                                                               xmlCmd.Connections[0].Password,
                                                               "", //setime command is skipped
                                                               "showrcopy -d links",
                                                               ref stdOut,
                                                               ref stdErr)) != (int)DorneVanErrorCodes.retSucc)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServRemoteCopyLinkStatusFailed;
                        sErrMsg = stdErr.ToString();
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // The header indices live outside the loop, so the data rows after the header
                    // reuse them.
                    bool isTagFound = false;
                    int iTargetNameIdx = -1, iLinkStatIdx = -1;

                    if (stdOut != null && stdOut.Length > 0)
                    {
                        String[] outstring = stdOut.ToString().Split('\n');
                        for (int i = 0; i < outstring.Length; i++)
                        {
                            if (!isTagFound)
                            {
                                // A candidate header needs the substrings 'Target' and 'Name'. Its
                                // columns are then matched as whole fields, ignoring case, against
                                // 'Target' and 'Status', so a field 'TargetName' would not set the
                                // index.
                                if (outstring[i].Contains("Target") && outstring[i].Contains("Name"))
                                {
                                    string[] contentMap = null;

                                    // Reset for each candidate, so a candidate missing a column
                                    // does not pass stale indices to a later header.
                                    iTargetNameIdx = -1;
                                    iLinkStatIdx = -1;

                                    if ((contentMap = outstring[i].Split(new char[] { ',', '\r' })) != null)
                                    {
                                        for (int iMap = 0; iMap < contentMap.Length; iMap++)
                                        {
                                            if (String.Compare(contentMap[iMap], "Target", true) == 0)
                                                iTargetNameIdx = iMap;
                                            else if (String.Compare(contentMap[iMap], "Status", true) == 0)
                                                iLinkStatIdx = iMap;
                                        }

                                        //found tag, change the flag and start to check link
                                        if (iTargetNameIdx != -1 && iLinkStatIdx != -1)
                                        {
                                            isTagFound = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // After the header, only rows with at least seven comma-separated
                                // fields are read, which skips blank lines and short trailing
                                // lines.
                                string[] contentArray = null;

                                //read line element
                                if ((contentArray = outstring[i].Split(new char[] { ',', '\r' })) != null && contentArray.Length >= 7)
                                {
                                    //read and parse content
                                    if (String.Compare(contentArray[iTargetNameIdx], sRCTarget, true) == 0)
                                    {
                                        // Each row for the target logs its status, so a target
                                        // with several links logs each one until an Up link ends
                                        // the scan.
                                        cliLog.writeMessage(FenroRix.LogLevel.info, contentArray[iLinkStatIdx], (int)LogString.LOGSTR_SRM_REMOTECOPY_LINK_STATUS);
                                        if (string.Compare(contentArray[iLinkStatIdx], "Up", true) == 0)
                                        {
                                            bIsLinkUp = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Reached after the whole output was scanned without a usable header. The
                        // message names each missing column and appends the raw output.
                        if (!isTagFound)
                        {
                            iRetCode = (int)DorneVanErrorCodes.cliOutputColumnMissing;
                            sErrMsg = "<showrcopy -d links> is missing " + ((iTargetNameIdx == -1) ? " <Target> column " : "") + ((iLinkStatIdx == -1) ? " <Status> column " : "") +
                                "or <Name> column. Received output: " + stdOut.ToString();
                            throw new CalvivoSRAException(sErrMsg);
                        }
                    }
                    else
                    {
                        iRetCode = (int)DorneVanErrorCodes._noOutputFromCLI;
                        sErrMsg = "showrcopy -d links";
                        throw new CalvivoSRAException(sErrMsg);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }
        #endregion query methods
        #region action methods

        /// <summary>
        /// Fails over one group in up to three stages. If the group is started and its role is not
        /// Secondary-Rev, it is stopped, confirmed as Stopped, and its promotes are waited out.
        /// Then a Secondary group runs the array failover task and polls it. A Secondary-Rev group
        /// is restored when the link is up, or reversed when it is down, and each is polled to
        /// completion. Other roles only log that the session started and return 0. Any stage that
        /// changes the group needs an array version of at least sraSupportedVersions[0].
        /// </summary>
        public int FailoverRCGroup(string sRCGroupName, string sRCTarget, string sRCRole, bool bIsRCGroupStarted, ref string sErrMsg)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;

                try
                {
                    //check ZENTETRA version to determine whether we could call this function or not
                    string szVersion = "";
                    // Returns 1 for a new enough version, 0 for an older one, or an error code.
                    // Only values above 1 abort at once; 0 aborts later, on the branches that test
                    // for 1. With a minimum of '2.3.1', an array at '3.1.1' gives 1.
                    int iVersionCheckRet = CheckInFormVersion(sraSupportedVersions[0], ref szVersion, ref sErrMsg);
                    if (iVersionCheckRet > 1)
                    {
                        iRetCode = iVersionCheckRet;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // Only a started group is stopped; a group that is not started goes straight
                    // to the role branches.
                    if (bIsRCGroupStarted)
                    {
                        //stop the group
                        if (iVersionCheckRet == 1)
                        {
                            // Secondary-Rev groups skip the stop; their branch below restores or
                            // reverses them directly.
                            if (String.Compare(sRCRole, "Secondary-Rev", true) != 0)
                            {
                                if (calvivoCmdObj.stopInServRCGroup(ref sErrMsg, sRCGroupName, true) == null)
                                {
                                    iRetCode = (int)DorneVanErrorCodes.stopInServRemoteCopyFailed;
                                    throw new CalvivoSRAException(sErrMsg);
                                }

                                // Verify that remote copy volume group is completely stopped.
                                // User might receive unsolicited remote copy snapshot if we don't wait for stop completion.
                                string sSyncStatus = "";
                                // The group's state is read again after the stop, matching both
                                // name and target, to decide whether to wait.
                                if ((iRetCode = GetRCGroupStatus(sRCTarget, sRCGroupName, ref sSyncStatus, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                                {
                                    throw new CalvivoSRAException(sErrMsg);
                                }
                                // Only if we have been successful on stopping the volume,
                                // then we should wait for the promote of that volume that
                                // we stopped.
                                // otherwise, it is useless to wait for it.
                                if (String.Compare(sSyncStatus, "Stopped", true) == 0)
                                {
                                    cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_WAIT_FOR_PROMOTE);
                                    // Minutes from the registry, or 720 when the value is missing
                                    // or not positive.
                                    int iPromoteTimeout = GetPromoteWaitSettingInReg();
                                    int ret = WaitForPromoteCompletion(sRCGroupName, iPromoteTimeout, ref sErrMsg);

                                    // Only retSucc continues. The waitForPromoteTimeout case
                                    // reports WaitForPromoteTimeout with the group name as text.
                                    // Any other code is passed up with WaitForPromoteCompletion's
                                    // message.
                                    switch (ret)
                                    {
                                        case (int)DorneVanErrorCodes.retSucc:
                                            cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_PROMOTE_DONE_FOR_STOP_RC);
                                            break;
                                        case (int)DorneVanErrorCodes.waitForPromoteTimeout:
                                            iRetCode = (int)DorneVanErrorCodes.WaitForPromoteTimeout;
                                            sErrMsg = sRCGroupName;
                                            throw new CalvivoSRAException(sErrMsg);
                                        default:
                                            iRetCode = ret;
                                            throw new CalvivoSRAException(sErrMsg);
                                    }
                                }
                                else
                                {
                                    // Any state other than Stopped, compared ignoring case, ends
                                    // the failover with the group name as the message.
                                    iRetCode = (int)DorneVanErrorCodes.RCGroupNotStopped;
                                    sErrMsg = sRCGroupName;
                                    throw new CalvivoSRAException(sErrMsg);
                                }
                            }
                        }
                        else
                        {
                            // The version text becomes the message, so the log shows which array
                            // version was too old.
                            iRetCode = (int)DorneVanErrorCodes.unsupportedInFormVersion;
                            throw new CalvivoSRAException(szVersion);
                        }
                    }

                    //If array only receives failover request (no prepareFailover call), failover process would totally depends on InServ
                    if (String.Compare(sRCRole, "Secondary", true) == 0)
                    {
                        if (iVersionCheckRet == 1)
                        {
                            String ret = null;
                            // Returns the command's data text, or null on failure.
                            // GetFailoverTaskID keeps the first line without '%', trimmed and with
                            // the outer braces removed, so '{1020}' gives '1020'.
                            if ((ret = calvivoCmdObj.failoverInServRCGroup(ref sErrMsg, sRCGroupName, sRCTarget)) == null)
                            {
                                iRetCode = (int)DorneVanErrorCodes.failoverInServRemoteCopyFailed;
                                throw new CalvivoSRAException(sErrMsg);
                            }

                            // [Task] Need to wait for the task to complete because the group snapshots are not protected from
                            //        R/W usage
                            String taskID = ret;
                            String taskStatus = "";
                            String taskErrMessage = "";
                            taskID = GetFailoverTaskID(taskID);
                            // Without a task ID there is nothing to poll. The message is empty, so
                            // the code alone tells the cause.
                            if (String.IsNullOrEmpty(taskID))
                            {
                                iRetCode = (int)DorneVanErrorCodes.failoverTaskIDNotFound;
                                throw new CalvivoSRAException("");
                            }

                            while (true)
                            {
                                // Cleared on each pass, so a failed status reports only this
                                // pass's error text.
                                taskErrMessage = "";

                                if ((iRetCode = GetTaskStatus(taskID, ref taskErrMessage, ref taskStatus, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                                {
                                    throw new CalvivoSRAException(sErrMsg);
                                }

                                // GetTaskStatus reports "active", "done" or "failed". An active
                                // task keeps this loop polling, and the loop has no deadline.
                                if (taskStatus.Equals("done"))
                                {
                                    // remote copy group is recovered
                                    cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_FAILOVER_DONE);
                                    iRetCode = (int)DorneVanErrorCodes.retSucc;
                                    break;
                                } // end of done session
                                else if (taskStatus.Equals("failed"))
                                {
                                    iRetCode = (int)DorneVanErrorCodes.FailoverInservRCGroupFailed;
                                    sErrMsg = taskErrMessage;
                                    throw new CalvivoSRAException(sErrMsg);
                                }
                                else//active/canceling
                                {
                                    cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_FAILOVER_IN_PROGRESS);
                                    // Polls every 5 seconds.
                                    Thread.Sleep(5000);
                                }
                            }
                            // Returns from inside the try, so the session-started log at the end
                            // is skipped after a failover.
                            return iRetCode;
                        }
                        else
                        {
                            iRetCode = (int)DorneVanErrorCodes.unsupportedInFormVersion;
                            throw new CalvivoSRAException(szVersion);
                        }
                    }
                    else if (String.Compare(sRCRole, "Secondary-Rev", true) == 0)
                    {
                        if (iVersionCheckRet == 1)
                        {
                            //Making sure the remote copy link is up
                            bool bIsLinkUp = false;

                            // The link state picks restore (link up) or reverse (link down). A
                            // failed link query aborts with that query's code.
                            if ((iRetCode = CheckRCLinkStatus(sRCTarget, ref bIsLinkUp, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                            {
                                throw new CalvivoSRAException(sErrMsg);
                            }

                            if (bIsLinkUp)
                            {
                                string sPreInServTime = "";
                                // The array clock is read before the restore, so only
                                // remote_copy_restore tasks started at or after it are considered;
                                // earlier tasks of the same group are ignored.
                                if ((iRetCode = GetInServTime(ref sPreInServTime, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                                {
                                    throw new CalvivoSRAException(sErrMsg);
                                }

                                // Restore is started with the link up. Its progress is followed
                                // through the task list by type and name, not through a returned
                                // task ID.
                                if (calvivoCmdObj.restoreInServRCGroup(ref sErrMsg, sRCGroupName, sRCTarget, true) == null)
                                {
                                    iRetCode = (int)DorneVanErrorCodes.restoreInServRemoteCopyFailed;
                                    throw new CalvivoSRAException(sErrMsg);
                                }
                                cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_REVERSE_INITIATED);

                                // restore has been initiated, wait up to 12 hours for the 'rcrestore' task to complete,
                                // checking every minute
                                List<TaskObj> taskList = new List<TaskObj>();
                                bool bTaskDone = false;
                                bool bTaskFailed = false;
                                // The deadline is 12 × 3600 = 43200 seconds from now, that is 12
                                // hours. Each pass that finds the task still active sleeps 60
                                // seconds, so at most about 720 passes fit.
                                DateTime dtTimeOut = System.DateTime.Now;
                                dtTimeOut = dtTimeOut.AddSeconds(12 * 3600);
                                while (dtTimeOut.CompareTo(DateTime.Now) > 0)
                                {
                                    taskList.Clear();
                                    // A failed task-list query is not fatal; that pass finds no
                                    // task and waits as if the task were still active.
                                    if (GetTaskStatusByType("remote_copy_restore", ref taskList, ref sErrMsg) == (int)DorneVanErrorCodes.retSucc)
                                    {
                                        for (int i = 0; i < taskList.Count; i++)
                                        {
                                            TaskObj to = taskList[i];
                                            // CompareInServTime reads the task's digit-first start
                                            // time and the clock's weekday-first text, dropping
                                            // the zone of both. The first task in list order with
                                            // that name, ignoring case, decides: 'done' ends the
                                            // wait, 'active' keeps waiting, and any other status,
                                            // such as an error text, fails.
                                            if (CompareInServTime(to.sStartTime, sPreInServTime) >= 0 &&
                                                String.Compare(to.sTaskName, sRCGroupName, true) == 0)
                                            {
                                                if (String.Compare(to.sTaskStatus, "done", true) == 0)
                                                {
                                                    cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_REVERSE_DONE);
                                                    bTaskDone = true;
                                                    break;
                                                }
                                                else if (String.Compare(to.sTaskStatus, "active", true) == 0)
                                                {
                                                    //if task status is Active or Cancel, just wait
                                                    break;
                                                }
                                                else
                                                {
                                                    //The task is in 'failed' or 'cancel'
                                                    bTaskFailed = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    //Check link whether it's still alive
                                    if ((iRetCode = CheckRCLinkStatus(sRCTarget, ref bIsLinkUp, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                                    {
                                        // The link is queried again on each pass. Only a failed
                                        // query aborts, and its code is returned.
                                        throw new CalvivoSRAException(sErrMsg);
                                    }

                                    if (bTaskDone)
                                    {
                                        cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_REVERSE_DONE);
                                        break;
                                    }
                                    else if (bTaskFailed)
                                    {
                                        // A failed restore task is returned without throwing, so
                                        // the catch's log does not run and this line is the only
                                        // error log.
                                        iRetCode = (int)DorneVanErrorCodes.RevWaitForTaskFailed;
                                        sErrMsg = sRCGroupName;
                                        cliLog.writeMessage(FenroRix.LogLevel.error, sRCGroupName, iRetCode);
                                        break;
                                    }
                                    else
                                    {
                                        cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_REVERSE_IN_PROGRESS);
                                        Thread.Sleep(60000);
                                    }
                                }
                                // Neither flag set means the 12-hour deadline passed while the
                                // task was still active or not yet listed.
                                if (!bTaskFailed && !bTaskDone)
                                {
                                    iRetCode = (int)DorneVanErrorCodes.RevWaitForTaskTimeout;
                                    sErrMsg = sRCGroupName;
                                    cliLog.writeMessage(FenroRix.LogLevel.error, sRCGroupName, iRetCode);
                                }
                                return iRetCode;
                            }
                            else
                            {
                                String ret = null;
                                // With the link down, the group is reversed with the local-only
                                // flag set, and the returned text gives the task to poll.
                                if ((ret = calvivoCmdObj.reverseInServRCGroup(ref sErrMsg, sRCGroupName, sRCTarget, true)) == null)
                                {
                                    iRetCode = (int)DorneVanErrorCodes.reverseInServRemoteCopyFailed;
                                    throw new CalvivoSRAException(sErrMsg);
                                }

                                String taskID = ret;
                                String taskStatus = "";
                                String taskErrMessage = "";
                                taskID = GetReverseTaskID(taskID);

                                if (String.IsNullOrEmpty(taskID))
                                {
                                    iRetCode = (int)DorneVanErrorCodes.reverseTaskIDNotFound;
                                    throw new CalvivoSRAException("");
                                }

                                while (true)
                                {
                                    taskErrMessage = "";

                                    if ((iRetCode = GetTaskStatus(taskID, ref taskErrMessage, ref taskStatus, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                                    {
                                        throw new CalvivoSRAException(sErrMsg);
                                    }

                                    // The statuses from GetTaskStatus are exact strings. 'active'
                                    // and any unexpected value fall to the default and poll again
                                    // every 5 seconds, with no deadline.
                                    switch (taskStatus)
                                    {
                                        case "done":
                                            // remote copy group is recovered
                                            cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_REVERSE_ROLE_DONE);
                                            iRetCode = (int)DorneVanErrorCodes.retSucc;
                                            return iRetCode;
                                        case "failed":
                                            // A failed reverse reuses the failover failure code,
                                            // and the task's error text becomes the message.
                                            iRetCode = (int)DorneVanErrorCodes.FailoverInservRCGroupFailed;
                                            // To avoid getting same message twice, we have suppressed the message before. 
                                            // Now retrieve here again.
                                            sErrMsg = taskErrMessage;
                                            throw new CalvivoSRAException(sErrMsg);
                                        default:
                                            cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_REVERSE_ROLE_IN_PROGRESS);
                                            Thread.Sleep(5000);
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            iRetCode = (int)DorneVanErrorCodes.unsupportedInFormVersion;
                            throw new CalvivoSRAException(szVersion);
                        }
                    }

                    // Only roles other than Secondary and Secondary-Rev reach this point, since
                    // those branches return or throw.
                    cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_SESSION_STARTED);
                    // Overwrites any success code left by the stop stage, so the result is exactly
                    // 0.
                    iRetCode = 0;
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }

        /// <summary>
        /// Starts a resync of the group and appends every task ID parsed from the returned text to
        /// arraySyncTaskList; it does not wait for those tasks. A reply without a 'task ID = ' tag
        /// adds nothing and still returns 0.
        /// </summary>
        public int SyncRemoteCopyGroup(string sRCGroupName, ref ArrayList arraySyncTaskList, string sRCTarget, ref string sErrMsg)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;
                try
                {
                    String ret = null;
                    // Null means the command failed, and sErrMsg holds the reason.
                    if ((ret = calvivoCmdObj.syncInServRCGroup(ref sErrMsg, sRCGroupName, sRCTarget)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.syncInServRemoteCopyFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_ISSUE_SYNC_COMMAND);

                    // get the task id
                    String[] taskID = GetSyncOperationTaskID(ret);
                    // GetSyncOperationTaskID returns null when the tag is missing, so nothing is
                    // appended.
                    if (taskID != null)
                    {
                        foreach (String stID in taskID)
                        {
                            arraySyncTaskList.Add(stID);
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }

        /// <summary>
        /// Stop ZENTETRA Remote Copy group
        /// </summary>
        /// <param name="sRCGroupName">String holding the RC group name to be stopped</param>
        /// <param name="sErrMsg">String holding error message in case of failure</param>
        /// <returns>0 if success, other value if failed (can be utilized against short list of DorneVanErrorCodes)</returns>
        public int StopRemoteCopyGroup(string sRCGroupName, ref string sErrMsg)
        {
            // Stops the group, then waits out the promotes of all its volumes for up to the
            // registry promote wait. Unlike the started path of FailoverRCGroup, the group's state
            // is not read again after the stop.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    // Same stop call and flag as FailoverRCGroup uses.
                    if (calvivoCmdObj.stopInServRCGroup(ref sErrMsg, sRCGroupName, true) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.StopInservRCGroupFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_STOP_SYNC);

                    // [Task#121] Begin-Wait remote copy group stop completed.
                    int iPromoteTimeout = GetPromoteWaitSettingInReg();
                    // WaitForPromoteCompletion returns its own code and logs its own failure.
                    int ret = WaitForPromoteCompletion(sRCGroupName, iPromoteTimeout, ref sErrMsg);

                    switch (ret)
                    {
                        case (int)DorneVanErrorCodes.retSucc:
                            cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_PROMOTE_DONE_FOR_STOP_RC);
                            break;
                        case (int)DorneVanErrorCodes.waitForPromoteTimeout:
                            iRetCode = (int)DorneVanErrorCodes.WaitForPromoteTimeout;
                            sErrMsg = sRCGroupName;
                            throw new CalvivoSRAException(sErrMsg);
                        default:
                            iRetCode = ret;
                            throw new CalvivoSRAException(sErrMsg);
                    }
                    // [Task#121] End-Wait remote copy group stop completed.
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    // Here even a CalvivoSRAException is logged with its full text and stack.
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Undo remote copy group roles
        /// </summary>
        /// <param name="sRCGroupName">String holding the RC group name to undo</param>
        /// <param name="bIsRCLinkUp">true if RC link is up, false otherwise</param>
        /// <param name="sRCRole">String holding the RC gorup role (natural or reverse role)</param>
        /// <param name="bLocalOnly">true if this function only works on local component</param>
        /// <param name="sRCTarget">String holding the target system of the RC group</param>
        /// <param name="sErrMsg">String holding error message in case of failure</param>
        /// <returns>0 if success, other value if failed (can be utilized against short list of DorneVanErrorCodes)</returns>
        public int UndoRemoteCopyGroupRole(string sRCGroupName, bool bIsRCLinkUp, string sRCRole, bool bLocalOnly, string sRCTarget, ref string sErrMsg)
        {
            // Reverses the group's roles and polls the reverse task every 5 seconds until it is
            // done or failed, with no deadline. With the link down, the local-only flag is always
            // true, whatever bLocalOnly says; with the link up, bLocalOnly is passed on.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    String ret = null;
                    // for 3.0.0, we expose volumes in reverse role. However, when we try to undo role, the
                    // rcsvcs has already disconnect, that's why this function exits with error.
                    if (!bIsRCLinkUp)
                    {
                        // Link down: the flag is forced to true.
                        if ((ret = calvivoCmdObj.reverseInServRCGroup(ref sErrMsg, sRCGroupName, sRCTarget, true)) == null)
                        {
                            iRetCode = (int)DorneVanErrorCodes.ReverseInservRCGroupFailed;
                            throw new CalvivoSRAException(sErrMsg);
                        }
                    }
                    else
                    {
                        // Link up: the caller chooses the flag.
                        if ((ret = calvivoCmdObj.reverseInServRCGroup(ref sErrMsg, sRCGroupName, sRCTarget, bLocalOnly)) == null)
                        {
                            iRetCode = (int)DorneVanErrorCodes.ReverseInservRCGroupFailed;
                            throw new CalvivoSRAException(sErrMsg);
                        }
                    }

                    // [Task#121] Begin-Waiting for task completion: HP ZENTETRA SRA must wait for task completion as it was not
                    String taskID = ret;
                    String taskStatus = "";
                    String taskErrMessage = "";
                    // The task ID is the first returned line without '%'. An empty result ends the
                    // call with reverseTaskIDNotFound.
                    taskID = GetReverseTaskID(taskID);
                    if (String.IsNullOrEmpty(taskID))
                    {
                        iRetCode = (int)DorneVanErrorCodes.reverseTaskIDNotFound;
                        throw new CalvivoSRAException("");
                    }
                    while (true)
                    {
                        taskErrMessage = "";

                        if ((iRetCode = GetTaskStatus(taskID, ref taskErrMessage, ref taskStatus, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                        {
                            throw new CalvivoSRAException(sErrMsg);
                        }

                        // 'done' returns success from inside the loop, 'failed' throws with the
                        // task's error text, and any other status waits.
                        switch (taskStatus)
                        {
                            case "done":
                                cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_ROLE_REVERSED);
                                iRetCode = (int)DorneVanErrorCodes.retSucc;
                                return iRetCode;
                            case "failed":
                                iRetCode = (int)DorneVanErrorCodes.ReverseInservRCGroupFailed;
                                // To avoid getting same message twice, we have suppressed the message before. 
                                // Now retrieve here again.
                                sErrMsg = taskErrMessage;
                                throw new CalvivoSRAException(sErrMsg);
                            default:
                                cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_REVERSE_ROLE_IN_PROGRESS);
                                Thread.Sleep(5000);
                                break;
                        }
                    }
                    // [Task#121]End - Waiting for task completion: HP ZENTETRA SRA must wait for task completion as it was not
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Recover Remote Copy group and wait for the recover task to complete
        /// </summary>
        /// <param name="sRCGroupName">String holding the RC group name</param>
        /// <param name="sRCTarget">String holding the RC target system</param>
        /// <param name="sErrMsg">String holding the error message if any error</param>
        /// <returns></returns>
        public int RecoverRemoteCopyGroup(string sRCGroupName, string sRCTarget, ref string sErrMsg)
        {
            // Starts recovery of the group and polls the returned task every 5 seconds until it is
            // done or failed, with no deadline.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    String taskID = "";

                    String ret = null;
                    // The returned text is used as the task ID exactly as given, without the line
                    // and brace parsing that the reverse and failover paths apply.
                    if ((ret = calvivoCmdObj.recoverInServRCGroup(ref sErrMsg, sRCGroupName, sRCTarget)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.recovInServRemoteCopyFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // An empty text gives recoverTaskIDNotFound.
                    taskID = ret;
                    if (String.IsNullOrEmpty(taskID))
                    {
                        iRetCode = (int)DorneVanErrorCodes.recoverTaskIDNotFound;
                        throw new CalvivoSRAException("");
                    }

                    String taskStatus = "";
                    String taskErrMessage = "";
                    while (true)
                    {
                        taskErrMessage = "";

                        if ((iRetCode = GetTaskStatus(taskID, ref taskErrMessage, ref taskStatus, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                        {
                            throw new CalvivoSRAException(sErrMsg);
                        }

                        switch (taskStatus)
                        {
                            case "done":
                                // remote copy group is recovered
                                cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_RECOVERED);
                                iRetCode = (int)DorneVanErrorCodes.retSucc;
                                return iRetCode;
                            case "failed":
                                // A failed recovery reuses the failover failure code, with the
                                // task's error text as the message.
                                iRetCode = (int)DorneVanErrorCodes.FailoverInservRCGroupFailed;
                                sErrMsg = taskErrMessage;
                                throw new CalvivoSRAException(sErrMsg);
                            default:
                                cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_RECOVERY_IN_PROGRESS);
                                Thread.Sleep(5000);
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Starts the group, retrying while the array reports the group locked, and appends the
        /// start tasks' IDs to arraySyncTaskList without waiting for them. Any other start failure
        /// throws at once with startInServRemoteCopyFailed.
        /// </summary>
        public int StartRemoteCopyGroup(string sRCGroupName, ref ArrayList arraySyncTaskList, string sRCTarget, ref string sErrMsg)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;
                try
                {
                    //max 12 hours for startrcopygroup
                    DateTime dtTimeOut = System.DateTime.Now;
                    using EventWaitHandle evhWait = new EventWaitHandle(false, EventResetMode.ManualReset);

                    // The deadline is MAX_PROMOTE_WAIT_TIMEOUT minutes from now. At 30 seconds per
                    // retry, about 720 × 60 / 30 = 1440 attempts fit.
                    dtTimeOut = dtTimeOut.AddMinutes(MAX_PROMOTE_WAIT_TIMEOUT);

                    String ret = null;
                    while (dtTimeOut.CompareTo(DateTime.Now) > 0)
                    {
                        if ((ret = calvivoCmdObj.startInServRCGroup(ref sErrMsg, sRCGroupName, sRCTarget)) != null)
                        {
                            break;
                        }

                        // Contains is case-sensitive, so only the lowercase word 'locked' keeps
                        // the retries going.
                        if (sErrMsg.Contains("locked"))//string compare will be failed if the string contains also PID
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.info, sErrMsg, (int)LogString.LOGSTR_SRM_FAILBACK_WAIT_FOR_OLD_VOLUME_REMOVAL);
                            //why use waitone instead of sleep? Because we can not do shutdown/close window operation when in pure sleeping
                            try
                            {
                                // Nothing sets this event, so WaitOne returns after 30 seconds. If
                                // the wait throws, a 30-second sleep takes its place.
                                evhWait.WaitOne(30000);
                            }
                            catch (Exception)
                            {
                                cliLog.writeMessage(FenroRix.LogLevel.warning, "", (int)DorneVanErrorCodes.waitInterrupted);
                                Thread.Sleep(30000);
                            }
                            continue;
                        }
                        iRetCode = (int)DorneVanErrorCodes.startInServRemoteCopyFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // Still null after the loop means the deadline passed while the group stayed
                    // locked.
                    if (ret == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.startInServRemoteCopyFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // Task IDs are parsed with the same 'task ID = ' rule as for sync.
                    String[] taskID = GetStartGroupTaskID(ret);
                    cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_REMOTECOPY_STARTED);
                    if (taskID != null)
                    {
                        foreach (String stID in taskID)
                        {
                            arraySyncTaskList.Add(stID);
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }

        /// <summary>
        /// Wait for the promotion of a remote copy snapshot until it is complete
        /// </summary>
        /// <param name="sRCGroupName"></param>
        /// <param name="iTimeoutInMin"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int WaitForPromoteCompletion(string sRCGroupName, int iTimeoutInMin, ref string sErrMsg)
        {
            // Polls every volume of the group every 30 seconds until none has a promote in
            // progress or the timeout passes. The group's volume list is read once, before polling
            // starts.
            using (new funcTrace())
            {
                int iRetCode = 0;

                DateTime dtTimeOut = DateTime.Now;
                using EventWaitHandle evhWait = new EventWaitHandle(false, EventResetMode.ManualReset);
                // Starts true and is cleared only when a pass finds every volume idle, so leaving
                // the loop by the deadline reports a timeout.
                bool bIsInterrupted = true;

                // Zero or negative means the 720-minute default.
                if (iTimeoutInMin <= 0)
                {
                    iTimeoutInMin = MAX_PROMOTE_WAIT_TIMEOUT;
                }

                dtTimeOut = dtTimeOut.AddMinutes(iTimeoutInMin);

                try
                {
                    cliLog.writeMessage(FenroRix.LogLevel.info, iTimeoutInMin.ToString(), (int)LogString.LOGSTR_SRM_WAIT_FOR_PROMOTE_WITH_TIMEOUT);
                    TalteNia.GetInServRemoteCopyResult result = null;
                    // Volumes added to the group after this query are not polled.
                    if ((result = calvivoCmdObj.getInServRCGroupInfo(ref sErrMsg, sRCGroupName)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getRCGroupVVInfoFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // Checked before each pass; a 10-minute timeout allows about 20 passes of 30
                    // seconds each, plus query time.
                    while (dtTimeOut.CompareTo(DateTime.Now) > 0)
                    {
                        bool bvvBusy = false;
                        TalteNia.GetInServVVResult outVVResult = null;
                        //Due to the lcp limit, we can't concat all the VV name and execute only one command
                        for (int iVVIdx = 0; iVVIdx < result.oInServRemoteCopy.groupdata[0].groupvvdata.Count; iVVIdx++)
                        {
                            // Volumes are queried one at a time, and only groupdata[0], the first
                            // group in the answer, is read. A failed query of any volume aborts
                            // the wait.
                            if ((outVVResult = calvivoCmdObj.getSingleInServVV(ref sErrMsg, result.oInServRemoteCopy.groupdata[0].groupvvdata[iVVIdx].vvname)) == null)
                            {
                                iRetCode = (int)DorneVanErrorCodes.getRCGroupVVInfoFailed;
                                throw new CalvivoSRAException(sErrMsg);
                            }

                            // A promote field other than '0' marks the volume busy, and the first
                            // busy volume ends this pass.
                            if (!outVVResult.oInServVV[0].promote.Equals("0"))
                            {
                                bvvBusy = true;
                                break;
                            }
                        }

                        // All volumes idle: success.
                        if (!bvvBusy)
                        {
                            bIsInterrupted = false;
                            break;
                        }

                        cliLog.writeMessage(FenroRix.LogLevel.info, sRCGroupName, (int)LogString.LOGSTR_SRM_WAIT_FOR_PROMOTE_IN_PROGRESS);
                        try
                        {
                            // Nothing sets the event, so this waits 30 seconds.
                            evhWait.WaitOne(30000);
                        }
                        catch (Exception)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.warning, "", (int)DorneVanErrorCodes.waitInterrupted);
                            Thread.Sleep(30000);
                        }
                    }

                    // A timeout returns promoteWaitTimedOut, with the group name as the message.
                    if (bIsInterrupted)
                    {
                        iRetCode = (int)DorneVanErrorCodes.promoteWaitTimedOut;
                        throw new CalvivoSRAException(sRCGroupName);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }

        /// <summary>
        /// Builds RCInfo records for all remote copy groups from one web-service query. Each record
        /// gets the target's system ID, the group's state, role and mode, and its members with
        /// local export info looked up in arrayInServVVList. Groups are gathered by name, and a
        /// target-side group name is derived where the array gave none. Only groups whose target
        /// equals sTargetRCSys, or all groups when it is empty, are appended to arrayRCInfoClass.
        /// </summary>
        public int GetDetailRCInformation(ref ArrayList arrayRCInfoClass, ref Dictionary<String, RCInfo> dictVvHashReference, ArrayList arrayInServVVList, String sTargetRCSys, String sLocalArrayID, ref string sErrMsg)
        {
            using (new funcTrace())
            {
                int iRetCode = 0;

                try
                {
                    #region query command
                    TalteNia.GetInServRemoteCopyResult rcResult = null;
                    // One query with the all filter returns targets, groups and members together.
                    if ((rcResult = calvivoCmdObj.getInServRemoteCopyInfo(ref sErrMsg, InServRemoteCopyFilter.all)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServRemoteCopyInfoFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // [Task #1156] Add null check to avoid exception in group create.
                    if (rcResult.oInServRemoteCopy.targinfo == null)
                    {
                        // A missing target section is reported as empty output, with 'getrcopy' as
                        // the message.
                        iRetCode = (int)DorneVanErrorCodes._noOutputFromCLI;
                        sErrMsg = "getrcopy";
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    Dictionary<string, string> dictTargets = new Dictionary<string, string>();
                    // A repeated target name keeps the last system ID.
                    foreach (TalteNia.InServRemoteCopyTargetinfo targInfo in rcResult.oInServRemoteCopy.targinfo)
                    {
                        dictTargets[targInfo.tarname] = targInfo.tarsysID;
                    }

                    Dictionary<String, ArrayList> dictMap = new Dictionary<String, ArrayList>();
                    foreach (TalteNia.InServRemoteCopyGroupdata outObjGroupData in rcResult.oInServRemoteCopy.groupdata)
                    {
                        RCInfo rcInfo = new RCInfo();
                        rcInfo.sRCGroupName = outObjGroupData.groupinfo.grpname;
                        rcInfo.sTarget = outObjGroupData.groupinfo.grptarget;
                        if (dictTargets.ContainsKey(outObjGroupData.groupinfo.grptarget))
                        {
                            // A target missing from the map leaves sTargetSystemID unset.
                            rcInfo.sTargetSystemID = dictTargets[outObjGroupData.groupinfo.grptarget];
                        }
                        rcInfo.sStatus = outObjGroupData.groupinfo.grpstate;

                        //Always append '-Rev' for reverse role group
                        if (outObjGroupData.groupinfo.grprole.CompareTo(outObjGroupData.groupinfo.grpnatural) == 0)
                        {
                            rcInfo.sRole = outObjGroupData.groupinfo.grprole;
                        }
                        else
                        {
                            rcInfo.sRole = outObjGroupData.groupinfo.grprole + "-Rev";
                        }
                        rcInfo.sMode = outObjGroupData.groupinfo.grpmode;
                        // The array's remote group name is kept when given; the derivation below
                        // runs only when it is missing.
                        if (!String.IsNullOrEmpty(outObjGroupData.groupinfo.grprmname))
                        {
                            rcInfo.sTargetGrpName = outObjGroupData.groupinfo.grprmname;
                        }

                        #region group member extraction
                        foreach (TalteNia.InServRemoteCopyGroupvvdata memberObj in outObjGroupData.groupvvdata)
                        {
                            RCMember rcMem = new RCMember();
                            String subVVWwn = "";

                            rcMem.subLocalVV.sVVName = memberObj.vvname;
                            rcMem.subLocalVV.sVVID = memberObj.vvid;
                            // Fills the member's exports and WWN from the discovered volume list,
                            // which that call sorts in place. A volume not in the list adds no
                            // exports and leaves the WWN empty, and the empty list is logged
                            // below.
                            GetVvAssocVLunInfo(ref rcMem.subLocalVV.listVLunInfo, arrayInServVVList, ref subVVWwn, memberObj.vvname);
                            if (rcMem.subLocalVV.listVLunInfo.Count == 0)
                            {
                                cliLog.writeMessage(FenroRix.LogLevel.info, rcMem.subLocalVV.sVVID, (int)LogString.LOGSTR_SRM_NO_EXPORT_INFO);
                            }
                            rcMem.subLocalVV.sVVWWN = subVVWwn;
                            rcMem.subRemoteVV.sVVName = memberObj.remvvname;
                            rcMem.subRemoteVV.sVVID = memberObj.remvvid;
                            rcMem.sSyncStatus = memberObj.vvstatus;
                            // The outer braces are removed, so '{2009-10-07 18:47:45 CST}' becomes
                            // '2009-10-07 18:47:45 CST', which GetRCGroupLastSyncTime later
                            // converts.
                            rcMem.sLastSyncTime = memberObj.synctime.Trim(new char[] { '{', '}' });

                            rcInfo.listRCMember.Add(rcMem);
                        }
                        #endregion

                        // One group name can appear once per target, so each name maps to a list
                        // of RCInfo.
                        if (!dictMap.ContainsKey(rcInfo.sRCGroupName))
                        {
                            dictMap[rcInfo.sRCGroupName] = new ArrayList();
																												}
                        dictMap[rcInfo.sRCGroupName].Add(rcInfo);
																												}
                    foreach (KeyValuePair<String, ArrayList> kvp in dictMap)
                    {
                        for (int i = 0; i < kvp.Value.Count; i++)
                        {
                            RCInfo rcInfo = (RCInfo)kvp.Value[i];
                            // Derives the target-side name in three cases. A name ending in '.r'
                            // plus its own target's system ID loses that suffix, so 'grp.r1234'
                            // with target ID 1234 gives 'grp'. Otherwise, when the name is shared
                            // by several entries and ends in '.r' plus any target's ID, the name
                            // is kept; if not, '.r' plus the local array ID is added. The same
                            // suffix is added for a single entry, so 'grp' with local ID 99 gives
                            // 'grp.r99'.
                            if (String.IsNullOrEmpty(rcInfo.sTargetGrpName))
																												{
                                // LastIndexOf finds the suffix EndsWith just confirmed, so Remove
                                // cuts exactly that suffix. With no known target ID, the suffix
                                // tested is only '.r'.
                                if (rcInfo.sRCGroupName.EndsWith(".r" + rcInfo.sTargetSystemID))
                                {
                                    int iIndex = rcInfo.sRCGroupName.LastIndexOf(".r" + rcInfo.sTargetSystemID);
                                    rcInfo.sTargetGrpName = rcInfo.sRCGroupName.Remove(iIndex);
                                }
                                else if (kvp.Value.Count > 1)
                                {
                                    bool bProcessed = false;
                                    foreach (KeyValuePair<String, String> subKVP in dictTargets)
                                    {
                                        if (rcInfo.sRCGroupName.EndsWith(".r" + subKVP.Value))
                                        {
                                            rcInfo.sTargetGrpName = rcInfo.sRCGroupName;
                                            bProcessed = true;
                                            break;
                                        }
                                    }

                                    // No target's suffix matched, so the name is built as for a
                                    // single entry.
                                    if (!bProcessed)
                                    {
                                        rcInfo.sTargetGrpName = rcInfo.sRCGroupName + ".r" + sLocalArrayID;
                                    }
                                }
                                else
                                {
                                    rcInfo.sTargetGrpName = rcInfo.sRCGroupName + ".r" + sLocalArrayID;
																												}
                            }

                            // Equals is exact and case-sensitive.
                            if (String.IsNullOrEmpty(sTargetRCSys) || sTargetRCSys.Equals(rcInfo.sTarget))
                            {
                                arrayRCInfoClass.Add(rcInfo);
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                //Error handling in OnDiscoverReplica
                return iRetCode;
            }
        }

        ///  <summary>
        ///  <para>Get all Remote Copy groups and its associated target system info</para>
        /// 'showrcopy  -d targets' followed by the corresponding 'showrcopy groups'
        ///  The following is the sample output returned by <showrcopy -d groups>
        /// 	               Target             Status                     Role
        ///   Name                                DBG                     LocalVV   ID 
        /// RemoteVV    ID                 SyncStatus                   LastSyncTime
        ///   Great.r27           Hugs_test_group_wc1   1268      Start                   Primary
        /// Threshold  LAN         PWBH 
        /// base_vv_sync_1     1338             Hugs_wc1_remote_1.1      1318             
        ///  100         
        /// Synced             2009-10-07 18:47:45 CST
        /// LdrBuntu64        123                    Synced             2009-10-09 19:06:12 CST
        /// W2K8Hyperv_root  88                     Synced             2009-10-09 19:06:12 CST
        /// arc1                     28                     Synced             2009-10-09 19:06:12 CST
        /// </para>
        /// </summary>
        /// <param name="arrayRCInfoClass">ArrayList holding the arrayList of RCInfo</param>
        /// <param name="dictVvHashReference">Dictionary used to hold volume info</param>
        /// <param name="arrayInServVVList">Arraylist provided by arraydiscovery used to hold volume info</param>
        /// <param name="sTargetRCSys">String holding target system id</param>
        /// <param name="sLocalArrayID">String holding local System id</param>
        /// <param name="sErrMsg">String holding error message generated durring API call in case of failure</param>
        /// <returns>Int return code in case of success 0 in case failure any other value (VMw_100)</returns>
        public int GetDetailRCInformation_ShowCmd(ref ArrayList arrayRCInfoClass, ref Dictionary<String, RCInfo> dictVvHashReference, ArrayList arrayInServVVList, String sTargetRCSys, String sLocalArrayID, ref string sErrMsg)
        {
            // CLI twin of GetDetailRCInformation, in three steps. 'showrcopy -d targets' builds
            // the name to system ID map, and 'showrcopy -d groups' gives one RCInfo per group
            // header. 'showrcopy groups <name>' is then run for each kept group to fill its
            // members and the dictVvHashReference map from local volume ID to group. Roles here
            // are the raw Role column, with no '-Rev' suffix.
            using (new funcTrace())
            {
                int iRetCode = 0;

                try
                {
                    #region query command

                    StringBuilder stdOut = new StringBuilder();
                    StringBuilder stdErr = new StringBuilder();

                    #region generate target hash system reference map
                    // A failure of the targets query stops the whole method.
                    if ((iRetCode = cmdInServ.RunInServCommand(xmlCmd.Connections[0].Addresses[0].Value,
                                                               xmlCmd.Connections[0].Username,
                                                               xmlCmd.Connections[0].Password,
                                                               "", //setime command is skipped
                                                               "showrcopy -d targets",
                                                               ref stdOut,
                                                               ref stdErr)) != (int)DorneVanErrorCodes.retSucc)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServRemoteCopyInfoFailed;
                        sErrMsg = stdErr.ToString();
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    Dictionary<String, String> dictTargets = new Dictionary<String, String>();
                    bool isTagFound = false;
                    int iTargetSysIdIdx = -1, iTargetSysNameIdx = -1;

                    // Empty targets output is a hard failure here, while empty per-group output
                    // below is only logged.
                    if (stdOut != null && stdOut.Length > 0)
                    {
                        String[] outstring = stdOut.ToString().Split('\n');
                        for (int i = 0; i < outstring.Length; i++)
                        {
                            if (!isTagFound)
                            {
                                // The header is recognised by the substrings 'SysName' and
                                // 'SysID', but its indices come from fields equal, ignoring case,
                                // to 'Name' and 'SysID'. A header without a bare 'Name' field
                                // keeps the search going.
                                if (outstring[i].Contains("SysName") && outstring[i].Contains("SysID"))
                                {
                                    string[] contentMap = null;

                                    iTargetSysIdIdx = -1;
                                    iTargetSysNameIdx = -1;

                                    // Header and rows are comma-separated, and '\r' is dropped as
                                    // a separator.
                                    if ((contentMap = outstring[i].Split(new char[] { ',', '\r' })) != null)
                                    {
                                        //create index map
                                        for (int iMap = 0; iMap < contentMap.Length; iMap++)
                                        {
                                            if (String.Compare(contentMap[iMap], "Name", true) == 0)
                                                iTargetSysNameIdx = iMap;
                                            else if (String.Compare(contentMap[iMap], "SysID", true) == 0)
                                                iTargetSysIdIdx = iMap;
                                        }

                                        //found tag, change the flag and start to check link
                                        if (iTargetSysNameIdx != -1 && iTargetSysIdIdx != -1)
                                        {
                                            isTagFound = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //signal tag has been found, start to generate map
                                string[] contentArray = null;

                                //read line element
                                if ((contentArray = outstring[i].Split(new char[] { ',', '\r' })) != null && contentArray.Length >= 7)
                                {
                                    //read and parse content
                                    dictTargets[contentArray[iTargetSysNameIdx]] = contentArray[iTargetSysIdIdx];
                                }
                            }
                        }

                        // The message names the missing columns and appends the raw output.
                        if (!isTagFound)
                        {
                            iRetCode = (int)DorneVanErrorCodes.cliOutputColumnMissing;
                            sErrMsg = "<showrcopy -d targets> is missing " + ((iTargetSysNameIdx == -1) ? " <Name> column " : "") + ((iTargetSysIdIdx == -1) ? " <SysID> column " : "") +
                                ". Received output: " + stdOut.ToString();
                            throw new CalvivoSRAException(sErrMsg);
                        }
                    }
                    else
                    {
                        iRetCode = (int)DorneVanErrorCodes._noOutputFromCLI;
                        sErrMsg = "showrcopy -d targets";
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    #endregion

                    #region get group element
                    // The same stdOut and stdErr builders are passed again for the groups query.
                    if ((iRetCode = cmdInServ.RunInServCommand(xmlCmd.Connections[0].Addresses[0].Value,
                                                               xmlCmd.Connections[0].Username,
                                                               xmlCmd.Connections[0].Password,
                                                               "", //setime command is skipped
                                                               "showrcopy -d groups",
                                                               ref stdOut,
                                                               ref stdErr)) != (int)DorneVanErrorCodes.retSucc)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getRCGroupListFailed;
                        sErrMsg = stdErr.ToString();
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    Dictionary<String, ArrayList> dictMap = new Dictionary<String, ArrayList>();

                    String[] groupLines;
                    // Unlike the targets step, empty output here simply yields no groups.
                    if ((groupLines = stdOut.ToString().Split('\n')) != null)
                    {
                        String[] outstring = groupLines;
                        for (int i = 0; i < outstring.Length; i++)
                        {
                            // Same header rule as GetRCGroupStatus_ShowCmd: a line with 'Target'
                            // and 'Role' is a header, and the next line is its data row.
                            if (outstring[i].Contains("Target") && outstring[i].Contains("Role"))
                            {
                                if (i + 1 == outstring.Length) break;
                                //Found header, analyze it
                                string[] contentMap = null;
                                int targetNameIndex = -1, targetStatIndex = -1,
                                    targetRoleIndex = -1, targetModeIndex = -1,
                                    targetGroupNameIndex = -1;
                                // Example: 'Name,Target,Status,Role,Mode' maps group 0, target 1,
                                // status 2, role 3 and mode 4. A token containing 'Name' always
                                // sets the group column, and the last such token wins.
                                if ((contentMap = outstring[i].Split(new char[] { ',', '\r', ' ' }, StringSplitOptions.RemoveEmptyEntries)) != null)
                                {
                                    for (int iMap = 0; iMap < contentMap.Length; iMap++)
                                    {
                                        if (contentMap[iMap].Contains("Name"))
                                            targetGroupNameIndex = iMap;
                                        else if (!contentMap[iMap].Contains("ID"))
                                        {
                                            if (contentMap[iMap].Contains("Target"))
                                                targetNameIndex = iMap;
                                            else if (contentMap[iMap].Contains("Status"))
                                                targetStatIndex = iMap;
                                            else if (contentMap[iMap].Contains("Role"))
                                                targetRoleIndex = iMap;
                                            else if (contentMap[iMap].Contains("Mode"))
                                                targetModeIndex = iMap;
                                        }
                                    }
                                }
                                // Each header introduces exactly one data row.
                                i++;

                                RCInfo rcInfo = new RCInfo();
                                string[] contentArray;
                                // A missing column leaves its index at -1, and the index then
                                // throws, ending the method with generalError.
                                if ((contentArray = outstring[i].Split(new char[] { ',', '\r' })) != null)
                                {
                                    rcInfo.sRCGroupName = contentArray[targetGroupNameIndex];
                                    rcInfo.sTarget = contentArray[targetNameIndex];
                                    if (dictTargets.ContainsKey(contentArray[targetNameIndex]))
                                    {
                                        rcInfo.sTargetSystemID = dictTargets[contentArray[targetNameIndex]];
                                    }
                                    rcInfo.sStatus = contentArray[targetStatIndex];
                                    // Raw Role text, with no '-Rev' suffix.
                                    rcInfo.sRole = contentArray[targetRoleIndex];
                                    rcInfo.sMode = contentArray[targetModeIndex];

                                    if (!dictMap.ContainsKey(rcInfo.sRCGroupName))
                                    {
                                        dictMap[rcInfo.sRCGroupName] = new ArrayList();
																												}
                                    dictMap[rcInfo.sRCGroupName].Add(rcInfo);
																												}
                            }
                        }

                        foreach (KeyValuePair<String, ArrayList> kvp in dictMap)
                        {
                            for (int i = 0; i < kvp.Value.Count; i++)
                            {
                                RCInfo rcInfo = (RCInfo)kvp.Value[i];
                                // Same three-way derivation as in GetDetailRCInformation, but
                                // always applied, since the CLI output gives no remote group name.
                                if (rcInfo.sRCGroupName.EndsWith(".r" + rcInfo.sTargetSystemID))
                                {
                                    int iIndex = rcInfo.sRCGroupName.LastIndexOf(".r" + rcInfo.sTargetSystemID);
                                    rcInfo.sTargetGrpName = rcInfo.sRCGroupName.Remove(iIndex);
                                }
                                else if (kvp.Value.Count > 1)
                                {
                                    bool bProcessed = false;
                                    foreach (KeyValuePair<String, String> subKVP in dictTargets)
                                    {
                                        if (rcInfo.sRCGroupName.EndsWith(".r" + subKVP.Value))
                                        {
                                            rcInfo.sTargetGrpName = rcInfo.sRCGroupName;
                                            bProcessed = true;
                                            break;
                                        }
                                    }

                                    if (!bProcessed)
                                    {
                                        rcInfo.sTargetGrpName = rcInfo.sRCGroupName + ".r" + sLocalArrayID;
                                    }
                                }
                                else
                                {
                                    rcInfo.sTargetGrpName = rcInfo.sRCGroupName + ".r" + sLocalArrayID;
																												}

                                // Only groups for the requested target are kept, and only they
                                // later get member details.
                                if (String.IsNullOrEmpty(sTargetRCSys) || sTargetRCSys.Equals(rcInfo.sTarget))
                                {
                                    arrayRCInfoClass.Add(rcInfo);
                                }
                            }
                        }
                    }
                    #endregion

                    #region get group member
                    //Update member info for group
                    for (int i = 0; i < arrayRCInfoClass.Count; i++)
                    {
                        RCInfo rcInfo = (RCInfo)arrayRCInfoClass[i];

                        // Names outside the allowed characters are logged and skipped; the group
                        // stays in the result without members.
                        if (!IsSafeCliArgument(rcInfo.sRCGroupName))
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.error, rcInfo.sRCGroupName, (int)DorneVanErrorCodes.getInServRemoteCopyFailed);
                            continue;
                        }

                        // 'showrcopy groups <name>' runs without -d; its member rows are read as
                        // comma-separated here as well.
                        if ((iRetCode = cmdInServ.RunInServCommand(xmlCmd.Connections[0].Addresses[0].Value,
                                                               xmlCmd.Connections[0].Username,
                                                               xmlCmd.Connections[0].Password,
                                                               "", //setime command is skipped
                                                               "showrcopy groups " + rcInfo.sRCGroupName,
                                                               ref stdOut,
                                                               ref stdErr)) != (int)DorneVanErrorCodes.retSucc)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.error, stdErr.ToString(), (int)DorneVanErrorCodes.getInServRemoteCopyFailed);
                            // A failed group query is logged and skipped, but iRetCode keeps that
                            // query's code until a later group's query succeeds, so the result
                            // reflects the last group query that ran.
                            continue;
                        }
                        if (stdOut != null && stdOut.Length > 0)
                        {
                            // The header state starts over for each group's output.
                            isTagFound = false;
                            int iLocalVVIdx = -1, iLocalVVIDIdx = -1, iRemoteVVIdx = -1, iRemoteVVIDIdx = -1, iSyncStatIdx = -1, iLastSyncIdx = -1;

                            String[] outstring = stdOut.ToString().Split('\n');
                            for (int j = 0; j < outstring.Length; j++)
                            {
                                if (!isTagFound)
                                {
                                    //Confirm whether this is a map header
                                    if (outstring[j].Contains("LocalVV") && outstring[j].Contains("RemoteVV"))
                                    {
                                        // The first line with both 'LocalVV' and 'RemoteVV' is the
                                        // member header, and every later line is a member row
                                        // until a short row appears.
                                        isTagFound = true;

                                        //Found header, analyze it
                                        string[] contentMap = null;
                                        if ((contentMap = outstring[j].Split(new char[] { ',', '\r' })) != null)
                                        {
                                            for (int iMap = 0; iMap < contentMap.Length; iMap++)
                                            {
                                                if (contentMap[iMap].Contains("LocalVV"))
                                                {
                                                    iLocalVVIdx = iMap;
                                                    // Example:
                                                    // 'LocalVV,ID,RemoteVV,ID,SyncStatus,LastSyncTime'
                                                    // gives local 0, local ID 1, remote 2, remote ID 3,
                                                    // sync 4 and last sync 5. The 'ID' fields match none
                                                    // of the tests and are taken by position.
                                                    iLocalVVIDIdx = iMap + 1; //contained in the next element
                                                }
                                                else if (contentMap[iMap].Contains("RemoteVV"))
                                                {
                                                    iRemoteVVIdx = iMap;
                                                    iRemoteVVIDIdx = iMap + 1; //contained in the next element
                                                }
                                                else if (contentMap[iMap].Contains("SyncStatus"))
                                                {
                                                    iSyncStatIdx = iMap;
                                                }
                                                else if (contentMap[iMap].Contains("LastSyncTime"))
                                                {
                                                    iLastSyncIdx = iMap;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    string[] contentArray;
                                    //read line element
                                    if ((contentArray = outstring[j].Split(new char[] { ',', '\r' })) == null || contentArray.Length < 5)//End of member list
                                    {
                                        // A row with fewer than five fields ends the member list.
                                        break;
                                    }

                                    RCMember rcMem = new RCMember();
                                    String subVVWwn = "";
                                    // Members are filled by position from the header indices; a
                                    // missing column throws and ends the method with generalError.
                                    rcMem.subLocalVV.sVVName = contentArray[iLocalVVIdx];
                                    rcMem.subLocalVV.sVVID = contentArray[iLocalVVIDIdx];
                                    GetVvAssocVLunInfo(ref rcMem.subLocalVV.listVLunInfo, arrayInServVVList, ref subVVWwn, contentArray[iLocalVVIdx]);
                                    if (rcMem.subLocalVV.listVLunInfo.Count == 0)
                                    {
                                        cliLog.writeMessage(FenroRix.LogLevel.info, contentArray[iLocalVVIDIdx], (int)LogString.LOGSTR_SRM_NO_EXPORT_INFO);
                                    }
                                    rcMem.subLocalVV.sVVWWN = subVVWwn;
                                    rcMem.subRemoteVV.sVVName = contentArray[iRemoteVVIdx];
                                    rcMem.subRemoteVV.sVVID = contentArray[iRemoteVVIDIdx];
                                    rcMem.sSyncStatus = contentArray[iSyncStatIdx];
                                    rcMem.sLastSyncTime = contentArray[iLastSyncIdx];
                                    rcInfo.listRCMember.Add(rcMem);
                                    // Maps the local volume ID to this group; a volume found in
                                    // several groups keeps the last group read.
                                    dictVvHashReference[contentArray[iLocalVVIDIdx]] = rcInfo;
                                }
                            }

                            arrayRCInfoClass[i] = rcInfo;
                        }
                        else
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.error, "showrcopy groups " + rcInfo.sRCGroupName, (int)DorneVanErrorCodes._noOutputFromCLI);
                            continue;
                        }
                    }
                    #endregion
                    #endregion
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                //Error handling in OnDiscoverReplica
                return iRetCode;
            }
        }

        /// <summary>
        /// Get mapping relationship between target and target's id
        /// </summary>
        /// <param name="dictTargetServerInfo">Dictionary sent in to hold the target name to target sys id mapping</param>
        /// <param name="sErrMsg">String passed in to hold the error cause if failed to invoke the call</param>
        /// <returns>Return code indicated the success (0) or failure (any other value)</returns>
        public int GetRCTargetSysInfo(ref Dictionary<String, String> dictTargetServerInfo, ref string sErrMsg)
        {
            // Reads target name to system ID pairs through the web service. The caller's
            // dictionary is replaced by a new one only after the query succeeds, so after a failed
            // query the caller's old dictionary stays.
            using (new funcTrace())
            {
                int iRetCode = 0;

                try
                {
                    TalteNia.GetInServRemoteCopyResult rcResult = null;

                    if ((rcResult = calvivoCmdObj.getInServRemoteCopyInfo(ref sErrMsg, InServRemoteCopyFilter.targets)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getRCTargetSysInfoFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    //get mapping between target name and target id
                    dictTargetServerInfo = new Dictionary<String, String>();

                    // A repeated target name keeps the last ID; a null targinfo throws and returns
                    // generalError.
                    foreach (TalteNia.InServRemoteCopyTargetinfo targInfo in rcResult.oInServRemoteCopy.targinfo)
                    {
                        dictTargetServerInfo[targInfo.tarname] = targInfo.tarsysID;
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        //[Task#25] use default error code instead of overridden customized error code
                        sErrMsg = e.Message;
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Get mapping relationship between target system name and target's id
        /// </summary>
        /// <param name="dictTargetServerInfo">Holds the outgress value mapping relationship between target system name and target id</param>
        /// <param name="sErrMsg">Holds the outgress error massage passed back if any</param>
        /// <returns>Return code indicates the success/failure of this API call - 0 if success and other values in case of failure</returns>
        public int GetRCTargetSysInfo_ShowCmd(ref Dictionary<String, String> dictTargetServerInfo, ref string sErrMsg)
        {
            // CLI twin of GetRCTargetSysInfo, using the same header and row rules as the targets
            // step of GetDetailRCInformation_ShowCmd.
            using (new funcTrace())
            {

                int iRetCode = 0;

                try
                {
                    StringBuilder stdOut = new StringBuilder();
                    StringBuilder stdErr = new StringBuilder();
                    if ((iRetCode = cmdInServ.RunInServCommand(xmlCmd.Connections[0].Addresses[0].Value,
                                                              xmlCmd.Connections[0].Username,
                                                              xmlCmd.Connections[0].Password,
                                                              "", //setime command is skipped
                                                              "showrcopy -d targets",
                                                              ref stdOut,
                                                              ref stdErr)) != (int)DorneVanErrorCodes.retSucc)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getRCTargetSysInfoFailed;
                        sErrMsg = stdErr.ToString();
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // Replaced before parsing, so a missing header leaves the caller with an empty
                    // dictionary.
                    dictTargetServerInfo = new Dictionary<String, String>();
                    bool isTagFound = false;
                    int iTargetSysIdIdx = -1, iTargetSysNameIdx = -1;

                    if (stdOut != null && stdOut.Length > 0)
                    {
                        String[] outstring = stdOut.ToString().Split('\n');
                        for (int i = 0; i < outstring.Length; i++)
                        {
                            if (!isTagFound)
                            {
                                if (outstring[i].Contains("SysName") && outstring[i].Contains("SysID"))
                                {
                                    string[] contentMap = null;

                                    iTargetSysIdIdx = -1;
                                    iTargetSysNameIdx = -1;

                                    if ((contentMap = outstring[i].Split(new char[] { ',', '\r' })) != null)
                                    {
                                        //create index map
                                        for (int iMap = 0; iMap < contentMap.Length; iMap++)
                                        {
                                            if (String.Compare(contentMap[iMap], "Name", true) == 0)
                                                iTargetSysNameIdx = iMap;
                                            else if (String.Compare(contentMap[iMap], "SysID", true) == 0)
                                                iTargetSysIdIdx = iMap;
                                        }

                                        //found tag, change the flag and start to check link
                                        if (iTargetSysNameIdx != -1 && iTargetSysIdIdx != -1)
                                        {
                                            isTagFound = true;
                                        }
                                    }

                                }
                            }
                            else
                            {
                                //signal tag has been found, start to generate map
                                string[] contentArray = null;

                                //read line element
                                if ((contentArray = outstring[i].Split(new char[] { ',', '\r' })) != null && contentArray.Length >= 7)
                                {
                                    //read and parse content
                                    dictTargetServerInfo[contentArray[iTargetSysNameIdx]] = contentArray[iTargetSysIdIdx];
                                }
                            }
                        }

                        // Here the message lists the missing columns but not the raw output.
                        if (!isTagFound)
                        {
                            iRetCode = (int)DorneVanErrorCodes.cliOutputColumnMissing;
                            sErrMsg = "<showrcopy -d targets> is missing " + ((iTargetSysNameIdx == -1) ? " <Name> column " : "") + ((iTargetSysIdIdx == -1) ? " <SysID> column " : "");
                            throw new CalvivoSRAException(sErrMsg);
                        }
                    }
                    else
                    {
                        iRetCode = (int)DorneVanErrorCodes._noOutputFromCLI;
                        sErrMsg = "showrcopy -d targets";
                        throw new CalvivoSRAException(sErrMsg);
                    }

                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Determine the DR state of a remote copy group from the completed failover/recover tasks in the array event log
        /// </summary>
        /// <param name="sRCGroupName">RC Group Name</param>
        /// <param name="sDRState">"Failover" if the latest completed task is a failover, "Recover" otherwise</param>
        /// <returns>Return code: 0 success, other value failed</returns>
        public int GetCurrentDRStateFromInServEventLog(String sRCGroupName, ref String sDRState)
        {
            // Decides the group's DR state from the completed failover and recover task events in
            // the array's event log. The error message stays local, so callers see only the code.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;
                string sErrMsg = "";

                try
                {
                    List<DerivedEventLog> eventList = null;
                    int iLastRecoverIdx = -1;
                    int iLastFailoverIdx = -1;

                    // Both filters match 'Task completed' events for this group. The message text
                    // is built from the group name as given, so the name must match the log text
                    // exactly.
                    EventFilter[] filters = new EventFilter[]
                    {
                        new EventFilter() { sType = "Task completed", sMessage = "type 'remote_copy_failover', name '" + sRCGroupName + "'" },
                        new EventFilter() { sType = "Task completed", sMessage = "type 'remote_copy_recover', name '" + sRCGroupName + "'" }
                    };

                    if ((eventList = calvivoCmdObj.getInServEventList(ref sErrMsg, filters)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServEventLogFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // List order is taken as time order, and the later index wins. Example: events
                    // [failover, recover, failover] give failover 2 and recover 1, so the state is
                    // 'Failover'. No events leave both indices at -1, which gives 'Recover'.
                    for (int i = 0; i < eventList.Count; i++)
                    {
                        if (eventList[i].data.Contains("remote_copy_failover"))
                        {
                            iLastFailoverIdx = i;
                        }
                        if (eventList[i].data.Contains("remote_copy_recover"))
                        {
                            iLastRecoverIdx = i;
                        }
                    }

                    // Equal indices, including both at -1, give 'Recover'.
                    if (iLastFailoverIdx > iLastRecoverIdx)
                    {
                        sDRState = "Failover";
                    }
                    else
                    {
                        sDRState = "Recover";
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        sErrMsg = e.Message;
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }
        #endregion action methods

        #region registry methods
        /// <summary>
        /// Grab the dr state that array wrote to the underlying ZENTETRA registry
        /// </summary>
        /// <param name="sArrayID">Array ID such as: C:SN01E9780119</param>
        /// <param name="sRCGroupName">RC Group Name such as: rcg_test01</param>
        /// <param name="sDRState">DR state string such as: prepareFailover/failover</param>
        /// <returns></returns>
        public int GetCurrentDRStateInReg(String sArrayID, String sRCGroupName, ref String sDRState)
        {
            // Convenience overload that discards the stored replication setting.
            GalvoNex.CustomReplicationSetting rcReplicationSetting = null;
            return GetCurrentDRStateInReg(sArrayID, sRCGroupName, ref sDRState, ref rcReplicationSetting);
        }

        /// <summary>
        /// Grab the dr state that array wrote to the underlying ZENTETRA registry
        /// </summary>
        /// <param name="sArrayID">Array ID such as: C:SN01E9780119</param>
        /// <param name="sRCGroupName">RC Group Name such as: rcg_test01</param>
        /// <param name="sDRState">DR state string such as: prepareFailover/failover</param>
        /// <param name="rcReplicationSetting">Output of stringified replication setting stored in registry</param>
        /// <returns></returns>
        public int GetCurrentDRStateInReg(String sArrayID, String sRCGroupName, ref String sDRState, ref GalvoNex.CustomReplicationSetting rcReplicationSetting)
        {
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;
                // Cleared first, so a missing key or value yields an empty state.
                sDRState = "";

                try
                {
                    // Layout is Array\<array ID>\<group name> under the key opened below; an ID or
                    // name holding a backslash adds key levels.
                    String regPath = "Software\\ZENTETRA\\SRM\\Array\\" + sArrayID + "\\" + sRCGroupName;
                    // OpenSubKey returns null for a missing key, which is not treated as an error
                    // here.
                    RegistryKey drStateReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath);
                    if (drStateReg != null)
                    {
                        try
                        {
                            // A missing state value gives ''. A value that is not a string throws
                            // on the cast and is logged at info level.
                            sDRState = (String)drStateReg.GetValue("state", "");
                            // If setting is not available, null will be returned.
                            String replicationSetting = (String)drStateReg.GetValue("setting", null);

                            // The setting is optional: rcReplicationSetting is left as the caller
                            // passed it when the value is missing or empty.
                            if (!String.IsNullOrEmpty(replicationSetting))
                            {
                                DataContractSerializer serializer = new DataContractSerializer(typeof(GalvoNex.CustomReplicationSetting));
                                // Reads the DataContract XML that SetCurrentDRStateInReg stored as
                                // UTF-8 text.
                                rcReplicationSetting = serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(replicationSetting))) as GalvoNex.CustomReplicationSetting;
                            }
                        }
                        catch (Exception e)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.info, e.ToString(), (int)DorneVanErrorCodes.cantAccessCALVIVOWebService);
                        }
                        drStateReg.Close();
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.retFail);
                }

                // iRetCode never changes in this method, so it always returns retSucc; failures
                // show only in the log and as an empty state.
                cliLog.writeMessage(FenroRix.LogLevel.info, "Array ID is: " + sArrayID + ", Group Name is: " + sRCGroupName + ", DR State is: " + sDRState + ", Return Code is:" + iRetCode.ToString(), (int)DorneVanErrorCodes.cantAccessCALVIVOWebService);
                return iRetCode;
            }
        }

        /// <summary>
        /// Get all DR status per group from the underlying ZENTETRA registry
        /// </summary>
        /// <param name="arrayStateList">Pass in ArrayList to hold the group and state info from the registry</param>
        /// <returns>Return code: 0 success, other value failed</returns>
        public int GetAllDRStateInReg(ref ArrayList arrayStateList)
        {
            // Walks two key levels, array then group, and appends 'arrayID:group:state' for each
            // non-empty state. Errors inside one array or group are swallowed so the walk goes on,
            // and the method always returns retSucc.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    String regPath = "Software\\ZENTETRA\\SRM\\Array";
                    RegistryKey drStateReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regPath);
                    if (drStateReg != null)
                    {
                        try
                        {
                            // A missing base key adds nothing.
                            String[] arraySubKeyList = drStateReg.GetSubKeyNames();
                            foreach (String array in arraySubKeyList)
                            {
                                try
                                {
                                    RegistryKey subKey = drStateReg.OpenSubKey(array);
                                    if (subKey != null)
                                    {
                                        String[] groupSubKeyList = subKey.GetSubKeyNames();
                                        foreach (String group in groupSubKeyList)
                                        {
                                            RegistryKey kvp = subKey.OpenSubKey(group);
                                            if (kvp != null)
                                            {
                                                try
                                                {
                                                    String val = "";
                                                    String drState = (String)kvp.GetValue("state", "");
                                                    // Empty states are logged but not listed.
                                                    if (!String.IsNullOrEmpty(drState))
                                                    {
                                                        // Array IDs may themselves hold ':'. ID 'C:SN1',
                                                        // group 'grpA' and state 'failover' give
                                                        // 'C:SN1:grpA:failover', so only the last two fields
                                                        // are group and state.
                                                        val = array + ":" + group + ":" + drState;
                                                        arrayStateList.Add(val);
                                                    }
                                                    cliLog.writeMessage(FenroRix.LogLevel.info, "Array ID is: " + array + ", Group Name is: " + group + ", DR State is: " + drState, (int)DorneVanErrorCodes.cantAccessCALVIVOWebService);
                                                }
                                                catch (Exception) { }

                                                kvp.Close();
                                            }
                                        }
                                        subKey.Close();
                                    }
                                    
                                }
                                catch (Exception) { }
                            }
                        }
                        catch (Exception e)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.info, e.ToString(), (int)DorneVanErrorCodes.cantAccessCALVIVOWebService);
                        }

                        drStateReg.Close();
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.retFail);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Write the DR state to ZENTETRA registry
        /// </summary>
        /// <param name="sArrayID">Array ID such as: C:SN01E9780119</param>
        /// <param name="sRCGroupName">RC Group Name such as: rcg_test01</param>
        /// <param name="sDRState">DR state string such as: prepareFailover/failover</param>
        /// <returns></returns>
        public int SetCurrentDRStateInReg(string sArrayID, string sRCGroupName, string sDRState, GalvoNex.CustomReplicationSetting rcReplicationSetting)
        {
            // Creates or opens Array\<array ID>\<group name> and writes the state. The setting is
            // stored as DataContract XML only when one is passed, so a null setting leaves any
            // earlier 'setting' value in place.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    String regPath = "Software\\ZENTETRA\\SRM\\Array\\" + sArrayID + "\\" + sRCGroupName;
                    // CreateSubKey creates every missing level of the path.
                    RegistryKey drStateReg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(regPath);
                    if (drStateReg != null)
                    {
                        try
                        {
                            drStateReg.SetValue("state", sDRState);
                            if (rcReplicationSetting != null)
                            {
                                DataContractSerializer serializer = new DataContractSerializer(typeof(GalvoNex.CustomReplicationSetting));
                                MemoryStream stream = new MemoryStream();
                                serializer.WriteObject(stream, rcReplicationSetting);
                                // UTF-8 text of the serialized setting, which is the form
                                // GetCurrentDRStateInReg reads back.
                                string output = Encoding.UTF8.GetString(stream.ToArray());

                                drStateReg.SetValue("setting", output);
                            }
                        }
                        catch (Exception e)
                        {
                            // A write or serialize failure returns cantAccessCALVIVOWebService.
                            iRetCode = (int)DorneVanErrorCodes.cantAccessCALVIVOWebService;
                            cliLog.writeMessage(FenroRix.LogLevel.info, e.ToString(), iRetCode);
                        }
                    }
                    else
                    {
                        // A null key logs cantCreateRegKey with the path.
                        iRetCode = (int)DorneVanErrorCodes.cantCreateRegKey;
                        cliLog.writeMessage(FenroRix.LogLevel.info, regPath, iRetCode);
                    }

                    drStateReg.Close();
                }
                catch (Exception e)
                {
                    iRetCode = (int)DorneVanErrorCodes.generalError;
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Deletes the group's key and everything under it. DeleteSubKeyTree throws for a missing
        /// key, so removing a group with no stored state returns generalError. bIsCommandLine
        /// suppresses both log lines.
        /// </summary>
        public int RemoveCurrentDRStateInReg(string sArrayID, string sRCGroupName, bool bIsCommandLine)
        {
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    String regPath = "Software\\ZENTETRA\\SRM\\Array\\" + sArrayID + "\\" + sRCGroupName;
                    if (!bIsCommandLine)
                    {
                        cliLog.Always("Remove registry key " + regPath);
                    }
                    Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(regPath);
                }
                catch (Exception e)
                {
                    iRetCode = (int)DorneVanErrorCodes.generalError;
                    if (!bIsCommandLine)
                    {
                        cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), iRetCode);
                    }
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// The flag is read from a DWORD named after the feature. A missing key, a missing value,
        /// or any value but 0 means enabled; only 0 disables.
        /// </summary>
        public bool GetFeatureSupportInReg(String featureName)
        {
            using (new funcTrace())
            {
                bool bRet = true;

                try
                {
                    RegistryKey featureSupport = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\ZENTETRA\\SRM");
                    if (featureSupport != null)
                    {
                        try
                        {
                            // Defaults to 1 when the value is absent. A non-integer value throws
                            // on the cast, is logged, and leaves the flag enabled.
                            int supported = (int)featureSupport.GetValue(featureName, 1);
                            if (supported == 0)
                            {
                                bRet = false;
                            }
                        }
                        catch (Exception e)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.info, e.ToString(), (int)DorneVanErrorCodes.cantAccessCALVIVOWebService);
                        }
                        featureSupport.Close();
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.retFail);
                }

                cliLog.Always("Retrieve <" + featureName + "> feature support flag. Currently it is " + (bRet?"enabled.":"disabled."));

                return bRet;
            }
        }

        /// <summary>
        /// Writes the flag as DWORD 1 or 0. Returns false only when opening or writing throws; a
        /// missing key is neither created nor reported, and true is returned.
        /// </summary>
        public bool SetFeatureSupportInReg(String featureName, bool bSupported)
        {
            using (new funcTrace())
            {
                bool bRet = true;

                try
                {
                    // Opened writable; OpenSubKey does not create the key.
                    RegistryKey featureSupport = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\ZENTETRA\\SRM", true);
                    if (featureSupport != null)
                    {
                        try
                        {
                            featureSupport.SetValue(featureName, bSupported?1:0, RegistryValueKind.DWord);
                            cliLog.Always("Set <" + featureName + "> feature to " + (bSupported?"enable.":"disable."));
                        }
                        catch (Exception e)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.info, e.ToString(), (int)DorneVanErrorCodes.cantAccessCALVIVOWebService);
                            bRet = false;
                        }
                        featureSupport.Close();
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.retFail);
                    bRet = false;
                }

                return bRet;
            }
        }

        /// <summary>
        /// Seconds that WriteXmlResponse sleeps before writing some responses; 0 when the key or
        /// value is missing or unreadable.
        /// </summary>
        public int GetResponseDelaySettingInReg()
        {
            using (new funcTrace())
            {
                int iDelaySeconds = 0;

                try
                {
                    RegistryKey srmPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\ZENTETRA\\SRM");
                    if (srmPath != null)
                    {
                        try
                        {
                            iDelaySeconds = (int)srmPath.GetValue("delay", 0);
                            if (iDelaySeconds > 0)
                            {
                                cliLog.Always("Delay response for <" + iDelaySeconds + "> seconds");
                            }
                        }
                        catch (Exception e)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.info, e.ToString(), (int)DorneVanErrorCodes.cantAccessCALVIVOWebService);
                        }
                        srmPath.Close();
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.retFail);
                }

                return iDelaySeconds;
            }
        }

        public int GetPromoteWaitSettingInReg()
        {
            using (new funcTrace())
            {
                // Starts at the default, which is used when the key is missing.
                int iPromoteWait = MAX_PROMOTE_WAIT_TIMEOUT;

                try
                {
                    RegistryKey srmPath = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\ZENTETRA\\SRM");
                    if (srmPath != null)
                    {
                        try
                        {
                            // A missing value reads as 0, which the check below turns into the
                            // default.
                            iPromoteWait = (int)srmPath.GetValue("promotewait", 0);
                        }
                        catch (Exception e)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.info, e.ToString(), (int)DorneVanErrorCodes.cantAccessCALVIVOWebService);
                        }
                        srmPath.Close();
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.retFail);
                }

                // Zero or negative, such as a stored 0 or -5, becomes 720 minutes.
                if (iPromoteWait <= 0) iPromoteWait = MAX_PROMOTE_WAIT_TIMEOUT;
                cliLog.Always("Wait up to <" + iPromoteWait + "> minutes for promote to complete");

                return iPromoteWait;
            }
        }

        #endregion registry methods

        /// <summary>
        /// Returns the newest member sync time after ConvertInServTimeToUTC. A member with an empty
        /// time makes the result the current UTC time at once. An empty member list returns the
        /// default DateTime, in year 1.
        /// </summary>
        public DateTime GetRCGroupLastSyncTime(RCInfo rcGroupInfo)
        {
            using (new funcTrace())
            {
                // Starts at the default DateTime, so any parsed time later than year 1 replaces
                // it.
                DateTime lastSync = new DateTime();

                // [Task#121] Begin-Get the most recent time among all the remote copy volumes
                // [Task#121] Begin-Consider NA as it is possible that time is NOT available for some volume
                foreach (RCMember rc in rcGroupInfo.listRCMember)
                {
                    if (!string.IsNullOrEmpty(rc.sLastSyncTime) && !lastSync.Equals("NA"))
                    {
                        DateTime t = ConvertInServTimeToUTC(rc.sLastSyncTime);
                        if (t.CompareTo(lastSync) > 0)
                        {
                            lastSync = t;
                        }
                    }
                    else
                    {
                        // [Task#121] In case unsynced yet
                        lastSync = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
                        // Stops at the first member without a time; later members are not read.
                        break;
                    }
                }
                // [Task#121] End-Consider NA as it is possible that time is NOT available for some volume
                // [Task#121] End-Get the most recent time among all the remote copy volumes
                return lastSync;
            }
        }

        #region vv snapshot and export methods



        /// <summary>
        /// Use CLI to promote specified snapshot to volume.
        /// </summary>
        /// <param name="sSnapName"></param>
        /// <param name="sParentName"></param>
        /// <param name="sTaskID"> returned task id for checking the operation's progress, such as 1014</param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int PromoteSnapshotToParent(string sSnapName, string sParentName, ref string sTaskID, ref string sErrMsg)
        {
            // Promotes one snapshot back onto its parent through the web service and returns the
            // promote task's ID as text. The request holds one entry, and the array marks a
            // rejected entry with TaskID -1 and its own error text.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    TalteNia.GetInServPromoteResult outInservResult = new TalteNia.GetInServPromoteResult();
                    TalteNia.InServPromote promoteObj = new TalteNia.InServPromote();
                    promoteObj.SnapshotVVName = sSnapName;
                    promoteObj.ParentVVName = sParentName;
                    outInservResult.oInServPromoteList.Add(promoteObj);
                    if (calvivoCmdObj.promoteVC(ref sErrMsg, outInservResult) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.wsRemoteCopySnapshotPromoteFail;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    // The call can succeed while its single entry failed, so the entry is checked
                    // as well.
                    if (outInservResult.oInServPromoteList[0].TaskID == -1)
                    {
                        iRetCode = (int)DorneVanErrorCodes.wsRemoteCopySnapshotPromoteFail;
                        sErrMsg = outInservResult.oInServPromoteList[0].ErrorMessage;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    // TaskID 1014, for example, gives '1014', the key that
                    // PromoteDataToRecoveryPoint polls.
                    sTaskID = outInservResult.oInServPromoteList[0].TaskID.ToString();
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// This function will completely recover all the volumes in the specified remote copy group by calling InServ Promote command
        /// For testing how, later some of them will need to recover individually
        /// </summary>
        /// <param name="rcGroup"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int PromoteDataToRecoveryPoint(RCInfo rcGroup, Dictionary<string, string> dicRPMapping, ref string sErrMsg)
        {
            // [Task#2174] Add recovery points to replication.

            using (new funcTrace())
            {
                // Rolls every member volume back to the snapshot named in dicRPMapping. It first
                // takes read-only backup snapshots of all members in one group call, then starts
                // one promote per member and polls all the tasks every 10 seconds. If starting a
                // promote or any task fails, each volume that got a task is promoted back from its
                // backup. The backups are then removed, unless a rollback promote failed, in which
                // case they stay on the array.
                int iRetCode = (int)DorneVanErrorCodes.retSucc;
                bool bRollbackFailed = false;
                // One slot per member, filled in member order.
                SnapshotInfo[] volWithSnap = new SnapshotInfo[rcGroup.listRCMember.Count];
                int iIndex = 0;
                // One timestamp serves all backups: VVID 1338 at 2010-04-21 18:07:37 gives
                // 'SRM_BK_1338_20100421180737'.
                DateTime iDateTime = DateTime.Now;
                Dictionary<string, string> promoteTaskList = new Dictionary<string, string>();
                bool bPromoteFailed = false;

                try
                {
                    foreach (RCMember rc in rcGroup.listRCMember)
                    {
                        // A mapping equal to the volume's own name is what
                        // GetRecoveryPointInformationById builds for 'RPENTRY_SnapNow'. As soon as
                        // a member maps to itself, the method returns success and nothing is
                        // promoted. A member missing from the map throws KeyNotFoundException,
                        // which is reported as generalError.
                        if (dicRPMapping[rc.subLocalVV.sVVID].Equals(rc.subLocalVV.sVVName))
                            return (int)DorneVanErrorCodes.retSucc;

                        volWithSnap[iIndex] = new SnapshotInfo();
                        volWithSnap[iIndex].sBaseName = rc.subLocalVV.sVVName;
                        volWithSnap[iIndex].sBaseVVID = rc.subLocalVV.sVVID;
                        volWithSnap[iIndex].sROSnapName = String.Format("SRM_BK_{0}_{1:yyyyMMddHHmmss}", rc.subLocalVV.sVVID, iDateTime);
                        iIndex++;
                    }
                    //try to create volume group snapshot to the all the volumes in group first. This will create base snap locally.
                    // [Task#2027] Begin-after failed promote, SRA did not complete restore process.
                    if ((iRetCode = CreateRCGroupSnapshotForBackup(volWithSnap, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                    {
                        // A failed backup stops the method before any promote, so no volume has
                        // changed.
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    // [Task#2027] End-after failed promote, SRA did not complete restore process.

                    try
                    {
                        //Loop through all the volumes in the remote copy group, call promote on each
                        String taskid = "";
                        foreach (RCMember rc in rcGroup.listRCMember)
                        {
                            taskid = ""; //reset for the use
                            // The first failed start stops any further starts. Tasks already
                            // started stay in promoteTaskList and are rolled back.
                            if ((iRetCode = PromoteSnapshotToParent(dicRPMapping[rc.subLocalVV.sVVID], rc.subLocalVV.sVVName, ref taskid, ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                            {
                                throw new CalvivoSRAException(sErrMsg);
                            }
                            // Keyed by task ID; the value is the volume name the rollback uses to
                            // find its backup.
                            promoteTaskList[taskid] = rc.subLocalVV.sVVName;
                        }
                    }
                    catch (Exception e)
                    {
                        CalvivoSRAException calvivoE = e as CalvivoSRAException;
                        if (calvivoE == null)
                        {
                            iRetCode = (int)DorneVanErrorCodes.generalError;
                            sErrMsg = e.Message;
                        }
                        cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
						// Sets the rollback flag instead of leaving, so the rollback and cleanup
						// below still run; iRetCode keeps the failing code.
						bPromoteFailed = true;
                    }

                    // Logged whether or not a start failed.
                    cliLog.writeMessage(FenroRix.LogLevel.info, "", (int)LogString.LOGSTR_SRM_START_TO_PROMOTE_REMOTE_COPY_SNAP_TO_PARENT);

                    if (!bPromoteFailed)
                    {
                        //Check task status until all task done
                        while (true)
                        {
                            // A pass stops at the first active task. Failed tasks set the rollback
                            // flag, but the pass goes on. A task whose status query fails counts
                            // as neither, so it does not keep the loop alive.
                            bool bStillRunning = false;
                            foreach (KeyValuePair<String, String> kvp in promoteTaskList)
                            {
                                String taskErrMessage = "";
                                String taskStatus = "";
                                String taskDetails = "";

                                // The detail and error texts are local and discarded; only the
                                // status decides.
                                if (GetTaskStatus(kvp.Key, ref taskDetails, ref taskStatus, ref taskErrMessage) == (int)DorneVanErrorCodes.retSucc)
                                {
                                    if (taskStatus.Equals("failed"))
                                    {
                                        iRetCode = (int)DorneVanErrorCodes.recoveringVVFail;
                                        bPromoteFailed = true;
                                    }
                                    else if (taskStatus.Equals("active"))
                                    {
                                        bStillRunning = true;
                                        break;
                                    }

                                }
                            }

                            if (!bStillRunning)
                            {
                                break;
                            }
                            // 10 seconds between passes, with no deadline.
                            Thread.Sleep(10000);
                        }

                        cliLog.writeMessage(FenroRix.LogLevel.info, "", (int)LogString.LOGSTR_SRM_END_TO_PROMOTE_REMOTE_COPY_SNAP_TO_PARENT);
                    }

                    if (bPromoteFailed)
                    {
                        // Not to overlap the actual error message of failed promote.
                        cliLog.writeMessage(FenroRix.LogLevel.info, "", (int)LogString.LOGSTR_SRM_RESTORE_PARENT_VVS_TO_SAME_CONTENT);

                        //If something bad happened, recover all the volumes to the state before this process happened
                        //Create a list of volumes to be roll back to, and then roll back
                        try
                        {
                            // For each started promote, the backup with the same base name is
                            // promoted back. These rollback promotes are started but not polled.
                            foreach (KeyValuePair<String, String> kvp in promoteTaskList)
                            {
                                for (int i = 0; i < volWithSnap.Length; i++)
                                {
                                    //Loop through to find out the matching base volume name
                                    //Call promote command to recover
                                    if (volWithSnap[i].sBaseName.Equals(kvp.Value))
                                    {
                                        String taskid = "";
                                        int iRet = 0;
                                        if ((iRet = PromoteSnapshotToParent(volWithSnap[i].sROSnapName, volWithSnap[i].sBaseName, ref taskid, ref sErrMsg)) == (int)DorneVanErrorCodes.retSucc)
                                        {
                                            break;
                                        }
                                        cliLog.writeMessage(FenroRix.LogLevel.error, sErrMsg, iRet);
                                        // A failed rollback keeps all backups on the array,
                                        // because the cleanup below is then skipped.
                                        bRollbackFailed = true;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            CalvivoSRAException calvivoE = e as CalvivoSRAException;
                            if (calvivoE == null)
                            {
                                sErrMsg = e.Message;
                            }
                            cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                        }
                    }

                    // Removal errors are not checked; VVType.RO is passed for the backups, which
                    // are named in sROSnapName.
                    if (!bRollbackFailed)
                    {
                        //remove the temporary snapshot for remote copy snapshot recovery
                        //This ideally should not fail. If it does, it's better to report warning message 
                        //and leave ro snapshot here
                        RemoveGroupSnapshots(volWithSnap, VVType.RO, ref sErrMsg);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }

        /// <summary>
        /// Get all Recovery point information for each volume of the input RC group 
        /// Note: array looks like below:
        ///                        Target             ....
        /// Name   LocalVV  ID RemoteVV  ID SyncStatus ....
        /// Odysseus.r28  Hugs_test0 1338    Hugs_remote_1.1 1325           ....
        /// </summary>
        /// <param name="rcGroup"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int GetRecoverySnapshotInformation(RCInfo rcGroup, ref Dictionary<String, String> dicRPMapping, ref string sErrMsg)
        {
            // Maps each member's volume ID to its recovery snapshot 'SRM_RECOVER_RO_<VVID>', so
            // VVID 1338 gives 'SRM_RECOVER_RO_1338'. The first member whose snapshot is missing
            // ends the call with recoveryPointIsAgedOut naming that volume. Mappings already made
            // for earlier members stay in dicRPMapping.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    foreach (RCMember rc in rcGroup.listRCMember)
                    {
                        String sRoSnap = "SRM_RECOVER_RO_" + rc.subLocalVV.sVVID;
                        // A null answer is taken to mean the snapshot is absent.
                        if (calvivoCmdObj.getSingleInServVV(ref sErrMsg, sRoSnap) == null)
                        {
                            cliLog.Always(@"Recovery snapshot for <" + rc.subLocalVV.sVVName + "> is not found.");
                            iRetCode = (int)DorneVanErrorCodes.recoveryPointIsAgedOut;
                            sErrMsg = rc.subLocalVV.sVVName;
                            throw new CalvivoSRAException(sErrMsg);
                        }

                        dicRPMapping[rc.subLocalVV.sVVID] = sRoSnap;
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }

        /// <summary>
        /// Get the recovery snapshot information by name (comment) by traversing all VVInfo and give back group level recovery list
        /// </summary>
        /// <param name="rcGroup"></param>
        /// <param name="rpEntry">incoming recovery point, and an outgoing temp recovery point for future retrieving</param>
        /// <param name="dicRPMapping"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int GetRecoveryPointInformationById(RCInfo rcGroup, ref GalvoNex.RecoveryPoint rpEntry, ref Dictionary<String, String> dicRPMapping, ref string sErrMsg)
        {
            // Builds a volume-ID to snapshot-name map for one recovery point. An empty rpEntry.id
            // selects the current data: the id becomes 'RPENTRY_SnapNow', the time becomes the
            // group's last sync, and each member maps to itself. Otherwise, every array volume
            // whose parent is a member and whose comment starts with the id is mapped.
            // dicRPMapping is expected to start empty, since its count is checked against the
            // member count.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                //if id is null or empty, get a snapshot from current time to put into temporary list
                if (String.IsNullOrEmpty(rpEntry.id))
                {
                    rpEntry.id = "RPENTRY_SnapNow";//ID
                    rpEntry.Name = rpEntry.id;//Name
                    // GetRCGroupLastSyncTime gives the newest member sync, or now when any member
                    // has no sync time.
                    rpEntry.Time = GetRCGroupLastSyncTime(rcGroup);
                    foreach (RCMember rcMem in rcGroup.listRCMember)
                    {
                        dicRPMapping[rcMem.subLocalVV.sVVID] = rcMem.subLocalVV.sVVName;
                    }
                }
                else
                {
                    try
                    {
                        TalteNia.GetInServVVResult result = null;
                        // One full volume list serves all members.
                        if ((result = calvivoCmdObj.getInServVVList(ref sErrMsg)) == null)
                        {
                            iRetCode = (int)DorneVanErrorCodes.getRecoveryPointInfoFailed;
                            throw new CalvivoSRAException(sErrMsg);
                        }

                        foreach (RCMember rc in rcGroup.listRCMember)
                        {
                            //Traverse the results, find a set of volume whose has a matching recovery point
                            String[] contents = null;
                            foreach(TalteNia.InServVV vv in result.oInServVV)
                            {
                                // prnt holds the parent volume ID, so only snapshots of this
                                // member are considered.
                                if (vv.prnt.Equals(rc.subLocalVV.sVVID))
                                {
                                    // The comment is split on braces, '@', '\r' and quotes, so
                                    // '{rp1}{2010-04-21 18:07:37 PDT}' gives ['rp1', '2010-04-21
                                    // 18:07:37 PDT']. The first field must equal the id exactly. A
                                    // matching comment with no second field throws and returns
                                    // generalError.
                                    if ((contents = vv.comment.Split(new char[] { '{', '}', '@', '\r', '"' }, StringSplitOptions.RemoveEmptyEntries)).Length > 0 && contents[0].Equals(rpEntry.id))
                                    {
                                        // With several matches, the last one read sets both the
                                        // time and the mapping.
                                        rpEntry.Time = ConvertInServTimeToUTC(contents[1]);
                                        dicRPMapping[rc.subLocalVV.sVVID] = vv.name;
                                    }
                                }
                            }
                        }

                        //This would be the case where one of the snapshots is not available
                        if (dicRPMapping.Count != rcGroup.listRCMember.Count)
                        {
                            // A member with no matching snapshot leaves the count short, and the
                            // call ends with recoveryPointIsAgedOut naming the id.
                            iRetCode = (int)DorneVanErrorCodes.recoveryPointIsAgedOut;
                            sErrMsg = rpEntry.id;
                            throw new CalvivoSRAException(sErrMsg);
                        }
                    }
                    catch (Exception e)
                    {
                        CalvivoSRAException calvivoE = e as CalvivoSRAException;
                        if (calvivoE == null)
                        {
                            iRetCode = (int)DorneVanErrorCodes.generalError;
                            sErrMsg = e.Message;
                        }
                        cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                    }
                }
                return iRetCode;
            }
        }

        /// <summary>
        /// Get the recovery point information by traversing all VVInfo and give back group level recovery list
        /// </summary>
        /// <param name="sVVName"></param>
        /// <param name="rpEntry"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int GetRecoveryPointInformationByVVName(string sVVName, ref GalvoNex.RecoveryPoint rpEntry, ref string sErrMsg)
        {
            // Reads one volume's comment as a recovery point: the first field becomes the id and
            // the name, and the second field becomes the time after ConvertInServTimeToUTC.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    TalteNia.GetInServVVResult outObj = null;
                    if ((outObj = calvivoCmdObj.getSingleInServVV(ref sErrMsg, sVVName)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getRecoveryPointInfoFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    String[] contents = null;
                    // Same split rule as in GetRecoveryPointInformationById.
                    if ((contents = outObj.oInServVV[0].comment.Split(new char[] { '{', '}', '@', '\r', '"' }, StringSplitOptions.RemoveEmptyEntries)) != null)
                    {
                        if (contents.Length >= 2)
                        {
                            //Format is {W2K8-Test-Old-Cent 04-21-2010_20_42_11} {04-20-2010 02:42:11 PDT}
                            //there might not exist the second field
                            rpEntry.id = contents[0];//ID
                            rpEntry.Time = ConvertInServTimeToUTC(contents[1]);
                            rpEntry.Name = rpEntry.id;//Name
                        }
                        else
                        {
                            // A comment with fewer than two fields gives
                            // undefinedRecoveryPointType without an exception or a log, and
                            // rpEntry is left unchanged.
                            iRetCode = (int)DorneVanErrorCodes.undefinedRecoveryPointType;
                        }
                    }
                    else
                    {
                        iRetCode = (int)DorneVanErrorCodes.undefinedRecoveryPointType;
                    }

                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Remove all export information for all LUN in the remote copy group 
        /// </summary>
        /// <param name="rcGroup"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int RemoveAllLunExposureByRemoteCopyGroup(RCInfo rcGroup, List<String> ExemptHostList, ref GalvoNex.CustomReplicationSetting replicationSetting, ref string sErrMsg)
        {
            // Records the group and each member's discovered exports in replicationSetting. It
            // then removes the live exports of each member volume, except those to hosts in
            // ExemptHostList, and the exports of every volume set holding a member, once per set.
            // A failed removal sets removeExportInfoFailed, but the loop goes on, so every removal
            // is tried. RestoreLunByReplicationSetting and SetCurrentDRStateInReg take the
            // recorded setting later.
            using (new funcTrace())
            {

                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                // [Task#240] Keep union export information for VVs in RC set.
                List<String> unionHostListInRCSetUnion = new List<String>();

                TalteNia.GetInServVlunResult result = null;
                // This method has no catch, so a failed vlun query leaves it as a CalvivoSRAException.
                // Callers must catch it; only this path throws, and a later removal error returns
                // removeExportInfoFailed once every removal has been tried.
                if ((result = calvivoCmdObj.getInServVlunList(ref sErrMsg, true)) == null)
                {
                    iRetCode = (int)DorneVanErrorCodes.getRecoveryPointInfoFailed;
                    throw new CalvivoSRAException(sErrMsg);
                }

                //remove all the export information for volume member in the remote copy group first
                replicationSetting = new GalvoNex.CustomReplicationSetting();
                // The group ID and the group name both hold the group name.
                replicationSetting.GroupId = rcGroup.sRCGroupName;
                replicationSetting.GroupName = rcGroup.sRCGroupName;
                replicationSetting.GroupRole = rcGroup.sRole;
                replicationSetting.SyncMode = rcGroup.sMode;
                replicationSetting.TargetName = rcGroup.sTarget;
                replicationSetting.GroupStatus = rcGroup.sStatus;
                replicationSetting.Members = new GalvoNex.MemberVVInfo[rcGroup.listRCMember.Count];
                int iIndex = 0;

                foreach (RCMember rc in rcGroup.listRCMember)
                {
                    TalteNia.GetInServVlunAttributeResult actionObj = new TalteNia.GetInServVlunAttributeResult();
                    replicationSetting.Members[iIndex] = new GalvoNex.MemberVVInfo();
                    replicationSetting.Members[iIndex].LocalVVId = rc.subLocalVV.sVVID;
                    replicationSetting.Members[iIndex].LocalVVName = rc.subLocalVV.sVVName;
                    replicationSetting.Members[iIndex].RemoteVVId = rc.subRemoteVV.sVVID;
                    replicationSetting.Members[iIndex].RemoteVVName = rc.subRemoteVV.sVVName;
                    // ExposureInfo comes from the discovered listVLunInfo, not from the live rows
                    // fetched above, so it records what discovery saw, exempt hosts included.
                    replicationSetting.Members[iIndex].ExposureInfo = (VLunInfo[])rc.subLocalVV.listVLunInfo.ToArray(typeof(VLunInfo));
                    iIndex++;

                    if (ExemptHostList != null)
                    {
                        // Exempt hosts are compared by exact host name, and rows are picked by
                        // exact volume name.
                        var selectEntries = result.oInServVlun.Where(lun => !ExemptHostList.Contains(lun.hname) && lun.vname.Equals(rc.subLocalVV.sVVName));
                        actionObj.oInServVlun = selectEntries.ToArray();
                    }
                    else
                    {
                        var selectEntries = result.oInServVlun.Where(lun => lun.vname.Equals(rc.subLocalVV.sVVName));
                        actionObj.oInServVlun = selectEntries.ToArray();
                    }
                    // A template and its active vluns are listed under one lun and host, and one
                    // removal takes them all, so each lun and host is asked for once.
                    actionObj.oInServVlun = actionObj.oInServVlun.GroupBy(lun => lun.lun + " " + lun.hname).Select(g => g.First()).ToArray();
                    //Remove 'ALL' lun entries
                    if (actionObj.oInServVlun != null && actionObj.oInServVlun.Length > 0)
                    {
                        // Sent only when at least one row remains, as one delete request carrying
                        // all of them.
                        actionObj.Action = TalteNia.VLUNACTION.Delete.ToString();
                        if (calvivoCmdObj.removeInServVlun(ref sErrMsg, actionObj) == null)
                            iRetCode = (int)DorneVanErrorCodes.removeExportInfoFailed;
                    }

                    // [Task#121] Begin-Unexported vv set from each member since it's been exported individually
                    TalteNia.GetInServVVSetResult setResult = null;
                    // A null or empty set list means the member is in no set.
                    setResult = calvivoCmdObj.getInServVVSetList(rc.subLocalVV.sVVName, ref sErrMsg);
                    if (setResult != null && setResult.oInServVVSet.Length > 0)
                    {
                        // unionHostListInRCSetUnion holds the set names already handled, so a set
                        // shared by two members is unexported only once. Set exports are removed
                        // for every host; ExemptHostList does not apply to them.
                        var selectEntries = setResult.oInServVVSet.Where(lun => !unionHostListInRCSetUnion.Contains(lun.name));
                        foreach (TalteNia.InServSet vvSet in selectEntries)
                        {
                            // Set exports appear in the vlun list with vname 'set:<set name>'.
                            var selectEntries1 = result.oInServVlun.Where(lun => lun.vname.Equals("set:" + vvSet.name));
                            actionObj = new TalteNia.GetInServVlunAttributeResult();
                            actionObj.oInServVlun = selectEntries1.GroupBy(lun => lun.lun + " " + lun.hname).Select(g => g.First()).ToArray();
                            actionObj.Action = TalteNia.VLUNACTION.Delete.ToString();
                            if (calvivoCmdObj.removeInServVlun(ref sErrMsg, actionObj) == null)
                                iRetCode = (int)DorneVanErrorCodes.removeExportInfoFailed;
                            unionHostListInRCSetUnion.Add(vvSet.name);
                        }
                        // [Task#121] End-Unexported vv set from each member since it's been exported individually
                    }
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Export each member volume of the replication setting again to the hosts it was exported to,
        /// skipping hosts that already see the volume
        /// </summary>
        /// <param name="repSetting"></param>
        /// <returns></returns>
        public int RestoreLunByReplicationSetting(GalvoNex.CustomReplicationSetting repSetting)
        {
            // Exports each member volume again as recorded in the setting. Hosts that already see
            // the volume are skipped, and each host gets at most one export per volume. Failures
            // are only logged, so whenever the method returns, it returns retSucc. Example:
            // records (hostA, 5), (hostA, 6) and (hostB, 5), with hostB already exported, give one
            // new export, hostA at LUN 5.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                String sErrMsg = "";
                IList<String> exemptHosts;
                foreach (GalvoNex.MemberVVInfo mInfo in repSetting.Members)
                {
                    // Rebuilt for each member, so exemptions do not carry over between volumes.
                    exemptHosts = new List<String>();

                    // A failed lookup is treated as no current exports.
                    TalteNia.GetInServVlunResult getLunResult = calvivoCmdObj.getSingleInServVlun(mInfo.LocalVVName, ref sErrMsg, false);
                    if (null != getLunResult)
                    {
                        foreach (TalteNia.InServVlun lun in getLunResult.oInServVlun)
                        {
                            if (!exemptHosts.Contains(lun.hname))
                                exemptHosts.Add(lun.hname);
                        }
                    }

                    foreach (VLunInfo lunInfo in mInfo.ExposureInfo)
                    {
                        if (!exemptHosts.Contains(lunInfo.sExposedHostName))
                        {
                            // The recorded LUN is reused. A non-numeric LUN throws, and with no
                            // catch here the exception leaves the method.
                            int iLunID = Convert.ToInt32(lunInfo.sVLunID);
                            //expose the volume to the original host
                            if (ExposeVvToSingleHost(iLunID, mInfo.LocalVVName, lunInfo.sExposedHostName, ref sErrMsg) != (int)DorneVanErrorCodes.retSucc)
                            {
                                cliLog.Always(sErrMsg);
                            }
                            // Added even when the export failed, so a second recorded LUN for that
                            // host is not tried.
                            exemptHosts.Add(lunInfo.sExposedHostName);
                        }
                    }

                }

                return iRetCode;
            }
        }

        /// <summary>
        /// InServ returned 3 types of time like 2009-01-30 18:57:42 CST, {2010-04-21 18:07:37 PDT PDT }, {Mon Oct  5 12:27:33 EDT 2009} 
        /// different from InServ physical time zone.
        /// 
        /// We need to convert each of them into UTC time.
        /// </summary>
        /// <param name="sInServTime"></param>
        /// <returns></returns>
        public DateTime ConvertInServTimeToUTC(string sInServTime)
        {
            // Converts an array time text to UTC. Text that Convert.ToDateTime accepts is returned
            // as parsed, in the current culture, with no zone shift. Otherwise the last
            // space-separated token is looked up in TimeZones and removed, and the rest is parsed
            // and shifted by that zone's offset. An unknown zone returns the default DateTime, and
            // text with no space returns the current UTC time.
            DateTime utcTime = new DateTime();
            try
            {
                // -- this is the normal time format: {2010-04-21 18:07:37 PDT PDT } which can be converted by Convert.ToDatetime directly
                utcTime = Convert.ToDateTime(sInServTime);
                // No zone adjustment is made on this path.
                return utcTime;
            }
            catch (FormatException)
            {
                // -- this is not the one can be converted by Convert.ToDatetime directly, need to handle this?
                // 2010-10-05 18:27:33 CST
                // 2010-04-21 18:07:37 CST CST

                // Last CST is the timezone parsed from cli output, get it from the variable directly
                int iTimeZoneIndex = sInServTime.LastIndexOf(" ");

                // Example: '2010-10-05 18:27:33 CST' matches CST with offset '-0600'. '2010-10-05
                // 18:27:33 ' parses to 18:27:33, and a '-' offset adds 6 hours, giving 2010-10-06
                // 00:27:33. 'JST' with '+0900' subtracts 9 hours instead. Replace removes every
                // occurrence of the token, so '... CST CST' loses both. If the rest still fails to
                // parse, that FormatException leaves the method.
                if (iTimeZoneIndex != -1)
                {
                    // Verify timezone
                    string sVerifyingTimeZone = sInServTime.Substring(iTimeZoneIndex + 1);

                    // Check all time zones of TimeZones to localize
                    foreach (string[] sTimeZone in TimeZones)
                    {
                        // Found match TimeZone
                        if (String.Compare(sTimeZone[0], sVerifyingTimeZone, true) == 0)
                        {
                            // 2010-10-05 18:27:33
                            string sTimeWithoutTimeZone = sInServTime.Replace(sVerifyingTimeZone, "");

                            // Convert string to time without timezone
                            utcTime = DateTime.SpecifyKind(Convert.ToDateTime(sTimeWithoutTimeZone), DateTimeKind.Unspecified);

                            // Localize UTC time
                            string sHour = sTimeZone[1].Substring(1, 2);
                            // Offsets are a sign, two hour digits and two minute digits, so
                            // '+0530' gives 5 h 30 min.
                            string sMinute = sTimeZone[1].Substring(3, 2);

                            // Define time span object for future calculation
                            TimeSpan timeSpan = new TimeSpan(Convert.ToInt32(sHour), Convert.ToInt32(sMinute), 0);

                            // Check if default timezone of VC
                            if (sTimeZone[1].Contains("-"))
                            {
                                // Converted UTC time
                                utcTime = utcTime.Add(timeSpan);
                            }
                            else
                            {
                                // Converted UTC time
                                utcTime = utcTime.Subtract(timeSpan);
                            }

                            // No need for more matching, stop it.
                            break;
                        }
                    }
                }
                else
                {
                    // no idea, just return UTC time
                    utcTime = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Unspecified);
                }
            }

            // The Kind is Unspecified on both fallback paths.
            return utcTime;
        }
        #endregion vv info and operation methods

        #region license methods
        /// <summary>
        /// Check to verify Remote copy is licensed on InServ
        /// </summary>
        /// <param name="sErrMsg">Holds the concatenated error message</param>
        /// <returns>Return code to indicate the success(0)/failure(Non-zero) of the operation</returns>
        public int CheckInServLicense(String sLicenseToCheck, ref string sErrMsg)
        {
            // Succeeds only when the session's cached license info has state 'OK' and lists the
            // feature. Names are stored in braces, so 'Remote Copy' matches '{remote copy}'
            // ignoring case. Any other state counts as unlicensed and returns
            // missingLicensedVersion, with the feature name as the message.
            using (new funcTrace())
            {
                int iRetCode = 0;
                try
                {
                    bool bLicenseEnabled = false;
                    // The license info is read from the session; no new query is sent here.
                    if (calvivoCmdObj.licenseInfo.RespHeader.State.CompareTo("OK") == 0)
                    {
                        for (int i = 0; i < calvivoCmdObj.licenseInfo.oInServLicense.featlist.Count; i++)
                        {
                            if (String.Compare(calvivoCmdObj.licenseInfo.oInServLicense.featlist[i].name, "{" + sLicenseToCheck + "}", true) == 0)
                            {
                                bLicenseEnabled = true;
                                break;
                            }
                        }
                    }

                    if (!bLicenseEnabled)
                    {
                        iRetCode = (int)DorneVanErrorCodes.missingLicensedVersion;
                        sErrMsg = sLicenseToCheck;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        sErrMsg = e.Message;
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                return iRetCode;
            }
        }
        #endregion license methods

        #region version and connectivity verification methods

        /// <summary>
        /// Compare 2 ZENTETRA time format to make sure one is before/after another (using array outformat)
        /// </summary>
        /// <param name="tA">{2010-05-25 13:33:30 BST}</param>
        /// <param name="tB">{2010-05-25 13:33:30 BST}</param>
        /// <returns></returns>
        public int CompareInServTime(string tA, string tB)
        {
            // Returns the sign of tA minus tB as -1, 0 or 1. FailoverRCGroup uses it to compare a
            // task's start time with the array clock.
            using (new funcTrace())
            {
                try
                {
                    //Remove the braces and compare only the date and time part
                    tA = tA.Trim(new char[] { '{', '}' }); //{2010-05-25 13:33:30 BST}
                    tB = tB.Trim(new char[] { '{', '}' }); //{2010-05-26 12:42:44 BST}
                    // '2010-05-25 13:33:30 BST' becomes '2010-05-25T13:33:30 BST', whose first 19
                    // characters form an ISO date and time.
                    String tmp_a = tA.Replace(' ', 'T');
                    String tmp_b = tB.Replace(' ', 'T');
                    // Only the first 19 characters, date and time, are compared, so the zone is
                    // ignored and times in different zones compare as wall-clock values. Trimmed
                    // input shorter than 19 characters, or unparsable input, makes the method
                    // return 0, meaning equal.
                    // The array's clock (GetInServTime) reads "Mon Oct  5 12:15:06 CDT 2009"
                    // instead; its zone is dropped in the same way before it is read.
                    Func<string, string, DateTime> toDateTime = (t, tmp) => Char.IsDigit(t, 0) ? Convert.ToDateTime(tmp.Substring(0, 19)) :
                        DateTime.ParseExact(Regex.Replace(t, @" [A-Z]+ ", " "), "ddd MMM d HH:mm:ss yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AllowInnerWhite);
                    // Example: '{2010-05-25 13:33:30 BST}' against '{2010-05-26 12:42:44 BST}'
                    // gives -1. For 'Mon Oct  5 12:15:06 CDT 2009', the regex turns ' CDT ' into '
                    // ', leaving 'Mon Oct  5 12:15:06 2009'. AllowInnerWhite then lets the pattern
                    // read it despite the double space.
                    DateTime dtA = toDateTime(tA, tmp_a);
                    DateTime dtB = toDateTime(tB, tmp_b);
                    return dtA.CompareTo(dtB);
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        cliLog.writeMessage(FenroRix.LogLevel.error, "Time compared: " + tA + "," + tB + ". " + e.ToString(), (int)DorneVanErrorCodes.generalError);
                    }
                }

                // Reached only after an exception.
                return 0;
            }
        }


        /// <summary>
        /// Check array connectivity and get basic information such as array model, id and name
        /// </summary>
        /// <param name="sSysModel">Holds the system model (such as 7400/10400)</param>
        /// <param name="sSysID">Holds the system id (such as 1234/4321)</param>
        /// <param name="sSysName">Holds the system name (such as array01)</param>
        /// <param name="sErrMsg">Holds the error message</param>
        /// <returns>Return code to indicate whether it's connected or not</returns>
        public int CheckInServConnectivity(ref string sSysModel, ref string sSysID, ref string sSysName, ref string sErrMsg)
        {
            // Opens the session held in calvivoCmdObj from the request's first connection,
            // labelled 'ReadXmlRequest', then reads the system ID, name and model. Only the first
            // address of the first connection is used.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    // Without connections in the request the existing calvivoCmdObj is used; if none
                    // exists the call fails with generalError.
                    if (xmlCmd.Connections != null && xmlCmd.Connections.Length > 0)
                    {
                        calvivoCmdObj = new InServCmdCalvivo(xmlCmd.Connections[0].Addresses[0].Value,
                                                     xmlCmd.Connections[0].Username,
                                                     xmlCmd.Connections[0].Password, "ReadXmlRequest", false, ref bIsInit);
                    }

                    // getBaseInfo fills sysInfo; a false return means the query failed.
                    if (!calvivoCmdObj.getBaseInfo(ref sErrMsg))
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServSysInfoFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // A query can return while the array's answer header says otherwise, so the
                    // header state must be 'OK' too.
                    if (calvivoCmdObj.sysInfo.RespHeader.State.CompareTo("OK") != 0)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServSysInfoFailed;
                        sErrMsg = calvivoCmdObj.sysInfo.RespHeader.ErrorMessage;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    sSysID = calvivoCmdObj.sysInfo.oInServSystem.id;
                    sSysName = calvivoCmdObj.sysInfo.oInServSystem.name;
                    // The model is stored in braces, so '{7400}' becomes '7400'.
                    sSysModel = calvivoCmdObj.sysInfo.oInServSystem.systemmodel.Trim(new char[] { '{', '}' });

                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        sErrMsg = e.Message;
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Get array version using existed array session 
        /// </summary>
        /// <param name="sOSVersion">Platform OS version</param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int GetInFormVersion(ref string sOSVersion, ref string sErrMsg)
        {
            // Reads the OS version from the session's cached version info; no query is sent.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    // Missing or empty version info gives getInServFormVersionFailed with an empty
                    // message.
                    if (calvivoCmdObj.versionInfo.oInServVersion == null || calvivoCmdObj.versionInfo.oInServVersion.Length == 0)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServFormVersionFailed;
                        throw new CalvivoSRAException("");
                    }

                    sOSVersion = calvivoCmdObj.versionInfo.oInServVersion[0].version;
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        sErrMsg = e.Message;
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        ///Get array version using existed array session and compare it to the version given
        /// </summary>
        /// <param name="sMinVersion">Minimum version to compare with</param>
        /// <param name="sVersionOnInServ">Platform OS version</param>
        /// <param name="sErrMsg"></param>
        /// <returns>1 if the array version is at least the given version, 0 if lower, other value on failure</returns>
        public int CheckInFormVersion(String sMinVersion, ref string sVersionOnInServ, ref string sErrMsg)
        {
            // Compares the array version with sMinVersion using System.Version. Example: a minimum
            // of '2.3.1' gives 1 for an array at '3.1.1' and 0 for one at '2.2.0'. Here 0 means
            // too old and has the same value as retSucc, so callers test for 1. A version text
            // that System.Version cannot parse throws and gives generalError.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    if (calvivoCmdObj.versionInfo.oInServVersion == null || calvivoCmdObj.versionInfo.oInServVersion.Length == 0)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServFormVersionFailed;
                        throw new CalvivoSRAException("");
                    }

                    sVersionOnInServ = calvivoCmdObj.versionInfo.oInServVersion[0].version;
                    Version supportedVersion = new Version(sMinVersion);
                    // Equal versions count as supported.
                    if (supportedVersion.CompareTo(new Version(sVersionOnInServ)) > 0)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        sErrMsg = e.Message;
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Send instrumentation command to retrieve storage server's host time called 'serverDateTime'
        /// </summary>
        /// <param name="sTime"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int GetInServTime(ref string sTime, ref string sErrMsg)
        {
            // Reads the array clock. The ' (' suffix is cut and the outer braces are trimmed, but
            // the zone token stays in the text. Only the first date entry is read.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    TalteNia.GetInServDateResult outObj = null;
                    if ((outObj = calvivoCmdObj.getInServTimeInfo(ref sErrMsg)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServDateFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    //InServ returns something called 'Mon Oct  5 12:15:06 CDT 2009 (1254762906579)' as server system time,
                    //we need to remove the second () expression because DateTime conversion fails for it.
                    //for time zone information, we should call convertInServTimeToUTC to do a more detailed level conversion anyway
                    int index = outObj.oInServDate[0].datetime.IndexOf(" ("); //This is to find the second inservtime timewrapper
                    if (index >= 0)
                    {
                        sTime = outObj.oInServDate[0].datetime.Substring(0, index);
                    }
                    else
                    {
                        sTime = outObj.oInServDate[0].datetime;
                    }
                    sTime = sTime.Trim(new char[] { '{', '}' });
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Send instrumentation command to log user event on array to be used for quick filtering (event and errorlog)
        /// </summary>
        public void SendUserEvent()
        {
            // Logs a user event on the array through the session; this method does no error
            // handling.
            using (new funcTrace())
            {
                calvivoCmdObj.sendInServUserEvent();
            }
        }

        /// <summary>
        /// Convert UNIX timestamp to Human readable DateTime format
        /// </summary>
        /// <param name="seconds">UNIX/Epoch time in seconds</param>
        /// <returns>DateTime in local time</returns>
        public DateTime UNIXtoDateTime(Int64 seconds)
        {
            // Seconds after 1970-01-01 00:00 UTC, returned in the machine's local zone; 0 on a
            // machine at UTC-5 gives 1969-12-31 19:00.
            double secSinceEpoch = Convert.ToDouble(seconds);
            // The Kind is Unspecified, which TimeZone.ToLocalTime treats as UTC.
            DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0);
            DateTime dateTime = Jan1st1970.AddSeconds(secSinceEpoch);
            TimeZone curTimeZone = TimeZone.CurrentTimeZone;
            DateTime convertedTime = curTimeZone.ToLocalTime(dateTime);

            return convertedTime;
        }

        /// <summary>
        /// Close the InServ connection
        /// </summary>
        public void Finish()
        {
            // Releases only the CLI runner; the web-service session is closed in WriteXmlResponse.
            cmdInServ.Cleanup();
        }
        #endregion actions methods

        #region helper methods

        /// <summary>
        /// This method will concat two array and append the second to the first one
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <param name="items"></param>
        public void AppendToArray<T>(ref T[] target, params T[] items)
        {
            // Grows target by items.Length and copies items onto the end, so [a, b] plus (c) gives
            // [a, b, c]. A null target becomes an empty array first. Each call allocates a new
            // array, so AddGlobalWarning's array is copied once per warning.
            int currentSize = 0;
            if (target == null)
            {
                Array.Resize<T>(ref target, 0);
            }
            else
            {
                currentSize = target.Length;
            }

            // Array.Resize copies the existing elements into the larger array.
            Array.Resize<T>(ref target, currentSize + items.Length);

            for (int i = 0; i < items.Length; i++)
            {
                target[currentSize + i] = items[i];
            }
        }

        /// <summary>
        /// Return the WWN string with each pair separated by ':'
        /// Use : when converting from string to byte
        /// </summary>
        /// <param name="wwnString">string without any dash or :</param>
        /// <returns>new string containing ':' ie. 2a:23:98:..</returns>
        public String WWNFormatConversion(String wwnString)
        {
            // Inserts ':' after each pair of characters, so '2a2398' gives '2a:23:98'. Text
            // already holding ':' is returned unchanged. An odd length throws on the last
            // Substring; '2a2' fails at its third character.
            StringBuilder wwnStringWith = new StringBuilder();

            if (wwnString.Contains(":"))
            {
                return wwnString;
            }

            for (int i = 0; i < wwnString.Length;)
            {
                wwnStringWith.Append(wwnString.Substring(i, 2));
                i = i + 2;
                // No ':' follows the last pair.
                if (i < wwnString.Length)//avoid appending dash for last pair
                {
                    wwnStringWith.Append(":");
                }
            }
            return wwnStringWith.ToString();
        }

        /// <summary>
        /// Getting storage port mapping
        /// </summary>
        /// <param name="arrayStoragePortMapping"></param>
        /// <param name="sInServNodeWWN"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int GetInServPortInformation(ref Dictionary<String, String> arrayStoragePortMapping, ref String sInServNodeWWN, ref string sErrMsg)
        {
            // Maps each storage port WWN to 'FC' or 'ISCSI' in the caller's dictionary. WWNs
            // already present keep their value, so a WWN found in both lists keeps the first type
            // written, FC.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;
                try
                {
                    TalteNia.GetInServPortResult outObj = calvivoCmdObj.getInServPortInfo(ref sErrMsg);
                    if (outObj == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServPortInfoFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    
                    for (int i = 0; i < outObj.oInServPort.oFCPort.Length; i++)
                    {
                        if (!arrayStoragePortMapping.ContainsKey(outObj.oInServPort.oFCPort[i].portwwn))
                        {
                            arrayStoragePortMapping[outObj.oInServPort.oFCPort[i].portwwn] = "FC";
                        }
                    }
                    for (int i = 0; i < outObj.oInServPort.oISCSIPort.Length; i++)
                    {
                        if (!arrayStoragePortMapping.ContainsKey(outObj.oInServPort.oISCSIPort[i].portwwn))
                        {
                            arrayStoragePortMapping[outObj.oInServPort.oISCSIPort[i].portwwn] = "ISCSI";
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Getting host port information 
        /// </summary>
        /// <param name="arrayHostInfoClass"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int GetInServHostPortInformation(ref ArrayList arrayHostInfoClass, ref string sErrMsg)
        {
            // Appends one HostInfo per host port, carrying the host's ID and name, the port's WWN
            // or iSCSI name, its type and its position text.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    TalteNia.GetInServHostResult outObj = calvivoCmdObj.getInServHostInfo(ref sErrMsg);
                    if (outObj == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServHostPortInformationFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    for (int i = 0; i < outObj.oInServHost.Length; i++)
                    {
                        for (int j = 0; j < outObj.oInServHost[i].ports.Count; j++)
                        {
                            HostInfo hInfo = new HostInfo();
                            hInfo.sHostId = outObj.oInServHost[i].id;
                            hInfo.sName = outObj.oInServHost[i].name;

                            // Each port is one of two derived types; for a port of the other type,
                            // the cast gives null.
                            TalteNia.InServHostFcPort fcPort = outObj.oInServHost[i].ports[j] as TalteNia.InServHostFcPort;
                            TalteNia.InServHostIScsiPort iscsiPort = outObj.oInServHost[i].ports[j] as TalteNia.InServHostIScsiPort;

                            // Any port that is not FC is handled as iSCSI. A port of neither type
                            // throws here, and the whole call returns generalError.
                            if (fcPort == null)
                            {
                                hInfo.sWWNOrScsiName = iscsiPort.iscsi_name;
                                hInfo.sPortType = "ISCSI";
                                // Braces and spaces are removed and the parts joined with ':', so
                                // '{0 1 2}' gives '0:1:2'.
                                hInfo.sPID = String.Join(":", iscsiPort.lpid.Split(new char[] { '{', '}', ' ' }, StringSplitOptions.RemoveEmptyEntries));
                            }
                            else
                            {
                                hInfo.sWWNOrScsiName = fcPort.wwn;
                                hInfo.sPortType = "FC";
                                hInfo.sPID = String.Join(":", fcPort.lpid.Split(new char[] { '{', '}', ' ' }, StringSplitOptions.RemoveEmptyEntries));
                            }
                            arrayHostInfoClass.Add(hInfo);
                        }
                    }

                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Get Custom Message tag name based on string name and id
        /// </summary>
        /// <param name="iStringCode">UI displayed string code, make sure it's within following ranges: ( 500, 2007-3065 )</param>
        /// <returns>xml tag name is custom message according to the par file</returns>
        public static String GetCustomMessageTagName(int iStringCode)
        {
            // Maps a code to a resource key and returns the text inside the first '{…}' of that
            // resource string. Codes 500 and 2000–2999 are Warning; 100, 101 and 1000–1999 are
            // Error; 3000–3999 are Info; every other code is CLI. Code 2015 looks up
            // 'Warning2015'. A resource 'Disk {HostName} lost' gives 'HostName', and a resource
            // without braces gives ''. A missing resource returns null, and IndexOf then throws.
            string sTagName = "";
            string sMessageType = "";

            if (iStringCode == 500 || (iStringCode >= 2000 && iStringCode < 3000))
            {
                sMessageType = "Warning";
            }
            else if (iStringCode == 101 || iStringCode == 100 || (iStringCode >= 1000 && iStringCode < 2000))
            {
                sMessageType = "Error";
            }
            else if (iStringCode >= 3000 && iStringCode < 4000)
            {
                sMessageType = "Info";
            }
            else
            {
                sMessageType = "CLI";
            }

            // The key is the category followed by the decimal code.
            string sMessage = MessageString.ResourceManager.GetString(sMessageType + iStringCode.ToString());

            int leftToken = 0;
            int rightToken = 0;
            // Only the first brace pair is used.
            if ((leftToken = sMessage.IndexOf('{')) != -1)
            {
                //find end index
                if ((rightToken = sMessage.IndexOf('}')) != -1)
                {
                    sTagName = sMessage.Substring(leftToken + 1, rightToken - leftToken - 1);
                }
            }

            return sTagName;
        }

        /// <summary>
        /// Return the value using the int as identifier (WarningXX for 2XXX, ErrorXX for 1XXX, InfoXX for 3XXX)
        /// </summary>
        /// <param name="iStringCode"></param>
        /// <returns></returns>
        public static string GetMessageStringById(int iStringCode)
        {
            // Same category rule as GetCustomMessageTagName, but returns the whole resource
            // string, or null when the key is missing.
            string sMessageType = "";
            if (iStringCode == 500 || (iStringCode >= 2000 && iStringCode < 3000))
            {
                sMessageType = "Warning";
            }
            else if (iStringCode == 101 || iStringCode == 100 || (iStringCode >= 1000 && iStringCode < 2000))
            {
                sMessageType = "Error";
            }
            else if (iStringCode >= 3000 && iStringCode < 4000)
            {
                sMessageType = "Info";
            }
            else
            {
                sMessageType = "CLI";
            }
            return MessageString.ResourceManager.GetString(sMessageType + iStringCode.ToString());
        }

        /// <summary>
        /// Get the custom message string by the string key
        /// </summary>
        /// <param name="sStringName"></param>
        /// <returns></returns>
        public static string GetMessageString(string sStringName)
        {
            return MessageString.ResourceManager.GetString(sStringName);
        }

        /// <summary>
        /// Get the resource set of the specified culture information
        /// </summary>
        /// <param name="culture">culture info to be fetched</param>
        /// <param name="createIfNotExist">create a tracked instance if the resource set is not existently found</param>
        /// <param name="tryParent">try parent culture info's resource set in case the given culture info's resource set is not found</param>
        /// <returns></returns>
        public static System.Resources.ResourceSet GetSRAMessageResource(CultureInfo culture, bool createIfNotExist, bool tryParent)
        {
            // Passes the culture and both lookup flags straight to the resource manager.
            return MessageString.ResourceManager.GetResourceSet(culture, createIfNotExist, tryParent);
        }

        /// <summary>
        /// Read request XML file and store into Command
        /// </summary>
        /// <param name="sXmlInputFile">request command file for SRM to process</param>
        public void ReadXmlRequest(String sXmlInputFile)
        {
            // Must run before any method that reads xmlCmd. It deserializes the request file into
            // xmlCmd, applies its log directory and level, reads the log file settings, and logs
            // the request with passwords masked. Read and deserialize errors are not caught and
            // leave this method.
            int iRetCode = (int)DorneVanErrorCodes.retSucc;

            using (TextReader reader = new StreamReader(sXmlInputFile))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(FenroRix.Command));
                xmlCmd = (FenroRix.Command)serializer.Deserialize(reader);

                //Get log info
                if ((iRetCode = cliLog.SetLogFolder(xmlCmd.LogDirectory)) != (int)DorneVanErrorCodes.retSucc)
                {
                    // A log directory that cannot be used becomes a warning carrying the
                    // application's start-up path.
                    AddGlobalWarning(iRetCode, Application.StartupPath);
                }
                cliLog.SetLogLevel(xmlCmd.LogLevel);
                cliLog.GetLogFileNumber();
                cliLog.GetLogSize();
            }

            // Called after the reader is disposed, so the file is free to copy.
            LogXmlContent(sXmlInputFile);
        }

        /// <summary>
        /// Logs and prints an XML file with the text of every Password element replaced by '***'.
        /// Any error is only logged.
        /// </summary>
        public void LogXmlContent(String xmlFilePath)
        {
            try
            {
                String savedFilePath = Path.GetTempFileName();
                // The masking works on a temporary copy so the request file itself is not
                // modified; the copy replaces the empty file GetTempFileName made.
                File.Copy(xmlFilePath, savedFilePath, true);

                //Remove password
                XmlDocument xmlDoc = new XmlDocument();
                // No resolver is set, so external references in the file are not fetched while it
                // loads.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(savedFilePath);

                // Matches elements named Password at any depth.
                XmlNodeList passwordEntry = xmlDoc.GetElementsByTagName("Password");
                for (int i = 0; i < passwordEntry.Count; i++)
                {
                    passwordEntry[i].InnerText = "***";
                }
                xmlDoc.Save(savedFilePath);

                // [Task#1170] fixed defect that xml files are not logged to debug startup params.
                Console.WriteLine(xmlDoc.OuterXml);

                // The log receives the masked copy, never the original file.
                cliLog.AlwaysFileContent(savedFilePath);
                //Remove the temp file in case of unacceptable disk overhead
                File.Delete(savedFilePath);
            }
            catch (Exception e)
            {
                cliLog.Always("Error logging xml content. Additional message: " + e.Message);
            }
        }

        /// <summary>
        /// Convenient method for getting the request type
        /// </summary>
        /// <returns></returns>
        public String GetRequestCommand()
        {
            // Needs xmlCmd from ReadXmlRequest.
            return xmlCmd.Name.ToString();
        }


        /// <summary>
        /// Write the Response class to output XML file
        /// </summary>
        /// <typeparam name="T">Response class created by XSD file</typeparam>
        /// <param name="responseClass">pass in response class created by XSD file</param>
        public void WriteXmlResponse<T>(T responseClass)
        {
            // Writes the response to xmlCmd.OutputFile, then closes the session and logs the
            // written file with passwords masked. A configured delay is applied first, but only
            // for failover, test failover, device status and target device status results.
            using (new funcTrace())
            {
                int iTimeDelay = GetResponseDelaySettingInReg();

                if (iTimeDelay > 0)
                {
                    // The type of the first response item decides the delay; this cast and index
                    // run only when a delay is set.
                    Type responseType = (responseClass as GalvoNex.Response).Items[0].GetType();
                    if ((responseType == typeof(GalvoNex.FailoverResults)) ||
                        (responseType == typeof(GalvoNex.DeviceStatusResults)) ||
                        (responseType == typeof(GalvoNex.TestFailoverResults)) ||
                        (responseType == typeof(GalvoNex.TargetDeviceStatusResults)))
                        {
                            Thread.Sleep(iTimeDelay * 1000);
                        }
                }

                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // The default namespace and the 'calvivo' prefix both come from the message
                // resources, as in CreateCustomXmlElement.
                ns.Add("", MessageString.ResourceManager.GetString("XmlNamespace"));
                ns.Add("calvivo", MessageString.ResourceManager.GetString("PrivateXmlNamespace"));
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // Overwrites any existing output file.
                TextWriter writer = new StreamWriter(xmlCmd.OutputFile);

                serializer.Serialize(writer, responseClass, ns);
                writer.Close();

                if (calvivoCmdObj != null)
                {
                    // The connection is closed right after the response is written, so this must
                    // be the last call that uses calvivoCmdObj.
                    calvivoCmdObj.CloseCalvivoConnection(bIsInit);
                }

                LogXmlContent(xmlCmd.OutputFile);
            }
        }
        /// <summary>
        /// Create Custom XML element following given element name, element text and namespace.
        /// </summary>
        /// <param name="sElementName"></param>
        /// <param name="sValue"></param>
        /// <param name="bPrivateNamespace"></param>
        /// <returns></returns>
        public XmlElement CreateCustomXmlElement(String sElementName, String sValue, bool bPrivateNamespace)
        {
            //Create Custom Element
            XmlDocument temp = new XmlDocument();
            // A private element gets prefix "calvivo" and the private namespace resource; otherwise no
            // prefix and the default namespace. The element belongs to a throwaway document.
            XmlElement el = temp.CreateElement(bPrivateNamespace ? "calvivo" : "", sElementName, bPrivateNamespace ? MessageString.ResourceManager.GetString("PrivateXmlNamespace") : MessageString.ResourceManager.GetString("XmlNamespace"));
            // The value is stored as a text node, so markup characters in sValue are escaped when
            // the element is serialized.
            XmlNode value = temp.CreateTextNode(sValue);
            el.AppendChild(value);

            return el;
        }

        /// <summary>
        /// Write current progress to status file to be shown on VC task window
        /// </summary>
        /// <param name="iProgress"></param>
        public void UpdateStatusFile(int iProgress)
        {
            // Writes a <ProgressUpdate> element holding the number to xmlCmd.StatusFile.
            try
            {
                // Create a new XmlDocument instance and set the data for processUpdate
                XmlDocument statusDoc = new XmlDocument();
                XmlNode docNode = statusDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                statusDoc.AppendChild(docNode);
                XmlElement root = statusDoc.CreateElement("ProgressUpdate", MessageString.ResourceManager.GetString("XmlNamespace"));
                //create node and set the data

                XmlNode progress = statusDoc.CreateTextNode(iProgress.ToString());
                root.AppendChild(progress);

                //Set the root element
                statusDoc.AppendChild(root);

                // Save replaces the whole file each time.
                statusDoc.Save(xmlCmd.StatusFile);
            }
            catch (Exception e)
            {
                // Only a failure at progress 0 becomes a warning, so a bad path adds one warning
                // instead of one per update.
                if (iProgress == 0)
                {
                    AddGlobalWarning((int)DorneVanErrorCodes.statusFileWritingError, e.ToString());
                }
            }
        }

        /// <summary>
        /// Add global error object to the combined list later to be printed to output
        /// </summary>
        /// <param name="iWarningCode"></param>
        /// <param name="sEncapString"></param>
        public void AddGlobalWarning(int iWarningCode, string sEncapString)
        {
            // Builds an Error with the code as text. When sEncapString is non-empty, it also holds
            // one private-namespace element whose tag comes from GetCustomMessageTagName(code).
            // The Error is appended to globalWarningList.Warning, and the warning is logged.
            GalvoNex.Error currentException = new GalvoNex.Error();
            currentException.code = iWarningCode.ToString();
            GalvoNex.Error[] allExceptions = globalWarningList.Warning;

            if (!String.IsNullOrEmpty(sEncapString))
            {
                currentException.Items = new object[1];
                currentException.ItemsElementName = new GalvoNex.ItemsChoiceType[1];
                currentException.ItemsElementName[0] = GalvoNex.ItemsChoiceType.Item;
                currentException.Items[0] = CreateCustomXmlElement(GetCustomMessageTagName(iWarningCode), sEncapString, true);
            }

            // Commit error
            this.AppendToArray(ref allExceptions, currentException);

            // Commit error set back to global object
            globalWarningList.Warning = allExceptions;

            //If can't concat all strings into one, then writes the message string to log file
            cliLog.writeMessage(FenroRix.LogLevel.warning, sEncapString, iWarningCode);
        }

        /// <summary>
        /// Builds the same element as AddGlobalWarning, but returns it without storing or logging
        /// it.
        /// </summary>
        public GalvoNex.Error GenerateErrorElement(int iCode, string sEncapString)
        {
            GalvoNex.Error element = new GalvoNex.Error();
            element.code = iCode.ToString();
            if (!String.IsNullOrEmpty(sEncapString))
            {
                element.Items = new object[1];
                element.ItemsElementName = new GalvoNex.ItemsChoiceType[1];
                element.ItemsElementName[0] = GalvoNex.ItemsChoiceType.Item;
                element.Items[0] = CreateCustomXmlElement(GetCustomMessageTagName(iCode), sEncapString, true);
            }
            return element;
        }

        /// <summary>
        /// Returns the task list after 'tasks: ' in the first line without '%' that holds it.
        /// Example: 'Task 1020 submitted for object: tpdvol_local_root (recover), tasks: 1025, and
        /// 1026.' gives '1025, and 1026.'. Text without that tag gives null.
        /// </summary>
        public String GetRecoverTaskID(String sDataString)
        {
            using (new funcTrace())
            {
                //Task 1020 submitted for object: tpdvol_local_root (recover)
                //Task 1020 submitted for object: tpdvol_local_root (recover), tasks: 1025, and 1026. (for consistent groups)

                //If command didn't fail, parse out the <data> attribute and return taskid
                try
                {
                    if (String.IsNullOrEmpty(sDataString))
                    {
                        return null;
                    }
                    // Only braces at the very start and end of the whole text are removed.
                    sDataString = sDataString.Trim(new char[] { '{', '}' });
                    String[] taskStrings = sDataString.Split('\n');
                    foreach (String element in taskStrings)
                    {
                        if (!element.Contains('%'))
                        {
                            if (element.Contains("tasks: "))
                            {
                                int index = element.IndexOf("tasks: ");
                                // index + 6 skips 'tasks:', and the leading space is trimmed
                                // below.
                                String retString = element.Substring(index + 6);
                                return retString.Trim();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                }

            }

            return null;
        }


        /// <summary>
        /// Returns the first line without '%', trimmed, after the outer braces are removed, so
        /// '{1234}' gives '1234'. An empty first line gives '', which callers treat as no task ID.
        /// </summary>
        public String GetReverseTaskID(String sDataString)
        {
            using (new funcTrace())
            {
                //If command didn't fail, parse out the <data> attribute and return taskid
                try
                {
                    if (String.IsNullOrEmpty(sDataString))
                    {
                        return null;
                    }
                    sDataString = sDataString.Trim(new char[] { '{', '}' });
                    String[] taskStrings = sDataString.Split('\n');
                    foreach (String element in taskStrings)
                    {
                        if (!element.Contains('%'))
                        {

                            //found the actual content:
                            String retString = element;
                            return retString.Trim();
                        }
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                }

            }

            return null;
        }

        /// <summary>
        /// Same rule as GetReverseTaskID.
        /// </summary>
        public String GetFailoverTaskID(String sDataString)
        {
            using (new funcTrace())
            {
                // [Task 121] Begin-Return ID for Task
                //If command didn't fail, parse out the <data> attribute and return taskid
                try
                {
                    if (String.IsNullOrEmpty(sDataString))
                    {
                        return null;
                    }

                    sDataString = sDataString.Trim(new char[] { '{', '}' });
                    String[] taskStrings = sDataString.Split('\n');

                    foreach (String element in taskStrings)
                    {
                        if (!element.Contains('%'))
                        {
                            //found the actual content:
                            String retString = element;
                            return retString.Trim();
                        }
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                }
                // [Task 121] End-Return ID for Task
            }

            return null;
        }


        /// <summary>
        /// Parse out the taskID information from the CLI
        /// </summary>
        /// <param name="sDataString"></param>
        /// <returns></returns>
        public String GetPromoteTaskID(String sDataString)
        {
            // Returns the second space-separated word of the first line saying 'has been started
            // to promote virtual copy'; for 'Task 1014 has been started to promote virtual copy …'
            // that is '1014'.
            using (new funcTrace())
            {
                try
                {
                    if (String.IsNullOrEmpty(sDataString))
                    {
                        return null;
                    }
                    sDataString = sDataString.Trim(new char[] { '{', '}' });
                    String[] taskStrings = sDataString.Split('\n');
                    foreach (String element in taskStrings)
                    {
                        if (!element.Contains('%'))
                        {
                            if (element.Contains("has been started to promote virtual copy"))
                            {
                                String[] ret = element.Split(' ');
                                return ret[1];
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                }

            }

            return null;
        }

        /// <summary>
        /// Parse out the taskID information from the returned value by remote copy related CLI operation
        /// </summary>
        /// <param name="sDataString"></param>
        /// <returns></returns>
        public String[] GetSyncOperationTaskID(String sDataString)
        {
            // Returns the words after 'task ID = ' in the first line holding it, split on spaces
            // and '\r'. '... task ID = 1025 1026' gives ['1025', '1026']. Commas stay attached, so
            // '1025, 1026' gives ['1025,', '1026'].
            using (new funcTrace())
            {
                try
                {
                    if (String.IsNullOrEmpty(sDataString))
                    {
                        return null;
                    }
                    sDataString = sDataString.Trim(new char[] { '{', '}' });
                    String[] taskStrings = sDataString.Split('\n');
                    foreach (String element in taskStrings)
                    {
                        if (!element.Contains('%'))
                        {
                            string sIdTag = "task ID = ";
                            if (element.Contains(sIdTag))
                            {
                                int index = element.IndexOf(sIdTag);
                                String retString = element.Substring(index + sIdTag.Length);
                                return retString.Split(new char[] { ' ', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                }
            }

            return null;
        }

        /// <summary>
        /// Parse out the taskID information from the returned value by remote copy related CLI operation
        /// </summary>
        /// <param name="sDataString"></param>
        /// <returns></returns>
        public String[] GetStartGroupTaskID(String sDataString)
        {
            // Same parsing as GetSyncOperationTaskID, applied to group start replies.
            using (new funcTrace())
            {
                try
                {
                    if (String.IsNullOrEmpty(sDataString))
                    {
                        return null;
                    }
                    sDataString = sDataString.Trim(new char[] { '{', '}' });
                    String[] taskStrings = sDataString.Split('\n');
                    foreach (String element in taskStrings)
                    {
                        if (!element.Contains('%'))
                        {
                            string sIdTag = "task ID = ";
                            if (element.Contains(sIdTag))
                            {
                                int index = element.IndexOf(sIdTag);
                                String retString = element.Substring(index + sIdTag.Length);
                                return retString.Split(new char[] { ' ', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                }

            }

            return null;
        }

        /// <summary>
        /// Get all task status handling remote copy resync and recovery related tasks after a cli call.
        /// </summary>
        /// <param name="sTypeName">Task type pass in, such as: remote_copy_failback</param>
        /// <param name="listTasks">Reference pass outside to hold the task lists</param>
        /// <param name="sErrMsg">Error message passed by out or combination of multiple messages if any</param>
        /// <returns>Return code indicating whether this call is successful or not</returns>
        public int GetTaskStatusByType(String sTypeName, ref List<TaskObj> listTasks, ref string sErrMsg)
        {
            // Appends to listTasks every array task whose type is exactly sTypeName. The status is
            // 'active' while done is '0', the error text when the task ended with an error other
            // than '{}', and 'done' otherwise. Start times lose their outer braces, ready for
            // CompareInServTime.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    TalteNia.GetInServTaskResult outObj = null;
                    if ((outObj = calvivoCmdObj.getInServTaskList(ref sErrMsg)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.taskIsNotFound;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    foreach (TalteNia.InServTask task in outObj.oInServTask)
                    {
                        if (task.type.Equals(sTypeName))
                        {
                            TaskObj taskInfo = new TaskObj();
                            taskInfo.sStartTime = task.start_time.Trim(new char[] { '{', '}' });
                            taskInfo.sTaskID = task.taskid;
                            taskInfo.sTaskName = task.name;
                            taskInfo.sTaskType = task.type;

                            if (task.done.Equals("0"))
                            {
                                taskInfo.sTaskStatus = "active";
                            }
                            else if (!task.err.Equals("{}"))
                            {
                                // The raw error text stands in as the status, so callers treat any
                                // status other than 'active' and 'done' as failed.
                                taskInfo.sTaskStatus = task.err;
                            }
                            else
                            {
                                taskInfo.sTaskStatus = "done";
                            }

                            listTasks.Add(taskInfo);
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Get task status handling remote copy resync and recovery related tasks after a cli call (usually used by failover/restore/sync/recover because they are async call)
        /// </summary>
        /// <param name="sTaskID">Task ID passed in in order to retrieve the task status from</param>
        /// <param name="sDetailedStatus">Detailed task status and progress passed out</param>
        /// <param name="sTaskStatus">Task status passed out</param>
        /// <param name="sErrMsg">Error message pass out if any</param>
        /// <returns>Return code indicates whether this call succeed or not (0 if success)</returns>
        public int GetTaskStatus(String sTaskID, ref string sDetailedStatus, ref string sTaskStatus, ref string sErrMsg)
        {
            // Queries one task by ID. done '0' gives 'active'. A finished task with an error other
            // than '{}' gives 'failed', and the error text replaces the detail; otherwise the
            // status is 'done'. An empty answer returns taskIsNotFound.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                // [Task #121] Begin-Get ZENTETRA task status
                try
                {
                    TalteNia.GetInServTaskResult outObj = null;
                    // A failed query returns getInServTaskFailed, which stops the polling loops
                    // that call this.
                    if ((outObj = calvivoCmdObj.getInServTaskById(sTaskID, ref sErrMsg)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getInServTaskFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                    if (outObj.oInServTask.Length > 0)
                    {
                        sDetailedStatus = outObj.oInServTask[0].detail;
                        if (outObj.oInServTask[0].done.Equals("0"))
                        {
                            // When Task has not been completed yet
                            sTaskStatus = "active";
                        }
                        else
                        {
                            if (!outObj.oInServTask[0].err.Equals("{}"))
                            {
                                // When Task has been completed with error: the error text becomes
                                // the detail that callers report
                                sTaskStatus = "failed";
                                sDetailedStatus = outObj.oInServTask[0].err;
                            }
                            else
                            {
                                // When Task has been completed successfully
                                sTaskStatus = "done";
                            }
                        }
                    }
                    else
                    {
                        iRetCode = (int)DorneVanErrorCodes.taskIsNotFound;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                // [Task #121] End-Get ZENTETRA task status

                return iRetCode;
            }
        }

        /// <summary>
        /// Get associated vv's vlun info for only get wwn so far.
        /// </summary>
        /// <param name="arrayVLunInfo"></param>
        /// <param name="arrayInServVVList"></param>
        /// <param name="sVVWwn"></param>
        /// <returns></returns>
        public int GetVvAssocVLunInfo(ref ArrayList arrayVLunInfo, ArrayList arrayInServVVList, ref String sVVWwn, String sVVName)
        {
            // Copies the WWN and export list of the named volume from the discovered volume list.
            // The list is sorted in place with VvInfo's own ordering while the probe holds only
            // the name, so that ordering must compare names for the search to work. A missing
            // volume is logged and returns vvIsNotFoundInList, leaving both outputs as they were.
            using (new funcTrace())
            {
                //search for the specified volume
                VvInfo vv = new VvInfo();
                vv.sVVName = sVVName;

                //sort the array list
                arrayInServVVList.Sort();

                //do a binary search
                int index = 0;
                try
                {
                    // A compare that throws, for example on mixed element types, returns
                    // searchVVListFailed.
                    index = arrayInServVVList.BinarySearch(vv);

                }
                catch (Exception e)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.searchVVListFailed);
                    return (int)DorneVanErrorCodes.searchVVListFailed;
                }

                if (index < 0)
                {
                    cliLog.writeMessage(FenroRix.LogLevel.error, sVVName, (int)DorneVanErrorCodes.vvIsNotFoundInList);
                    return (int)DorneVanErrorCodes.vvIsNotFoundInList;
                }

                //fill out the data
                sVVWwn = ((VvInfo)arrayInServVVList[index]).sVVWWN;
                // Appends, so entries already in arrayVLunInfo stay.
                arrayVLunInfo.AddRange(((VvInfo)arrayInServVVList[index]).listVLunInfo);
                cliLog.writeMessage(FenroRix.LogLevel.verbose, "Get associated vlun info for: <" + sVVName + ">", (int)Messages.EmptyMessage);
                cliLog.WriteClassContentToLogFile(((VvInfo)arrayInServVVList[index]).listVLunInfo);
            }
            return (int)DorneVanErrorCodes.retSucc;

        }

        /// <summary>
        /// Export virtual volume to one host
        /// </summary>
        /// <param name="iVlunNo"></param>
        /// <param name="sVvName"></param>
        /// <param name="sHostName"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int ExposeVvToSingleHost(int iVlunNo, string sVvName, string sHostName, ref string sErrMsg)
        {
            // Creates one export of sVvName to sHostName at LUN iVlunNo through a one-entry
            // request.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;


                try
                {
                    //Assemble the VLun structure (which holds at least one member) and call
                    TalteNia.GetInServVlunResult vlunResult = new TalteNia.GetInServVlunResult();
                    vlunResult.oInServVlun = new TalteNia.InServVlun[1];
                    vlunResult.oInServVlun[0] = new TalteNia.InServVlun();
                    vlunResult.oInServVlun[0].hname = sHostName;
                    vlunResult.oInServVlun[0].lun = iVlunNo.ToString();
                    vlunResult.oInServVlun[0].vname = sVvName;
                    if (calvivoCmdObj.createInServVlun(ref sErrMsg, vlunResult) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.createInServVlunFail;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Export virtual volume to host group
        /// </summary>
        /// <param name="iVlunNo"></param>
        /// <param name="sVvName"></param>
        /// <param name="arrayHostToBeExposed"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int ExposeVvToHostGroup(int iVlunNo, string sVvName, List<String> arrayHostToBeExposed, ref string sErrMsg)
        {
            // Exports the volume at the same LUN to each host in order and stops at the first
            // failure; earlier hosts keep their exports. An empty list returns success.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;


                try
                {
                    //Loop through the whole host list, do expose one by one
                    for (int i = 0; i < arrayHostToBeExposed.Count; i++)
                    {
                        if ((iRetCode = ExposeVvToSingleHost(iVlunNo, sVvName, arrayHostToBeExposed[i], ref sErrMsg)) != (int)DorneVanErrorCodes.retSucc)
                        {
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Delete virtual volume exposure
        /// </summary>
        /// <param name="sVVName"></param>
        /// <param name="iLunID"> Specify -1 for no parameter, else must specify a value. dnt know the meaning, not doing a check currently. </param>
        /// <param name="arraySRAExposedHostList"></param>
        ///     if arraySRAExposedHostList is passed null value, then the command is executed without any host info option and assume it's
        ///     for sumres like snapmirror and snapclone
        public void UnExposeVVFromHost(string sVVName, int iLunID, ArrayList arraySRAExposedHostList)
        {
            // Deletes exports of sVVName. With a host list, one delete is sent per host with the
            // host name set; with null, one delete is sent without a host. iLunID -1 leaves the
            // LUN field unset. Failures are only logged.
            using (new funcTrace())
            {
                try
                {
                    String sErrMsg = "";
                    TalteNia.GetInServVlunAttributeResult actionObj = new TalteNia.GetInServVlunAttributeResult();
                    actionObj.oInServVlun = new TalteNia.InServVlun[1];
                    actionObj.oInServVlun[0] = new TalteNia.InServVlun();
                    actionObj.Action = TalteNia.VLUNACTION.Delete.ToString();
                    if (iLunID != -1)
                    {
                        actionObj.oInServVlun[0].lun = iLunID.ToString();
                    }
                    actionObj.oInServVlun[0].vname = sVVName;

                    if (arraySRAExposedHostList == null)
                    {
                        if (calvivoCmdObj.removeInServVlun(ref sErrMsg, actionObj) == null)
                        {
                            cliLog.writeMessage(FenroRix.LogLevel.error, sErrMsg, (int)DorneVanErrorCodes.removeExportInfoFailed);
                        }

                    }
                    else
                    {
                        for (int i = 0; i < (arraySRAExposedHostList).Count; i++)
                        {
                            // The same request object is reused, with its host name changed each
                            // time.
                            actionObj.oInServVlun[0].hname = (string)arraySRAExposedHostList[i];
                            if (calvivoCmdObj.removeInServVlun(ref sErrMsg, actionObj) == null)
                            {
                                cliLog.writeMessage(FenroRix.LogLevel.error, sErrMsg, (int)DorneVanErrorCodes.removeExportInfoFailed);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                    }
                }
            }
        }

        /// <summary>
        /// Delete virtual volume host exposure where not passing any host information.
        /// </summary>
        /// <param name="sVVName">virtual volume id</param>
        /// <param name="sServer">InServ server work with at time of sra start</param>
        /// <param name="sUserName">InServ server user name work with at time of sra start</param>
        /// <param name="sPassword">InServ server paddword work with at time of sra start</param>
        /// <param name="sPasswordFilePath">InServ server password file path work with at time of sra start</param>
        /// <returns></returns>
        public int UnExposeVVFromAllHost(string sVVName, string sServer, string sUserName, string sPassword, string sPasswordFilePath)
        {
            // Opens its own session to remove every export of one snapshot volume, and closes it
            // on success and on failure. Only names starting 'SRM_RO' or 'SRM_RW' are accepted;
            // any other name ends with generalError before a session opens. A failed removal is
            // logged, and the method still returns retSucc.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                InServCmdCalvivo calvivoCmdObj = null;
                bool bIsInit = false;

                try
                {
                    if (!(sVVName.StartsWith("SRM_RO") || sVVName.StartsWith("SRM_RW")))
                    {
                        throw new Exception("Removing VV other than the snapshots created by SRA is not permitted.");
                    }

                    calvivoCmdObj = new InServCmdCalvivo(sServer, sUserName, sPassword, "UnExposeVVFromAllHost", false, ref bIsInit);
                    string sErrMsg = "";
                    TalteNia.GetInServVlunAttributeResult actionObj = new TalteNia.GetInServVlunAttributeResult();
                    actionObj.oInServVlun = new TalteNia.InServVlun[1];
                    actionObj.oInServVlun[0] = new TalteNia.InServVlun();
                    actionObj.Action = TalteNia.VLUNACTION.Delete.ToString();
                    actionObj.oInServVlun[0].vname = sVVName;

                    if (calvivoCmdObj.removeInServVlun(ref sErrMsg, actionObj) == null)
                    {
                        cliLog.writeMessageLogOnly(FenroRix.LogLevel.error, sErrMsg, (int)DorneVanErrorCodes.removeExportInfoFailed);
                    }

                    calvivoCmdObj.CloseCalvivoConnection(bIsInit);
                }
                catch (Exception e)
                {
                    //Always close the connection no matter the succ or fail
                    if (calvivoCmdObj != null)
                    {
                        calvivoCmdObj.CloseCalvivoConnection(bIsInit);
                    }

                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        cliLog.writeMessageLogOnly(FenroRix.LogLevel.error, e.ToString(), iRetCode);
                    }
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Get next available LUN id for given host
        /// </summary>
        /// <param name="iNewVlunNo"></param>
        /// <param name="hostList"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int GetNextAvailableLunNo(ref int iNewVlunNo, String[] hostList, ref string sErrMsg)
        {
            // Picks a LUN for exporting to all hosts in hostList. LUNs used on any listed host are
            // gathered and sorted. A caller-given iNewVlunNo other than -1 is accepted only if it
            // is unused, while -1 asks for the lowest unused LUN. iNewVlunNo is always overwritten
            // on exit, with 0 when a failure came before a value was chosen, for example when a
            // requested LUN is already in use.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;
                //startup value of lun id will always be 0
                int iRetLun = 0;

                try
                {
                    TalteNia.GetInServVlunResult outObj = null;
                    List<int> usedLunIDs = new List<int>();
                    // Find returns 0 both for a found 0 and for no match, so this flag tracks LUN
                    // 0 and adds it only once.
                    bool bZeroAssigned = false;

                    if ((outObj = calvivoCmdObj.getInServVlunList(ref sErrMsg, false)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getAvailableLunIDFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    //Traverse the list and put all the hostname => LUN map into a list
                    Func<TalteNia.InServVlun, bool> expr = null;
                    foreach (String sHostName in hostList)
                    {
                        expr = lunEntity => lunEntity.hname.Equals(sHostName);
                        var selectEntries = outObj.oInServVlun.Where(expr);
                        foreach (TalteNia.InServVlun vlunObj in selectEntries)
                        {
                            try
                            {
                                // LUN text goes through decimal, so '5' gives 5. Text that does
                                // not convert is logged and skipped.
                                Int32 iUsedLunNo = (Int32)Convert.ToDecimal(vlunObj.lun);
                                int entry = usedLunIDs.Find(delegate(int lunID)
                                {
                                    return lunID == iUsedLunNo;
                                });

                                // A nonzero LUN not yet listed gives entry 0, which differs, so it
                                // is added; a nonzero LUN already listed finds itself and is
                                // skipped.
                                if (entry != iUsedLunNo)
                                {
                                    usedLunIDs.Add(iUsedLunNo);
                                }
                                else if (iUsedLunNo == 0 && !bZeroAssigned)
                                {
                                    usedLunIDs.Add(iUsedLunNo);
                                    bZeroAssigned = true;
                                }
                            }
                            catch (Exception e)
                            {
                                cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                            }
                        }
                    }

                    //Sort the list and return the first unoccupied LUN ID
                    usedLunIDs.Sort();

                    //[Task #380] Keep consitent LUN ID on SRM, ESX data store, and Disk Management
                    if (iNewVlunNo != -1)
                    {
                        // A requested LUN already in use fails, with the LUN as the message.
                        if (usedLunIDs.Contains(iNewVlunNo))
                        {
                            iRetCode = (int)DorneVanErrorCodes.lunIDAlreadyInUse;
                            throw new CalvivoSRAException(iNewVlunNo.ToString());
                        }

                        iRetLun = iNewVlunNo;
                    }
                    else
                    {
                        //idx starts from 0
                        for (int i = 0; i < usedLunIDs.Count; i++)
                        {
                            // Walks the sorted list. Used {0, 1, 3} moves 0 to 1 to 2, then 3
                            // differs, so 2 is returned; used {1, 2} returns 0.
                            if (iRetLun == usedLunIDs[i])
                            {
                                //increment
                                iRetLun++;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }
                // [Task#1227] Return next available LunNo even in case of failure.
                iNewVlunNo = iRetLun;
                return iRetCode;
            }
        }

        /// <summary>
        /// Get next available lun id for COPY hosts.
        /// This method will use existing exposure to nonCOPY hosts as an input in determining next available LunID in case of failoverOnly operation
        /// This method will be used for determining snapshot's VirtualVolume for bi-directional replication i.e. 4.1 release.
        /// </summary>
        /// <param name="iNewVlunNo">new lunID which is going to be exported will be passed back through the outgress parameter</param>
        /// <param name="sHostName">host for which we want to find out next available LunID</param>
        /// <param name="sErrMsg">Error string - this will hold the error message in case of any failures</param>
        /// <returns>0 (Success) or Non-zero value (Failure)</returns>
        public int GetNextAvailableLunNo(ref int iNewVlunNo, string sHostName , ref string sErrMsg)
        {
            // Single-host form: the same gathering and gap search for one host, without the
            // requested-LUN check.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;
                //startup value of lun id will always be 0
                int iRetLun = 0;

                try
                {
                    TalteNia.GetInServVlunResult outObj = null;
                    List<int> usedLunIDs = new List<int>();
                    bool bZeroAssigned = false;

                    if ((outObj = calvivoCmdObj.getInServVlunList(ref sErrMsg, false)) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.getAvailableLunIDFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    //Traverse the list and put all the hostname => LUN map into a list
                    foreach (TalteNia.InServVlun lun in outObj.oInServVlun)
                    {
                        // Exact, case-sensitive host name match.
                        if (lun.hname.Equals(sHostName))
                        {
                            try
                            {
                                Int32 iUsedLunNo = (Int32)Convert.ToDecimal(lun.lun);
                                int entry = usedLunIDs.Find(delegate(int lunID)
                                {
                                    return lunID == iUsedLunNo;
                                });

                                if (entry != iUsedLunNo)
                                {
                                    usedLunIDs.Add(iUsedLunNo);
                                }
                                else if (iUsedLunNo == 0 && !bZeroAssigned)
                                {
                                    usedLunIDs.Add(iUsedLunNo);
                                    bZeroAssigned = true;
                                }
                            }
                            catch (Exception e)
                            {
                                cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                            }
                        }
                    }

                    // Sort the list and return the first unoccupied LUN ID
                    usedLunIDs.Sort();

                    for (int i = 0; i < usedLunIDs.Count; i++)
                    {
                        if (iRetLun == usedLunIDs[i])
                        {
                            //increment
                            iRetLun++;
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                // [Task#1227] Return next available LunNo even in case of failure.
                iNewVlunNo = iRetLun;
                return iRetCode;
            }
        }

        /// <summary>
        /// Remove all the existing groups snapshots (in the VC reported snapshot group such as software_device_backup_snapshot_group)
        /// </summary>
        /// <param name="arraySnapVolumeInfo"></param>
        /// <param name="vvType"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int RemoveGroupSnapshots(SnapshotInfo[] arraySnapVolumeInfo, VVType vvType, ref string sErrMsg)
        {
            // Removes the RO or RW snapshot of each entry, chosen by vvType. Null entries, and
            // entries without a name for that type, are skipped. Removal failures are logged with
            // remVVRWSnapFailure or remVVROSnapFailure, but the result stays retSucc; only an
            // exception returns generalError.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                int iRet = 0;
                try
                {
                    foreach (SnapshotInfo volToBeRemoved in arraySnapVolumeInfo)
                    {
                        if (volToBeRemoved == null)
                        {
                            continue;
                        }
                        if ((vvType == VVType.RW && String.IsNullOrEmpty(volToBeRemoved.sRWSnapName)) || (vvType != VVType.RW && String.IsNullOrEmpty(volToBeRemoved.sROSnapName)))
                        {
                            continue;
                        }

                        // An enum value of 0 selects sROSnapName; any other value selects
                        // sRWSnapName.
                        if (!(calvivoCmdObj.removeInServVV(ref sErrMsg, ((int)vvType == 0) ? volToBeRemoved.sROSnapName : volToBeRemoved.sRWSnapName)))
                        {
                            if (vvType == VVType.RW)
                            {
                                iRet = (int)DorneVanErrorCodes.remVVRWSnapFailure;
                            }
                            else
                            {
                                iRet = (int)DorneVanErrorCodes.remVVROSnapFailure;
                            }
                            cliLog.writeMessage(FenroRix.LogLevel.error, sErrMsg, iRet);
                        }
                    }
                }
                catch (Exception e)
                {
                    iRetCode = (int)DorneVanErrorCodes.generalError;
                    sErrMsg = e.Message;
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Create multiple VVs snapshots under the specified remote copy groups.
        /// THE GROUP FINALLY ONLY HAS VOLUME ITEMS, WE MUST USE THE ELEMENT BY ELEMENT SNAPSHOT
        /// </summary>
        /// <param name="arraySnapVolumeInfo"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int CreateRCGroupSnapshotForTest(SnapshotInfo[] arraySnapVolumeInfo, ref string sErrMsg)
        {
            // Creates test snapshots for the group in two group calls. First, read-only
            // 'SRM_RO_<VVID>' snapshots are taken of each entry's sRecoveryParentImageName; then
            // read-write 'SRM_RW_<VVID>' snapshots are taken of those. The first entry's comment
            // applies to both calls. If the second call fails, the read-only snapshots stay.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    TalteNia.GetInServVCResult outObj = new TalteNia.GetInServVCResult();
                    outObj.oInServVC = new TalteNia.InServVC();
                    // An empty array throws here and returns generalError.
                    outObj.oInServVC.Comment = arraySnapVolumeInfo[0].sSnapshotComments;

                    //Create the ReadOnly snapshot (BASE) first
                    outObj.oInServVC.VcType = TalteNia.VCTYPE.RO;
                    foreach (SnapshotInfo rc in arraySnapVolumeInfo)
                    {
                        // Keyed by source name, so two entries with the same source keep only the
                        // last target name.
                        outObj.oInServVC.dictVcGrpList[rc.sRecoveryParentImageName] = "SRM_RO_" + rc.sBaseVVID;
                    }
                    if (calvivoCmdObj.createInServVC(ref sErrMsg, outObj) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.createInServVCFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    //Create the read-write snapshot where is to be exposed to host
                    outObj.oInServVC.VcType = TalteNia.VCTYPE.RW;
                    // Cleared so that the second call holds only the RO-to-RW pairs.
                    outObj.oInServVC.dictVcGrpList.Clear();
                    foreach (SnapshotInfo rc in arraySnapVolumeInfo)
                    {
                        outObj.oInServVC.dictVcGrpList["SRM_RO_" + rc.sBaseVVID] = "SRM_RW_" + rc.sBaseVVID;
                    }
                    if (calvivoCmdObj.createInServVC(ref sErrMsg, outObj) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.createInServVCFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Create multiple VVs snapshots under the specified remote copy groups.
        /// THE GROUP FINALLY ONLY HAS VOLUME ITEMS, WE MUST USE THE ELEMENT BY ELEMENT SNAPSHOT
        /// </summary>
        /// <param name="arraySnapVolumeInfo"></param>
        /// <param name="sErrMsg"></param>
        /// <returns></returns>
        public int CreateRCGroupSnapshotForBackup(SnapshotInfo[] arraySnapVolumeInfo, ref string sErrMsg)
        {
            // One read-only group snapshot call, from sBaseName to sROSnapName for each entry;
            // PromoteDataToRecoveryPoint uses it for its backups.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                try
                {
                    TalteNia.GetInServVCResult outObj = new TalteNia.GetInServVCResult();
                    outObj.oInServVC = new TalteNia.InServVC();
                    //Create the ReadOnly snapshot (BASE) first
                    outObj.oInServVC.VcType = TalteNia.VCTYPE.RO;
                    foreach (SnapshotInfo rc in arraySnapVolumeInfo)
                    {
                        outObj.oInServVC.dictVcGrpList[rc.sBaseName] = rc.sROSnapName;
                    }
                    if (calvivoCmdObj.createInServVC(ref sErrMsg, outObj) == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.createInServVCFailed;
                        throw new CalvivoSRAException(sErrMsg);
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        sErrMsg = e.Message;
                    }
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iRetCode == (int)DorneVanErrorCodes.generalError) ? e.ToString() : e.Message, iRetCode);
                }

                return iRetCode;
            }
        }


        /// <summary>
        /// Remove both ro and rw snapshots for a given base volume
        /// </summary>
        /// <param name="sBaseVVID"></param>
        /// <returns></returns>
        public int RemoveVVRORWSnapshot(string sBaseVVID)
        {
            // Uses the request's first connection, and the password file argument is empty.
            return RemoveVVSnapshots(sBaseVVID, xmlCmd.Connections[0].Addresses[0].Value, xmlCmd.Connections[0].Username, xmlCmd.Connections[0].Password, "");
        }

        /// <summary>
        /// Remove both ro and rw snapshots for a given base volume
        /// </summary>
        /// <param name="sVVID">virtual volume id</param>
        /// <param name="sServer">InServ server work with at time of sra start</param>
        /// <param name="sUserName">InServ server user name work with at time of sra start</param>
        /// <param name="sPassword">InServ server paddword work with at time of sra start</param>
        /// <param name="sPasswordFilePath">InServ server password file path work with at time of sra start</param>
        /// <returns></returns>
        public int RemoveVVSnapshots(string sVVID, string sServer, string sUserName, string sPassword, string sPasswordFilePath)
        {
            // Opens its own session and removes 'SRM_RW_<VVID>', then 'SRM_RO_<VVID>', closing the
            // session on success and on failure. If the RO snapshot is not found, nothing is
            // removed and the result is undefined. Only a failed RO removal changes the result.
            using (new funcTrace())
            {
                int iRetCode = (int)DorneVanErrorCodes.retSucc;

                InServCmdCalvivo calvivoCmdObj = null;
                bool bIsInit = false;
                try
                {
                    calvivoCmdObj = new InServCmdCalvivo(sServer, sUserName, sPassword, "RemoveVVSnapshots", false, ref bIsInit);


                    //Remove possible existed ReadOnly and ReadWrite
                    //check if ReadOnly exists, call removevv if it exists. It doesn't matter if one of the two failed
                    string sErrMsg = "";
                    // The presence of the RO snapshot is the test, so an RW snapshot on its own is
                    // left in place.
                    TalteNia.GetInServVVResult outObj = calvivoCmdObj.getSingleInServVV(ref sErrMsg, "SRM_RO_" + sVVID);
                    if (outObj != null && outObj.RespHeader.State.Equals("OK"))
                    {
                        //Remove readwrite snapshot first
                        if (!(calvivoCmdObj.removeInServVV(ref sErrMsg, "SRM_RW_" + sVVID)))
                        {
                            // An RW removal failure is logged, and the RO removal is still tried.
                            cliLog.writeMessage(FenroRix.LogLevel.error, sErrMsg, (int)DorneVanErrorCodes.remVVRWSnapFailure);
                        }
                        //Remove readonly snapshot second
                        if (!(calvivoCmdObj.removeInServVV(ref sErrMsg, "SRM_RO_" + sVVID)))
                        {
                            iRetCode = (int)DorneVanErrorCodes.remVVROSnapFailure;
                            cliLog.writeMessage(FenroRix.LogLevel.error, sErrMsg, (int)DorneVanErrorCodes.remVVROSnapFailure);
                        }
                    }
                    else
                    {
                        iRetCode = (int)DorneVanErrorCodes.undefined;
                    }
                    calvivoCmdObj.CloseCalvivoConnection(bIsInit);
                }
                catch (Exception e)
                {
                    //Always close the connection no matter the succ or fail
                    if (calvivoCmdObj != null)
                    {
                        calvivoCmdObj.CloseCalvivoConnection(bIsInit);
                    }

                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        iRetCode = (int)DorneVanErrorCodes.generalError;
                        cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), iRetCode);
                    }
                }

                return iRetCode;
            }
        }

        /// <summary>
        /// Find out the VVID and wwn for snapinfo
        /// </summary>
        /// <param name="arrayInServVVList"></param>
        /// <param name="snapInfo"></param>
        /// <returns></returns>
        public bool FillTestSnapshotInfo(ArrayList arrayInServVVList, ref SnapshotInfo snapInfo)
        {
            // Finds the read-only and read-write test snapshots by name in the discovered list,
            // and copies the RO ID and the RW WWN, ID and exports into snapInfo. Returns false
            // when either is missing or a compare throws, possibly with some fields already
            // filled. An RW snapshot without exports only logs a warning, and the method still
            // returns true.
            using (new funcTrace())
            {


                try
                {
                    //search for the specified volume
                    VvInfo vv = new VvInfo();
                    // Sorted with VvInfo's default ordering and probed by name, as in
                    // GetVvAssocVLunInfo.
                    vv.sVVName = snapInfo.sROSnapName;
                    //sort the array list
                    arrayInServVVList.Sort();

                    //do a binary search
                    int index = 0;
                    try
                    {
                        index = arrayInServVVList.BinarySearch(vv);
                    }
                    catch (Exception e)
                    {
                        cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.fillSnapshotInfoFailed);
                        return false;
                    }
                    if (index < 0)
                    {
                        return false;
                    }

                    //fill out the data
                    snapInfo.sROSnapVVID = ((VvInfo)arrayInServVVList[index]).sVVID;
                    vv.sVVName = snapInfo.sRWSnapName;
                    //sort the array list
                    arrayInServVVList.Sort();

                    //do a binary search
                    index = 0;
                    try
                    {
                        index = arrayInServVVList.BinarySearch(vv);

                    }
                    catch (Exception e)
                    {
                        cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.fillSnapshotInfoFailed);
                        return false;
                    }
                    if (index < 0)
                    {
                        return false;
                    }

                    //fill out the data
                    snapInfo.sRWSnapWWN = ((VvInfo)arrayInServVVList[index]).sVVWWN;
                    snapInfo.sRWSnapVVID = ((VvInfo)arrayInServVVList[index]).sVVID;
                    // Exports are appended to snapInfo's list, so existing entries stay.
                    if (((VvInfo)arrayInServVVList[index]).listVLunInfo.Count == 0)
                    {
                        cliLog.writeMessage(FenroRix.LogLevel.warning, snapInfo.sRWSnapName, (int)DorneVanErrorCodes.RWSnapshotNotExported);
                    }
                    else
                    {
                        for (int i = 0; i < ((VvInfo)arrayInServVVList[index]).listVLunInfo.Count; i++)
                        {
                            snapInfo.listRWSnapshotVLunInfo.Add(((VvInfo)arrayInServVVList[index]).listVLunInfo[i]);
                        }
                    }
                }
                catch (Exception e)
                {
                    CalvivoSRAException calvivoE = e as CalvivoSRAException;
                    if (calvivoE == null)
                    {
                        cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), (int)DorneVanErrorCodes.generalError);
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check that a value pasted into an InServ CLI command holds only name characters
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns>true if the value is empty or a plain object name</returns>
        private static bool IsSafeCliArgument(String sValue)
        {
            // Null or empty passes. Otherwise the value must be one or more letters, digits,
            // underscores, dots or hyphens: 'grp.r28' and 'a-b_c' pass, while 'a b' and 'a;b'
            // fail.
            return String.IsNullOrEmpty(sValue) || Regex.IsMatch(sValue, @"^[\w.\-]+$");
        }
        #endregion helper methods
        #endregion server methods
    }
}
