namespace FenroRix
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class DiscoverDevicesParameters {
        
        private string arrayIdField;
        
        private string peerArrayIdField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        public string PeerArrayId {
            get {
                return this.peerArrayIdField;
            }
            set {
                this.peerArrayIdField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class QueryReplicationSettingsParameters {
        
        private string arrayIdField;
        
        private string peerArrayIdField;
        
        private object[] itemsField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        public string PeerArrayId {
            get {
                return this.peerArrayIdField;
            }
            set {
                this.peerArrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ConsistencyGroups", typeof(ConsistencyGroups))]
        [System.Xml.Serialization.XmlElementAttribute("SourceDevices", typeof(SourceDevices))]
        [System.Xml.Serialization.XmlElementAttribute("TargetDevices", typeof(TargetDevices))]
        [System.Xml.Serialization.XmlElementAttribute("TargetGroups", typeof(TargetGroups))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class QueryDeviceDetailsParameters {
        
        private string arrayIdField;
        
        private Device[] devicesField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Device[] Devices {
            get {
                return this.devicesField;
            }
            set {
                this.devicesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]


    public class QueryRecoveryPointsParameters {
        
        private string arrayIdField;

        private TargetGroup[] targetGroupsField;

        private TargetDevice[] targetDevicesField;

        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public TargetGroup[] TargetGroups {
            get {
                return this.targetGroupsField;
            }
            set {
                this.targetGroupsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public TargetDevice[] TargetDevices {
            get {
                return this.targetDevicesField;
            }
            set {
                this.targetDevicesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute("CheckTestFailoverStartParameters", Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class CheckFailoverParameters {
        
        private string arrayIdField;
        
        private TargetGroup[] targetGroupsField;
        
        private TargetDevice[] targetDevicesField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public TargetGroup[] TargetGroups {
            get {
                return this.targetGroupsField;
            }
            set {
                this.targetGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public TargetDevice[] TargetDevices {
            get {
                return this.targetDevicesField;
            }
            set {
                this.targetDevicesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute("TestFailoverStartParameters", Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class FailoverParameters {
        
        private string arrayIdField;
        
        private AccessGroup[] accessGroupsField;
        
        private TargetGroupToFailover[] targetGroupsField;
        
        private TargetDeviceToFailover[] targetDevicesField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public AccessGroup[] AccessGroups {
            get {
                return this.accessGroupsField;
            }
            set {
                this.accessGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("TargetGroup", IsNullable=false)]
        public TargetGroupToFailover[] TargetGroups {
            get {
                return this.targetGroupsField;
            }
            set {
                this.targetGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("TargetDevice", IsNullable=false)]
        public TargetDeviceToFailover[] TargetDevices {
            get {
                return this.targetDevicesField;
            }
            set {
                this.targetDevicesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class PrepareFailoverParameters {
        
        private string arrayIdField;
        
        private ConsistencyGroup[] consistencyGroupsField;
        
        private SourceDevice[] sourceDevicesField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ConsistencyGroup[] ConsistencyGroups {
            get {
                return this.consistencyGroupsField;
            }
            set {
                this.consistencyGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public SourceDevice[] SourceDevices {
            get {
                return this.sourceDevicesField;
            }
            set {
                this.sourceDevicesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class TestFailoverStopParameters {
        
        private string arrayIdField;
        
        private TargetGroup[] targetGroupsField;
        
        private TargetDevice[] targetDevicesField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public TargetGroup[] TargetGroups {
            get {
                return this.targetGroupsField;
            }
            set {
                this.targetGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public TargetDevice[] TargetDevices {
            get {
                return this.targetDevicesField;
            }
            set {
                this.targetDevicesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class SyncOnceParameters {
        
        private string arrayIdField;
        
        private string peerArrayIdField;
        
        private object[] itemsField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        public string PeerArrayId {
            get {
                return this.peerArrayIdField;
            }
            set {
                this.peerArrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TargetDevices", typeof(TargetDevices))]
        [System.Xml.Serialization.XmlElementAttribute("ConsistencyGroups", typeof(ConsistencyGroups))]
        [System.Xml.Serialization.XmlElementAttribute("TargetGroups", typeof(TargetGroups))]
        [System.Xml.Serialization.XmlElementAttribute("SourceDevices", typeof(SourceDevices))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class QuerySyncStatusParameters {
        
        private string arrayIdField;
        
        private string peerArrayIdField;
        
        private object[] itemsField;
        
        private ItemsChoiceType[] itemsElementNameField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        public string PeerArrayId {
            get {
                return this.peerArrayIdField;
            }
            set {
                this.peerArrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TargetGroups", typeof(QuerySyncStatusParametersTargetGroups))]
        [System.Xml.Serialization.XmlElementAttribute("SourceDevices", typeof(QuerySyncStatusParametersSourceDevices))]
        [System.Xml.Serialization.XmlElementAttribute("ConsistencyGroups", typeof(QuerySyncStatusParametersConsistencyGroups))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlElementAttribute("TargetDevices", typeof(QuerySyncStatusParametersTargetDevices))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.vmware.com/srm/sra/v2")]
    public class QuerySyncStatusParametersConsistencyGroups {
        
        private QuerySyncById[] consistencyGroupField;
        
        [System.Xml.Serialization.XmlElementAttribute("ConsistencyGroup")]
        public QuerySyncById[] ConsistencyGroup {
            get {
                return this.consistencyGroupField;
            }
            set {
                this.consistencyGroupField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.vmware.com/srm/sra/v2")]
    public class QuerySyncStatusParametersSourceDevices {
        
        private QuerySyncById[] sourceDeviceField;
        
        [System.Xml.Serialization.XmlElementAttribute("SourceDevice")]
        public QuerySyncById[] SourceDevice {
            get {
                return this.sourceDeviceField;
            }
            set {
                this.sourceDeviceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.vmware.com/srm/sra/v2")]
    public class QuerySyncStatusParametersTargetDevices {
        
        private QuerySyncByKey[] targetDeviceField;
        
        [System.Xml.Serialization.XmlElementAttribute("TargetDevice")]
        public QuerySyncByKey[] TargetDevice {
            get {
                return this.targetDeviceField;
            }
            set {
                this.targetDeviceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.vmware.com/srm/sra/v2")]
    public class QuerySyncStatusParametersTargetGroups {
        
        private QuerySyncByKey[] targetGroupField;
        
        [System.Xml.Serialization.XmlElementAttribute("TargetGroup")]
        public QuerySyncByKey[] TargetGroup {
            get {
                return this.targetGroupField;
            }
            set {
                this.targetGroupField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute("ReverseReplicationParameters", Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class ConfigureReplicationParameters {
        
        private string arrayIdField;
        
        private string peerArrayIdField;
        
        private ReplicationSettingsById[] consistencyGroupsField;
        
        private ReplicationSettingsById[] devicesField;
        
        public string ArrayId {
            get {
                return this.arrayIdField;
            }
            set {
                this.arrayIdField = value;
            }
        }
        
        public string PeerArrayId {
            get {
                return this.peerArrayIdField;
            }
            set {
                this.peerArrayIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ConsistencyGroup", IsNullable=false)]
        public ReplicationSettingsById[] ConsistencyGroups {
            get {
                return this.consistencyGroupsField;
            }
            set {
                this.consistencyGroupsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Device", IsNullable=false)]
        public ReplicationSettingsById[] Devices {
            get {
                return this.devicesField;
            }
            set {
                this.devicesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vmware.com/srm/sra/v2", IsNullable=false)]
    public class Command {
        
        private CommandName nameField;
        
        private string outputFileField;
        
        private string statusFileField;
        
        private LogLevel logLevelField;
        
        private string logDirectoryField;
        
        private Connection[] connectionsField;
        
        private object itemField;
        
        private ItemChoiceType itemElementNameField;
        
        public CommandName Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string OutputFile {
            get {
                return this.outputFileField;
            }
            set {
                this.outputFileField = value;
            }
        }
        
        public string StatusFile {
            get {
                return this.statusFileField;
            }
            set {
                this.statusFileField = value;
            }
        }
        
        public LogLevel LogLevel {
            get {
                return this.logLevelField;
            }
            set {
                this.logLevelField = value;
            }
        }
        
        public string LogDirectory {
            get {
                return this.logDirectoryField;
            }
            set {
                this.logDirectoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Connection[] Connections {
            get {
                return this.connectionsField;
            }
            set {
                this.connectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TestFailoverStopParameters", typeof(TestFailoverStopParameters))]
        [System.Xml.Serialization.XmlElementAttribute("PrepareReverseReplicationParameters", typeof(ConfigureReplicationParameters))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        [System.Xml.Serialization.XmlElementAttribute("CheckFailoverParameters", typeof(CheckFailoverParameters))]
        [System.Xml.Serialization.XmlElementAttribute("CheckTestFailoverStartParameters", typeof(CheckFailoverParameters))]
        [System.Xml.Serialization.XmlElementAttribute("DiscoverDevicesParameters", typeof(DiscoverDevicesParameters))]
        [System.Xml.Serialization.XmlElementAttribute("FailoverParameters", typeof(FailoverParameters))]
        [System.Xml.Serialization.XmlElementAttribute("PrepareFailoverParameters", typeof(PrepareFailoverParameters))]
        [System.Xml.Serialization.XmlElementAttribute("PrepareRestoreReplicationParameters", typeof(ConfigureReplicationParameters))]
        [System.Xml.Serialization.XmlElementAttribute("QueryStringsParameters", typeof(QueryStringsParameters))]
        [System.Xml.Serialization.XmlElementAttribute("QueryDeviceDetailsParameters", typeof(QueryDeviceDetailsParameters))]
        [System.Xml.Serialization.XmlElementAttribute("QueryRecoveryPointsParameters", typeof(QueryRecoveryPointsParameters))]
        [System.Xml.Serialization.XmlElementAttribute("QueryReplicationSettingsParameters", typeof(QueryReplicationSettingsParameters))]
        [System.Xml.Serialization.XmlElementAttribute("RestoreReplicationParameters", typeof(ConfigureReplicationParameters))]
        [System.Xml.Serialization.XmlElementAttribute("QuerySyncStatusParameters", typeof(QuerySyncStatusParameters))]
        [System.Xml.Serialization.XmlElementAttribute("ReverseReplicationParameters", typeof(ConfigureReplicationParameters))]
        [System.Xml.Serialization.XmlElementAttribute("SyncOnceParameters", typeof(SyncOnceParameters))]
        [System.Xml.Serialization.XmlElementAttribute("TestFailoverStartParameters", typeof(FailoverParameters))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }
    }
}
namespace DorneVan
{
    using System;
    using System.Xml.Serialization;
    using System.Security.Policy;
    using System.Diagnostics;
    using System.Xml;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml.Schema;

    public class queryDeviceDetails : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using( new funcTrace() )
            {
                GalvoNex.Response tResp           = new GalvoNex.Response();
                GalvoNex.DeviceDetails tDeviceDtl = new GalvoNex.DeviceDetails();
                GalvoNex.Error tErrorResp         = new GalvoNex.Error();
                int iExceptionVal                       = 0;

                try
                {
                    iExceptionVal = 100;
                    throw new CalvivoSRAException(aMgmClass.xmlCmd.Name.ToString());
                }
    			catch(System.Exception execp)
	    		{
                    if( iExceptionVal == 0 )
                    {
                        iExceptionVal               = 1001;
                    }
                    tErrorResp                      = aMgmClass.GenerateErrorElement( iExceptionVal, execp.Message );
                    cliLog.writeMessage(FenroRix.LogLevel.error, (iExceptionVal == 1001) ? execp.ToString() : execp.Message, iExceptionVal);
                }
	    		if( iExceptionVal != 0 )
                {
                    tResp.Items                 = new object[1];
                    tResp.ItemsElementName      = new GalvoNex.ItemsChoiceType2[1];
                    tResp.ItemsElementName[0]   = GalvoNex.ItemsChoiceType2.Error;
                    tResp.Items[0]              = tErrorResp;
                }
                else
                {
                    tResp.Items                 = new object[aMgmClass.globalWarningList.Warning == null ? 1 : 2];
                    tResp.ItemsElementName      = new GalvoNex.ItemsChoiceType2[aMgmClass.globalWarningList.Warning == null ? 1 : 2];
                    tResp.ItemsElementName[0]   = GalvoNex.ItemsChoiceType2.DeviceDetails;
                    tResp.Items[0]              = tDeviceDtl;

                    if( aMgmClass.globalWarningList.Warning != null )
                    {
                        tResp.ItemsElementName[1]   = GalvoNex.ItemsChoiceType2.Warnings;
                        tResp.Items[1]              = aMgmClass.globalWarningList;
                    }
                }
                aMgmClass.WriteXmlResponse( tResp );
			}
        }
    }

    public class CalvivoSRAException : Exception
    {
        public CalvivoSRAException(string s)
            : base(s)
        {}
    }

    public class funcTrace : IDisposable
    {
        private string sMethodName = "";

        public funcTrace()
        {
            StackFrame callerFrame = new StackFrame(1, true);
            sMethodName = callerFrame.GetMethod().ReflectedType.Name + "." + callerFrame.GetMethod().Name;
            cliLog.writeMessageInner(sMethodName, FenroRix.LogLevel.verbose, true, "", 3030);
        }

        public void Dispose()
        {
            cliLog.writeMessageInner(sMethodName, FenroRix.LogLevel.verbose, true, "", 3031);
        }
    }

}
