/*
 * Runs a line-oriented command session with a storage array over TCP, either plain or wrapped in
 * TLS, and turns its brace-delimited replies into typed objects. Open connects, starts a
 * background reader, waits for the greeting, logs in, loads the field-index dictionary and reads
 * the system version, in that order. After that, each command method builds a brace-wrapped
 * command string and passes it to ExecuteCalvivoTclCommand. That method writes the line and then
 * polls a locked queue that the reader thread fills with one TclList per reply. VerifyTclOutput
 * accepts a reply only if it has two items led by "0"; GetList then hands the second item to
 * CalvivoTclParser with the dictionary to build objects. Close shuts the stream, which ends the
 * reader, waits for its exit signal and clears the command history.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using TalteNia;

#endregion

namespace CalvivoTcl
{
    public class CalvivoTclClient
    {
        /// <summary>
        /// Each instance gets its own GUID text, so no two clients expose the same value.
        /// </summary>
        public readonly string LockConnObject = Guid.NewGuid().ToString();

        /// <summary>
        /// Holds every non-empty command that ExecuteCalvivoTclCommand writes, in send order; Close
        /// empties it through ResetActivityHistoryList.
        /// </summary>
        private readonly List<string> CalvivoCmdHistoryList;

        // Connection state object
        private readonly AutoResetEvent WorkerHasExitEvent;
        /// <summary>
        /// Runs ReaderWorker_DoWork on a pool thread; it is started once per Open and ends when the
        /// stream closes or a read fails.
        /// </summary>
        private readonly BackgroundWorker ReaderWorker;
        /// <summary>
        /// Shared between the reader thread, which enqueues, and the caller's thread, which
        /// dequeues; every access in this class takes a lock on the queue itself.
        /// </summary>
        private readonly Queue<TclList> CalvivoTclOutputQueue;
        /// <summary>
        /// Collects the decoded characters of the reply being read; it is cleared at the start of
        /// each ReadFromTclUntilNewline, and the completion handler logs whatever is left in it.
        /// </summary>
        private readonly StringBuilder MessageDataBuffer;

        // Stream Encoder objects
        private readonly Encoder EncoderForWrites = Encoding.UTF8.GetEncoder();
        /// <summary>
        /// A Decoder keeps state between calls, so a multi-byte UTF-8 character split across two
        /// socket reads is completed on the next read instead of being garbled.
        /// </summary>
        private readonly Decoder DecoderForReads = Encoding.UTF8.GetDecoder();
        // Both UTF8 and ASCII encoding for reads and writes yield the same result

        // Regex representation of CALVIVOTcl output format
        private readonly Regex TclCommandOutPutEx = new Regex(@"
                    #(?:\s*)\{
                    #Success code 0 or 1 followed by white space
                    (?<SuccessCode>\d+)\s*
                    (?<ReturnValue>\{.*\}\s*$)
                    ", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
        private TcpClient Client;
        /// <summary>
        /// Only one of the two streams is used per connection: SslStream when UsingSecureShell is
        /// true, NonSslStream otherwise; Close, the reader and the writer all choose by the same
        /// flag.
        /// </summary>
        private SslStream SslStream;
        private NetworkStream NonSslStream;

        /// <summary>
        /// Maps an interface name to a field-name-to-column-index dictionary; it stays null until
        /// Open step 3 fills it, and GetList, GetInterface and GetInterfaceIndex all depend on it.
        /// </summary>
        private CalvivoInterfaces CalvivoInterfacesMasterDictDict;
        private string User;
        private string Password;
        /// <summary>
        /// Prefix for log lines that tells sessions apart; for host "array1", user "admin",
        /// signature "web" on thread 42 it is "&lt;array1:admin:web:42&gt;".
        /// </summary>
        private string sThreadID;
        /// <summary>
        /// Replaced by optPort in the constructor when optPort is positive and SSL is off.
        /// </summary>
        private int portNonSSLPort = 5782;   // Default non-secure port that CALVIVOTcl is listening
        /// <summary>
        /// Replaced by optPort in the constructor when optPort is positive and SSL is on.
        /// </summary>
        private int portSSLPort = 5783;// Default secure port that CALVIVOTcl is listening
        /// <summary>
        /// Selects the " encrypted" or " unencrypted" suffix of the login command built in Open.
        /// </summary>
        private PasswordType passType;

        /// <summary>
        /// Readable names for the bUseSsl constructor argument.
        /// </summary>
        public static bool UseSecureConnection = true;
        public static bool DonotUseSecureConnection = false;

        public string InServHostName { get; private set; }
        public bool UsingSecureShell { get; private set; }
        /// <summary>
        /// Set from the "System Manager" entry during Open; stays null if no entry has that name.
        /// </summary>
        public Version InFormVersion { get; private set; }

        /// <summary>
        /// Tells GetList how to read the second reply item: TclList treats it as one record and
        /// yields one object, while TclListOfTclLists treats each element as a record and yields
        /// one object per element.
        /// </summary>
        public enum CalvivoTclOutputFormat
        {
            TclList,
            TclListOfTclLists,
        }

        /// <summary>
        /// Only stores settings and wires the reader handlers; no network I/O happens until Open. A
        /// positive optPort overrides the port of the selected mode only, so (bUseSsl true, optPort
        /// 6000) connects to 6000 while the plain port stays 5782; zero or negative keeps both
        /// defaults.
        /// </summary>
        public CalvivoTclClient(string inservHostName, string user, string password,
            // what follows are optional parameters
            PasswordType passwordType, bool bUseSsl, int optPort, string signature)
        {
            CalvivoCmdHistoryList = new List<string>();
            WorkerHasExitEvent = new AutoResetEvent(false);
            ReaderWorker = new BackgroundWorker();
            CalvivoTclOutputQueue = new Queue<TclList>();
            MessageDataBuffer = new StringBuilder();

            User = user;
            Password = password;
            InServHostName = inservHostName;
            passType = passwordType;

            // The thread id is that of the constructing thread, not of whichever thread later
            // calls commands.
            sThreadID = "<" + InServHostName + ":" + User + ":" + signature + ":" + AppDomain.GetCurrentThreadId() + ">";

            UsingSecureShell = bUseSsl;

            // Only positive values override, so callers can pass 0 to mean "use the default port".
            if (optPort > 0)
            {
                if (UsingSecureShell)
                {
                    portSSLPort = optPort;
                }
                else
                {
                    portNonSSLPort = optPort;
                }
            }

            // Handlers are attached once here; every Open calls RunWorkerAsync on this same
            // worker, which BackgroundWorker rejects with InvalidOperationException while a
            // previous run is still busy.
            ReaderWorker.WorkerSupportsCancellation = true;
            ReaderWorker.DoWork += new DoWorkEventHandler(ReaderWorker_DoWork);
            ReaderWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ReaderWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Returns at once when already connected. Otherwise it connects, then runs the greeting,
        /// login, interface and version steps in order, because each later step needs the reader
        /// running and the earlier reply consumed. Any failure closes the connection and rethrows.
        /// </summary>
        public void Open()
        {
            if ((Client != null) && Client.Connected)
            {
                return;
            }
            try
            {
                try
                {
                    // The port follows the mode chosen in the constructor: 5783 by default for
                    // TLS, 5782 for plain.
                    if (UsingSecureShell)
                    {
                        Client = new TcpClient(InServHostName, portSSLPort);
                    }
                    else
                    {
                        Client = new TcpClient(InServHostName, portNonSSLPort);
                    }
                }
                catch (SocketException se)
                {
                    RMWALog.Always(sThreadID + " Failed to create socket connection to <" + InServHostName + ">. Additional info: " + se.ToString());

                    // An ASCII round trip turns any non-ASCII character into '?', so a mismatch
                    // means the message holds non-ASCII text. In that case a new exception
                    // carrying the SocketError name replaces it; otherwise the original is
                    // rethrown. Either one is then handled a second time by the outer catch blocks
                    // below.
                    byte[] ISO8859_1Bytes = Encoding.ASCII.GetBytes(se.Message);
                    string ISO8859_1Encoded = Encoding.ASCII.GetString(ISO8859_1Bytes);

                    if (string.Compare(se.Message, ISO8859_1Encoded) != 0)
                    {
                        // The message is not 8859-1 encoded string.
                        throw new Exception("Socket error occurred. Failed to create socket connection to <" + InServHostName + ">. Additional information: " + ((SocketError)se.ErrorCode).ToString());
                    }
                    throw se;
                }

                if (UsingSecureShell)
                {
                    // leaveInnerStreamOpen is false, so closing SslStream also closes the network
                    // stream. No validation callback is passed, so default certificate checks
                    // apply and a failing certificate makes AuthenticateAsClient throw, which the
                    // outer catch turns into Close plus rethrow.
                    SslStream = new SslStream(Client.GetStream(), false);
                    // The protocol version is left to the system's defaults (SslProtocols.None).
                    SslStream.AuthenticateAsClient(InServHostName,
                         null,
                         SslProtocols.None,
                         false
                      );
                }
                else
                {
                    NonSslStream = Client.GetStream();
                }


                WorkerHasExitEvent.Reset(); // a reader of an earlier, failed Open may have left it set
                // The reader must be running before the first ExecuteCalvivoTclCommand, because
                // that method only polls the queue this worker fills.
                ReaderWorker.RunWorkerAsync();
                TclList tList;

                // Step 1: Send a simple Tcl command to wait for prompt
                tList = ExecuteCalvivoTclCommand(null);
                // The preceding call passed a null command, so nothing was written; it only took
                // the first line the server sends after connecting, which must be two items led by
                // "0".
                VerifyTclOutput(tList,2, "0", "CalvivoTcl prompt not found. Got this: " + tList.OriginalString);

                // Step 2: Login to the device
                string cmd = "{" + User + " " + Password + ((passType == TalteNia.PasswordType.InServEncrypt) ? " encrypted}" : " unencrypted}");
                // For user "admin" and password "pw" with a non-encrypted type this sends "{admin
                // pw unencrypted}".
                tList = ExecuteCalvivoTclCommand(cmd);
                VerifyTclOutput(tList, 2, "0", "Login command did not return expectecd output: " + tList.OriginalString);
                // A rejected login still comes back with code "0" and two items, so it passes
                // VerifyTclOutput and has to be caught by its text.
                if (tList[1].Contains("Invalid user or password."))
                {
                    throw new CalvivoTclAuthenticationFailedException("Login failed. " + tList[1]);
                }

                // Step 3: get interface of this device
                tList = ExecuteCalvivoTclCommand("{gettpdinterface}");
                VerifyTclOutput(tList, 2, "0", "gettpdinterface failed");

                // Replaces any dictionary from an earlier connection, so the custom entries are
                // added again right after.
                CalvivoInterfacesMasterDictDict = new CalvivoInterfaces(tList[1]);
                AddCustomInterfaces();

                // Step 4: get system version
                InServVersion[] cVer = getversion();
                // The first entry whose name contains "System Manager" wins. A build suffix is cut
                // at the first '-', so "3.1.2-45" becomes "3.1.2" and then Version 3.1.2. Text
                // that Version cannot parse throws, and the outer catch closes the connection.
                foreach (InServVersion ver in cVer)
                {
                    if (ver.name.Contains("System Manager"))
                    {
                        if (ver.internal_version.Contains("-"))
                        {
                            int substrLen = ver.internal_version.IndexOf('-');
                            ver.internal_version = ver.internal_version.Substring(0, substrLen);
                        }
                        InFormVersion = new Version(ver.internal_version);
                        break;
                    }
                }
            }
            catch (SocketException se)
            {
                // Close runs before the message check, so the socket is already released whichever
                // exception ends up rethrown.
                RMWALog.Always("Socket error occurred with connection to <" + InServHostName + ">. Additional info: " + se.ToString());
                Close();
                byte[] ISO8859_1Bytes = Encoding.ASCII.GetBytes(se.Message);
                string ISO8859_1Encoded = Encoding.ASCII.GetString(ISO8859_1Bytes);
                if (string.Compare(se.Message, ISO8859_1Encoded) != 0)
                {
                    // The message is not 8859-1 encoded string.
                    throw new Exception("Socket error occurred with connection to <" + InServHostName + ">. Additional information: " + ((SocketError)se.ErrorCode).ToString());
                }
                throw se;
            }
            catch (Exception ex)
            {
                // Catches every other failure, including authentication, login rejection and bad
                // replies, logs the full text and closes before rethrowing.
                RMWALog.Always(ex.ToString());
                Close(); // a failed handshake or login leaves no open socket, so Open can be tried again
                throw ex;
            }
        }

        /// <summary>
        /// Adds a field map for getdate records: "node" is column 0 and "datetime" column 1. Open
        /// calls it after every dictionary load, since loading replaces the whole dictionary.
        /// </summary>
        public void AddCustomInterfaces()
        {
            CalvivoInterfacesMasterDictDict.Add("getdateInd", // dictionary name
                        new Dictionary<string, int>()
                        {{"node" , 0},
                          {"datetime" , 1},
                        });
        }

        /// <summary>
        /// Reflects TcpClient.Connected, which reports the state as of the last socket operation
        /// rather than probing the peer; ExecuteCalvivoTclCommand returns null whenever this is
        /// false.
        /// </summary>
        public bool IsConn()
        {
            return Client.Connected;
        }

        /// <summary>
        /// Closing the stream first makes the reader's blocked Read fail or return zero, which ends
        /// the worker. The method then waits up to 5 seconds for the worker's exit signal before
        /// closing the socket. History is cleared even when no connection was open.
        /// </summary>
        public void Close()
        {
            if (Client != null && Client.Connected)
            {
                if (!UsingSecureShell)
                {
                    NonSslStream.Close();
                }
                else
                {
                    SslStream.Close(); // close the stream designed for exchanging encrypted data with Calvivo 
                }

                if (ReaderWorker.IsBusy)
                {
                    // WaitOne resets the AutoResetEvent, and IsBusy is checked again because the
                    // worker may finish just as the wait times out; only a worker still busy after
                    // both checks is logged.
                    if (WorkerHasExitEvent.WaitOne(5000) == false	// Wait up to 5 seconds for worker to exit.
                        && ReaderWorker.IsBusy == true)
                    {
                        RMWALog.Always(sThreadID + " Network Stream worker thread does not exit as expected. The client socket is closed to end it.");
                    }
                }

                // Closing the socket here also ends a reader that outlived the 5-second wait.
                Client.Close();

                RMWALog.Always(sThreadID + " Close client socket by request.");
            }

            ResetActivityHistoryList();
        }

        public void ShutdownReaderWorker()
        {
        }

        // Verify if the returned TclList contains any Calvivo-defined error
        private void VerifyTclOutput(TclList tList, int expectedNumItems, string expectedFirstItemForSuccess, string errMesg)
        {
            if ((tList != null) && (tList.Count == expectedNumItems) && (expectedNumItems > 0) && (tList[0].Equals(expectedFirstItemForSuccess)))
            {
                return;
            }
            
            // The exception message always carries the raw reply text, which GetList later
            // searches for the remote-copy "empty" phrases.
            CalvivoTclWebException expAtSrvr = new CalvivoTclWebException("Original InServ Data command output: " + (tList != null ? tList.OriginalString : ""));

            if ((tList == null) || (tList.Count != expectedNumItems))
            {// unexpected TCL output, e.g., 
                if (tList != null)
                {
                    errMesg = errMesg + ": " + tList.OriginalString;
                }
                // With a count mismatch the description becomes errMesg plus ": " and the raw
                // reply, for example "gettpdinterface failed: 2 {unknown}".
                expAtSrvr.StatusCode = System.Net.HttpStatusCode.InternalServerError; // HTTP error 500
                expAtSrvr.StatusDescription = errMesg;
            }
            else if (((tList != null) && (tList.Count >= 2)) && (tList[0].Equals("1")))
            {
                string errStr = tList[1];
                // For reply ("1", "Invalid vv name foo") after "{getvv foo}" the result is 404
                // with description "{getvv foo} command failed Invalid vv name foo"; a message
                // such as "Disk busy" would give 500 instead.
                if (errStr.Contains("Invalid CPG name")
                    || ((errStr.Contains("Host") && errStr.Contains("not found")))
                    || errStr.Contains("Invalid ld name")
                    || errStr.Contains("Invalid vv name")
                    || (errStr.Contains("VV") && errStr.Contains("not found")))
                {
                    expAtSrvr.StatusCode = System.Net.HttpStatusCode.NotFound; // HTTP error 404
                    expAtSrvr.StatusDescription = errMesg + " " + errStr;
                }
                else 
                {
                    expAtSrvr.StatusCode = System.Net.HttpStatusCode.InternalServerError; // HTTP error 500
                    expAtSrvr.StatusDescription = errMesg + " " + errStr ;
                }
            }

            throw expAtSrvr;
        }

        /// <summary>
        /// Runs cmd, checks the reply and builds T objects from its second item using the interface
        /// dictionary. Only a getrcopy command whose error says there are no remote-copy groups,
        /// links or targets is turned into an empty payload; every other failure is rethrown.
        /// bExpectOneItem then enforces exactly one result.
        /// </summary>
        public T[] GetList<T>(string cmd, CalvivoTclOutputFormat format, bool bExpectOneItem) where T : new()
        {
            TclList tList = ExecuteCalvivoTclCommand(cmd);
            // Set when a getrcopy "nothing configured" error is accepted; the payload "{ }" is
            // then parsed instead of the missing reply item.
            bool bFakeList = false;  // generate a fake list for some real output missing
            try
            {
                VerifyTclOutput(tList, 2, "0", cmd + " command failed");
            }
            catch (Exception cex)
            {

                RMWALog.Always(cex.ToString());

                CalvivoTclWebException rex = cex as CalvivoTclWebException;
                // Matches the phrases in the exception message, which includes the raw reply text
                // added by VerifyTclOutput.
                if ((rex != null) && (rex.Message.Contains("No Remote Copy groups in the system")
                    || rex.Message.Contains("No Remote Copy links in the system")
                    || rex.Message.Contains("No Remote Copy targets in the system")))
                {
                    // The same phrases from any command other than getrcopy remain errors.
                    if (!cmd.Contains("getrcopy"))
                    {
                        throw cex;
                    }
                    bFakeList = true;
                }
                else
                {
                    throw cex;  // exception rethrow is slow. not recommened. 
                }
            }

            
            // Stays empty for an unknown format value, so bExpectOneItem would then report 404.
            T[] list = new T[0];
            switch (format)
            {
                case CalvivoTclOutputFormat.TclListOfTclLists:
                    {
                        // Each element of the payload becomes one T, so a payload with no elements
                        // yields an empty array rather than an error.
                        TclList lists = new TclList(bFakeList ? "{ }" : tList[1]);
                        list = new T[lists.Count];
                        for (int i = 0; i < lists.Count; i++)
                        {
                            list[i] = CalvivoTclParser.PopulateInServObject<T>(CalvivoInterfacesMasterDictDict,
                                                new TclList(lists[i]));
                        }
                    }
                    break;
                case CalvivoTclOutputFormat.TclList:
                    {
                        // This format always yields exactly one object, so the one-item checks
                        // below can only fail for TclListOfTclLists calls.
                        list = new T[1];
                        list[0] = CalvivoTclParser.PopulateInServObject<T>(CalvivoInterfacesMasterDictDict,
                                            new TclList(bFakeList ? "{ }" : tList[1]));
                    }
                    break;
                default:
                    break;
            }

            // No match gives 404 and several matches give 300; these are thrown as
            // CalvivoTclWebException, just like reply errors.
            if (bExpectOneItem && (list.Length == 0))
            {// catch coding error here
                RMWALog.Always("(bExpectOneItem && ret.Length == 0)");
                throw new CalvivoTclWebException(cmd + " Failed: Object Not Found") { StatusCode = HttpStatusCode.NotFound };
            }
            else if (bExpectOneItem && (list.Length > 1))
            {// catch coding error here
                RMWALog.Always("(bExpectOneItem && ret.Length > 1)");
                throw new CalvivoTclWebException(cmd + " Failed: Multiple match found") { StatusCode = HttpStatusCode.MultipleChoices };
            }
            return list;
        }

        #region Web Service API Methods
        /// <summary>
        /// Parses the second reply item as a single record, like GetList with the TclList format,
        /// but returns the object itself and has no remote-copy special case.
        /// </summary>
        public T _Removed_Get<T>(string cmd) where T : new()
        {
            TclList tList = ExecuteCalvivoTclCommand(cmd);
            // does it contain the right number of items
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");

            T t = CalvivoTclParser.PopulateInServObject<T>(CalvivoInterfacesMasterDictDict, new TclList(tList[1]));
            return t;
        }

        public InServDate[] getdate()
        {
            // A list of records with no count rule; each record's fields are looked up through the
            // interface dictionary, including the "getdateInd" map added by AddCustomInterfaces.
            InServDate[] date = GetList<InServDate>("{getdate}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            return date;
        }

        public InServSystem getsys()
        {
            // bExpectOneItem is true, but the TclList format always yields one element, so index 0
            // is always present.
            InServSystem[] tempSys = GetList<InServSystem>("{getsys}", CalvivoTclOutputFormat.TclList, true);
            return tempSys[0];
        }

        public InServVvMap[] getvvmap(string sVvName)
        {
            // Returns a one-element array because the reply is read as a single record.
            return GetList<InServVvMap>("{getvvmap " + sVvName + "}", CalvivoTclOutputFormat.TclList, true);
        }


        public InServCpg[] getcpg(string sCpgName)
        {
            // With no name, all CPGs are listed and any count is accepted. With a name, "{getcpg
            // name}" must match exactly one, or GetList throws 404 for none and 300 for several;
            // gethost, getld and getvv below follow the same rule.
            return
                GetList<InServCpg>(String.IsNullOrEmpty(sCpgName) ? "{getcpg}" : "{getcpg " + sCpgName + "}", CalvivoTclOutputFormat.TclListOfTclLists,
                                   !String.IsNullOrEmpty(sCpgName));

        }

        public InServHost[] gethost(string sHostName)
        {
            return GetList<InServHost>(String.IsNullOrEmpty(sHostName) ? "{gethost}" : "{gethost " + sHostName + "}", CalvivoTclOutputFormat.TclListOfTclLists, !String.IsNullOrEmpty(sHostName));
        }


        public InServLD[] getld(string sLdName)
        {
            return
                GetList<InServLD>(String.IsNullOrEmpty(sLdName) ? "{getld}" : "{getld " + sLdName + "}", CalvivoTclOutputFormat.TclListOfTclLists, !String.IsNullOrEmpty(sLdName));
        }

        public InServVV[] getvv(string sVvName)
        {
            return
                GetList<InServVV>(String.IsNullOrEmpty(sVvName) ? "{getvv}" : "{getvv " + sVvName + "}", CalvivoTclOutputFormat.TclListOfTclLists, !String.IsNullOrEmpty(sVvName));
        }

        public InServSet[] getvvset(string sVvSetName)
        {
            // Set lookups name the set through a "-name" option rather than a bare argument.
            return GetList<InServSet>(String.IsNullOrEmpty(sVvSetName) ? "{getvvset}" : "{getvvset -name " + sVvSetName + "}", CalvivoTclOutputFormat.TclListOfTclLists, !String.IsNullOrEmpty(sVvSetName));
        }

        public InServSet[] gethostset(string sHostSetName)
        {
            return GetList<InServSet>(String.IsNullOrEmpty(sHostSetName) ? "{gethostset}" : "{gethostset -name " + sHostSetName + "}", CalvivoTclOutputFormat.TclListOfTclLists, !String.IsNullOrEmpty(sHostSetName));
        }

        public InServVV[] getvv_single(string sName, bool bIsWwnString)
        {
            // Returns null rather than throwing for an empty name. Otherwise "-w" marks sName as a
            // WWN, and any number of matches is returned without a count check.
            if (String.IsNullOrEmpty(sName))
                return null;

            return GetList<InServVV>(bIsWwnString ? "{getvv -w " + sName + "}" : "{getvv " + sName + "}", CalvivoTclOutputFormat.TclListOfTclLists, false);
        }

        public InServVlun[] getvlun(string sVvName, string sHostName, string arg)
        {
            // The name of VLUNOPTION.Template inside arg is replaced with " -t ", and the result
            // is appended straight after the other arguments, so the replacement supplies its own
            // spacing; arg "Template" with volume "vv1" and no host gives "{getvlun -v vv1 -t }".
            string vlunArg = "";
            if (!String.IsNullOrEmpty(arg))
            {
                vlunArg = arg.Replace(VLUNOPTION.Template.ToString(), " -t ");
            }

            // Four command forms come from which of volume and host are given; all are read as
            // lists with no count check.
            if (String.IsNullOrEmpty(sHostName))
            {
                return GetList<InServVlun>(String.IsNullOrEmpty(sVvName) ? "{getvlun " + vlunArg + "}" :
                    "{getvlun -v " + sVvName + vlunArg + "}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            }
            else
            {
                return GetList<InServVlun>(String.IsNullOrEmpty(sVvName) ? "{getvlun -host " + sHostName + vlunArg + "}" :
                    "{getvlun -v " + sVvName + " -host " + sHostName + vlunArg + "}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            }
        }
        #endregion

        public InServVersion[] getversion()
        {
            // The argument 0 is sent as is; Open relies on this list to find the "System Manager"
            // version.
            return GetList<InServVersion>("{getversion 0}", CalvivoTclOutputFormat.TclListOfTclLists, false);
        }

        public InServLicense getlicense()
        {
            // Read as one record, so the returned element always exists.
            InServLicense[] tInServLicense = GetList<InServLicense>("{getlic}", CalvivoTclOutputFormat.TclList, true);
            return tInServLicense[0];
        }

        //-------5---------
        public InServRemoteCopy getrcopy(string arg, string sGroupName)
        {
            // With no arg the command is "{getrcopy }"; only "groups", "links" and "targets" (any
            // case) are accepted, and anything else throws before any I/O.
            string rcopyarg = " ";
            if (!String.IsNullOrEmpty(arg))
            {
                switch (arg.ToLower())
                {
                    case "groups": rcopyarg = " groups "; break;
                    case "links": rcopyarg = " links "; break;
                    case "targets": rcopyarg = " targets "; break;
                    default: throw new Exception("Unsupported option:" + arg);
                }
            }

            // When the array reports that no remote copy is configured, GetList parses "{ }", so
            // an empty object comes back instead of an error.
            InServRemoteCopy[] tInServRemoteCopy = GetList<InServRemoteCopy>("{getrcopy" + rcopyarg + "}", CalvivoTclOutputFormat.TclList, true);

            // Filter out all non-matching groups if sGroupName is not an empty or null string.
            if (!String.IsNullOrEmpty(sGroupName))
            {
                // i advances only when an entry is kept, because RemoveAt shifts later groups down
                // one place. The name match ignores case, so filtering groups [A, b, C] by "B"
                // keeps only b.
                for (int i = 0; i < tInServRemoteCopy[0].groupdata.Count; )
                {
                    InServRemoteCopyGroupdata currentGroup = tInServRemoteCopy[0].groupdata[i];
                    if (string.Compare(currentGroup.groupinfo.grpname, sGroupName, true) != 0)
                    {
                        tInServRemoteCopy[0].groupdata.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            return tInServRemoteCopy[0];
        }


        //-------6---------
        public InServRsv getrsv(string arg, string sVvName)
        {
            // No arg queries both reservation types; "scsi2" or "scsi3" queries one and leaves the
            // other member as InServRsv initialises it; any other value throws before I/O.
            bool bOnlyScsi2 = false;
            bool bOnlyScsi3 = false;
            if (!String.IsNullOrEmpty(arg))
            {
                switch (arg.ToLower())
                {
                    case "scsi2": bOnlyScsi2 = true; break;
                    case "scsi3": bOnlyScsi3 = true; break;
                    default: throw new Exception("Unsupported option:" + arg);
                }
            }
            else
            {
                bOnlyScsi2 = true;
                bOnlyScsi3 = true;
            }


            InServRsv tInServRsv = new InServRsv();
            if (bOnlyScsi2)

                tInServRsv.oScsi2 = GetList<InServSCSI2Rsv>(String.IsNullOrEmpty(sVvName) ? "{getrsv scsi2}" : "{getrsv scsi2 " + sVvName + "}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            if (bOnlyScsi3)
                tInServRsv.oScsi3 = GetList<InServSCSI3Rsv>(String.IsNullOrEmpty(sVvName) ? "{getrsv scsi3}" : "{getrsv scsi3 " + sVvName + "}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            
            return tInServRsv;
        }


        //-------7---------
        public InServPort getport(string args)
        {
            // No arg fills all three port lists with three separate commands; "fc", "iscsi" or
            // "rc" fills one, and any other value throws before I/O.
            bool bOnlyFCPort = false;
            bool bOnlyRCPort = false;
            bool bOnlyISCSIPort = false;
            if (!String.IsNullOrEmpty(args))
            {
                switch (args.ToLower())
                {
                    case "fc": bOnlyFCPort = true; break;
                    case "iscsi": bOnlyISCSIPort = true; break;
                    case "rc": bOnlyRCPort = true; break;
                    default: throw new Exception("Unsupported option:" + args);
                }
            }
            else
            {
                bOnlyFCPort = true;
                bOnlyRCPort = true;
                bOnlyISCSIPort = true;
            }


            InServPort tInServPort = new InServPort();
            if (bOnlyFCPort)
                tInServPort.oFCPort = GetList<InServFCPort>("{getport}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            if (bOnlyISCSIPort)
                tInServPort.oISCSIPort = GetList<InServISCSIPort>("{getiscsiport}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            if (bOnlyRCPort)
                tInServPort.oRCPort = GetList<InServRCPort>("{getrcport}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            return tInServPort;
        }

        //-------8---------
        public AlertTop getalert(string arg)
        {
            // After lowering the case, each "new" becomes " -n ", so "NEW" gives "{getalert  -n
            // }"; any other text is passed through unchanged.
            string alertarg = "";
            if (!String.IsNullOrEmpty(arg))
            {
                alertarg = arg.ToLower().Replace("new", " -n ");
            }
            else
            {
                alertarg = " ";
            }

            AlertTop newAlertList = new AlertTop();
            newAlertList.alerts = new List<Alert>();
            AlertTop[] tAlert = GetList<AlertTop>("{getalert " + alertarg + "}", CalvivoTclOutputFormat.TclList, true);
            // Alerts arrive in pages: a token other than "0" means more remain, and each further
            // call passes it with -tok. Tokens 5, 9, 0 mean three calls, with all alerts
            // concatenated. A first token of "0" ends after one call and returns no alerts at all,
            // since that first page is added only inside this branch.
            if (string.Compare(tAlert[0].token, "0") != 0)
            {
                if (tAlert[0].alerts != null)
                    newAlertList.alerts.AddRange(tAlert[0].alerts);
                do
                {
                    tAlert = GetList<AlertTop>("{getalert " + alertarg + " -tok " + tAlert[0].token + "}", CalvivoTclOutputFormat.TclList, true);
                    if (tAlert[0].alerts != null)
                        newAlertList.alerts.AddRange(tAlert[0].alerts);
                } while (string.Compare(tAlert[0].token, "0") != 0);
            }

            // After paging this is always "0"; with a single call it is the first reply's token.
            newAlertList.token = tAlert[0].token;
            return newAlertList;

        }


        //-------9---------
        public EventLogTop geteventlog(string arg, EventLogTop req)
        {
            // Only a null arg is accepted, so the file prefix is always empty. Empty request
            // fields default to "0": an all-empty request sends "{geteventlog -fprefix {}  -tok 0
            // -fnum 0 -prstate 0 -prnode 0}".
            string fnumArg = "";
            EventLogTop[] tEventLogTop = null;
            switch (arg)
            {
                case null: fnumArg = ""; break;
                default: throw new Exception("Unsupported option:" + arg);
            }
            tEventLogTop = GetList<EventLogTop>("{geteventlog " + (String.IsNullOrEmpty(fnumArg) ?
                   "-fprefix {} " : "-fprefix {" + fnumArg + "} ") + " -tok " + (String.IsNullOrEmpty(req.token) ? "0" : req.token) +
            " -fnum " + (String.IsNullOrEmpty(req.fnum) ? "0" : req.fnum)
            + " -prstate " + (String.IsNullOrEmpty(req.prstate) ? "0" : req.prstate) +
            " -prnode " + (String.IsNullOrEmpty(req.prnode) ? "0" : req.prnode)
            + "}", CalvivoTclOutputFormat.TclList, true);
            return tEventLogTop[0];
        }

        //-------10---------
        public InServTypes gettypesxlat()
        {
            // Read as one record, so the one-element result always exists.
            InServTypes[] tInServTypes = GetList<InServTypes>("{gettypesxlat}", CalvivoTclOutputFormat.TclList, false);
            return tInServTypes[0];
        }

        //-------11---------
        public InServUser[] getuser()
        {
            return GetList<InServUser>("{getuser}", CalvivoTclOutputFormat.TclListOfTclLists, false);

        }

        //-------12---------
        public InServUserConn[] getuserconn()
        {
            return GetList<InServUserConn>("{getuserconn}", CalvivoTclOutputFormat.TclListOfTclLists, false);
        }



        //-------13---------

        public InServTask[] gettask(string id, string arg)
        {
            // arg matters only without an id; "done", "failed" and "active" add a filter, and any
            // other value is ignored so all tasks are listed.
            string taskarg = "";
            if (String.IsNullOrEmpty(id))
            {
                if (!String.IsNullOrEmpty(arg))
                {
                    switch (arg.ToLower())
                    {
                        case "done": taskarg = " -done "; break;
                        case "failed": taskarg = " -failed "; break;
                        case "active": taskarg = " -active "; break;
                    }
                }
            }

            if (String.IsNullOrEmpty(id))
            {
                return GetList<InServTask>("{gettask " + taskarg + "}", CalvivoTclOutputFormat.TclListOfTclLists, false);
            }
            else
            {
                // A single task with detail is read as one record, so the array has exactly one
                // element.
                return GetList<InServTask>("{gettask -d " + id + "}", CalvivoTclOutputFormat.TclList, false);
            }

        }



        //-------14---------
        public InServTemplate[] gettemplate(string arg)
        {
            // arg is appended verbatim; null or empty lists every template.
            return GetList<InServTemplate>("{gettemplate " + (String.IsNullOrEmpty(arg) ? "" : arg) + "}", CalvivoTclOutputFormat.TclListOfTclLists, false);
        }


        //-------15---------
        public InServVVCpg[] getvvcpg(string vvname)
        {
            // An empty name is sent as "{getvvcpg }".
            return GetList<InServVVCpg>("{getvvcpg " + (String.IsNullOrEmpty(vvname) ? "" : vvname) + "}", CalvivoTclOutputFormat.TclListOfTclLists, false);
        }

        //-------16---------
        public void creategroupsv(VCTYPE vcType, string sVolList, string sComment, int expireTime, int retainTime, bool noBlocking)
        {
            // -noblock is added only for read-only copies. With RO, comment "snap", expiry 24,
            // retain 0, noBlocking true and list "vv1 vv2" it sends {creategroupsv  -comment
            // "snap" -exp 24 -ro  -noblock vv1 vv2}; zero or negative times are left out.
            string cmd = "{creategroupsv " + (string.IsNullOrEmpty(sComment) ? "" : " -comment \"" + sComment + "\"")
                    + (expireTime > 0 ? " -exp " + expireTime.ToString() : "")
                    + (retainTime > 0 ? " -retain " + retainTime.ToString() : "")
                    + (vcType == VCTYPE.RO ? " -ro " : " ")
                    + ((vcType == VCTYPE.RO && noBlocking == true) ? " -noblock " : " ")
                    + sVolList
                    + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
        }

        //-------17---------
        public void createvlun(string sVvName, string sLunNo, string sHostName)
        {
            // Arguments are placed in the order volume, LUN, host, separated by single spaces;
            // removevlun uses the same order.
            string cmd = "{createvlun " + sVvName + " "
                + sLunNo
                + " " + sHostName
                + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
        }

        //-------18---------
        public void removevlun(string sVvName, string sLunNo, string sHostName)
        {
            string cmd = "{removevlun " + sVvName + " "
                + sLunNo
                + " " + sHostName
                + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
        }

        //-------19---------
        public void removevv(string sVvName, bool noWait)
        {
            // -nowait comes before the volume name when requested.
            string cmd = "{removevv " + (noWait ? " -nowait " : " ")
                + sVvName
                + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
        }
        //-------20---------
        public string getrawdata(string sRawData)
        {
            // Returns the raw reply text without VerifyTclOutput, so error replies come back as
            // text instead of exceptions.
            string cmd = "{" + sRawData + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            return tList.OriginalString;
        }

        //-------21---------

        public string promotesv(string sParentVVName, string sVCName)
        {
            // "-target" with the parent name is added only when a parent is given; the raw reply
            // text is returned after the success check.
            string cmd = "";
            if (string.IsNullOrEmpty(sParentVVName))
            {
                cmd = "{promotesv -rcp "
                    + sVCName
                    + "}";
            }
            else
            {
                cmd = "{promotesv -rcp "
                    + "-target " + sParentVVName
                    + " " + sVCName
                    + "}";
            }

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
            return tList.OriginalString;
        }

        //-------22---------
        public void setvv(string sVVName, string sNewVVName, string sComment, int expireTime, int retainTime)
        {

            // The volume is always named last with -n, after any rename, comment, expiry and
            // retention options; a rename of "vv1" to "vv2" sends "{setvv  -name vv2 -n vv1}".
            string cmd = "{setvv "
                + (string.IsNullOrEmpty(sNewVVName) ? "" : " -name " + sNewVVName)
                + (string.IsNullOrEmpty(sComment) ? "" : " -comment {" + sComment + "}")
                + (expireTime > 0 ? " -exp " + expireTime.ToString() : "")
                + (retainTime > 0 ? " -retain " + retainTime.ToString() : "")
                + " -n " + sVVName
                + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");

        }

        //-------23---------
        public void createvv(string sVVName, bool bIsTpVV, string options)
        {

            // The command text is built only from options, so options must carry the volume name
            // and every other argument.
            string cmd = (bIsTpVV ? "{createtpvv " : "{createvv ")
                 + options + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
        }

        //-------24---------
        public void createtemplate(string templateName, string type, string options)
        {
            // The third argument 0 marks creation; settemplate sends the same command with 1.
            string cmd = "{createtemplate " + templateName + " " + type + " 0 " + options + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
        }

        //-------25---------
        public void settemplate(string templateName, string type, string options)
        {
            // Sends createtemplate rather than a separate command, with 1 in place of the 0 used
            // for creation.
            string cmd = "{createtemplate " + templateName + " " + type + " 1 " + options + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
        }

        //-------26---------
        public void removetemplate(string templateName)
        {
            string cmd = "{removetemplate " + templateName + "}";

            TclList tList = ExecuteCalvivoTclCommand(cmd);
            VerifyTclOutput(tList, 2, "0", cmd + " command failed");
        }

        #region Core CALVIVO processing workflow
        /// <summary>
        /// Returns null when not connected. A non-empty cmd is written as UTF-8 with a trailing
        /// "\n" and recorded in history, while a null or empty cmd writes nothing and just takes
        /// the next reply. The method then returns the first queued reply, throws if the reader has
        /// exited with nothing queued, or throws "TimedOut".
        /// </summary>
        public TclList ExecuteCalvivoTclCommand(string cmd)
        {
            if (!IsConn())
            {
                return null;
            }
            {
                if (!string.IsNullOrEmpty(cmd))
                {
                    char[] cmdOutChars = (cmd + "\n").ToCharArray();
                    CalvivoCmdHistoryList.Add(cmd);
                    // Passing flush as true leaves the encoder without carried-over state, so each
                    // command is encoded independently.
                    int bytes = EncoderForWrites.GetByteCount(cmdOutChars, 0, cmdOutChars.Length, true);
                    byte[] cmdOutBytes = new byte[bytes];
                    EncoderForWrites.GetBytes(cmdOutChars, 0, cmdOutChars.Length, cmdOutBytes, 0, true);

                    if (!UsingSecureShell)
                    {
                        NonSslStream.Write(cmdOutBytes, 0, bytes);
                    }
                    else
                    {
                        SslStream.Write(cmdOutBytes, 0, bytes);
                    }
                }

                // Wait upto 30 minutes of time for expected TCL prompt
                int timeout = 1800000;		// 1800 seconds (30 minutes)
                TclList tList = null;
                // The budget counts loop passes, not milliseconds; each pass waits up to 1 ms on
                // the event and sleeps at least 1 ms, so the real limit is 30 minutes or longer.
                while (timeout-- > 0)
                {
                    // Replies are matched to commands only by order: exactly one is taken per
                    // call, so a reply left behind, for example after a timeout, would be returned
                    // to the next command.
                    lock (CalvivoTclOutputQueue)
                    {
                        if (CalvivoTclOutputQueue.Count > 0)
                        {
                            tList = CalvivoTclOutputQueue.Dequeue();
                            break;
                        }
                    }
                    // WaitOne resets the AutoResetEvent, so Set re-arms it for later calls and for
                    // Close's wait. A reply already queued is still taken on the next pass before
                    // the exit is reported.
                    if (WorkerHasExitEvent.WaitOne(1) == true)
                    {// Stop further waiting, once the last reply the worker read before the array closed the connection is taken
                        WorkerHasExitEvent.Set();
                        lock (CalvivoTclOutputQueue)
                        {
                            if (CalvivoTclOutputQueue.Count > 0) continue;
                        }
                        throw new Exception("Background worker thread has been terminated. No data is available.");
                    }
                    Thread.Sleep(1);
                }

                // Reached only after the pass budget runs out with nothing queued.
                if (tList == null)
                {
                    throw new Exception("TimedOut");
                }

                return tList;
            }
        }

        // Replacement for PromptForStandardTclResponse
        private string ReadFromTclUntilNewline()
        {
            // Reads chunks until the text ends with Environment.NewLine, "}\n" or "}\r", then
            // returns it with Environment.NewLine removed. A zero-byte read or a lost connection
            // stops the loop and returns what was buffered, which is "" if nothing arrived; an
            // exception returns null. Either of those makes the worker stop.
            MessageDataBuffer.Length = 0;
            string s = "";
            try
            {
                do
                {
                    // A fresh 1 MiB buffer is allocated for each read.
                    byte[] readData = new byte[1 * 1024 * 1024];
                    int bytesRead;

                    if (!UsingSecureShell)
                    {
                        if (NonSslStream.CanRead)
                        {
                            // Connected reflects the last socket operation, so a dropped peer is
                            // usually detected by the zero-byte read below rather than here.
                            if (!Client.Connected)
                            {// Exception or TCP termination
                                RMWALog.Always("TCP connection is lost.");
                                {
                                    break;
                                }
                            }
                            bytesRead = NonSslStream.Read(readData, 0, readData.Length);
                        }
                        else
                        {
                            throw new Exception("NetworkStream is unreadable..");
                        }
                    }
                    else
                    {
                        if (SslStream.CanRead)
                        {
                            if (!Client.Connected)
                            {// Exception or TCP termination
                                RMWALog.Always("TCP connection is lost.");
                                {
                                    break;
                                }
                            }
                            bytesRead = SslStream.Read(readData, 0, readData.Length);
                        }
                        else
                        {
                            throw new Exception("NetworkStream is unreadable..");
                        }
                    }

                    // The loop condition still checks s, which keeps the last appended text, so a
                    // stop here leaves whatever partial reply was in the buffer as the return
                    // value.
                    if (bytesRead == 0)
                    {// A read of zero bytes is the end of the stream: the array closed the connection
                        RMWALog.Always("TCP connection is lost.");
                        {
                            break;
                        }
                    }
                    else
                    {
                        // Only complete characters are produced; an incomplete trailing UTF-8
                        // sequence stays in the decoder for the next chunk.
                        char[] chars = new char[DecoderForReads.GetCharCount(readData, 0, bytesRead)];
                        DecoderForReads.GetChars(readData, 0, bytesRead, chars, 0);
                        MessageDataBuffer.Append(chars);
                        

                        // The preferred way of reading a text line is through StreamReader class
                        // Conversion between the same object type between StringBuilder and string is 
                        // costly. We do this conversion so that we can use standard string method
                        s = MessageDataBuffer.ToString();
                    }
                    // Now we need to find a way to detect the output "{#...} Success, or
                    // {1...} generic Failure, or  {2...} Command unrecognized, or a MapCommandException
                    // all terminate with a new-line, not the output '<EOF>, named "TclPrompt" in erlbus.h
                    // N.B. The parse option Option in the web service request may have a "None", which 
                    // may force the parser to read beyond a terminating newline.
                } while (!s.EndsWith(Environment.NewLine) && !s.EndsWith(@"}" + "\n") && !s.EndsWith(@"}" + "\r"));

                RMWALog.Always(sThreadID + " Read " + s.Length + " bytes");
            }
            catch (Exception ex)
            {
                RMWALog.Always(sThreadID + " Exception:" + ex.Message);
                {
                    return null;
                }
            }

            // Only the full Environment.NewLine sequence is removed, so where it is "\r\n", "0
            // {ok}\r\n" becomes "0 {ok}" while a reply ending in a lone "\n" keeps it.
            return MessageDataBuffer.ToString().Replace(Environment.NewLine, "");
        }


        // Data reading works differntly from data writing. In socket programming we sysematically
        // cache arbitrary data in a reading buffer, and then analyze data once all data is read
        // In other words, we read data in chunks, and then interpret data as a whole unit. 
        // A "polling-and-interpretation" method causes abundant CPU cycle waste and unacceptable 
        // performance penalty. In this context the approach seems impractical. 
        // Under the circumstances we design to have a background worker do this data reading 
        // in a busy-waiting loop, generate a "data parsed completion" event such that 
        // the foreground execution thread is instructed what data to expect at what time.
        // The termination character for reads is '\n'
        private void ReaderWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                RMWALog.Always(sThreadID + " ReadWorker started");
                // Loops one reply at a time and ends when a read yields nothing, so each reply
                // becomes exactly one queue entry.
                while (true)
                {
                    // A null or empty result ends DoWork normally; the completion handler then
                    // sets the exit event that waiting callers poll.
                    string CurrentDataOutput = ReadFromTclUntilNewline();
                    if (string.IsNullOrEmpty(CurrentDataOutput))
                    {
                        RMWALog.Always("NetworkStream is empty");
                        return;// Break current thread of execution here
                    }
                    lock (CalvivoTclOutputQueue)
                    {
                        try
                        {
                            // Escaped braces and escaped spaces are swapped for placeholder
                            // sequences before the reply is parsed, so only unescaped braces and
                            // spaces remain to delimit items; "0 {a\{b}" becomes "0 {a<!_b}".
                            CurrentDataOutput = CurrentDataOutput.Replace("\\{", "<!_");
                            CurrentDataOutput = CurrentDataOutput.Replace("\\}", ">!_");
                            CurrentDataOutput = CurrentDataOutput.Replace("\\ ", "^!_");

                            // The whole line is wrapped in one pair of braces, so the code and
                            // payload become the two items that VerifyTclOutput checks, as in "{0
                            // {a<!_b}}".
                            CalvivoTclOutputQueue.Enqueue(new TclList("{" + CurrentDataOutput + "}"));
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                // BackgroundWorker captures an exception thrown from DoWork in
                // RunWorkerCompletedEventArgs.Error, so the completion handler still runs and
                // signals the exit.
                RMWALog.Always(sThreadID + " ReaderWorker_DoWork Exception:: " + ex.Message);
                throw new Exception("ReaderWorker_DoWork Exception: " + ex.Message);
            }


        }

        /// <summary>
        /// Runs whether DoWork returned or threw. Setting the event is what
        /// ExecuteCalvivoTclCommand polls and what Close waits on, and the log keeps any unfinished
        /// reply text.
        /// </summary>
        private void ReaderWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RMWALog.Always(sThreadID + " Worker thread exited. \r\n                    Partial read:  " + MessageDataBuffer.ToString());
            WorkerHasExitEvent.Set(); // always a good idea
        }
        #endregion

        #region Aux workflow
        #region internal methods

        /// <summary>
        /// gets the interface name from the member dictionary
        /// </summary>
        /// <param name="interfaceName">interface to be searched for in the dictionary</param>
        /// <returns>Dictionary of field name vs column index.</returns>
        public Dictionary<string, int> GetInterface(string interfaceName)
        {
            // Valid only after Open has loaded the dictionary; before that the field is null.
            return CalvivoInterfacesMasterDictDict[interfaceName];
        }

        /// <summary>
        /// Two lookups, interface first and then field; for example ("getdateInd", "datetime")
        /// gives 1, from the entry AddCustomInterfaces adds.
        /// </summary>
        private int GetInterfaceIndex(string interfaceName, string fieldName)
        {
            return CalvivoInterfacesMasterDictDict[interfaceName][fieldName];
        }
        #endregion

        /// <summary>
        /// Matches the RemoteCertificateValidationCallback shape and accepts a certificate only
        /// when no policy error is reported.
        /// </summary>
        private bool validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Reads the TLS stream in 2 KiB chunks, decoding each as ASCII, until the text contains
        /// "&lt;EOF&gt;" or a read returns zero bytes; it returns null if anything throws. A new
        /// decoder is made per chunk, so no state carries between chunks.
        /// </summary>
        public string ReadMessage()
        {
            try
            {
                byte[] buffer = new byte[2048];
                StringBuilder messageData = new StringBuilder();
                int i = -1;
                do
                {

                    i = SslStream.Read(buffer, 0, buffer.Length);

                    //Convert Data into string
                    Decoder decoder = Encoding.ASCII.GetDecoder();
                    char[] chars = new char[decoder.GetCharCount(buffer, 0, i)];
                    decoder.GetChars(buffer, 0, i, chars, 0);
                    messageData.Append(chars);

                } while (messageData.ToString().IndexOf("<EOF>") == -1 && i != 0);

                return messageData.ToString();
            }
            catch (Exception ex)
            {
                RMWALog.Always("Read failed: " + ex.Message);
                return null;
            }
        }

        public void ResetActivityHistoryList()
        {
            // Called by Close, so history covers only the current connection.
            CalvivoCmdHistoryList.Clear();
        }

        public List<string> GetActivityHistoryList()
        {
            // Returns the live list, so callers see later commands appended and Close's clearing.
            return CalvivoCmdHistoryList;
        }
        #endregion
    }
}
