/*
 * Exposes a WCF REST service that logs callers into storage arrays, keeps one command client per
 * session, and relays query, provisioning, export, snapshot and template requests to that client.
 * A static start method (plain or SSL) reads logging and port settings, opens the web host when
 * asked, and starts the shared session-monitor worker; once one start has succeeded, later starts
 * return at once. A login returns a session URL whose trailing id later calls pass as Guid, and
 * RecordClientInfo maps that id back to the pooled client. Each operation then locks that client's
 * connection object, resets its activity history, runs one or more commands and copies the history
 * into the response header. In web-service mode failures are rethrown to the WCF fault handler;
 * otherwise they go into the response header, or come back as a message string, and the call
 * returns normally.
 */
namespace CalvivoTclWebService
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Threading;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.ServiceModel.Description;
    using CalvivoTcl;
    using TalteNia;
    using System.Text;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel.Channels;

    /// <summary>
    /// PerSession instancing carries no per-instance state here, because everything the operations
    /// share sits in the static members below. MaxItemsInObjectGraph at int.MaxValue lets large
    /// array listings serialize without hitting the serializer's default object-count limit.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, MaxItemsInObjectGraph = int.MaxValue)]
    public class CalvivoTclLoginSvc : ICalvivoSnapLoginSvc
    {
        public static string BaseUrl { get; private set; }      // The base URL that WCF uses to launch
        /// <summary>
        /// Array command port used when a login asks for SSL, with tclportNonSSL used otherwise.
        /// ReloadSessionInfo sets both from defaults and then from the registry. GetCalvivoSession
        /// passes one of them to the client and to the session object according to the UseSSL flag.
        /// </summary>
        public static int tclportSSL { get; private set; } //send request to the CALVIVO SSL port
        public static int tclportNonSSL { get; private set; } //send request to the CALVIVO non SSL port
        /// <summary>
        /// True only after a start method has finished without throwing. Both start methods test
        /// the backing flag first, so a second start of either kind returns the existing resource
        /// unchanged.
        /// </summary>
        public static bool IsInitialized { get { return bHasInitialized; } }

        /// <summary>
        /// Process-wide state shared by every request: web host, run-mode flag, session pool and
        /// its lock, login lock, timeouts and the monitor worker. All instance methods reach it
        /// through the class name, so service instances themselves hold nothing.
        /// </summary>
        public static CalvivoGlobalResource CalvivoGlobResObj = new CalvivoGlobalResource();
        static bool bHasInitialized = false;

        /// <summary>
        /// This method starts the web srvice end point with SSL disabled
        /// </summary>
        public static CalvivoGlobalResource StartLoginEndPoint(bool bAsWebService)
        {
            // Returns the shared resource whether or not this call did the work. With
            // bAsWebService false no HTTP host is created, but the run-mode flag and the
            // session-monitor worker are still set up, so in-process callers get the same session
            // handling.
            using (new funcTrace())
            {
                /////
                ////// DO NOT log anything until trace initialization has been completed.
                /////
                if (bHasInitialized == true) { return CalvivoGlobResObj; }

                try
                {
                    InitializeVariables(false);
                    // Every operation reads bRunAsWebService to decide whether WebOperationContext
                    // exists and whether to throw or to report errors in the header. It is
                    // therefore set before the host opens and before any request can arrive.
                    CalvivoGlobResObj.bRunAsWebService = bAsWebService;
                    if (bAsWebService)
                    {
                        CalvivoGlobResObj.CalvivoWebHost = new WebServiceHost(typeof(CalvivoTclLoginSvc), new Uri(BaseUrl));

                        WebHttpBinding binding = new WebHttpBinding(WebHttpSecurityMode.None);
                        binding.MaxReceivedMessageSize = Int32.MaxValue;
                        // The endpoint sits at the base address itself, because the relative
                        // address is empty. WebHttpBehavior maps the contract's web attributes to
                        // URI templates and HTTP verbs.
                        CalvivoGlobResObj.CalvivoWebHost.AddServiceEndpoint(typeof(ICalvivoSnapLoginSvc), binding, "").Behaviors.Add(new WebHttpBehavior());

                        //enable fault handling method
                        CalvivoGlobResObj.CalvivoWebHost.Description.Behaviors.Add(new CalvivoTclSvcCustomAttribute(typeof(CalvivoSvcErrorHandler)));

                        //disable impersonation
                        CalvivoGlobResObj.CalvivoWebHost.Authorization.ImpersonateCallerForAllOperations = false;
                        // Allows anonymous Windows logons and leaves Windows groups out of
                        // user-name credentials. A session is opened only by the array credentials
                        // sent to the login operation.
                        CalvivoGlobResObj.CalvivoWebHost.Credentials.WindowsAuthentication.AllowAnonymousLogons = true;
                        CalvivoGlobResObj.CalvivoWebHost.Credentials.UserNameAuthentication.IncludeWindowsGroups = false;

                        // Opening starts listening. If it throws, the catch below logs and
                        // rethrows, and bHasInitialized stays false so a later start call runs the
                        // whole sequence again.
                        CalvivoGlobResObj.CalvivoWebHost.Open();
                    }

                    // Cancellation support lets the worker be stopped with CancelAsync. Both
                    // handlers belong to the shared resource and are attached before
                    // RunWorkerAsync, so none of the worker's events fire without a handler.
                    CalvivoGlobResObj.svcMonitorWorker.WorkerSupportsCancellation = true;
                    CalvivoGlobResObj.svcMonitorWorker.DoWork +=
                        new DoWorkEventHandler(CalvivoTclLoginSvc.CalvivoGlobResObj.sessionPoolWorker_DoWork);
                    CalvivoGlobResObj.svcMonitorWorker.RunWorkerCompleted +=
                        new RunWorkerCompletedEventHandler(CalvivoTclLoginSvc.CalvivoGlobResObj.sessionPoolWorker_RunWorkerCompleted);
                    // Starts the session-pool monitor on a thread-pool thread. From here on the
                    // monitor runs alongside requests, which is why pool searches and additions
                    // take lockSessObject.
                    CalvivoGlobResObj.svcMonitorWorker.RunWorkerAsync();

                    // Set last, so a failure anywhere above leaves the service uninitialized and a
                    // retry repeats every step.
                    bHasInitialized = true;
                }
                catch (Exception ex)
                {
                    // The trace is open by this point unless InitializeVariables itself threw. The
                    // exception is logged by message only and then passed on to the caller.
                    RMWALog.Always("Exception: " + ex.Message);
                    throw ex;
                }
            }
            return CalvivoGlobResObj;
        }

        /// <summary>
        /// This method starts the web service end point with SSL enabled
        /// </summary>
        public static CalvivoGlobalResource StartLoginEndPointSecure(bool bAsWebService)
        {
            // Same sequence as StartLoginEndPoint but with an https BaseUrl and transport
            // security. Because both methods share bHasInitialized, whichever start runs first
            // decides the scheme for the whole process.
            using (new funcTrace())
            {
                /////
                ////// DO NOT log anything until trace initialization has been completed.
                /////
                if (bHasInitialized == true) { return CalvivoGlobResObj; }

                try
                {
                    InitializeVariables(true);
                    CalvivoGlobResObj.bRunAsWebService = bAsWebService;
                    if (bAsWebService)
                    {
                        CalvivoGlobResObj.CalvivoWebHost = new WebServiceHost(typeof(CalvivoTclLoginSvc), new Uri(BaseUrl));

                        WebHttpBinding binding = new WebHttpBinding();
                        // Transport mode means HTTPS with no message-level security. The size
                        // limit is raised for the same reason as in the plain start.
                        binding.Security.Mode = WebHttpSecurityMode.Transport;
                        binding.MaxReceivedMessageSize = Int32.MaxValue;
                        CalvivoGlobResObj.CalvivoWebHost.AddServiceEndpoint(typeof(ICalvivoSnapLoginSvc), binding, "Secure").Behaviors.Add(new WebHttpBehavior());

                        //enable fault handling method
                        CalvivoGlobResObj.CalvivoWebHost.Description.Behaviors.Add(new CalvivoTclSvcCustomAttribute(typeof(CalvivoSvcErrorHandler)));

                        //disable impersonation
                        CalvivoGlobResObj.CalvivoWebHost.Authorization.ImpersonateCallerForAllOperations = false;
                        CalvivoGlobResObj.CalvivoWebHost.Credentials.WindowsAuthentication.AllowAnonymousLogons = true;
                        CalvivoGlobResObj.CalvivoWebHost.Credentials.UserNameAuthentication.IncludeWindowsGroups = false;

                        CalvivoGlobResObj.CalvivoWebHost.Open();
                    }

                    CalvivoGlobResObj.svcMonitorWorker.WorkerSupportsCancellation = true;
                    CalvivoGlobResObj.svcMonitorWorker.DoWork +=
                        new DoWorkEventHandler(CalvivoTclLoginSvc.CalvivoGlobResObj.sessionPoolWorker_DoWork);
                    CalvivoGlobResObj.svcMonitorWorker.RunWorkerCompleted +=
                        new RunWorkerCompletedEventHandler(CalvivoTclLoginSvc.CalvivoGlobResObj.sessionPoolWorker_RunWorkerCompleted);
                    CalvivoGlobResObj.svcMonitorWorker.RunWorkerAsync();

                    bHasInitialized = true;
                }
                catch (Exception ex)
                {
                    RMWALog.Always("Exception: " + ex.Message);
                    throw ex;
                }
            }
            return CalvivoGlobResObj;
        }

        /// <summary>
        /// WCF creates service instances through this parameterless constructor. There is nothing
        /// to set, because all state is static.
        /// </summary>
        public CalvivoTclLoginSvc()
        {
        }

        /// <summary>
        /// Login operation. It checks the three required fields, turns Password into the form
        /// GetCalvivoSession expects, and returns the session URL whose last path segment callers
        /// later pass as Guid. Signature matters only for reuse: when it is non-empty and the
        /// session timeout is not -1, a pooled session with the same credentials, SSL flag and
        /// signature is returned instead of a new connection being opened.
        /// </summary>
        public string GetServiceEndPointUrl(string InServ, string User, string Password, int PassType, bool UseSSL, string Signature)
        {
            using (new funcTrace())
            {
                ////Disable all caching: http:///stackoverflow.com/questions/949263/http-caching-in-wcf
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                string retUrl;
                // LockCalvivoObject serializes every login, so two callers with the same signature
                // cannot both miss the pool search and both open a session. The lock is held
                // across the array connection test, so a slow array delays other logins.
                lock (CalvivoTclLoginSvc.CalvivoGlobResObj.LockCalvivoObject)
                {
                    try
                    {
                        // A null or empty InServ, User or Password fails before any connection
                        // attempt. In web mode the outer catch turns it into a 500 whose status
                        // description is this message.
                        if (string.IsNullOrEmpty(InServ) || string.IsNullOrEmpty(User) || string.IsNullOrEmpty(Password))
                        {
                            RMWALog.Always("Missing InServ Name, InServ User Name or InServ Password information");
                            throw new Exception("Missing InServ Name, InServ User Name or InServ Password information");
                        }

                        //we should have raw crypted password from this point
                        StringBuilder sPass = new StringBuilder(CalvivoCrypto._MAX_STRING_LENGTH);
                        // For the AES type, the crypto call fills sPass from Password, up to
                        // _MAX_STRING_LENGTH characters. A false return and any exception from the
                        // call both end as the single "Failed to decrypt" error, so the inner
                        // cause is not reported.
                        if (PassType == (int)PasswordType.AESEncrypt)
                        {
                            try
                            {
                                if (CalvivoCrypto.GenerateEncryptedDecryptedString(false, Password, sPass, CalvivoCrypto._MAX_STRING_LENGTH) != true)
                                {
                                    throw new Exception();
                                }
                            }
                            catch (Exception)
                            {
                                RMWALog.Always("Failed to decrypt password string");
                                throw new Exception("Failed to decrypt password string");
                            }
                        }
                        else
                        {
                            // Any other PassType is passed on unchanged. The type itself still
                            // goes to GetCalvivoSession, so the client and session are told which
                            // kind of password they received.
                            sPass.Append(Password);
                        }

                        Uri tUri = GetCalvivoSession(CalvivoTclLoginSvc.BaseUrl, InServ, User, sPass.ToString(), (PasswordType)PassType, UseSSL, Signature, CalvivoTclLoginSvc.CalvivoGlobResObj.tpdkeepAliveTimeoutValue);
                        retUrl = tUri.AbsoluteUri;
                    }
                    catch (Exception ex)
                    {
                        // In web mode every failure becomes a CalvivoTclWebException with status
                        // 500, the fixed text as message and the cause in StatusDescription.
                        // In-process callers get the original exception instead.
                        if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw new CalvivoTclWebException("Client end point request failed. ") { StatusDescription = ex.Message, StatusCode = HttpStatusCode.InternalServerError };
                        else throw ex;
                    }
                }
                return retUrl;
            }
        }

        /// <summary>
        /// Body-based form of the login. It unpacks CalvivoLogin and casts PassType to int, so both
        /// entry points share validation, decryption and session lookup.
        /// </summary>
        public string GetServiceEndPointUrl2(CalvivoLogin loginInfo)
        {
            return GetServiceEndPointUrl(loginInfo.InServ, loginInfo.User, loginInfo.Password, (int)loginInfo.PassType, loginInfo.UseSSL, loginInfo.Signature);
        }

        /// <summary>
        /// Reports service state without touching any session or array, so it works before any
        /// login. SystemTime is local time as MM/dd/yyyy HH:mm:ss on a 24-hour clock, VersionNumber
        /// is this assembly's four-part version, and SessionTimeout is the shared value as text.
        /// </summary>
        public StatusInfo GetServiceStatusInfo()
        {
            using (new funcTrace())
            {
                StatusInfo info = new StatusInfo();

                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                info.SystemTime = string.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now);
                info.VersionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                info.SessionTimeout = CalvivoTclLoginSvc.CalvivoGlobResObj.sessionTimeoutValue.ToString();

                // Via is the address the request arrived on, so ServicePort shows the port the
                // caller actually used. Outside web mode, or when no operation context exists, the
                // port is reported as "0".
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService && OperationContext.Current != null)
                {
                    info.ServicePort = OperationContext.Current.IncomingMessageProperties.Via.Port.ToString();
                }
                else
                {
                    info.ServicePort = "0";
                }
                // Log level and trace file path come from the trace settings that ReloadLogInfo
                // applied.
                info.LogLevel = RMWALog.TraceLevel.ToString();
                info.LogPath = RMWALog.traceFile;
                return info;
            }
        }


        /// <summary>
        /// Typical read operation and the model for those below. RecordClientInfo finds the session
        /// by Guid alone; InServ and User play no part in the lookup. The client's LockConnObject
        /// stops other requests on the same session from interleaving commands. On success State is
        /// "OK" and RecordCount is fixed at 1, because one system record is returned.
        /// </summary>
        public GetInServSystemResult GetSystemInfo(string InServ, string User, string Guid)
        {
            using (new funcTrace())
            {
                GetInServSystemResult attris = new GetInServSystemResult();

                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                try
                {
                    // Throws when Guid is empty or matches no pooled session. That exception
                    // reaches the outer catch with no activity history, because no command ran.
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        // Must run inside the lock. The history lives on the shared client, so a
                        // reset outside the lock could wipe entries of another request on the same
                        // session.
                        CalvivoCli.ResetActivityHistoryList();
                        try {attris.oInServSystem = CalvivoCli.getsys();}
                        catch (Exception ex)
                        {
                            // The history is copied before rethrowing so the caller still sees
                            // which commands ran up to the failure. The outer catch keeps it,
                            // because ProcessWebExceptionToHeader overwrites only State and
                            // ErrorMessage.
                            attris.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        // HttpStatusCode.OK.ToString() yields the text "OK", which MountSnapshot
                        // and DeleteVlunByPost compare against to detect success.
                        attris.RespHeader.State = HttpStatusCode.OK.ToString();
                        attris.RespHeader.RecordCount = 1;
                        attris.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    // Error path shared by the read operations: State and ErrorMessage come from
                    // the exception, RecordCount drops to 0 and the payload is set to null. In web
                    // mode the exception is then rethrown for the fault handler, so the header
                    // filled here reaches only in-process callers.
                    ProcessWebExceptionToHeader(ex, ref attris.RespHeader);
                    attris.RespHeader.RecordCount = 0;
                    attris.oInServSystem = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attris;
            }
        }

        /// <summary>
        /// Same flow as GetSystemInfo, with the array's date as the single record: RecordCount is 1
        /// on success and 0 on failure.
        /// </summary>
        public GetInServDateResult GetDateInfo(string InServ, string User, string Guid)
        {
            using (new funcTrace())
            {
                GetInServDateResult attris = new GetInServDateResult();

                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try {attris.oInServDate = CalvivoCli.getdate();}
                        catch (Exception ex)
                        {
                            attris.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attris.RespHeader.State = HttpStatusCode.OK.ToString();
                        attris.RespHeader.RecordCount = 1;
                        attris.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attris.RespHeader);
                    attris.RespHeader.RecordCount = 0;
                    attris.oInServDate = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attris;
            }
        }

        /// <summary>
        /// Unlike the single-record reads, RecordCount here is the length of the array getversion
        /// returns, e.g. 3 when it returns three elements.
        /// </summary>
        public GetInServVersionResult GetVersionInfo(string InServ, string User, string Guid)
        {
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVersionResult attri = new GetInServVersionResult();
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try {attri.oInServVersion = CalvivoCli.getversion();}
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVersion.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVersion = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns the license information
        /// </summary>
        /// <returns>All available license information</returns>
        public GetInServLicenseResult GetLicenseInfo(string InServ, string User, string Guid)
        {
            // The license result is stored as one object, so RecordCount is 1 on success however
            // many licenses that object lists.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServLicenseResult attri = new GetInServLicenseResult();
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServLicense = CalvivoCli.getlicense(); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServLicense = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns all VVs
        /// </summary>
        public GetInServVVResult GetVvCollection(string InServ, string User, string Guid)
        {
            // getvv(null) asks for every VV, and RecordCount is the length of the returned array.
            // GetVv uses the same client call with a name to narrow it.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVVResult attri = new GetInServVVResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVV = CalvivoCli.getvv(null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVV.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVV = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a given VV
        /// </summary>
        public GetInServVVResult GetVv(string InServ, string User, string Guid, string VvName)
        {
            // Same as GetVvCollection but narrowed to VvName. The "Lock" and "unLock" log lines
            // bracket the time this Guid's request holds the connection lock. The catch logs
            // "unLock" too, because leaving the lock block through an exception also releases the
            // lock.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVVResult attri = new GetInServVVResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        RMWALog.Always("Lock" + Guid);
                        try { attri.oInServVV = CalvivoCli.getvv(VvName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVV.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                        RMWALog.Always("unLock" + Guid);
                    }
                }
                catch (Exception ex)
                {
                    RMWALog.Always("unLock" + Guid);
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVV = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns all VV sets
        /// </summary>
        public GetInServVVSetResult GetVvSetCollection(string InServ, string User, string Guid)
        {
            // getvvset(null) returns every VV set. GetVvSetByVVName filters this same list in
            // memory.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVVSetResult attri = new GetInServVVSetResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVVSet = CalvivoCli.getvvset(null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVVSet.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVVSet = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a given VV set
        /// </summary>
        public GetInServVVSetResult GetVvSet(string InServ, string User, string Guid, string VvSetName)
        {
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                // The prefix check uses Contains, and Substring(4) drops the first four
                // characters, e.g. "set:oracle" becomes "oracle". A null VvSetName throws
                // NullReferenceException at that check, which sits before the try, so no response
                // header is filled.
                GetInServVVSetResult attri = new GetInServVVSetResult();

                //set: is not a part of the vv set name
                if (VvSetName.Contains("set:")) { VvSetName = VvSetName.Substring(4); }

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVVSet = CalvivoCli.getvvset(VvSetName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVVSet.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVVSet = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a VV set whose member contains the given VV
        /// </summary>
        public GetInServVVSetResult GetVvSetByVVName(string InServ, string User, string Guid, string VVName)
        {
            // Fetches every VV set once and keeps those whose members contain VVName. A VV in two
            // sets yields two records, and one in no set yields an empty array with State "OK" and
            // RecordCount 0.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVVSetResult attri = new GetInServVVSetResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try
                        {
                            InServSet[] vvset = CalvivoCli.getvvset(null);
                            var vvSets = from rec in vvset where rec.members.Contains(VVName) select rec;
                            attri.oInServVVSet = vvSets.ToArray();
                        }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVVSet.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVVSet = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns host sets
        /// </summary>
        public GetInServHostSetResult GetHostSetCollection(string InServ, string User, string Guid)
        {
            // Host sets come back as InServSet records, the same type the VV set queries return.
            // gethostset(null) asks for all of them.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServHostSetResult attri = new GetInServHostSetResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServHostSet = CalvivoCli.gethostset(null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServHostSet.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServHostSet = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a given host set
        /// </summary>
        public GetInServHostSetResult GetHostSet(string InServ, string User, string Guid, string HostSetName)
        {
            using (new funcTrace())
            {
                // GetHostSet strips the "set:" prefix the same way GetVvSet does, e.g. "set:esx"
                // becomes "esx", before querying that one set.
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServHostSetResult attri = new GetInServHostSetResult();

                //set: is not a part of host set name
                if (HostSetName.Contains("set:")) { HostSetName = HostSetName.Substring(4); }

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServHostSet = CalvivoCli.gethostset(HostSetName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServHostSet.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServHostSet = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns host set that contains the given host
        /// </summary>
        public GetInServHostSetResult GetHostSetByHostName(string InServ, string User, string Guid, string HostName)
        {
            // Host-set counterpart of GetVvSetByVVName: one full gethostset listing, filtered in
            // memory to sets whose members contain HostName.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServHostSetResult attri = new GetInServHostSetResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try
                        {
                            InServSet[] hostset = CalvivoCli.gethostset(null);
                            var hostSets = from rec in hostset where rec.members.Contains(HostName) select rec;
                            attri.oInServHostSet = hostSets.ToArray();
                        }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServHostSet.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServHostSet = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns vv collection for a given list of wwns.  In addition, the return collection is sorted in the same order of the given list.  This method is added mainly to work around InForm OS 3.1.2 inability to process request via wwn on the device manager
        /// </summary>
        public GetInServVVResult GetVvCollectionByWwn(string InServ, string User, string Guid, GetInServVVResult VvList)
        {
            // Resolves a caller-supplied list of WWNs to VVs. Only the wwn field of each input VV
            // is read, and the output keeps the input order.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVVResult attri = new GetInServVVResult();

                // The output is pre-sized to the input length so results stay in request order.
                // Slots with no matching VV stay null, and RecordCount still reports the full
                // input length.
                attri.oInServVV = new InServVV[VvList.oInServVV.Length];
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        // Arrays reporting version 3.1.1 or later are queried one WWN at a time.
                        // Older ones are fetched whole once and searched locally.
                        if (CalvivoCli.InFormVersion.CompareTo(new Version("3.1.1")) >= 0)
                        {
                            for (int i = 0; i < VvList.oInServVV.Length; i++)
                            {
                                try
                                {
                                    // WWNs are upper-cased before the lookup, and only the first
                                    // VV returned is kept; a null reply leaves the slot null. The
                                    // history is copied after each lookup, so a later failure
                                    // still reports every earlier command.
                                    InServVV[] vv = CalvivoCli.getvv_single(VvList.oInServVV[i].wwn.ToUpper(), true);
                                    if (vv != null) { attri.oInServVV[i] = vv[0]; }
                                    attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                }
                                catch (Exception ex)
                                {
                                    attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                    throw ex;
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                InServVV[] vvCollection = CalvivoCli.getvv(null);
                                for (int i = 0; i < VvList.oInServVV.Length; i++)
                                {
                                    // Array.Find compares each stored wwn exactly with the
                                    // upper-cased input, e.g. input "a1" matches a stored "A1".
                                    // Inputs [a1, b2] with only A1 on the array produce [vv-of-A1,
                                    // null].
                                    attri.oInServVV[i] = Array.Find(vvCollection, r => r.wwn.Equals(VvList.oInServVV[i].wwn.ToUpper()));
                                }
                            }
                            catch (Exception ex)
                            {
                                attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                throw ex;
                            }
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVV.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVV = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns vv collection for a given wwn.  Unlike the above method, which takes the vv_list as input, GetVvByWwn takes a single wwn.
        /// </summary>
        public GetInServVVResult GetVvByWwn(string InServ, string User, string Guid, string Wwn)
        {
            // Single-WWN form of GetVvCollectionByWwn. Both branches fill a one-slot array whose
            // slot is null when nothing matches, and RecordCount is 1 either way.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVVResult attri = new GetInServVVResult();

                attri.oInServVV = new InServVV[1];
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        if (CalvivoCli.InFormVersion.CompareTo(new Version("3.1.1")) >= 0)
                        {
                            try
                            {
                                InServVV[] vv = CalvivoCli.getvv_single(Wwn.ToUpper(), true);
                                if (vv != null) { attri.oInServVV[0] = vv[0]; }
                                attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            }
                            catch (Exception ex)
                            {
                                attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                throw ex;
                            }
                        }
                        else
                        {
                            try
                            {
                                InServVV[] vvCollection = CalvivoCli.getvv(null);
                                // Here both sides are lower-cased, so the older-array path matches
                                // a WWN whatever its case, e.g. "50002AC0" matches a stored
                                // "50002ac0".
                                attri.oInServVV[0] = Array.Find(vvCollection, r => r.wwn.ToLower().Equals(Wwn.ToLower()));
                            }
                            catch (Exception ex)
                            {
                                attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                throw ex;
                            }
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVV.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVV = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// Contract-facing overload. It supplies a throwaway history list so the ref overload can
        /// also serve ManageVV, which collects the commands.
        /// </summary>
        public string UpdateVv(string InServ, string User, string Guid, InServVVAttribute updateVv)
        {
            List<string> returnCmdHistory = new List<string>();

            return UpdateVv(InServ, User, Guid, updateVv, ref returnCmdHistory);
        }
        /// <summary>
        /// This method updates an existing VV
        /// </summary>
        /// <returns>A string as OK for success or an error message for failure of the command</returns>
        public string UpdateVv(string InServ, string User, string Guid, InServVVAttribute UpdateVv, ref List<string> cmdHistory)
        {
            // Returns the text "OK" on success. On failure web mode rethrows, while in-process
            // callers get the exception message as the return value, so callers must compare the
            // result with "OK". cmdHistory receives the client's history on both success and
            // failure.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        // Passes every field of UpdateVv (current name, new name, comment, expiry
                        // and retention seconds) to setvv as one command.
                        try { CalvivoCli.setvv(UpdateVv.VvName, UpdateVv.NewVvName, UpdateVv.Comment, UpdateVv.ExpireTimeSec, UpdateVv.RetainTimeSec); }
                        catch (Exception ex)
                        {
                            cmdHistory = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        cmdHistory = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                    else return ex.Message;
                }
                return HttpStatusCode.OK.ToString();
            }
        }

        /// <summary>
        /// Contract-facing overload with a throwaway history list, mirroring the UpdateVv pair.
        /// </summary>
        public string DeleteVv(string InServ, string User, string Guid, string VvName, bool bEnableNoWait)
        {
            List<string> returnCmdHistory = new List<string>();

            return DeleteVv(InServ, User, Guid, VvName, bEnableNoWait, ref returnCmdHistory);
        }

        /// <summary>
        /// This method deletes an existing VV using removevv
        /// </summary>
        /// <returns>A string as OK for success or an error message for failure of the command</returns>
        public string DeleteVv(string InServ, string User, string Guid, string VvName, bool bEnableNoWait, ref List<string> cmdHistory)
        {
            // bEnableNoWait goes to removevv unchanged. Result and history handling match
            // UpdateVv: "OK", or a message in-process, or a rethrow in web mode.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { CalvivoCli.removevv(VvName, bEnableNoWait); }
                        catch (Exception ex)
                        {
                            cmdHistory = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        cmdHistory = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                    else return ex.Message;
                }
                return HttpStatusCode.OK.ToString();
            }

        }


        /// <summary>
        /// Batch form of DeleteVv and UpdateVv, driven by AttriInfo.Action. Each item gets its own
        /// OpStatus, and each call's commands are appended to the shared response header, which
        /// must already hold a list.
        /// </summary>
        public GetInServVVAttributeResult ManageVV(string InServ, string User, string Guid, GetInServVVAttributeResult AttriInfo)
        {
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                // Action is compared case-insensitively with the enum member names, so "delete"
                // and "Delete" both select deletion.
                if (string.Compare(AttriInfo.Action, VVACTION.Delete.ToString(), true) == 0)
                {
                    for (int i = 0; i < AttriInfo.oInServVVAttribute.Count; i++)
                    {
                        try
                        {
                            List<string> cmdHistory = new List<string>();
                            // In-process, DeleteVv already returns failures as a message; in web
                            // mode it throws and the catch below stores ex.Message. Either way one
                            // failing VV does not stop the rest, and each OpStatus ends as "OK" or
                            // that item's own error.
                            AttriInfo.oInServVVAttribute[i].OpStatus = DeleteVv(InServ, User, Guid, AttriInfo.oInServVVAttribute[i].VvName, AttriInfo.oInServVVAttribute[i].enableRemoveNoWait, ref cmdHistory);
                            AttriInfo.RespHeader.activityHistoryList.AddRange(cmdHistory);
                        }
                        catch (Exception ex) { AttriInfo.oInServVVAttribute[i].OpStatus = ex.Message; }
                    }
                }
                else if (string.Compare(AttriInfo.Action, VVACTION.Update.ToString(), true) == 0)
                {
                    for (int i = 0; i < AttriInfo.oInServVVAttribute.Count; i++)
                    {
                        try
                        {
                            List<string> cmdHistory = new List<string>();
                            // Each item is a full InServVVAttribute and goes to UpdateVv as is,
                            // with the same per-item error capture as the delete branch.
                            AttriInfo.oInServVVAttribute[i].OpStatus = UpdateVv(InServ, User, Guid, AttriInfo.oInServVVAttribute[i], ref cmdHistory);
                            AttriInfo.RespHeader.activityHistoryList.AddRange(cmdHistory);
                        }
                        catch (Exception ex) { AttriInfo.oInServVVAttribute[i].OpStatus = ex.Message; }
                    }
                }

                // Any Action other than delete or update matches neither branch, and the input
                // comes back unchanged with no error set.
                return AttriInfo;
            }
        }
        /// <summary>
        /// This function returns a collection of all active lun templates
        /// </summary>
        public GetInServVlunResult GetVlunCollection(string InServ, string User, string Guid, string arg)
        {
            // Lists VLUNs for all VVs and hosts. arg goes straight to getvlun as its option; the
            // wrappers below pass the Template option name or "" for the active listing.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServVlunResult attri = new GetInServVlunResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVlun = CalvivoCli.getvlun(null, null, arg); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVlun.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVlun = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;

                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a collection of all active lun templates
        /// </summary>
        public GetInServVlunResult GetVlunCollection(string InServ, string User, string Guid, string hostname, string arg)
        {
            // Same as the overload above, but with hostname given to getvlun as the host filter.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServVlunResult attri = new GetInServVlunResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVlun = CalvivoCli.getvlun(null, hostname, arg); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVlun.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVlun = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;

                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a collection of all lun templates
        /// </summary>
        public GetInServVlunResult GetVlunTemplateCollection(string InServ, string User, string Guid)
        {
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                // VLUNOPTION.Template.ToString() yields the enum member's name, "Template", which
                // getvlun receives as its option text.
                return GetVlunCollection(InServ, User, Guid, VLUNOPTION.Template.ToString());
            }
        }

        /// <summary>
        /// This function returns a collection of all active luns
        /// </summary>
        public GetInServVlunResult GetVlunActiveCollection(string InServ, string User, string Guid)
        {
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                // The empty option string selects the listing without the Template option.
                return GetVlunCollection(InServ, User, Guid, "");
            }
        }

        /// <summary>
        /// This function returns a given active lun template information
        /// </summary>
        public GetInServVlunResult GetVlun(string InServ, string User, string Guid, string VvName, string arg)
        {
            // Lists the VLUNs of one VV across hosts, with arg as the getvlun option.
            // GetVlunActive and GetVlunTemplate are thin wrappers over it.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServVlunResult attri = new GetInServVlunResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVlun = CalvivoCli.getvlun(VvName, null, arg); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVlun.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVlun = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;

                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns all of the active luns
        /// </summary>
        public GetInServVlunResult GetVlunActive(string InServ, string User, string Guid, string VvName)
        {
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                return GetVlun(InServ, User, Guid, VvName, "");
            }
        }

        /// <summary>
        /// This function returns a given lun template information
        /// </summary>
        public GetInServVlunResult GetVlunTemplate(string InServ, string User, string Guid, string VvName)
        {
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                return GetVlun(InServ, User, Guid, VvName, VLUNOPTION.Template.ToString());
            }
        }

        /// <summary>
        /// This function creates or deletes the given luns
        /// </summary>
        public GetInServVlunAttributeResult ManageVlun(string InServ, string User, string Guid, GetInServVlunAttributeResult vlunAttriInfo)
        {
            // Entry point for VLUN creation and deletion from one request body. Action is matched
            // case-insensitively against the New and Delete enum names; anything else is an error.
            using (new funcTrace())
            {
                GetInServVlunResult vluns = new GetInServVlunResult();
                GetInServVlunAttributeResult retAttriInfo = new GetInServVlunAttributeResult();

                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                try
                {
                    // A null body or a null VLUN array is rejected before any session lookup.
                    if (vlunAttriInfo == null || vlunAttriInfo.oInServVlun == null) { throw new Exception("Invalid input parameter."); }

                    vluns.oInServVlun = vlunAttriInfo.oInServVlun;

                    if (string.Compare(vlunAttriInfo.Action, VLUNACTION.New.ToString(), true) == 0)
                    {
                        // Only the first item's host name decides the path. If it contains "set:",
                        // every item goes through CreateVlunForHostSet, which requires explicit
                        // LUN ids; otherwise every item goes through CreateVlun.
                        if (vluns.oInServVlun[0].hname.Contains("set:"))
                        {
                            vluns = CreateVlunForHostSet(InServ, User, Guid, vluns);
                        }
                        else { vluns = CreateVlun(InServ, User, Guid, vluns); }
                    }
                    else if (string.Compare(vlunAttriInfo.Action, VLUNACTION.Delete.ToString(), true) == 0)
                    {
                        vluns = DeleteVlunByPost(InServ, User, Guid, vluns);
                    }
                    else
                    {
                        throw new Exception("Invalid action type for LUN management.");
                    }
                    // The response header, history included, is taken from the inner call.
                    // In-process, an inner failure arrives as a non-OK State in that header rather
                    // than as an exception, and is returned as is.
                    retAttriInfo.RespHeader = vluns.RespHeader;

                    retAttriInfo.Action = vlunAttriInfo.Action;
                    retAttriInfo.oInServVlun = vluns.oInServVlun;
                    retAttriInfo.RespHeader.activityHistoryList = vluns.RespHeader.activityHistoryList;
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref retAttriInfo.RespHeader);
                    retAttriInfo.RespHeader.RecordCount = 0;
                    retAttriInfo.oInServVlun = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return retAttriInfo;
            }
        }

        /// <summary>
        /// This function creates a new VLUN for exporting along with an existing host.
        /// </summary>
        public GetInServVlunResult CreateVlun(string InServ, string User, string Guid, GetInServVlunResult vlunInfo)
        {
            // Exports each requested VV to its host. A missing LUN id is filled with the lowest id
            // free on that host, and an "already taken" reply retries with the next free id.
            // Output order matches input order. On failure only the VLUNs created by this call are
            // removed.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVlunResult createdVlun = new GetInServVlunResult();
                List<InServVlun> newVluns = new List<InServVlun>(); // the vluns this request made, which a failure removes

                // Resolved outside the try so the catch can still use the client for rollback. A
                // bad Guid therefore throws straight to the caller without a filled response.
                CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                try
                {
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        // One bit per LUN id 0 to 10239 for the current host. A bit is set when
                        // the id is in use on the array or already handed out by this call.
                        BitArray lunIds = new BitArray(10240);
                        string sHostName = "";
                        string sLunId = "";
                        InServVlun[] oldVluns = null;

                        // Sized to the input and filled by index, so item i of the result answers
                        // item i of the request.
                        createdVlun.oInServVlun = new InServVlun[vlunInfo.oInServVlun.Length];
                        for (int i = 0; i < vlunInfo.oInServVlun.Length; i++)
                        {
                            if (string.IsNullOrEmpty(vlunInfo.oInServVlun[i].hname))
                            {
                                throw new Exception("Host name is missing for VV <" + vlunInfo.oInServVlun[i].vname + ">.");
                            }

                            //get the host name and check if there are any existing vluns
                            //so we can find out existing lun usage.
                            if (sHostName.CompareTo(vlunInfo.oInServVlun[i].hname) != 0)
                            {
                                // The in-use map is rebuilt only when the host differs from the
                                // previous item's, so items for one host should be consecutive.
                                // For host order A, A, B, the second A reuses the first A's map,
                                // and B gets a fresh one from the array.
                                sHostName = vlunInfo.oInServVlun[i].hname;

                                //doesn't matter if this fails; the previous host's list is not kept.
                                oldVluns = null;
                                // Template VLUNs of the host give its taken LUN ids. If the query
                                // fails, oldVluns stays null, every id counts as free, and no VV
                                // counts as already exported.
                                try { oldVluns = CalvivoCli.getvlun(null, vlunInfo.oInServVlun[i].hname, VLUNOPTION.Template.ToString()); }
                                catch (Exception) { }

                                //set all lun id to available
                                lunIds.SetAll(false);

                                //go through the vlun collection and locate all existing luns
                                if (oldVluns != null)
                                {
                                    // Each existing VLUN's lun text is parsed with
                                    // Convert.ToInt32, and its bit is marked taken.
                                    foreach (InServVlun vl in oldVluns) { lunIds[Convert.ToInt32(vl.lun)] = true; }
                                }
                            }

                            //Try to create a new vlun one-by-one so more useful information can be returned.
                            if (string.IsNullOrEmpty(vlunInfo.oInServVlun[i].lun))
                            {
                                // No LUN was requested, so the lowest free id is taken. With ids
                                // 0, 1 and 3 in use this picks 2 and marks it, so the next item
                                // for the same host gets 4.
                                for (int j = 0; j < lunIds.Count; j++)
                                {
                                    if (!lunIds[j]) { lunIds[j] = true; sLunId = j.ToString(); break; }
                                }
                            }
                            else
                            {
                                // A requested id is used as given and marked taken.
                                // Convert.ToDecimal accepts text such as "5" or "5.0" before the
                                // cast to int.
                                sLunId = vlunInfo.oInServVlun[i].lun;

                                lunIds[(int)Convert.ToDecimal(sLunId)] = true;
                            }

                            //Check for already existing VLUNs
                            bool bvlunExists = false;
                            if (oldVluns != null)
                            {
                                // A VV already exported to this host is not created again. It is
                                // still read back and reported below, but it stays out of
                                // newVluns, so a later failure does not remove it.
                                foreach (InServVlun vl in oldVluns)
                                {
                                    if (vl.vname.CompareTo(vlunInfo.oInServVlun[i].vname) == 0)
                                    {
                                        bvlunExists = true;
                                        break;
                                    }
                                }
                            }

                            //Create a new VLUN.  If LUN ID is not given, retry the request when the LUN is reported as already taken
                            if (bvlunExists == false)
                            {
                                try { CalvivoCli.createvlun(vlunInfo.oInServVlun[i].vname, sLunId, vlunInfo.oInServVlun[i].hname); }
                                catch (Exception ex)
                                {
                                    if (string.IsNullOrEmpty(vlunInfo.oInServVlun[i].lun))
                                    {
                                        // Only when this code chose the id: an "already taken"
                                        // error re-runs the same item through i-- and continue.
                                        // The id stays marked and the host is unchanged, so the
                                        // rerun picks the next free id, e.g. 2 is refused and 4 is
                                        // tried.
                                        if (ex.Message.Contains("already taken")) { i--; continue; }
                                        else
                                        {
                                            createdVlun.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                            throw ex;
                                        }
                                    }
                                    else
                                    {
                                        createdVlun.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                        throw ex;
                                    }
                                }
                            }

                            //I am assuming one vlun will return after the createlun command

                            InServVlun[] vluns = null;
                            // The new or existing VLUN is read back by VV and host with the
                            // Template option, and the first element returned becomes this item's
                            // result.
                            try { vluns = CalvivoCli.getvlun(vlunInfo.oInServVlun[i].vname, vlunInfo.oInServVlun[i].hname, VLUNOPTION.Template.ToString()); }
                            catch (Exception ex)
                            {
                                createdVlun.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                throw ex;
                            }
                            createdVlun.oInServVlun[i] = vluns[0];
                            // Only VLUNs this call created are recorded for rollback.
                            if (!bvlunExists) { newVluns.Add(vluns[0]); }
                        }
                        createdVlun.RespHeader.State = HttpStatusCode.OK.ToString();
                        // RecordCount is the input length, which equals the number of filled
                        // result slots on this path.
                        createdVlun.RespHeader.RecordCount = vlunInfo.oInServVlun.Length;
                        createdVlun.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    //clean up the vluns this request created; those that existed before stay
                    if (createdVlun.oInServVlun.Length > 0)
                    {
                        // Rollback removes each VLUN recorded in newVluns, using the VV name, LUN
                        // and host read back from the array.
                        foreach (InServVlun vl in newVluns)
                        {
                            if ((vl != null) && (!string.IsNullOrEmpty(vl.vname)))
                            {
                                CalvivoCli.removevlun(vl.vname, vl.lun, vl.hname);
                            }
                        }
                    }
                    ProcessWebExceptionToHeader(ex, ref createdVlun.RespHeader);
                    createdVlun.RespHeader.RecordCount = 0;
                    createdVlun.oInServVlun = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return createdVlun;
            }
        }

        /// <summary>
        /// This function creates a new VLUN for exporting along with an existing host set.
        /// </summary>
        public GetInServVlunResult CreateVlunForHostSet(string InServ, string User, string Guid, GetInServVlunResult vlunInfo)
        {
            // Host-set form of CreateVlun. Each item must name a host and a LUN id, because no
            // free-id search is done. After createvlun, the VV's template VLUNs are listed, and
            // the one whose hname equals the requested name is kept for that item.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }
                GetInServVlunResult createdVlun = new GetInServVlunResult();

                CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                try
                {
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        createdVlun.oInServVlun = new InServVlun[vlunInfo.oInServVlun.Length];
                        for (int i = 0; i < vlunInfo.oInServVlun.Length; i++)
                        {
                            if (string.IsNullOrEmpty(vlunInfo.oInServVlun[i].hname))
                            {
                                throw new Exception("Host name is missing for VV <" + vlunInfo.oInServVlun[i].vname + ">.");
                            }
                            if (string.IsNullOrEmpty(vlunInfo.oInServVlun[i].lun))
                            {
                                throw new Exception("Lun id is missing for VV <" + vlunInfo.oInServVlun[i].vname + ">.");
                            }

                            try { CalvivoCli.createvlun(vlunInfo.oInServVlun[i].vname, vlunInfo.oInServVlun[i].lun, vlunInfo.oInServVlun[i].hname); }
                            catch (Exception ex)
                            {
                                //if lun id is not supplied, try again on exception error 1
                                if (string.IsNullOrEmpty(vlunInfo.oInServVlun[i].lun))
                                {
                                    if (ex.Message.Contains("already taken")) { i--; continue; }
                                    else
                                    {
                                        createdVlun.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                        throw ex;
                                    }
                                }
                                else
                                {
                                    createdVlun.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                    throw ex;
                                }
                            }

                            //I am assuming one vlun will return after the createlun command
                            InServVlun[] vluns = null;
                            try
                            {
                                vluns = CalvivoCli.getvlun(vlunInfo.oInServVlun[i].vname, null, VLUNOPTION.Template.ToString());
                                foreach (InServVlun vl in vluns)
                                {
                                    // The loop stops at the first VLUN whose host name equals the
                                    // requested one. If none does, the slot stays null.
                                    if (vl.hname.Equals(vlunInfo.oInServVlun[i].hname)) { createdVlun.oInServVlun[i] = vl; break; }
                                }
                            }
                            catch (Exception ex)
                            {
                                createdVlun.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                throw ex;
                            }
                        }
                        createdVlun.RespHeader.State = HttpStatusCode.OK.ToString();
                        createdVlun.RespHeader.RecordCount = vlunInfo.oInServVlun.Length;
                        createdVlun.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    //clean up existing vluns if object isn't null
                    if (createdVlun.oInServVlun.Length > 0)
                    {
                        // Rollback removes each non-null VLUN recorded in the result so far, which
                        // covers the items processed before the failing one.
                        foreach (InServVlun vl in createdVlun.oInServVlun)
                        {
                            if ((vl != null) && (!string.IsNullOrEmpty(vl.vname)))
                            {
                                CalvivoCli.removevlun(vl.vname, vl.lun, vl.hname);
                            }
                        }
                    }
                    ProcessWebExceptionToHeader(ex, ref createdVlun.RespHeader);
                    createdVlun.RespHeader.RecordCount = 0;
                    createdVlun.oInServVlun = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return createdVlun;
            }
        }

        /// <summary>
        /// This function deletes a Vlun
        /// </summary>
        public string DeleteVlun(string InServ, string User, string Guid, string VVName, string arg)
        {
            List<string> returnCmdHistory = new List<string>();
            // Contract-facing overload. arg keeps the "lun,host" form parsed by the ref overload,
            // and the history list is discarded.
            return DeleteVlun(InServ, User, Guid, VVName, arg, ref returnCmdHistory);
        }

        public string DeleteVlun(string InServ, string User, string Guid, string VVName, string arg, ref List<string> listCmdHistory)
        {
            // arg is "lun,host", and either part may be empty. With both present one VLUN is
            // removed directly. Otherwise the VV's template VLUNs are listed and removed when they
            // match the given LUN id, and for a host set only those whose host equals the set
            // name. The result is "OK" or, in-process, the error message.
            using (new funcTrace())
            {
                bool bHostset = false;

                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    string sLunId = "";
                    string sHostName = "";

                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        // A VV name is required in every form, since both the direct removal and
                        // the listing are keyed by it.
                        if (string.IsNullOrEmpty(VVName)) { throw new Exception("Missing VV name."); }
                        //Extract lun ID if supplied
                        if (!string.IsNullOrEmpty(arg))
                        {
                            // Examples: "5,host1" gives LUN 5 and host host1. "5" gives LUN 5 and
                            // no host. ",set:web" gives no LUN and host set set:web. Fields after
                            // the second comma are ignored.
                            string[] args = arg.Split(',');
                            if (args != null)
                            {
                                if (args.Length > 0) { sLunId = args[0]; }
                                if (args.Length > 1)
                                {
                                    sHostName = args[1];
                                    // A host containing "set:" switches to host-set mode, which
                                    // changes how the listing below is queried and filtered.
                                    if (sHostName.Contains("set:")) { bHostset = true; }
                                }
                            }
                        }

                        //delete one vlun if lun# and hostname are given
                        if (!string.IsNullOrEmpty(sLunId) && !string.IsNullOrEmpty(sHostName))
                        {
                            // With both LUN and host known, one removevlun call does the work and
                            // no listing is fetched, host set or not.
                            try { CalvivoCli.removevlun(VVName, sLunId, sHostName); }
                            catch (Exception ex)
                            {
                                listCmdHistory = CalvivoCli.GetActivityHistoryList();
                                throw ex;
                            }
                        }
                        else
                        {
                            try
                            {
                                // For a host set the query passes "" as the host, and the set is
                                // matched in the loop below. For a plain host, or none, the name
                                // goes into the query itself.
                                InServVlun[] vluns = CalvivoCli.getvlun(VVName, (bHostset ? "" : sHostName), VLUNOPTION.Template.ToString());
                                Dictionary<string, BitArray> hostReleased = new Dictionary<string, BitArray>();

                                //lun maybe exported to multiple hosts, if hostname isn't given
                                foreach (InServVlun vlun in vluns)
                                {
                                    // An empty sLunId accepts every LUN; otherwise only VLUNs
                                    // whose lun text equals it exactly are removed.
                                    if ((string.IsNullOrEmpty(sLunId)) || (sLunId.CompareTo(vlun.lun) == 0))
                                    {
                                        if ((!bHostset) || (vlun.hname.CompareTo(sHostName) == 0))
                                        {
                                            // hostReleased keeps one bit per LUN id per host, so a
                                            // host and LUN pair listed more than once is removed
                                            // only once. Entries (h1,5), (h1,5), (h2,5) give two
                                            // removevlun calls.
                                            if (!hostReleased.ContainsKey(vlun.hname))
                                            {
                                                hostReleased[vlun.hname] = new BitArray(10240);
                                                hostReleased[vlun.hname].SetAll(false);
                                            }
                                            else if (hostReleased[vlun.hname][(int)Convert.ToDecimal(vlun.lun)]) { continue; }

                                            hostReleased[vlun.hname][(int)Convert.ToDecimal(vlun.lun)] = true;

                                            CalvivoCli.removevlun(vlun.vname, vlun.lun, vlun.hname);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                listCmdHistory = CalvivoCli.GetActivityHistoryList();
                                throw ex;
                            }
                        }
                        // The success history is copied after every removal, for both the direct
                        // and the listing path.
                        listCmdHistory = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                    else return ex.Message;
                }
                return HttpStatusCode.OK.ToString();
            }
        }

        /// <summary>
        /// This function deletes a Vlun via POST body
        /// </summary>
        public GetInServVlunResult DeleteVlunByPost(string InServ, string User, string Guid, GetInServVlunResult vlunInfo)
        {
            // Calls DeleteVlun once per item, with arg built as "lun,host", e.g. lun "7" and host
            // "set:web" give "7,set:web". In-process, a result other than "OK" is turned into an
            // exception, so the first failure stops the loop and earlier deletions stay done. Each
            // call's commands are appended to the response history.
            using (new funcTrace())
            {
                GetInServVlunResult deletedVlun = new GetInServVlunResult();

                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                try
                {
                    for (int i = 0; i < vlunInfo.oInServVlun.Length; i++)
                    {
                        List<string> cmdHistory = new List<string>();
                        string args = vlunInfo.oInServVlun[i].lun + "," + vlunInfo.oInServVlun[i].hname;
                        string rc = DeleteVlun(InServ, User, Guid, vlunInfo.oInServVlun[i].vname, args, ref cmdHistory);
                        deletedVlun.RespHeader.activityHistoryList.AddRange(cmdHistory);

                        if (rc.CompareTo(HttpStatusCode.OK.ToString()) != 0) { throw new Exception(rc); }
                    }

                    deletedVlun.RespHeader.State = HttpStatusCode.OK.ToString();
                    deletedVlun.RespHeader.RecordCount = vlunInfo.oInServVlun.Length;
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref deletedVlun.RespHeader);
                    deletedVlun.RespHeader.RecordCount = 0;
                    deletedVlun.oInServVlun = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return deletedVlun;
            }
        }

        /// <summary>
        /// This function creates new vluns in order to support snapshot mount.
        /// </summary>
        public GetInServMountResult MountSnapshot(string InServ, string User, string Guid, GetInServMountResult mountInfo)
        {
            // Mounts snapshots on one host. For each read-only snapshot it picks or checks a
            // read-write snapshot name, creates all missing read-write snapshots with one group
            // command, and then exports them through CreateVlun. Each mount gets its WWN and LUN
            // back by index. If anything fails after the group create, the new read-write VVs are
            // removed again.
            using (new funcTrace())
            {
                // Names of read-write snapshot VVs this call asked to create. It is used only for
                // rollback.
                List<string> createdVVs = new List<string>();
                // Set once creategroupsv succeeds. Rollback runs only when it is set, so no VV is
                // removed if the create command itself failed.
                bool createdSV = false;

                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServVlunResult vlunInfo = new GetInServVlunResult();


                CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);

                try
                {
                    string commandOptStr = "";
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();

                        if (string.IsNullOrEmpty(mountInfo.hname))
                        {
                            throw new Exception("Host name is missing.");
                        }

                        // One VLUN request per mount, all for mountInfo.hname, built in step with
                        // the mount list so CreateVlun's results line up by index.
                        vlunInfo.oInServVlun = new InServVlun[mountInfo.oInServMount.Length];

                        for (int i = 0; i < mountInfo.oInServMount.Length; i++)
                        {
                            vlunInfo.oInServVlun[i] = new InServVlun();
                            vlunInfo.oInServVlun[i].hname = mountInfo.hname;

                            //We need to create the read-write VV for the snapshots
                            if (string.IsNullOrEmpty(mountInfo.oInServMount[i].rwvname))
                            {
                                int rwVVID = 0;
                                // Candidate names are rovname + ".rw." + N, with N probed upward
                                // from 0.
                                string sRwVVname = mountInfo.oInServMount[i].rovname + ".rw";

                                while (true)
                                {
                                    // we add rw suffix to the VV snapshot now allows multiple snapshots mounting for primary to do
                                    // drill down when this call is disabled, system won't allow multiple snapshots from primary volume to mounted on the same host
                                    try
                                    {
                                        // A null reply or an "Object Not Found" error means the
                                        // name is free; a returned VV means it is taken and N
                                        // grows. Example: for rovname "db.snap", with db.snap.rw.0
                                        // present and db.snap.rw.1 missing, the mount uses
                                        // db.snap.rw.1 and appends " db.snap:db.snap.rw.1" to the
                                        // options.
                                        InServVV[] vvcol = CalvivoCli.getvv(sRwVVname + "." + rwVVID.ToString());
                                        if (vvcol == null)
                                        {
                                            commandOptStr += " " + mountInfo.oInServMount[i].rovname + ":" + sRwVVname + "." + rwVVID.ToString();
                                            mountInfo.oInServMount[i].rwvname = sRwVVname + "." + rwVVID.ToString();
                                            vlunInfo.oInServVlun[i].vname = mountInfo.oInServMount[i].rwvname;
                                            createdVVs.Add(mountInfo.oInServMount[i].rwvname);
                                            break;
                                        }
                                        rwVVID++;
                                        continue;
                                    }
                                    catch (Exception ex)
                                    {
                                        if (ex.Message.Contains("Object Not Found"))
                                        {
                                            commandOptStr += " " + mountInfo.oInServMount[i].rovname + ":" + sRwVVname + "." + rwVVID.ToString();
                                            mountInfo.oInServMount[i].rwvname = sRwVVname + "." + rwVVID.ToString();
                                            vlunInfo.oInServVlun[i].vname = mountInfo.oInServMount[i].rwvname;
                                            createdVVs.Add(mountInfo.oInServMount[i].rwvname);
                                            break;
                                        }
                                        throw ex; // any other failure of the lookup ends the mount
                                    }
                                }
                            }
                            else
                            {
                                //RW vv is supplied by users.
                                try
                                {
                                    // A supplied read-write name is created only if it does not
                                    // exist yet. An existing VV of that name is exported as is and
                                    // stays out of createdVVs, so rollback leaves it alone.
                                    InServVV[] vvcol = CalvivoCli.getvv(mountInfo.oInServMount[i].rwvname);
                                    if (vvcol == null)
                                    {
                                        commandOptStr += " " + mountInfo.oInServMount[i].rovname + ":" + mountInfo.oInServMount[i].rwvname;
                                        createdVVs.Add(mountInfo.oInServMount[i].rwvname);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (ex.Message.Contains("Object Not Found"))
                                    {
                                        commandOptStr += " " + mountInfo.oInServMount[i].rovname + ":" + mountInfo.oInServMount[i].rwvname;
                                        createdVVs.Add(mountInfo.oInServMount[i].rwvname);
                                    }
                                    else { throw ex; }
                                }
                                vlunInfo.oInServVlun[i].vname = mountInfo.oInServMount[i].rwvname;
                            }
                        }
                        if (string.IsNullOrEmpty(commandOptStr) == false)
                        {
                            // All missing read-write snapshots are made by one creategroupsv call
                            // with the collected "source:target" pairs, an empty comment, zero
                            // expiry and retention, and noblocking false. When every mount named
                            // an existing VV, no command is sent.
                            try { CalvivoCli.creategroupsv(VCTYPE.RW, commandOptStr, "", 0, 0, false); }
                            catch (Exception ex)
                            {
                                mountInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                                throw ex;
                            }
                            createdSV = true;
                        }
                        // The history is copied before the lock is released, because CreateVlun
                        // below resets the client's history.
                        mountInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }

                    try
                    {
                        // CreateVlun takes the connection lock itself and resets the client
                        // history. Its commands are therefore appended from its own response
                        // header rather than read from the client again.
                        GetInServVlunResult createResult = CreateVlun(InServ, User, Guid, vlunInfo);
                        mountInfo.RespHeader.activityHistoryList.AddRange(createResult.RespHeader.activityHistoryList);

                        // In-process, CreateVlun reports failure in its header instead of
                        // throwing. This State check turns that report into an exception so the
                        // rollback below runs.
                        if (createResult.RespHeader.State.CompareTo(HttpStatusCode.OK.ToString()) != 0)
                        {
                            throw new Exception(createResult.RespHeader.ErrorMessage);
                        }

                        for (int i = 0; i < mountInfo.oInServMount.Length; i++)
                        {
                            // CreateVlun's results come back in input order, so index i links each
                            // mount to its VLUN's WWN and LUN id.
                            mountInfo.oInServMount[i].rwvwwn = createResult.oInServVlun[i].vwwn;
                            mountInfo.oInServMount[i].lun = createResult.oInServVlun[i].lun;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    mountInfo.RespHeader.RecordCount = mountInfo.oInServMount.Length;
                    mountInfo.RespHeader.State = HttpStatusCode.OK.ToString();
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref mountInfo.RespHeader);
                    mountInfo.RespHeader.RecordCount = 0;
                    mountInfo.oInServMount = null;
                    if (createdSV)
                    {
                        //We try to remove the VVs.  If error, we ignore them and move on.
                        //Lock down so no others can do dispatch using this calvivo connection until this is done.
                        lock (CalvivoCli.LockConnObject)
                        {
                            // Removal runs under the connection lock with a fresh history. A
                            // removevv failure is only logged, and the cleanup commands are
                            // appended to whatever history the header already holds. VLUNs made by
                            // CreateVlun were already removed by its own rollback, so only the
                            // read-write VVs are handled here.
                            CalvivoCli.ResetActivityHistoryList();

                            foreach (string removeVV in createdVVs)
                            {
                                try { CalvivoCli.removevv(removeVV, false); }
                                catch (Exception rmex) { RMWALog.Always("Cleanup error: " + rmex.Message); }
                            }
                            mountInfo.RespHeader.activityHistoryList.AddRange(CalvivoCli.GetActivityHistoryList());
                        }
                    }
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }

                return mountInfo;
            }
        }

        /// <summary>
        /// This function deletes luns and vvs created for the snapshot.
        /// </summary>
        public GetInServMountResult UnMountSnapshot(string InServ, string User, string Guid, GetInServMountResult mountInfo)
        {
            // Reverses MountSnapshot for one host: for each mount whose read-write VV is found,
            // its VLUNs to that host are removed first and then the VV itself.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServVlunResult removeResult = new GetInServVlunResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);

                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        if (string.IsNullOrEmpty(mountInfo.hname))
                        {
                            throw new Exception("Host name is missing.");
                        }

                        removeResult.oInServVlun = new InServVlun[mountInfo.oInServMount.Length];

                        try
                        {
                            // All VVs are fetched once and searched per mount instead of being
                            // queried by name.
                            InServVV[] allVVs = CalvivoCli.getvv(null);
                            for (int i = 0; i < mountInfo.oInServMount.Length; i++)
                            {
                                bool bFoundVV = false;
                                for (int j = 0; j < allVVs.Length; j++)
                                {
                                    // A mount counts only if a VV with exactly its rwvname exists
                                    // and that VV's prnt value differs from the constant tested.
                                    // Otherwise the item is skipped without error and is still
                                    // counted in RecordCount.
                                    if (((allVVs[j].name.CompareTo(mountInfo.oInServMount[i].rwvname) == 0) &&
                                        (Convert.ToDecimal(allVVs[j].prnt) != 4294967294)))
                                    {
                                        bFoundVV = true;
                                        break;
                                    }
                                }

                                // A removevv failure leaves the inner loop through the catch
                                // below, so mounts after the failing one are not processed.
                                if (bFoundVV == true)
                                {
                                    string sLunId = mountInfo.oInServMount[i].lun;

                                    try
                                    {
                                        bool bHostset = false;
                                        if (mountInfo.hname.Contains("set:")) { bHostset = true; }
                                        // For a host set the listing asks for all hosts (null) and
                                        // matches the set name below. For a plain host the name
                                        // filters the query itself.
                                        InServVlun[] vluns = CalvivoCli.getvlun(mountInfo.oInServMount[i].rwvname, (bHostset ? null : mountInfo.hname), VLUNOPTION.Template.ToString());
                                        Dictionary<string, BitArray> hostReleased = new Dictionary<string, BitArray>();
                                        foreach (InServVlun vlun in vluns)
                                        {
                                            if ((!bHostset) || (vlun.hname.CompareTo(mountInfo.hname) == 0))
                                            {
                                                // An empty lun on the mount removes every matching
                                                // VLUN of the VV on that host; otherwise only the
                                                // matching LUN is removed.
                                                if ((string.IsNullOrEmpty(sLunId)) || (sLunId.CompareTo(vlun.lun) == 0))
                                                {
                                                    // As in DeleteVlun, one bit per LUN id per host
                                                    // makes each host and LUN pair removed once, even if
                                                    // listed twice.
                                                    if (!hostReleased.ContainsKey(vlun.hname))
                                                    {
                                                        hostReleased[vlun.hname] = new BitArray(10240);
                                                        hostReleased[vlun.hname].SetAll(false);
                                                    }
                                                    else if (hostReleased[vlun.hname][(int)Convert.ToDecimal(vlun.lun)]) { continue; }

                                                    hostReleased[vlun.hname][(int)Convert.ToDecimal(vlun.lun)] = true;

                                                    CalvivoCli.removevlun(vlun.vname, vlun.lun, vlun.hname);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        //errors are ignored; we still try our best to remove the VV in the next step.
                                    }

                                    //Now we remove the read-write VV since the last step works, this means we have host attached lun to the VV.
                                    CalvivoCli.removevv(mountInfo.oInServMount[i].rwvname, false);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            mountInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }

                        mountInfo.RespHeader.RecordCount = mountInfo.oInServMount.Length;
                        mountInfo.RespHeader.State = HttpStatusCode.OK.ToString();
                        mountInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref mountInfo.RespHeader);
                    mountInfo.RespHeader.RecordCount = 0;
                    mountInfo.oInServMount = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }

                return mountInfo;
            }
        }

        /// <summary>
        /// This function returns a collection of all CPG
        /// </summary>
        public GetInServCpgResult GetCpgCollection(string InServ, string User, string Guid)
        {
            // The cache header is set before the trace scope opens in this and the following few
            // methods. The flow is otherwise the standard read: getcpg(null) lists every CPG, and
            // RecordCount is the array length.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                GetInServCpgResult attri = new GetInServCpgResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServCpg = CalvivoCli.getcpg(null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServCpg.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServCpg = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a specific CPG
        /// </summary>
        public GetInServCpgResult GetCpg(string InServ, string User, string Guid, string CpgName)
        {
            // Same as GetCpgCollection but narrowed to CpgName.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                GetInServCpgResult attri = new GetInServCpgResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServCpg = CalvivoCli.getcpg(CpgName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServCpg.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServCpg = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a collection of all hosts on the system
        /// </summary>
        public GetInServHostResult GetHostCollection(string InServ, string User, string Guid)
        {
            // gethost(null) lists every host, and RecordCount is the number returned.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                GetInServHostResult attri = new GetInServHostResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServHost = CalvivoCli.gethost(null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServHost.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServHost = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }

                return attri;
            }
        }

        /// <summary>
        /// This function returns a specific host
        /// </summary>
        public GetInServHostResult GetHost(string InServ, string User, string Guid, string hostName)
        {
            // Same as GetHostCollection but narrowed to hostName.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                GetInServHostResult attri = new GetInServHostResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServHost = CalvivoCli.gethost(hostName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServHost.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServHost = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }

                return attri;
            }
        }

        /// <summary>
        /// Builds one " key:value" pair per dictionary entry, e.g. {vol1: vol1.snap, vol2:
        /// vol2.snap} gives " vol1:vol1.snap vol2:vol2.snap" in the dictionary's enumeration order.
        /// It then issues one creategroupsv call with the request's type, comment, expiry,
        /// retention and non-blocking flag.
        /// </summary>
        public GetInServVCResult CreateVC(string InServ, string User, string Guid, GetInServVCResult vcInfo)
        {
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);

                    string VCArgs = "";
                    foreach (KeyValuePair<string, string> kvPair in vcInfo.oInServVC.dictVcGrpList)
                    {
                        VCArgs += " " + kvPair.Key.ToString() + ":" + kvPair.Value.ToString();
                    }
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { CalvivoCli.creategroupsv(vcInfo.oInServVC.VcType, VCArgs, vcInfo.oInServVC.Comment, vcInfo.oInServVC.ExpireTimeSec, vcInfo.oInServVC.RetainTimeSec, vcInfo.oInServVC.noblocking); }
                        catch (Exception ex)
                        {
                            vcInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        vcInfo.RespHeader.RecordCount = 1;
                        vcInfo.RespHeader.State = HttpStatusCode.OK.ToString();
                        vcInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref vcInfo.RespHeader);
                    // RecordCount stays 1 on failure, unlike the read operations. The request
                    // object is returned with its error header set.
                    vcInfo.RespHeader.RecordCount = 1;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return vcInfo;
            }
        }

        /// <summary>
        /// This function promotes snapshots back to their parent VVs.
        /// </summary>
        public GetInServPromoteResult PromoteVC(string InServ, string User, string Guid, GetInServPromoteResult promoteInfo)
        {
            // Promotes each snapshot back to its parent VV. Each item's result goes into its own
            // TaskID and ErrorMessage; only an empty list or a session failure fails the whole
            // call.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();

                        // Checked inside the lock, after the session lookup, so an empty list also
                        // reports a reset history.
                        if (promoteInfo.oInServPromoteList.Count == 0)
                        {
                            throw new Exception("ERROR: missing snapshot information for promotion.");
                        }

                        for (int i = 0; i < promoteInfo.oInServPromoteList.Count; i++)
                        {
                            //promote returns a task id.  We need to extract the task id and assign to the collection.
                            try
                            {
                                string sRetVal = CalvivoCli.promotesv(promoteInfo.oInServPromoteList[i].ParentVVName, promoteInfo.oInServPromoteList[i].SnapshotVVName);
                                string sFindTag = "{Task ";
                                // Parses the task id out of promotesv's reply. For "... {Task 4711
                                // started}" the text after "{Task " up to the next space is
                                // "4711", so TaskID is 4711. With no tag, TaskID is -1. With no
                                // space after the number, Substring gets a negative length and
                                // throws, and the catch also sets -1.
                                int iStart = sRetVal.IndexOf(sFindTag);
                                if (iStart == -1) { promoteInfo.oInServPromoteList[i].TaskID = -1; }
                                else
                                {
                                    int iEnd = sRetVal.IndexOf(" ", iStart + sFindTag.Length);
                                    string sTaskid = sRetVal.Substring(iStart + sFindTag.Length, (iEnd - (iStart + sFindTag.Length)));
                                    promoteInfo.oInServPromoteList[i].TaskID = (int)Convert.ToDecimal(sTaskid);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A per-item failure sets TaskID to -1 and stores
                                // StatusDescription for a CalvivoTclWebException, or the plain
                                // message otherwise, and the loop goes on to the next item.
                                promoteInfo.oInServPromoteList[i].TaskID = -1;
                                CalvivoTclWebException tEx = ex as CalvivoTclWebException;
                                if (tEx != null) { promoteInfo.oInServPromoteList[i].ErrorMessage = tEx.StatusDescription; }
                                else { promoteInfo.oInServPromoteList[i].ErrorMessage = ex.Message; }
                            }

                        }

                        //output response info
                        promoteInfo.RespHeader.RecordCount = promoteInfo.oInServPromoteList.Count;
                        // State is "OK" even when some items failed, so callers must check each
                        // item's TaskID or ErrorMessage.
                        promoteInfo.RespHeader.State = HttpStatusCode.OK.ToString();
                        promoteInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref promoteInfo.RespHeader);
                    promoteInfo.RespHeader.RecordCount = 0;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }

                return promoteInfo;
            }
        }

        /// <summary>
        /// This function gets raw data from InServ
        /// </summary>
        public GetInServRawDataResult GetRawData(string InServ, string User, string Guid, string sRawCommand)
        {
            // sRawCommand goes to getrawdata unchanged, and the output is returned as one record.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServRawDataResult attri = new GetInServRawDataResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oRawData = CalvivoCli.getrawdata(sRawCommand); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }

                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oRawData = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }

                return attri;
            }
        }

        /// <summary>
        /// This function returns the remote copy information of a given group.
        /// </summary>
        public GetInServRemoteCopyResult GetRemoteCopy(string InServ, string User, string Guid, string sGroupName)
        {
            // The first getrcopy argument is the fixed "groups" and the second is sGroupName,
            // asking for one group. RecordCount is 1 whatever the result holds.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServRemoteCopyResult attri = new GetInServRemoteCopyResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServRemoteCopy = CalvivoCli.getrcopy("groups", sGroupName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }

                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServRemoteCopy = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }

                return attri;
            }
        }

        /// <summary>
        /// This function returns all remote copy targets.
        /// </summary>
        public GetInServRemoteCopyResult GetRemoteCopyCollection(string InServ, string User, string Guid, string arg)
        {
            // arg is the first getrcopy argument and the name is null, the reverse of
            // GetRemoteCopy's use of the pair.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServRemoteCopyResult attri = new GetInServRemoteCopyResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServRemoteCopy = CalvivoCli.getrcopy(arg, null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }

                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServRemoteCopy = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }

                return attri;
            }
        }

        /// <summary>
        /// This function returns the oInServRsv of inservRsv for the given parameters
        /// </summary>
        public GetInServRSVResult GetInServRSVCollection(string InServ, string User, string Guid, string arg)
        {
            // arg fills getrsv's first argument and the VV name is null.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServRSVResult attri = new GetInServRSVResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServRsv = CalvivoCli.getrsv(arg, null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServRsv = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns the oInServRsv of inservRsv for the given parameters
        /// </summary>
        public GetInServRSVResult GetInServRSV(string InServ, string User, string Guid, string VVName)
        {
            // Mirror of GetInServRSVCollection: the first getrsv argument is null and VVName fills
            // the second.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServRSVResult attri = new GetInServRSVResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServRsv = CalvivoCli.getrsv(null, VVName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServRsv = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns port information.
        /// </summary>
        public GetInServPortResult GetInServPort(string InServ, string User, string Guid, string arg)
        {
            // arg goes to getport unchanged, and the result counts as one record.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServPortResult attri = new GetInServPortResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServPort = CalvivoCli.getport(arg); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServPort = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns queued alerts
        /// </summary>
        public GetAlertResult GetAlerts(string InServ, string User, string Guid, string arg)
        {
            // arg goes to getalert unchanged, and the result counts as one record.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetAlertResult attri = new GetAlertResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oAlertTop = CalvivoCli.getalert(arg); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oAlertTop = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns eventlogs
        /// </summary>
        public GetEventLogResult GetEventLogs(string InServ, string User, string Guid, GetEventLogResult eventReq)
        {
            // eventReq supplies both the filter text and its oEventLogTop object, and geteventlog
            // receives both. The result lands in a new response object, not in eventReq.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetEventLogResult attri = new GetEventLogResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oEventLogTop = CalvivoCli.geteventlog(eventReq.sFilterArg, eventReq.oEventLogTop); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oEventLogTop = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns the type translate strings
        /// </summary>
        public GetInServTypesResult GetTypes(string InServ, string User, string Guid)
        {
            // gettypesxlat takes no arguments, and its result counts as one record.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServTypesResult attri = new GetInServTypesResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServTypes = CalvivoCli.gettypesxlat(); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = 1;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServTypes = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns user information
        /// </summary>
        public GetInServUserResult GetUser(string InServ, string User, string Guid)
        {
            // RecordCount is the number of user entries returned.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServUserResult attri = new GetInServUserResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServUser = CalvivoCli.getuser(); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServUser.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServUser = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns user connection information
        /// </summary>
        public GetInServUserConnResult GetUserConn(string InServ, string User, string Guid)
        {
            // RecordCount is the number of user connection entries returned.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServUserConnResult attri = new GetInServUserConnResult();
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServUserConn = CalvivoCli.getuserconn(); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServUserConn.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServUserConn = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns completed/running tasks
        /// </summary>
        public GetInServTaskResult GetTasks(string InServ, string User, string Guid, string arg)
        {
            // gettask gets a null task id and arg as its option, listing tasks instead of one
            // task's detail.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServTaskResult attri = new GetInServTaskResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServTask = CalvivoCli.gettask(null, arg); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServTask.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServTask = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns given completed/running tasks
        /// </summary>
        public GetInServTaskResult GetTaskDetail(string InServ, string User, string Guid, string TaskID)
        {
            // Mirror of GetTasks: TaskID fills the first gettask argument and the option is null.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServTaskResult attri = new GetInServTaskResult();
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServTask = CalvivoCli.gettask(TaskID, null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServTask.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServTask = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns link descriptions
        /// </summary>
        public GetInServLDResult GetLDCollection(string InServ, string User, string Guid)
        {
            // getld(null) lists every entry, and RecordCount is the array length.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServLDResult attri = new GetInServLDResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServLD = CalvivoCli.getld(null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServLD.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServLD = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a specific link description
        /// </summary>
        public GetInServLDResult GetLD(string InServ, string User, string Guid, string LDName)
        {
            // Same as GetLDCollection but narrowed to LDName.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServLDResult attri = new GetInServLDResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServLD = CalvivoCli.getld(LDName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServLD.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServLD = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a specific vv map
        /// </summary>
        public GetInServVvMapResult GetVVMap(string InServ, string User, string Guid, string VVName)
        {
            // RecordCount is the number of map entries getvvmap returns for VVName.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServVvMapResult attri = new GetInServVvMapResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVvMap = CalvivoCli.getvvmap(VVName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVvMap.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVvMap = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }

        }

        /// <summary>
        /// This function returns all custom templates
        /// </summary>
        public GetInServTemplateResult GetTemplateCollection(string InServ, string User, string Guid, string arg)
        {
            // arg selects the template type case-insensitively: "vv", "ld" or "cpg" become "-t
            // VV", "-t LD" or "-t CPG". An empty arg lists every type, and any other value fails
            // before a command is sent.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServTemplateResult attri = new GetInServTemplateResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try
                        {
                            string templateType = "";
                            if (!string.IsNullOrEmpty(arg))
                            {
                                if (arg.ToUpper().Equals("VV")) { templateType = "-t VV"; }
                                else if (arg.ToUpper().Equals("LD")) { templateType = "-t LD"; }
                                else if (arg.ToUpper().Equals("CPG")) { templateType = "-t CPG"; }
                                else { throw new Exception("Unsupported option <" + arg + "> specified"); }
                            }
                            attri.oInServTemplate = CalvivoCli.gettemplate(templateType);
                        }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServTemplate.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServTemplate = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a specific custom template
        /// </summary>
        public GetInServTemplateResult GetTemplate(string InServ, string User, string Guid, string TemplateName)
        {
            // The template name goes to the same gettemplate call that the collection uses with a
            // type option.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServTemplateResult attri = new GetInServTemplateResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServTemplate = CalvivoCli.gettemplate(TemplateName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServTemplate.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServTemplate = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a collection of all vvcpg objects
        /// </summary>
        public GetInServVVCpgResult GetVVCpgCollection(string InServ, string User, string Guid)
        {
            // getvvcpg(null) lists every entry, and RecordCount is the array length.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServVVCpgResult attri = new GetInServVVCpgResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVVCpg = CalvivoCli.getvvcpg(null); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVVCpg.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVVCpg = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function returns a VVCpg of the specified subcribing VV
        /// </summary>
        public GetInServVVCpgResult GetVVCpg(string InServ, string User, string Guid, string VVName)
        {
            // Same as GetVVCpgCollection but narrowed to VVName.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                GetInServVVCpgResult attri = new GetInServVVCpgResult();

                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);
                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try { attri.oInServVVCpg = CalvivoCli.getvvcpg(VVName); }
                        catch (Exception ex)
                        {
                            attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        attri.RespHeader.State = HttpStatusCode.OK.ToString();
                        attri.RespHeader.RecordCount = attri.oInServVVCpg.Length;
                        attri.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref attri.RespHeader);
                    attri.RespHeader.RecordCount = 0;
                    attri.oInServVVCpg = null;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return attri;
            }
        }

        /// <summary>
        /// This function creates new templates in InServ. 
        /// </summary>
        public GetInServTemplateResult CreateTemplate(string InServ, string User, string Guid, GetInServTemplateResult templateInfo)
        {
            // Only the first template in the request is used. Its properties become one option
            // string, e.g. option "-ha" with value "mag" and option "-p" with no value give " -ha
            // mag -p", which createtemplate receives with the name and type.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);

                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try
                        {
                            string templateOptions = "";
                            //Create option string.
                            foreach (InServTemplatekValItem templateItem in templateInfo.oInServTemplate[0].properties)
                            {
                                templateOptions += " " + templateItem.option + (string.IsNullOrEmpty(templateItem.value) ? "" : " " + templateItem.value);
                            }
                            CalvivoCli.createtemplate(templateInfo.oInServTemplate[0].tname, templateInfo.oInServTemplate[0].type, templateOptions);
                        }
                        catch (Exception ex)
                        {
                            templateInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        templateInfo.RespHeader.RecordCount = 1;
                        templateInfo.RespHeader.State = HttpStatusCode.OK.ToString();
                        templateInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref templateInfo.RespHeader);
                    // As with the other create calls, RecordCount stays 1 on failure.
                    templateInfo.RespHeader.RecordCount = 1;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return templateInfo;
            }

        }

        /// <summary>
        /// This function adjusts property for existing template
        /// </summary>
        public GetInServTemplateResult SetTemplate(string InServ, string User, string Guid, GetInServTemplateResult templateInfo)
        {
            // Builds the option string exactly as CreateTemplate does, from the first template
            // only, and sends it through settemplate.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);

                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try
                        {
                            string templateOptions = "";
                            foreach (InServTemplatekValItem templateItem in templateInfo.oInServTemplate[0].properties)
                            {
                                templateOptions += " " + templateItem.option + (string.IsNullOrEmpty(templateItem.value) ? "" :  " " + templateItem.value);
                            }
                            CalvivoCli.settemplate(templateInfo.oInServTemplate[0].tname, templateInfo.oInServTemplate[0].type, templateOptions);
                        }
                        catch (Exception ex)
                        {
                            templateInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        templateInfo.RespHeader.RecordCount = 1;
                        templateInfo.RespHeader.State = HttpStatusCode.OK.ToString();
                        templateInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref templateInfo.RespHeader);
                    templateInfo.RespHeader.RecordCount = 1;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return templateInfo;
            }
        }

        /// <summary>
        /// This function removes an existing template.
        /// </summary>
        public GetInServTemplateResult RemoveTemplate(string InServ, string User, string Guid, string templateName)
        {
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            // Created before the trace scope, so the response always echoes templateName, even
            // when removal fails.
            GetInServTemplateResult retTemplate = new GetInServTemplateResult();

            using (new funcTrace())
            {
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);

                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        retTemplate.oInServTemplate = new InServTemplate[1];
                        retTemplate.oInServTemplate[0] = new InServTemplate();
                        retTemplate.oInServTemplate[0].tname = templateName;

                        try { CalvivoCli.removetemplate(templateName); }
                        catch (Exception ex)
                        {
                            retTemplate.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        retTemplate.RespHeader.RecordCount = 1;
                        retTemplate.RespHeader.State = HttpStatusCode.OK.ToString();
                        retTemplate.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref retTemplate.RespHeader);
                    retTemplate.RespHeader.RecordCount = 1;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return retTemplate;
            }
        }

        /// <summary>
        /// This function creates new VVs in InServ. 
        /// </summary>
        public GetInServVVResult CreateVV(string InServ, string User, string Guid, GetInServVVResult vvInfo)
        {
            // Creates one fully provisioned VV from the first request item and returns the array's
            // view of it. Arguments are appended in a fixed order: snapshot limits, snapshot CPG,
            // user CPG, name, then size in MB.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);

                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try
                        {
                            string VvArgs = "";

                            // A limit is added only when it parses as a positive integer.
                            // Non-numeric text throws FormatException, which fails the call before
                            // any command is sent.
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].alimit2))
                            {
                                if (Convert.ToInt32(vvInfo.oInServVV[0].alimit2) > 0)
                                {
                                    VvArgs += " " + "-snp_al" + " " + vvInfo.oInServVV[0].alimit2;
                                }
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].awarn2))
                            {
                                if (Convert.ToInt32(vvInfo.oInServVV[0].awarn2) > 0)
                                {
                                    VvArgs += " " + "-snp_aw" + " " + vvInfo.oInServVV[0].awarn2;
                                }
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].snp_cpg_name))
                            {
                                VvArgs += " " + "-snp_cpg" + " " + vvInfo.oInServVV[0].snp_cpg_name;
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].usr_cpg_name))
                            {
                                VvArgs += " " + "-usr_cpg" + " " + vvInfo.oInServVV[0].usr_cpg_name;
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].name))
                            {
                                VvArgs += " " + vvInfo.oInServVV[0].name;
                            }
                            // Size in MB is virtualsz times blocksize divided by 1024 * 1024,
                            // truncated to an int. For example 2097152 * 512 / 1048576 = 1024,
                            // which appends " 1024". A product of zero or less adds no size.
                            double vvkbSize = Convert.ToDouble(vvInfo.oInServVV[0].virtualsz);
                            double vvblkSize = Convert.ToDouble(vvInfo.oInServVV[0].blocksize);
                            double vvSizeinMb = (vvkbSize * vvblkSize) / (1024.0 * 1024.0);
                            if (vvSizeinMb > 0)
                            {
                                VvArgs += " " + ((int)vvSizeinMb).ToString();
                            }

                            //create a fully provisioned VV
                            CalvivoCli.createvv(vvInfo.oInServVV[0].name, false, VvArgs);

                            //we supplement the returned object with the real information.
                            vvInfo.oInServVV = CalvivoCli.getvv(vvInfo.oInServVV[0].name);
                        }
                        catch (Exception ex)
                        {
                            vvInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        // The payload now holds whatever getvv returned for the new name,
                        // replacing the caller's input, and RecordCount is fixed at 1.
                        vvInfo.RespHeader.RecordCount = 1;
                        vvInfo.RespHeader.State = HttpStatusCode.OK.ToString();
                        vvInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref vvInfo.RespHeader);
                    vvInfo.RespHeader.RecordCount = 1;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return vvInfo;
            }
        }

        /// <summary>
        /// This function creates new TPVVs in InServ. 
        /// </summary>
        public GetInServVVResult CreateTPVV(string InServ, string User, string Guid, GetInServVVResult vvInfo)
        {
            // Thin-provisioned form of CreateVV. It also adds the user-space limits -usr_al and
            // -usr_aw, passes usr_cpg_name after -usrboundary instead of -usr_cpg, and calls
            // createvv with the thin flag true.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

            using (new funcTrace())
            {
                try
                {
                    CalvivoTclClient CalvivoCli = RecordClientInfo(Guid);

                    //Lock down so no others can do dispatch using this calvivo connection until this is done.
                    lock (CalvivoCli.LockConnObject)
                    {
                        CalvivoCli.ResetActivityHistoryList();
                        try
                        {
                            string VvArgs = "";
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].alimit))
                            {
                                if (Convert.ToInt32(vvInfo.oInServVV[0].alimit) > 0)
                                {
                                    VvArgs += " " + "-usr_al" + " " + vvInfo.oInServVV[0].alimit;
                                }
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].awarn))
                            {
                                if (Convert.ToInt32(vvInfo.oInServVV[0].awarn) > 0)
                                {
                                    VvArgs += " " + "-usr_aw" + " " + vvInfo.oInServVV[0].awarn;
                                }
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].alimit2))
                            {
                                if (Convert.ToInt32(vvInfo.oInServVV[0].alimit2) > 0)
                                {
                                    VvArgs += " " + "-snp_al" + " " + vvInfo.oInServVV[0].alimit2;
                                }
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].awarn2))
                            {
                                if (Convert.ToInt32(vvInfo.oInServVV[0].awarn2) > 0)
                                {
                                    VvArgs += " " + "-snp_aw" + " " + vvInfo.oInServVV[0].awarn2;
                                }
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].snp_cpg_name))
                            {
                                VvArgs += " " + "-snp_cpg" + " " + vvInfo.oInServVV[0].snp_cpg_name;
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].usr_cpg_name))
                            {
                                VvArgs += " " + "-usrboundary" + " " + vvInfo.oInServVV[0].usr_cpg_name;
                            }
                            if (!string.IsNullOrEmpty(vvInfo.oInServVV[0].name))
                            {
                                VvArgs += " " + vvInfo.oInServVV[0].name;
                            }
                            double vvkbSize = Convert.ToDouble(vvInfo.oInServVV[0].virtualsz);
                            double vvblkSize = Convert.ToDouble(vvInfo.oInServVV[0].blocksize);
                            // Same size rule as CreateVV: virtualsz times blocksize over 1024 *
                            // 1024, truncated, and left out when zero or less.
                            double vvSizeinMb = (vvkbSize * vvblkSize) / (1024.0 * 1024.0);
                            if (vvSizeinMb > 0)
                            {
                                VvArgs += " " + ((int)vvSizeinMb).ToString();
                            }

                            //create a thinly provisioned VV
                            CalvivoCli.createvv(vvInfo.oInServVV[0].name, true, VvArgs);

                            //we supplement the returned object with the real information.
                            vvInfo.oInServVV = CalvivoCli.getvv(vvInfo.oInServVV[0].name);
                        }
                        catch (Exception ex)
                        {
                            vvInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                            throw ex;
                        }
                        vvInfo.RespHeader.RecordCount = 1;
                        vvInfo.RespHeader.State = HttpStatusCode.OK.ToString();
                        vvInfo.RespHeader.activityHistoryList = CalvivoCli.GetActivityHistoryList();
                    }
                }
                catch (Exception ex)
                {
                    ProcessWebExceptionToHeader(ex, ref vvInfo.RespHeader);
                    vvInfo.RespHeader.RecordCount = 1;
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) throw ex;
                }
                return vvInfo;
            }
        }

        /// <summary>
        /// This function closes an existing session if session timeout is not -1.
        /// </summary>
        /// <param name="InServ">InServ name</param>
        /// <param name="User">User name</param>
        /// <returns>HTTP Return Code</returns>
        public string LogoffSession(string InServ, string User, string Guid)
        {
            // CloseSession result codes map to 0 for "OK", -1 for "only persistent sessions can be
            // closed" and -2 for "session not found". Any other code returns an empty string. Guid
            // goes to CloseSession unchanged, without the lookup RecordClientInfo does.
            using (new funcTrace())
            {
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) { WebOperationContext.Current.OutgoingResponse.Headers["Cache-Control"] = "no-cache"; }

                //Delete session object only if session can be removed
                int res = CalvivoGlobResObj.CloseSession(Guid);

                string rMsg = "";

                switch (res)
                {
                    case 0: rMsg = HttpStatusCode.OK.ToString(); break;
                    case -1:
                        rMsg = "Failed. Only persistent session can be closed"; break;
                    case -2:
                        rMsg = "Failed. Session ID not found."; break;
                }

                return rMsg;
            }
        }

        /// <summary>
        /// This function adds new items to the end of an existing array.
        /// </summary>
        /// <typeparam name="T">Type of the entity to be added to the array</typeparam>
        /// <param name="target">The array tp be updated</param>
        /// <param name="items">Individual elements to be added to the array</param>
        public static void AppendToArray<T>(ref T[] target, params T[] items)
        {
            // A null target is first given an empty array, so the same resize and copy work either
            // way. Example: [a, b] with items (c, d) becomes [a, b, c, d]; a null target with (c)
            // becomes [c].
            int currentSize = 0;
            if (target == null)
            {
                Array.Resize<T>(ref target, 0);
            }
            else
            {
                currentSize = target.Length;
            }
            Array.Resize<T>(ref target, currentSize + items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                target[currentSize + i] = items[i];
            }
        }

        /// <summary>
        /// This function removes an item from an existing array at the specificed index
        /// </summary>
        /// <typeparam name="T">Type of the element in the array</typeparam>
        /// <param name="target">The array to be updated</param>
        /// <param name="index">The index from where the element should be removed</param>
        /// <param name="bShrinkList">Flag to tell if the size of the array should be reduced</param>
        public void RemoveFromArray<T>(ref T[] target, int index, bool bShrinkList)
        {
            // Valid indexes run from the lower to the upper bound, so an empty array rejects every
            // index with ArgumentOutOfRangeException.
            if (index < target.GetLowerBound(0) || index > target.GetUpperBound(0))
            {
                throw new ArgumentOutOfRangeException("index", index, string.Concat("Array index out of bounds."));
            }

            // Now, let's see if we're trying to push an item out of the array when bShrinkList is false, or if we're trying to remove the last item in the array when bShrinkList is true 
            if (index < target.GetUpperBound(0))
            {
                // Shifts the elements after index one place left. Removing index 1 from [a, b, c,
                // d] gives [a, c, d, d].
                Array.Copy(target, index + 1, target, index, target.Length - index - 1);
            }
            if (bShrinkList)
            {
                int upperBoundToKeep = target.Length - 1;
                // With shrinking, the duplicated last slot is cut off: [a, c, d].
                Array.Resize(ref target, upperBoundToKeep);
            }
            else
            {
                // Without shrinking, the duplicated last slot is set to null, giving [a, c, d,
                // null] for reference types.
                target.SetValue(null, target.GetUpperBound(0));
            }
        }

        /// <summary>
        /// This function a unique session ID based on InServ name, UserId, host name and local port number
        /// </summary>
        /// <param name="UrlPrefix">http prefix</param>
        /// <param name="InServ">InServ name</param>
        /// <param name="User">InServ User Name</param>
        /// <param name="password">InServ User Password</param>
        /// <returns>A unique session ID in URI format</returns>
        private Uri GetCalvivoSession(string UrlPrefix, string InServ, string User, string password, PasswordType passtype, Boolean usessl, string signature, int iKeepAliveTimeout)
        {
            using (new funcTrace())
            {
                // Reuse is tried only when sessions can time out (value other than -1) and the
                // caller sent a signature. With timeout -1 every login opens a new session.
                if ((CalvivoTclLoginSvc.CalvivoGlobResObj.sessionTimeoutValue != -1) &&
                    (!string.IsNullOrEmpty(signature)))
                {
                    lock (CalvivoTclLoginSvc.CalvivoGlobResObj.lockSessObject)
                    {
                        foreach (KeyValuePair<string, CalvivoTclSessionSvc> pair in CalvivoTclLoginSvc.CalvivoGlobResObj.sessionPool)
                        {
                            // Reuse needs an exact match of user, password, array name, SSL flag
                            // and a non-empty signature. A match returns the existing key as the
                            // URL without opening any connection.
                            if ((pair.Value.User.CompareTo(User) == 0) && (pair.Value.Password.CompareTo(password) == 0) &&
                                (pair.Value.InServ.CompareTo(InServ) == 0) && (pair.Value.UseSSL == usessl) &&
                                !string.IsNullOrEmpty(pair.Value.Signature) && !string.IsNullOrEmpty(signature) &&
                                (pair.Value.Signature.CompareTo(signature) == 0))
                            {
                                RMWALog.Always("Existing session has been found.");
                                return new Uri(pair.Key.ToString());
                            }
                        }
                    }
                }
                else
                {
                    if (CalvivoTclLoginSvc.CalvivoGlobResObj.sessionTimeoutValue == -1)
                    {
                        RMWALog.Always("Session has no timeout. Open a new session for the request.");
                    }
                }

                // The command port follows the SSL flag: tclportSSL when usessl is true,
                // tclportNonSSL otherwise.
                CalvivoTclClient CalvivoCli = new CalvivoTclClient(InServ, User, password, passtype, usessl, usessl ? tclportSSL : tclportNonSSL, signature);


                RMWALog.Always("Test connection to <" + InServ + ">");
                // Open tests the connection before anything is added to the pool. Any failure
                // propagates to the login's catch, and no session entry is created.
                CalvivoCli.Open();
                RMWALog.Always("End of connection test to <" + InServ + ">");

                // Defaults to BaseUrl, so in-process callers and requests without context get
                // session URLs on the service's own host name.
                string hostName = UrlPrefix;
                if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService)
                {
                    OperationContext context = OperationContext.Current;
                    if (context != null)
                    {
                        try
                        {
                            MessageProperties prop = context.IncomingMessageProperties;
                            RemoteEndpointMessageProperty endpoint = prop[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                            HttpRequestMessageProperty request = prop[HttpRequestMessageProperty.Name] as HttpRequestMessageProperty;

                            ////Hook client session to the Uri (URL) received by the from the end user via the web service report
                            ////InForm session will still use the original hostname.
                            if (UrlPrefix.StartsWith("https")) { hostName = "https://" + prop.Via.Authority; }
                            else { hostName = "http://" + prop.Via.Authority; }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                //create a session ID first: url / InServ / User / guid
                Uri tUri = new Uri(hostName + "/" + InServ + "/" + User + "/" + System.Guid.NewGuid().ToString().Replace("-", ""));
                // The session object gets the same credentials, port and connected client as
                // above, plus the keep-alive timeout taken from the shared resource by the login.
                CalvivoTclSessionSvc newSess = new CalvivoTclSessionSvc(InServ, User, password, passtype, usessl, usessl ? tclportSSL : tclportNonSSL, signature, CalvivoCli);
                newSess.SetTclKeepAliveTimeout(iKeepAliveTimeout);

                RMWALog.Always("New session has been opened for access to <" + InServ + "> with Session ID <" + tUri + ">");
                lock (CalvivoTclLoginSvc.CalvivoGlobResObj.lockSessObject)
                {
                    CalvivoTclLoginSvc.CalvivoGlobResObj.sessionPool.Add(tUri.ToString(), newSess);
                }
                return tUri;

            }
        }

        /// <summary>
        /// Runs before the host exists: the trace is opened first, then ports and timeout are read,
        /// and BaseUrl is built from them.
        /// </summary>
        public static void InitializeVariables(bool bSecured)
        {
            using (new funcTrace())
            {
                string sServicePort = ConstData.CONN_PORT_DEFAULT.ToString();
                // Log setup comes first so the session and port steps, and the start methods after
                // them, have an open trace to write to.
                ReloadLogInfo();
                // bGetPort true makes ReloadSessionInfo read the service and command ports from
                // the registry as well as the timeout.
                ReloadSessionInfo(true, ref sServicePort);

                if (bSecured) { BaseUrl = "https://" + System.Net.Dns.GetHostName() + ":" + sServicePort; }
                else { BaseUrl = "http://" + System.Net.Dns.GetHostName() + ":" + sServicePort; }

            }
        }

        /// <summary>
        /// Reads the log path and level from the registry, opens a per-process trace file and
        /// starts the log thread. Missing registry data leaves the defaults.
        /// </summary>
        public static void ReloadLogInfo()
        {
            using (new funcTrace())
            {
                /// Read registry for debug file settings

                string logpath = "";
                int loglevel = ConstData.LOG_DEFAULT_LEVEL;

                try
                {
                    // If the key is missing, OpenSubKey returns null and the next call throws. The
                    // empty catch then leaves logpath "" and the default level, so the log goes to
                    // the working directory.
                    Microsoft.Win32.RegistryKey regkey =
                         Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZENTETRA\\RMWEBACCESS");
                    logpath = (string)regkey.GetValue("LogPath", "");
                    // A trailing backslash is added so the file name can be appended directly,
                    // e.g. "C:\logs" becomes "C:\logs\".
                    if (logpath.EndsWith("\\") == false) { logpath += "\\"; }
                    // The cast to int means LogLevel must be stored as a DWORD. Any other type
                    // throws, the catch swallows it, and the default level stays.
                    loglevel = (int)regkey.GetValue("LogLevel", ConstData.LOG_DEFAULT_LEVEL);
                    regkey.Close();
                }
                catch (Exception) { }
                // dont use Assembly.GetExecutingAssembly() for self hosted apps
                string sExeName = Assembly.GetEntryAssembly().ManifestModule.Name;
                // strip off the file type extension. This helps locate the debug log.
                if (sExeName.EndsWith(".exe"))
                {
                    // Drops ".exe" so the log name holds only the program name, e.g. "svc.exe"
                    // becomes "svc".
                    sExeName = sExeName.Substring(0, sExeName.Length - 4);
                }
                // The process id keeps parallel instances apart, e.g. C:\logs\RMWA_svc.1200.log
                // for program svc with process id 1200.
                RMWALog.OpenTrace(logpath + "RMWA_" + sExeName + "." + System.Diagnostics.Process.GetCurrentProcess().Id + ".log");
                RMWALog.StartLogThread();

                // The level is assigned only when it differs from the current one.
                if (RMWALog.TraceLevel != loglevel) { RMWALog.TraceLevel = loglevel; }

            }
        }
        /// <summary>
        /// Sets the session timeout and, when bGetPort is true, the service and command ports,
        /// first to defaults and then from the registry. With bGetPort false the ports and
        /// sServicePort keep their current values and only the timeout is reloaded.
        /// </summary>
        public static void ReloadSessionInfo(bool bGetPort, ref string sServicePort)
        {
            using (new funcTrace())
            {
                CalvivoGlobResObj.SetSessionTimeOut(ConstData.SESSION_TIMEOUT_DEFAULT_HOUR); //set the default to 5 hours

                //When bGetPort is set to true, mean the service is started with registry default values.  We are not trying to reload on this action.
                //When bGetPort is set to false, mean the service is re-started from the cli which has no idea about service port information passed by user.
                if (bGetPort) { sServicePort = ConstData.CONN_PORT_DEFAULT.ToString(); tclportSSL = ConstData.TCL_SSL_PORT; tclportNonSSL = ConstData.TCL_NON_SSL_PORT; }

                try
                {
                    // A missing key makes regkey null, so the first GetValue throws and every
                    // default set above remains.
                    Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ZENTETRA\\RMWEBACCESS");
                    if (bGetPort)
                    {
                        // The casts mean Port must be a string value and the command ports and
                        // SessTimeout must be DWORDs. A value of another type throws
                        // InvalidCastException, the catch swallows it, and every value after the
                        // failing one keeps its default.
                        sServicePort = (string)regkey.GetValue("Port", ConstData.CONN_PORT_DEFAULT.ToString());
                        tclportSSL = (int)regkey.GetValue("TCLSSLPort", ConstData.TCL_SSL_PORT);
                        tclportNonSSL = (int)regkey.GetValue("TCLNonSSLPort", ConstData.TCL_NON_SSL_PORT);
                    }
                    // The registry timeout replaces the default only if this line is reached.
                    // SetSessionTimeOut is given the number unchanged.
                    CalvivoGlobResObj.SetSessionTimeOut((int)regkey.GetValue("SessTimeout", ConstData.SESSION_TIMEOUT_DEFAULT_HOUR));
                    regkey.Close();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// This function grabs client request information such as message properties, find the right TCL session and relay this information to the session for request relay.
        /// </summary>
        /// <param name="Guid">guid</param>
        /// <returns>Target InServ Driver interface</returns>
        private CalvivoTclClient RecordClientInfo(string Guid)
        {
            // In web mode each request's caller address, port, method and URI are logged before
            // the session lookup, so failed lookups are traced too.
            if (CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService)
            {
                ////Operational Context that allows developers to access instance context and message context for the current method invocation. Can be used on the client side (OneWay calls) to diagnose system functionality 
                OperationContext context = OperationContext.Current;
                if (context != null)
                {
                    ////The object that represents all message properties that can be accessed inside an operation context.
                    MessageProperties prop = context.IncomingMessageProperties;
                    RemoteEndpointMessageProperty endpoint = prop[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                    HttpRequestMessageProperty request = prop[HttpRequestMessageProperty.Name] as HttpRequestMessageProperty;
                    // The null-conditional operators keep the log line from throwing when the
                    // endpoint or HTTP request property is absent.
                    RMWALog.Always("Request from: " + endpoint?.Address + ",Port#: " + endpoint?.Port + ", Requested Method: " + request?.Method + ", Requested URI: " + prop.Via.AbsoluteUri); // Mono gives no remote endpoint property
                }
            }
            // An empty Guid cannot match any pool key, so it fails here with the same message as
            // an unknown one.
            if (string.IsNullOrEmpty(Guid))
            {
                throw new Exception("No matching session is found for the requested operation");
            }
            // The pool's lock keeps logins and the session monitor from changing it during the search.
            lock (CalvivoTclLoginSvc.CalvivoGlobResObj.lockSessObject)
            {
                foreach (KeyValuePair<string, CalvivoTclSessionSvc> pair in CalvivoTclLoginSvc.CalvivoGlobResObj.sessionPool)
                {
                    //Loop and find the right session
                    string sessionKey = pair.Key.ToString();
                    if (string.Equals(sessionKey, Guid, StringComparison.Ordinal) ||
                        sessionKey.EndsWith("/" + Guid, StringComparison.Ordinal))
                    {
                         ////If TCL connection is in inconsistent status, attempt to reset the connection so the connection is fixed after request.
                        lock (pair.Value.lockAccess)
                        {
                            // Every request refreshes the last-access time under the session's own
                            // lock. Its value is written for the session monitor, and this method
                            // does not read it.
                            pair.Value.dtLastAccessTime = DateTime.Now;
                            // The connection is rebuilt when a connection timeout is configured,
                            // the worker-off handle is signaled (WaitOne(0) tests it without
                            // blocking) and the connection monitor is idle, or whenever the client
                            // reports no connection. This happens before the client is handed out.
                            if ((pair.Value.iTclConnTimeout > 0 &&
                                pair.Value.WorkerOffHandle.WaitOne(0) &&
                                !pair.Value.svcTclConnMonitorWorker.IsBusy) || !pair.Value.CalvivoCli.IsConn())
                            {
                                pair.Value.EstablishTclConn(null);
                            }
                        }
                        // The client is returned after both pool and session locks are released.
                        // Callers then take the client's LockConnObject, so the session lock is
                        // never held while an array command runs.
                        return pair.Value.CalvivoCli;
                    }
                }
            }

            throw new Exception("No matching session is found for the requested operation");
        }

        /// <summary>
        /// This function processes exception generated by web sublayers.
        /// </summary>
        /// <param name="e">Exception</param>
        private void ProcessWebException(Exception e)
        {
            // Turns an exception into an HTTP status on the current response: 500 with the
            // exception message by default, or the status code and description a
            // CalvivoTclWebException carries. Outside web mode, or without a web context, nothing
            // is set.
            string retMsg = e.Message;
            HttpStatusCode retCode = HttpStatusCode.InternalServerError;
            CalvivoTclWebException tTmpEx = e as CalvivoTclWebException;
            if (tTmpEx != null)
            {
                retCode = tTmpEx.StatusCode;
                retMsg = tTmpEx.StatusDescription;
            }
            if ((CalvivoTclLoginSvc.CalvivoGlobResObj.bRunAsWebService) && (WebOperationContext.Current != null))
            {
                WebOperationContext.Current.OutgoingResponse.StatusCode = retCode;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = retMsg;
            }
        }
        private void ProcessWebExceptionToHeader(Exception e, ref ResponseHeader RespHeader)
        {
            // Defaults to "InternalServerError" with the exception message. A
            // CalvivoTclWebException overrides both, e.g. StatusCode NotFound gives State
            // "NotFound" and its StatusDescription as the message. RecordCount and the activity
            // history are left for the caller, and the exception is printed through
            // Util.PrintException.
            RespHeader.ErrorMessage = e.Message;
            RespHeader.State = HttpStatusCode.InternalServerError.ToString();

            CalvivoTclWebException tTmpEx = e as CalvivoTclWebException;
            if (tTmpEx != null)
            {
                RespHeader.State = tTmpEx.StatusCode.ToString();
                RespHeader.ErrorMessage = tTmpEx.StatusDescription;
            }
            Util.PrintException(e);
        }
    }
}
