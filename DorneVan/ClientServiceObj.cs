using System;

namespace DorneVan
{
    public enum InServRemoteCopyFilter
    {all=0,groups=1,links=2,targets=3};

    public enum VVType
    {
        RO = 0,
        RW = 1,
    }
}

namespace FenroRix
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public enum CommandName
    {
        queryInfo = 0,
        queryStrings = 1,
        queryCapabilities = 2,
        queryConnectionParameters = 3,
        queryErrorDefinitions = 4,
        discoverArrays = 5,
        discoverDevices = 6,
        queryReplicationSettings = 7,
        queryDeviceDetails = 8,
        queryRecoveryPoints = 9,
        checkTestFailoverStart = 10,
        testFailoverStart = 11,
        testFailoverStop = 12,
        checkFailover = 13,
        prepareFailover = 14,
        failover = 15,
        syncOnce = 16,
        querySyncStatus = 17,
        prepareReverseReplication = 18,
        reverseReplication = 19,
        prepareRestoreReplication = 20,
        restoreReplication = 21,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public enum InitiatorType
    {
        FC = 0,
        iSCSI = 1,
        NFS = 2,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        CheckFailoverParameters = 0,
        CheckTestFailoverStartParameters = 1,
        DiscoverDevicesParameters = 2,
        FailoverParameters = 3,
        PrepareFailoverParameters = 4,
        PrepareRestoreReplicationParameters = 5,
        PrepareReverseReplicationParameters = 6,
        QueryDeviceDetailsParameters = 7,
        QueryRecoveryPointsParameters = 8,
        QueryReplicationSettingsParameters = 9,
        QueryStringsParameters = 10,
        QuerySyncStatusParameters = 11,
        RestoreReplicationParameters = 12,
        ReverseReplicationParameters = 13,
        SyncOnceParameters = 14,
        TestFailoverStartParameters = 15,
        TestFailoverStopParameters = 16,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2", IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        ConsistencyGroups = 0,
        SourceDevices = 1,
        TargetDevices = 2,
        TargetGroups = 3,
    }

    [Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public enum LogLevel
    {
        error = 0,
        warning = 1,
        info = 2,
        verbose = 3,
        trivia = 4,
    }
}

namespace GalvoNex
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public enum CommandName
    {
        queryInfo = 0,
        queryStrings = 1,
        queryCapabilities = 2,
        queryConnectionParameters = 3,
        queryErrorDefinitions = 4,
        discoverArrays = 5,
        discoverDevices = 6,
        queryReplicationSettings = 7,
        queryDeviceDetails = 8,
        queryRecoveryPoints = 9,
        checkTestFailoverStart = 10,
        testFailoverStart = 11,
        testFailoverStop = 12,
        checkFailover = 13,
        prepareFailover = 14,
        failover = 15,
        syncOnce = 16,
        querySyncStatus = 17,
        prepareReverseReplication = 18,
        reverseReplication = 19,
        prepareRestoreReplication = 20,
        restoreReplication = 21,
    }

    [Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public enum DeviceIdentification
    {
        wwn = 0,
        number = 1,
        [System.Xml.Serialization.XmlEnum("initiator+number")]
        initiatornumber = 2,
        [System.Xml.Serialization.XmlEnum("number+target")]
        numbertarget = 3,
        [System.Xml.Serialization.XmlEnum("initiator+number+target")]
        initiatornumbertarget = 4,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public enum DeviceState
    {
        [System.Xml.Serialization.XmlEnum("read-only")]
        @readonly = 0,
        [System.Xml.Serialization.XmlEnum("read-write")]
        readwrite = 1,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public enum DeviceSyncStatus
    {
        inProgress = 0,
        complete = 1,
    }

    [Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public enum ExecutionLocation
    {
        source = 0,
        target = 1,
    }

    [Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public enum InitiatorType
    {
        FC = 0,
        iSCSI = 1,
    }

    [Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2", IncludeInSchema = false)]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public enum ItemsChoiceType
    {
        [System.Xml.Serialization.XmlEnum("##any:")]
        Item = 0,
        Description = 1,
        FixHint = 2,
    }

    [Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2", IncludeInSchema = false)]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public enum ItemsChoiceType1
    {
        Lun = 0,
        NfsName = 1,
        Wwn = 2,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2", IncludeInSchema = false)]
    public enum ItemsChoiceType2
    {
        AdapterCapabilities = 0,
        AdapterConnectionParameters = 1,
        AdapterInfo = 2,
        Arrays = 3,
        CheckFailoverResults = 4,
        CheckTestFailoverStartResults = 5,
        DeviceDetails = 6,
        Error = 7,
        ErrorDefinitions = 8,
        FailoverResults = 9,
        PrepareFailoverResults = 10,
        PrepareRestoreReplicationResults = 11,
        PrepareReverseReplicationResults = 12,
        QueryRecoveryPointsResults = 13,
        QuerySyncStatusResults = 14,
        ReplicatedDevices = 15,
        ReplicationSettings = 16,
        RestoreReplicationResults = 17,
        ReverseReplicationResults = 18,
        Strings = 19,
        SyncOnceResults = 20,
        TestFailoverStartResults = 21,
        TestFailoverStopResults = 22,
        WarningDefinitions = 23,
        Warnings = 24,
    }

    [Serializable]
    [System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public enum NamedParameterOptional
    {
        @true = 0,
        @false = 1,
    }

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public enum Protocol
    {
        FC = 0,
        iSCSI = 1,
        NFS = 2,
    }

    [Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
    public enum StoragePortType
    {
        FC = 0,
        iSCSI = 1,
        NFS = 2,
    }
}
