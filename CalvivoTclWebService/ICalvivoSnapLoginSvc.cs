/*
 * Declares the REST surface of the service. Each operation maps an HTTP method and a URI template
 * to a method and returns its result as unwrapped JSON. Three routes stand outside any prefix: the
 * query-string login, the POST login and Ping. Every other route begins with
 * ConstData.SESS_PREFIX_TEMPLATE, so its first three path segments bind to InServ, User and Guid
 * before the resource part. Reads use GET, creates and updates POST a single bare JSON body, and
 * deletes use DELETE. Several paths are shared, and the HTTP method decides which operation
 * handles them.
 */
namespace CalvivoTclWebService
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using CalvivoTcl;
    using TalteNia;

    /// <summary>
    /// Every name in braces in a template must match a parameter of its method. A template that
    /// names no parameter, or a parameter no template or body accounts for, fails when the service
    /// host validates the contract.
    /// </summary>
    [ServiceContract]
    public interface ICalvivoSnapLoginSvc
    {
        /// <summary>
        /// Query names differ from parameter names here: PasswordType binds to PassType and SSL
        /// binds to UseSSL. For example,
        /// "Service?InServ=a&amp;User=u&amp;Password=p&amp;PasswordType=1&amp;SSL=true&amp;Signature=s"
        /// gives PassType 1 and UseSSL true. Text that cannot convert to int or bool fails before
        /// the method runs. A missing query value takes the parameter's default (0, false or null).
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = 
         "Service?" + 
                "InServ={InServ}&" +
                "User={User}&" +
                "Password={Password}&" +
                "PasswordType={PassType}&" +
                "SSL={UseSSL}&" +
                "Signature={Signature}"
        )]
        string GetServiceEndPointUrl(string InServ, 
                                      string User, 
                                      string Password, 
                                      int PassType, 
                                      bool UseSSL,
                                      string Signature);

        /// <summary>
        /// The CalvivoLogin is the single bare body parameter, so it is read from the POST body as
        /// JSON instead of from the URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(
            Method = "POST", 
            BodyStyle = WebMessageBodyStyle.Bare, 
            ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "Login")
        ]
        string GetServiceEndPointUrl2(CalvivoLogin loginInfo);

        /// <summary>
        /// Takes no parameters and no session prefix, so it can be called with no InServ, User or
        /// Guid.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Ping")]
        StatusInfo GetServiceStatusInfo();

        //GetVv
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VV")]
        GetInServVVResult GetVvCollection(string InServ,
                                        string User,
                                        string Guid);

        /// <summary>
        /// Adds a fourth segment, so ".../VV/vol1" gives VvName "vol1". A DELETE on this path
        /// reaches DeleteVv.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VV" + "/" +
                "{VvName}")]
        GetInServVVResult GetVv(string InServ,
                                          string User,
                                          string Guid,
                                          string VvName);

        /// <summary>
        /// "VVSet" is a whole literal segment, not an extension of "VV", so ".../VVSet" never
        /// matches the VV routes.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VVSet" 
        )]
        GetInServVVSetResult GetVvSetCollection(string InServ,
                                        string User,
                                        string Guid);

        /// <summary>
        /// SetName comes from the segment after the literal VVSet.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VVSet" + "/" +
                "{SetName}"
        )]
        GetInServVVSetResult GetVvSet(string InServ,
                                          string User,
                                          string Guid,
                                          string SetName);
       
        /// <summary>
        /// "VVSet" and "ByVVName" join with no slash into one literal segment. The route is
        /// therefore ".../VVSetByVVName/{VVName}", distinct from ".../VVSet/{SetName}".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VVSet" + "ByVVName" + "/" +
                "{VVName}"
        )]
        GetInServVVSetResult GetVvSetByVVName(string InServ,
                                          string User,
                                          string Guid,
                                          string VVName);

        /// <summary>
        /// Same layout as the VV set routes, under the literal segment HostSet.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "HostSet" 
        )]
        GetInServHostSetResult GetHostSetCollection(string InServ,
                                        string User,
                                        string Guid);

        /// <summary>
        /// For example, ".../HostSet/grp1" gives SetName "grp1".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "HostSet" + "/" +
                "{SetName}"
        )]
        GetInServHostSetResult GetHostSet(string InServ,
                                          string User,
                                          string Guid,
                                          string SetName);

        /// <summary>
        /// The literals again join into one segment, "HostSetByHostName". For example,
        /// ".../HostSetByHostName/h1" gives HostName "h1".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "HostSet" + "ByHostName" + "/" +
                "{HostName}"
        )]
        GetInServHostSetResult GetHostSetByHostName(string InServ,
                                          string User,
                                          string Guid,
                                          string HostName);
           
        
        /// <summary>
        /// POST on ".../VVWWN". The request list arrives as the bare body of type
        /// GetInServVVResult, the same type the method returns.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, Method="POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VV" + "WWN")]
        GetInServVVResult GetVvCollectionByWwn(string InServ,
                                        string User,
                                        string Guid,
                                        GetInServVVResult VvList);

        /// <summary>
        /// The first segment after the prefix is the literal VVWWN, so ".../VVWWN/x" cannot be
        /// mistaken for ".../VV/{VvName}". A path segment binds only to a string parameter, so Wwn
        /// stays a string.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VV" + "WWN" + "/" +
                "{Wwn}")]
        GetInServVVResult GetVvByWwn(string InServ,
                                    string User,
                                    string Guid,
                                    string Wwn);




        /// <summary>
        /// DELETE on the same path as GetVv. The query name "nowait" binds to the bool
        /// EnableNoWait, so "?nowait=true" gives true. With the query value absent it takes false.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method="DELETE", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE + 
                "VV" + "/" +
                "{VvName}" +
                "?" + "nowait" + "={EnableNoWait}")]
        string DeleteVv(string InServ,
                        string User,
                        string Guid,
                        string VvName,
                        bool EnableNoWait);

        /// <summary>
        /// POST on the same path GetVvCollection serves with GET. The body and the reply are both
        /// GetInServVVAttributeResult.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method="POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE + 
                "VV")]
        GetInServVVAttributeResult ManageVV(string InServ,
                                                string User,
                                                string Guid, 
                                                GetInServVVAttributeResult VvAttribute);

        /// <summary>
        /// CreateVV and CreateTPVV have identical signatures and body types. Only the literal
        /// segment routes a request to one or the other.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method = "POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "CreateVV")]
        GetInServVVResult CreateVV(string InServ,
                                                string User,
                                                string Guid, 
                                                GetInServVVResult VvAttribute);

        /// <summary>
        /// Reached by POST ".../CreateTPVV". A body posted to ".../CreateVV" goes to the operation
        /// above instead.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method = "POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "CreateTPVV")]
        GetInServVVResult CreateTPVV(string InServ,
                                                string User,
                                                string Guid,
                                                GetInServVVResult VvAttribute);

        /// <summary>
        /// The posted GetInServVCResult is also the reply type.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method = "POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VC")]
        GetInServVCResult CreateVC(string InServ,
                                                string User,
                                                string Guid, 
                                                GetInServVCResult vcInfo);

        /// <summary>
        /// "VLun" and "VLunTemplate" are separate literal segments, so each collection has its own
        /// route.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VLun")]
        GetInServVlunResult GetVlunActiveCollection(string InServ,
                                        string User,
                                        string Guid);

        /// <summary>
        /// Returns the same result type as the active VLun collection. Only the literal segment
        /// differs.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VLunTemplate")]
        GetInServVlunResult GetVlunTemplateCollection(string InServ,
                                        string User,
                                        string Guid);

        /// <summary>
        /// GET ".../VLun/vol1" gives VvName "vol1". A DELETE on this path goes to DeleteVlun.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VLun" + "/" +
                "{VvName}")]
        GetInServVlunResult GetVlunActive(string InServ,
                                          string User,
                                          string Guid,
                                          string VvName);

        /// <summary>
        /// The name segment follows the literal VLunTemplate rather than VLun.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VLunTemplate" + "/" +
                "{VvName}")]
        GetInServVlunResult GetVlunTemplate(string InServ,
                                          string User,
                                          string Guid,
                                          string VvName);

        /// <summary>
        /// POST on ".../VLun", the path the active collection serves with GET. The body and the
        /// reply share one type.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method="POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VLun")
        ]
        GetInServVlunAttributeResult ManageVlun(string InServ,
                                                string User,
                                                string Guid,
                                                GetInServVlunAttributeResult vlunInfo);
        
        /// <summary>
        /// The query name "filter" binds to arg. For example, DELETE ".../VLun/vol1?filter=x" gives
        /// VVName "vol1" and arg "x". Unlike RemoveTemplate, it returns a plain string.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method = "DELETE", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE + 
                "VLun" + "/" +
                "{VVName}" +
                "?filter={arg}" 
        )]
        string DeleteVlun(string InServ,
                        string User,
                        string Guid,
                        string VVName,
                        string arg);



        /// <summary>
        /// Mount and UnMount both take and return GetInServMountResult. Only the literal segment
        /// tells them apart.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method="POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Mount")
        ]
        GetInServMountResult MountSnapshot(string InServ,
                                                string User,
                                                string Guid,
                                                GetInServMountResult mountInfo);

        /// <summary>
        /// Reached by POST ".../UnMount". The body has the same shape as for Mount.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method="POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "UnMount")
        ]
        GetInServMountResult UnMountSnapshot(string InServ,
                                                string User,
                                                string Guid,
                                                GetInServMountResult mountInfo);

        /// <summary>
        /// Collection form, with only the prefix parameters.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Host")]
        GetInServHostResult GetHostCollection(string InServ,
                                        string User,
                                        string Guid);

        /// <summary>
        /// ".../Host/h1" gives HostName "h1".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Host" + "/" +
                "{HostName}")]
        GetInServHostResult GetHost(string InServ,
                                    string User,
                                    string Guid,
                                    string HostName);

        /// <summary>
        /// SysInfo, VersionInfo and LicenseInfo take nothing beyond the prefix parameters.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "SysInfo")]
        GetInServSystemResult GetSystemInfo(string InServ,
                                            string User,
                                            string Guid);

        /// <summary>
        /// Same prefix-only layout, under the literal segment VersionInfo.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VersionInfo")]
        GetInServVersionResult GetVersionInfo(string InServ,
                                            string User,
                                            string Guid);
 
        /// <summary>
        /// Same prefix-only layout, under the literal segment LicenseInfo.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "LicenseInfo")]
        GetInServLicenseResult GetLicenseInfo(string InServ,
                                            string User,
                                            string Guid);

        /// <summary>
        /// Cpg has a collection form and a single-name form on the same path root.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Cpg")]
        GetInServCpgResult GetCpgCollection(string InServ,
                                        string User,
                                        string Guid);
            
        /// <summary>
        /// ".../Cpg/c1" gives CpgName "c1".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Cpg" + "/" +
                "{CpgName}")]

        GetInServCpgResult GetCpg(string InServ,
                                  string User,
                                  string Guid,
                                  string CpgName);
        /// <summary>
        /// The command travels in the query name "Command". For example, ".../Raw?Command=abc"
        /// gives RawCommand "abc". Characters such as spaces must be URL-encoded by the client and
        /// arrive decoded.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Raw" +
                "?" + "Command" + "={RawCommand}")]
        GetInServRawDataResult GetRawData(string InServ,
                                  string User,
                                  string Guid,
                                  string RawCommand);

        /// <summary>
        /// POST ".../Promote". The posted GetInServPromoteResult is also the reply type.
        /// </summary>
        [OperationContract]
        [WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method = "POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Promote")
        ]
        GetInServPromoteResult PromoteVC(string InServ,
                                                string User,
                                                string Guid, 
                                                GetInServPromoteResult promoteInfo);

        /// <summary>
        /// A filter in the query binds to arg. Without it, arg is null.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "RemoteCopy" + 
                "?filter={arg}")]
        GetInServRemoteCopyResult GetRemoteCopyCollection(string InServ,
                                        string User,
                                        string Guid,
                                        string arg);

        /// <summary>
        /// GroupName comes from the segment after RemoteCopy, with no filter.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "RemoteCopy" + "/" +
                "{GroupName}")]
        GetInServRemoteCopyResult GetRemoteCopy(string InServ,
                                  string User,
                                  string Guid,
                                  string GroupName);

        /// <summary>
        /// Same pattern as RemoteCopy, with the query name filter bound to arg.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "RSV" +
                "?filter={arg}")]
        GetInServRSVResult GetInServRSVCollection(string InServ,
                                        string User,
                                        string Guid,
                                        string arg);

        /// <summary>
        /// ".../RSV/vol1" gives VVName "vol1".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "RSV" + "/" +
                "{VVName}")]
        GetInServRSVResult GetInServRSV(string InServ,
                                  string User,
                                  string Guid,
                                  string VVName);

        /// <summary>
        /// Port has only the collection form. Its filter binds to arg.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Port" +
                "?filter={arg}")]
        GetInServPortResult GetInServPort(string InServ,
                                        string User,
                                        string Guid,
                                        string arg);   

        /// <summary>
        /// Alerts also has only the collection form with a filter.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Alerts" +
                "?filter={arg}")]
        GetAlertResult GetAlerts(string InServ,
                                        string User,
                                        string Guid,
                                        string arg);

        /// <summary>
        /// A read carried by POST: the request criteria arrive in the body as GetEventLogResult,
        /// the same type as the reply.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, 
            Method="POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "EventLogs")
        ]
        GetEventLogResult GetEventLogs(string InServ,
                                                string User,
                                                string Guid,
                                                GetEventLogResult eventReq);

        /// <summary>
        /// TypesInfo, UserInfo and UserConnInfo each take only the prefix parameters.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "TypesInfo")]
        GetInServTypesResult GetTypes(string InServ,
                                      string User,
                                      string Guid);

        /// <summary>
        /// Prefix-only, under the literal segment UserInfo.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "UserInfo")]
        GetInServUserResult GetUser(string InServ,
                                      string User,
                                      string Guid);

        /// <summary>
        /// Prefix-only. "UserConnInfo" is a different literal segment from "UserInfo".
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "UserConnInfo")]
        GetInServUserConnResult GetUserConn(string InServ,
                                      string User,
                                      string Guid);

        /// <summary>
        /// Tasks has a filtered collection form and a single-task form.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Tasks" +
                "?filter={arg}")]
        GetInServTaskResult GetTasks(string InServ,
                                    string User,
                                    string Guid, 
                                    string arg);

        /// <summary>
        /// Path segments bind only to strings, so TaskID is a string even when it holds a number.
        /// For example, ".../Tasks/42" gives "42".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Tasks" + "/" +
                "{TaskID}")]
        GetInServTaskResult GetTaskDetail(string InServ,
                                            string User,
                                            string Guid,
                                            string TaskID);

        /// <summary>
        /// Logoff is a GET with only the prefix parameters, and it returns a plain string.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "Logoff")]
        string LogoffSession(string InServ,
                            string User,
                            string Guid);


        /// <summary>
        /// Prefix-only, under the literal segment DateInfo.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "DateInfo")]
        GetInServDateResult GetDateInfo(string InServ,
                                        string User,
                                        string Guid);

        /// <summary>
        /// LD has a collection form and a single-name form.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "LD")]
        GetInServLDResult GetLDCollection(string InServ,
                                          string User,
                                          string Guid);

        /// <summary>
        /// ".../LD/ld1" gives LDName "ld1".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "LD" + "/" +
                "{LDName}")]
        GetInServLDResult GetLD(string InServ,
                                string User,
                                string Guid,
                                string LDName);

        /// <summary>
        /// VVMap has only the per-name form, with no collection route.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VVMap" + "/" +
                "{VVName}")]
        GetInServVvMapResult GetVVMap(string InServ,
                                        string User,
                                        string Guid,
                                        string VVName);

        /// <summary>
        /// The filter query binds to arg.
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "TemplateInfo" +
                "?filter={arg}")]
        GetInServTemplateResult GetTemplateCollection(string InServ,
                                        string User,
                                        string Guid,
                                        string arg);

        /// <summary>
        /// A DELETE on this path goes to RemoveTemplate instead.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "TemplateInfo" + "/" +
                "{TemplateName}")]
        GetInServTemplateResult GetTemplate(string InServ,
                                string User,
                                string Guid,
                                string TemplateName);

        /// <summary>
        /// CreateTemplate and SetTemplate state JSON as the request format explicitly. The other
        /// POST operations leave RequestFormat at its default.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json,
            Method = "POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE + "CreateTemplate")]
        GetInServTemplateResult CreateTemplate(string InServ, string User, string Guid, GetInServTemplateResult templateInfo);

        /// <summary>
        /// Same signature as CreateTemplate. Only the literal segment SetTemplate routes a request
        /// here.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json,
            Method = "POST", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE + "SetTemplate")]
        GetInServTemplateResult SetTemplate(string InServ, string User, string Guid, GetInServTemplateResult templateInfo);

        /// <summary>
        /// DELETE on the path GetTemplate serves with GET. Unlike DeleteVv and DeleteVlun, it
        /// returns the template result type rather than a string.
        /// </summary>
        [OperationContract, WebInvoke(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            Method = "DELETE", UriTemplate = ConstData.SESS_PREFIX_TEMPLATE + "TemplateInfo" + "/" + "{templateName}")]
        GetInServTemplateResult RemoveTemplate(string InServ, string User, string Guid, string templateName);

        /// <summary>
        /// "VVCpg" is one literal segment, distinct from both "VV" and "Cpg".
        /// </summary>
        [OperationContract, WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VVCpg")]
        GetInServVVCpgResult GetVVCpgCollection(string InServ,
                                        string User,
                                        string Guid);

        /// <summary>
        /// ".../VVCpg/vol1" gives VVName "vol1".
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = ConstData.SESS_PREFIX_TEMPLATE +
                "VVCpg" + "/" +
                "{VVName}")]
        GetInServVVCpgResult GetVVCpg(string InServ,
                                        string User,
                                        string Guid,
                                        string VVName);
    }
}
