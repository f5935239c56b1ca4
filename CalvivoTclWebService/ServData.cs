/*
 * Holds shared settings: session and command timing limits, port and log-level ranges, registry
 * key and value names, the service name and version, and the URI prefix that every session route
 * in the service contract starts with. It also numbers the custom service commands.
 */
namespace CalvivoTclWebService
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Web;


    // using linq
    using System.Diagnostics;

    using Microsoft.Win32;

    using CalvivoTcl;
    using TalteNia;

    public class ConstData
    {
        /// <summary>
        /// 300000 ms is 5 minutes.
        /// </summary>
        public const int    SESSION_MONITOR_INTERVAL        = 300000; //miliseconds
        /// <summary>
        /// The default of 5 hours lies inside the bounds of 1 to 24 hours below.
        /// </summary>
        public const int    SESSION_TIMEOUT_DEFAULT_HOUR    = 5; //hours
        public const int    SESSION_TIMEOUT_MIN_HOUR        = 1; //hours
        public const int    SESSION_TIMEOUT_MAX_HOUR        = 24; //hours

        /// <summary>
        /// 300000 ms is 5 minutes, the same span as the session monitor interval.
        /// </summary>
        public const int    TCL_TIMEOUT_DEFAULT_MILISEC     = 300000; //miliseconds

        /// <summary>
        /// The default port lies inside the bounds of 1 to 65535, the highest TCP port number.
        /// </summary>
        public const int    CONN_PORT_DEFAULT               = 9998;
        public const int    CONN_PORT_MAX                   = 65535;
        public const int    CONN_PORT_MIN                   = 1;

        /// <summary>
        /// The default equals LOG_MAX_LEVEL, so the default is the top of the range.
        /// </summary>
        public const int    LOG_DEFAULT_LEVEL               = 10; //10 debug
        public const int    LOG_MIN_LEVEL                   = 1;
        public const int    LOG_MAX_LEVEL                   = 10; //Debug logging

        /// <summary>
        /// The SSL and non-SSL ports are separate constants.
        /// </summary>
        public const int    TCL_SSL_PORT                    = 5783;
        public const int    TCL_NON_SSL_PORT                = 5782;

        public const string TPDTCL_REGKEY                   = "SOFTWARE\\ZENTETRA\\RMWEBACCESS";
        public const string TPDTCLSVCNAME                   = "RMWebAccess";
        public const string TPDTCLVERSION                   = "2.3.0.2";

        public const string REG_NAME_SESSIONTIMEOUT         = "SessTimeout";
        public const string REG_NAME_LOGPATH                = "LogPath";
        public const string REG_NAME_LOGLEVEL               = "LogLevel";        
        public const string REG_NAME_SVCPORT                = "Port";
        public const string REG_NAME_TCLSSLPORT             = "TCLSSLPort";
        public const string REG_NAME_TCLNONSSLPORT          = "TCLNonSSLPort";
        
        /// <summary>
        /// It must be a compile-time constant, because the service contract concatenates it into
        /// UriTemplate attribute arguments.
        /// </summary>
        public const string SESS_PREFIX_TEMPLATE            = "{InServ}/{User}/{Guid}/";

        public const int    MaxLogQueue                     = 10000;
    }

    public enum CustomSvcCmd
    {
        /// <summary>
        /// The numbering starts at 128, so the following members become 129 and 130. Windows
        /// service custom command codes must fall between 128 and 255.
        /// </summary>
        ReloadLogInfo       = 128,
        ReloadSessionTimeout,
        GetSvcStatus,
    }
}    
