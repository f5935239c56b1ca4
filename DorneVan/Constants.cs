/*
 * Holds the numeric codes and fixed words used across the adapter: command results, error and
 * warning ids, the codes of the array management methods, numbered log notes and the literal words
 * matched in the array's replies. Several enums reuse one number for related conditions. For
 * example, 1012 is both RetCode.DIFFARRAY and rmErrorId.ARRAYID_NOT_MATCH, and 1022 is both
 * NODATAFOUND and REMOTECOPYGROUP_NOT_EXIST. An int code therefore reads differently depending on
 * which enum it is cast to.
 */
namespace DorneVan
{
    // Message codes: 1xxx are errors, 2xxx warnings, 3xxx log information and 5xxx console
    // prompts (see arrayMgm.GetMessageStringById); each has its text in MessageString.resx.

    /// <summary>
    /// Results of the SRM commands; errors share their codes with the literal ones the handlers use.
    /// </summary>
    public enum RetCode
    {
        SUCCESS = 0,
        UNEXCPECTEDERROR = 1001,
        DIFFARRAY = 1012,
        NODATAFOUND = 1022,
        RCNOTSYNCEDERROR = 1065,
        /// <summary>
        /// NEEDINPUTERROR shares 1073 with rmErrorId.INVALID_PARAMETER.
        /// </summary>
        NEEDINPUTERROR = 1073,
        MIXDEVICES = 1078,
        MISSINGRESOURCEERROR = 1079,
        RCUNUSUALSTATUSERROR = 2004,
        RCWARNINGERROR = 2005,
        RCWARNINGEROR2 = 2006,
    }

    /// <summary>
    /// Zero is also default(rmWarningId), so an unset value reads as SUCCEEDED.
    /// </summary>
    public enum rmWarningId
    {
        SUCCEEDED = 0,
    }

    public enum rmErrorId
    {
        ARRAYID_NOT_MATCH = 1012,
        PEER_ARRAYID_NO_MATCH = 1013,
        REMOTECOPYGROUP_NOT_EXIST = 1022,
        INVALID_CLI_RESPONSE = 1074,
        INVALID_PARAMETER = 1073,
    }

    /// <summary>
    /// A plain class used only as a scope for the nested ErrorId enum; it derives from nothing and
    /// cannot be thrown.
    /// </summary>
    public class SRAException
    {
        public enum ErrorId
        {
            FATAL_ERROR = 1001,
        }
    }

    /// <summary>
    /// EmptyMessage is 0, the value default(Messages) takes.
    /// </summary>
    public enum Messages
    {
        EmptyMessage = 0,
    }

    /// <summary>
    /// Codes of the arrayMgm methods, logged and reported with their message.
    /// </summary>
    public enum DorneVanErrorCodes
    {
        retSucc = 0,
        undefined = 1000,
        /// <summary>
        /// generalError is 1001, the same as RetCode.UNEXCPECTEDERROR and
        /// SRAException.ErrorId.FATAL_ERROR, so one int converts to a matching member in each.
        /// </summary>
        generalError = 1001,
        retFail = 1003,
        _noOutputFromCLI = 1004,
        cliOutputColumnMissing = 1005,
        cantAccessCALVIVOWebService = 1006,
        getInServSysInfoFailed = 1007,
        getInServFormVersionFailed = 1008,
        unsupportedInFormVersion = 1009,
        missingLicensedVersion = 1010,
        getInServVVFailed = 1011,
        getInServRemoteCopyFailed = 1015,
        getInServRemoteCopyInfoFailed = 1016,
        getInServRemoteCopyLinkStatusFailed = 1017,
        getRCGroupListFailed = 1018,
        getRCGroupVVInfoFailed = 1019,
        getRCTargetSysInfoFailed = 1021,
        remoteCopyGroupIsNotFound = 1023,
        getInServVlunFailed = 1027,
        getInServTaskFailed = 1028,
        taskIsNotFound = 1029,
        getInServDateFailed = 1031,
        getInServEventLogFailed = 1032,
        getInServPortInfoFailed = 1033,
        getInServHostPortInformationFailed = 1034,
        searchVVListFailed = 1035,
        vvIsNotFoundInList = 1036,
        startInServRemoteCopyFailed = 1037,
        stopInServRemoteCopyFailed = 1038,
        syncInServRemoteCopyFailed = 1039,
        failoverInServRemoteCopyFailed = 1040,
        recovInServRemoteCopyFailed = 1041,
        reverseInServRemoteCopyFailed = 1042,
        restoreInServRemoteCopyFailed = 1043,
        failoverTaskIDNotFound = 1044,
        recoverTaskIDNotFound = 1045,
        reverseTaskIDNotFound = 1046,
        createInServVCFailed = 1047,
        createInServVlunFail = 1048,
        removeExportInfoFailed = 1049,
        remVVROSnapFailure = 1050,
        remVVRWSnapFailure = 1051,
        RWSnapshotNotExported = 1052,
        getAvailableLunIDFailed = 1053,
        lunIDAlreadyInUse = 1054,
        fillSnapshotInfoFailed = 1056,
        getRecoveryPointInfoFailed = 1057,
        undefinedRecoveryPointType = 1058,
        recoveryPointIsAgedOut = 1059,
        wsRemoteCopySnapshotPromoteFail = 1062,
        /// <summary>
        /// waitForPromoteTimeout and WaitForPromoteTimeout differ only in letter case yet carry
        /// different codes, 1067 and 1071. A reference must keep the exact case to get the intended
        /// one.
        /// </summary>
        promoteWaitTimedOut = 1066,
        waitForPromoteTimeout = 1067,
        WaitForPromoteTimeout = 1071,
        recoveringVVFail = 1072,
        RCGroupNotStopped = 1075,
        StopInservRCGroupFailed = 1077,
        FailoverInservRCGroupFailed = 1080,
        ReverseInservRCGroupFailed = 1081,
        RevWaitForTaskFailed = 1082,
        RevWaitForTaskTimeout = 1083,
        cantCreateRegKey = 1084,
        /// <summary>
        /// These two codes sit in the 2xxx range while the rest of the enum is 1xxx.
        /// </summary>
        statusFileWritingError = 2013,
        waitInterrupted = 2017,
    }

    /// <summary>
    /// Progress notes written to the log while a command runs.
    /// </summary>
    public enum LogString
    {
        /// <summary>
        /// Only the first member is numbered, and each later one counts up by one.
        /// LOGSTR_SRM_REMOTECOPY_LINK_STATUS is 3101 and
        /// LOGSTR_SRM_FAILBACK_WAIT_FOR_OLD_VOLUME_REMOVAL is 3123. Inserting or reordering a
        /// member shifts every code after it, which would break their matching message texts.
        /// </summary>
        LOGSTR_SRM_SESSION_STARTED = 3100,
        LOGSTR_SRM_REMOTECOPY_LINK_STATUS,
        LOGSTR_SRM_REMOTECOPY_STARTED,
        LOGSTR_SRM_REMOTECOPY_STOP_SYNC,
        LOGSTR_SRM_ISSUE_SYNC_COMMAND,
        LOGSTR_SRM_WAIT_FOR_PROMOTE,
        LOGSTR_SRM_WAIT_FOR_PROMOTE_IN_PROGRESS,
        LOGSTR_SRM_WAIT_FOR_PROMOTE_WITH_TIMEOUT,
        LOGSTR_SRM_PROMOTE_DONE_FOR_STOP_RC,
        LOGSTR_SRM_REMOTECOPY_FAILOVER_IN_PROGRESS,
        LOGSTR_SRM_REMOTECOPY_FAILOVER_DONE,
        LOGSTR_SRM_REMOTECOPY_RECOVERY_IN_PROGRESS,
        LOGSTR_SRM_REMOTECOPY_RECOVERED,
        LOGSTR_SRM_REMOTECOPY_REVERSE_INITIATED,
        LOGSTR_SRM_REMOTECOPY_REVERSE_IN_PROGRESS,
        LOGSTR_SRM_REMOTECOPY_REVERSE_DONE,
        LOGSTR_SRM_REMOTECOPY_REVERSE_ROLE_IN_PROGRESS,
        LOGSTR_SRM_REMOTECOPY_REVERSE_ROLE_DONE,
        LOGSTR_SRM_REMOTECOPY_ROLE_REVERSED,
        LOGSTR_SRM_START_TO_PROMOTE_REMOTE_COPY_SNAP_TO_PARENT,
        LOGSTR_SRM_END_TO_PROMOTE_REMOTE_COPY_SNAP_TO_PARENT,
        LOGSTR_SRM_RESTORE_PARENT_VVS_TO_SAME_CONTENT,
        LOGSTR_SRM_NO_EXPORT_INFO,
        LOGSTR_SRM_FAILBACK_WAIT_FOR_OLD_VOLUME_REMOVAL,
    }

    /// <summary>
    /// Words of the array's replies and of the sync ids that syncOnce hands to querySyncStatus.
    /// </summary>
    public static class SemConst
    {
        public const int iSUCCESS = 0;
        /// <summary>
        /// iPERCENT_FINISHED and sJOB_PROGRESS_FINISHED hold the same 100, one for numeric and one
        /// for text comparison.
        /// </summary>
        public const int iPERCENT_FINISHED = 100;
        public const string sEmptyStr = "";
        public const string sJOB_PROGRESS_FINISHED = "100";
        public const string sRC_MODE_PERIODIC = "Periodic";
        public const string sRC_PROGRESS_SYNCING = "Syncing";
        public const string sRC_ROLE_PRIMARY = "Primary";
        /// <summary>
        /// Primary-Rev is a different word from Primary, so an exact comparison against
        /// sRC_ROLE_PRIMARY does not match it.
        /// </summary>
        public const string sRC_ROLE_PRIMARY_REV = "Primary-Rev";
        public const string sSRM_CONSISTENCY_GROUPS = "ConsistencyGroups";
        /// <summary>
        /// The task substate words are lowercase while the remote copy words are capitalised, so
        /// ordinal comparisons must use them exactly as written.
        /// </summary>
        public const string sTASK_SUBSTATE_DONE = "done";
        public const string sTASK_SUBSTATE_FAILED = "failed";
        public const string sTASK_SUBSTATE_CANCELLED = "cancelled";
        public const char cSYNCED_ID_HEAD_SEP = ':';
        public const char cPERCENT_SIGN = '%';
        public const char cWHITE_SPACE = ' ';
        public const char cLEFT_BRACKET = '(';
        public const char cRIGHT_BRACKET = ')';
    }
}
