using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using FenroRix;
using GalvoNex;

namespace DorneVan
{
    public class prepareFailover : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (funcTrace ft = new funcTrace())
            {
                GalvoNex.Response ret = new GalvoNex.Response();
                DeviceStatusResults xmlConsistencyGroupsResults = new DeviceStatusResults();
                Error xmlNoCGsError = new Error();
                int resultCode = 0;
                PrepareFailoverParameters xmlCmd;

                try
                {
                    string sessionArrayModel = "";
                    string sessionArrayId = "";
                    string sessionArrayName = "";
                    string sTargetRCSys = "";
                    string errorMsg = "";
                    ArrayList remoteInfoList = new ArrayList();
                    ArrayList existingVVList = new ArrayList();

                    xmlCmd = (PrepareFailoverParameters)(aMgmClass.xmlCmd).Item;

                    if ((resultCode = aMgmClass.CheckInServConnectivity(
                        ref sessionArrayModel,
                        ref sessionArrayId,
                        ref sessionArrayName,
                        ref errorMsg)) != 0)
                    {
                        throw new CalvivoSRAException(errorMsg);
                    }
                    else
                    {
                        if (!sessionArrayId.Equals(xmlCmd.ArrayId))
                        {
                            resultCode = 1012;
                            throw new CalvivoSRAException(xmlCmd.ArrayId);
                        }

                        // get license info						
                        if ((resultCode = aMgmClass.CheckInServLicense("Virtual Copy", ref errorMsg)) != 0)
                        {
                            throw new CalvivoSRAException(errorMsg);
                        }

                        if ((resultCode = aMgmClass.CheckInServLicense("Remote Copy", ref errorMsg)) != 0)
                        {
                            throw new CalvivoSRAException(errorMsg);
                        }

                        if ((resultCode = aMgmClass.GetInServVVInformation(ref existingVVList, ref errorMsg)) != 0)
                        {
                            throw new CalvivoSRAException(errorMsg);
                        }

                        Dictionary<string, RCInfo> rcPool = new Dictionary<string, RCInfo>();
                        if ((resultCode = aMgmClass.GetDetailRCInformation(
                            ref remoteInfoList,
                            ref rcPool,
                            existingVVList,
                            sTargetRCSys,
                            sessionArrayId,
                            ref errorMsg)) != 0)
                        {
                            throw new CalvivoSRAException(errorMsg);
                        }

                        xmlConsistencyGroupsResults.ConsistencyGroups =
                            new DeviceStatus[xmlCmd.ConsistencyGroups.Length];
                        for (int i = 0; i < xmlCmd.ConsistencyGroups.Length; i++)
                        {
                            bool bGroupIdFound = false;
                            int warning = 0;
                            int group_status = 0;
                            string warning_RC_name = "";
                            string group_output = "";
                            Mutex mutexLock = null;

                            xmlConsistencyGroupsResults.ConsistencyGroups[i] = new DeviceStatus();
                            xmlConsistencyGroupsResults.ConsistencyGroups[i].id = xmlCmd.ConsistencyGroups[i].id;
                            try
                            {
                                // Not owned on creation: WaitOne takes it once, for the one ReleaseMutex below.
                                mutexLock = new Mutex(false, "Global\\ZENTETRA.SRA.PrepareFailoverMutexLock." + xmlCmd.ConsistencyGroups[i].id);

                                try
                                {
                                    mutexLock.WaitOne();
                                }
                                catch (Exception) { }

                                foreach (RCInfo rcInfo in remoteInfoList)
                                {
                                    if (rcInfo.sRCGroupName.Equals(xmlCmd.ConsistencyGroups[i].id))
                                    {
                                        bool bTargetLink = false;

                                        if ((group_status = aMgmClass.CheckRCLinkStatus(
                                            rcInfo.sTarget,
                                            ref bTargetLink,
                                            ref group_output)) != 0)
                                        {
                                            warning = 2011;
                                            warning_RC_name = rcInfo.sRCGroupName;
                                        }

                                        switch (rcInfo.sRole)
                                        {
                                            case "Primary":
                                                {
                                                    if (rcInfo.sStatus.Equals("Started") && 
                                                        bTargetLink != false)
                                                    {
                                                        // we will check sync status for each vv of "started" Remote Copy group only.
                                                        foreach (RCMember rcMemberInfo in rcInfo.listRCMember)
                                                        {
                                                            if (!rcMemberInfo.sSyncStatus.Equals("Synced"))
                                                            {
                                                                group_status = 1064;
                                                                group_output = rcInfo.sRCGroupName;
                                                                throw new CalvivoSRAException(group_output);
                                                            }
                                                        }

                                                        if ((group_status = aMgmClass.StopRemoteCopyGroup(
                                                            rcInfo.sRCGroupName,
                                                            ref group_output)) != 0)
                                                        {
                                                            throw new CalvivoSRAException(group_output);
                                                        }
                                                    }
                                                    else 
                                                    {
                                                        if (bTargetLink)
                                                        {
                                                            warning = 2003;
                                                            warning_RC_name = rcInfo.sRCGroupName;
                                                        }
                                                    }

                                                    // remove old ro snapshots
                                                    SnapshotInfo[] deleteSnapshotInfo = new SnapshotInfo[rcInfo.listRCMember.Count];
                                                    int c = 0;
                                                    foreach (RCMember rcMemberInfo in rcInfo.listRCMember)
                                                    {
                                                        deleteSnapshotInfo[c] = new SnapshotInfo();
                                                        deleteSnapshotInfo[c].sBaseName = rcMemberInfo.subLocalVV.sVVName;
                                                        deleteSnapshotInfo[c].sBaseVVID = rcMemberInfo.subLocalVV.sVVID;
                                                        deleteSnapshotInfo[c].sROSnapName = "SRM_RECOVER_RO_" + rcMemberInfo.subLocalVV.sVVID;
                                                        c++;
                                                    }

                                                    cliLog.writeMessage(LogLevel.info, "", 3047);
                                                    aMgmClass.RemoveGroupSnapshots(
                                                            deleteSnapshotInfo,
                                                            VVType.RO,
                                                            ref group_output);

                                                    if ((group_status = aMgmClass.CreateRCGroupSnapshotForBackup(
                                                        deleteSnapshotInfo,
                                                        ref group_output)) != 0)
                                                    {
                                                        throw new CalvivoSRAException(group_output);
                                                    }
                                                    break;
                                                }

                                            case "Primary-Rev":
                                                {
                                                    // we will check sync status for each vv of "started Primary-Rev" Remote Copy group only.
                                                    if (rcInfo.sStatus.Equals("Started")  &&
                                                        bTargetLink != false)
                                                    {
                                                        foreach (RCMember rcMemberInfo in rcInfo.listRCMember)
                                                        {
                                                            if (!rcMemberInfo.sSyncStatus.Equals("Synced"))
                                                            {
                                                                group_status = 1064;
                                                                group_output = rcInfo.sRCGroupName;
                                                                throw new CalvivoSRAException(group_output);
                                                            }
                                                        }
                                                    }
                                                    // start this Priamry-Rev group
                                                    else if (bTargetLink != false)
                                                    {
                                                        ArrayList taskId = new ArrayList();
                                                        if ((group_status = aMgmClass.StartRemoteCopyGroup(
                                                            rcInfo.sRCGroupName,
                                                            ref taskId,
                                                            "",
                                                            ref group_output)) != 0)
                                                        {
                                                            throw new CalvivoSRAException(group_output);
                                                        }

                                                        do
                                                        {
                                                            int done_count = 0;
                                                            foreach (string id in taskId)
                                                            {
                                                                string task_name = "";
                                                                string task_status = "";
                                                                if ((group_status = aMgmClass.GetTaskStatus(
                                                                        id,
                                                                        ref task_name,
                                                                        ref task_status,
                                                                        ref group_output)) != 0)
                                                                {
                                                                    throw new CalvivoSRAException(group_output);
                                                                }

                                                                // failed or cancelled task status
                                                                if (task_status.Equals("cancelled") ||
                                                                    task_status.Equals("failed"))
                                                                {
                                                                    group_status = 1061;
                                                                    group_output = task_name;
                                                                    throw new CalvivoSRAException(group_output);
                                                                }

                                                                // calculate done tasks status
                                                                if (task_status.Equals("done"))
                                                                    done_count++;
                                                            }

                                                            // exit while loop
                                                            if (done_count == taskId.Count)
                                                                break;
                                                        } while (true);
                                                    }

                                                    // remove old ro snapshots
                                                    SnapshotInfo[] deleteSnapshotInfo = new SnapshotInfo[rcInfo.listRCMember.Count];
                                                    int c = 0;
                                                    foreach (RCMember rcMemberInfo in rcInfo.listRCMember)
                                                    {
                                                        deleteSnapshotInfo[c] = new SnapshotInfo();
                                                        deleteSnapshotInfo[c].sBaseName = rcMemberInfo.subLocalVV.sVVName;
                                                        deleteSnapshotInfo[c].sBaseVVID = rcMemberInfo.subLocalVV.sVVID;
                                                        deleteSnapshotInfo[c].sROSnapName = "SRM_RECOVER_RO_" + rcMemberInfo.subLocalVV.sVVID;
                                                        c++;
                                                    }

                                                    cliLog.writeMessage(LogLevel.info, "", 3047);
                                                    aMgmClass.RemoveGroupSnapshots(
                                                            deleteSnapshotInfo,
                                                            VVType.RO,
                                                            ref group_output);

                                                    if ((group_status = aMgmClass.CreateRCGroupSnapshotForBackup(
                                                        deleteSnapshotInfo,
                                                        ref group_output)) != 0)
                                                    {
                                                        throw new CalvivoSRAException(group_output);
                                                    }
                                                    break;
                                                }

                                            default:
                                                {
                                                    warning = 2012;
                                                    warning_RC_name = rcInfo.sRCGroupName;
                                                    break;
                                                }
                                        }

                                        xmlConsistencyGroupsResults.ConsistencyGroups[i].Items = new object[warning == 0 ? 1 : 2];
                                        xmlConsistencyGroupsResults.ConsistencyGroups[i].Items[0] = new Success();

                                        if (warning != 0)
                                        {
                                            Warnings xmlSessionWarning = new Warnings();
                                            xmlSessionWarning.Warning = new Error[1];
                                            xmlSessionWarning.Warning[0] = aMgmClass.GenerateErrorElement(warning, warning_RC_name);

                                            xmlConsistencyGroupsResults.ConsistencyGroups[i].Items[1] = xmlSessionWarning;
                                            cliLog.writeMessage(LogLevel.warning, warning_RC_name, warning);
                                        }

                                        CustomReplicationSetting originalRCG1 = null;
                                        group_status = aMgmClass.RemoveAllLunExposureByRemoteCopyGroup(
                                                            rcInfo,
                                                            null, // run failover in full mode, remove all luns
                                                            ref originalRCG1,
                                                            ref group_output);
                                        if (group_status != 0)
                                        {
                                            throw new CalvivoSRAException(group_output);
                                        }

                                        // Record current DR operation state
                                        aMgmClass.SetCurrentDRStateInReg(
                                            sessionArrayId,
                                            rcInfo.sRCGroupName,
                                            arrayMgm.RegDRState.prepareFailover.ToString(),
                                            originalRCG1);

                                        bGroupIdFound = true;
                                        break;
                                    }
                                }

                                if (bGroupIdFound == false)
                                {
                                    group_status = 1022;
                                    group_output = xmlCmd.ConsistencyGroups[i].id;
                                    throw new CalvivoSRAException(group_output);
                                }

                                mutexLock.ReleaseMutex();
                            }
                            catch (Exception e)
                            {
                                if (group_status == 0)
                                    group_status = 1001;

                                cliLog.writeMessage(
                                    LogLevel.error,
                                    (group_status == 1001) ? e.ToString() : e.Message,
                                    group_status);

                                xmlConsistencyGroupsResults.ConsistencyGroups[i].Items = new object[1];
                                xmlConsistencyGroupsResults.ConsistencyGroups[i].Items[0] =
                                    aMgmClass.GenerateErrorElement(group_status, e.Message);

                                if (mutexLock != null)
                                    mutexLock.ReleaseMutex();
                            }
                        }

                        // get results
                        if (xmlCmd.SourceDevices != null)
                        {
                            int resultCodeDevice = 1078;
                            xmlConsistencyGroupsResults.Devices = new DeviceStatus[xmlCmd.SourceDevices.Length];
                            for (int i = 0; i < xmlCmd.SourceDevices.Length; i++)
                            {
                                xmlConsistencyGroupsResults.Devices[i] = new DeviceStatus();
                                xmlConsistencyGroupsResults.Devices[i].id = xmlCmd.SourceDevices[i].id;
                                xmlConsistencyGroupsResults.Devices[i].Items = new object[1];
                                cliLog.writeMessage(LogLevel.error, xmlCmd.SourceDevices[i].id, resultCodeDevice);

                                // Return error code: 1078
                                // The -device option is not supported because individual devices cannot be prepared for failover.
                                xmlConsistencyGroupsResults.Devices[i].Items = new object[1];
                                xmlConsistencyGroupsResults.Devices[i].Items[0] =
                                    aMgmClass.GenerateErrorElement(resultCodeDevice, xmlCmd.SourceDevices[i].id);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    if (resultCode == 0)
                        resultCode = 1001;

                    xmlNoCGsError = aMgmClass.GenerateErrorElement(resultCode, e.Message);
                    cliLog.writeMessage(LogLevel.error, (resultCode == 1001) ? e.ToString() : e.Message, resultCode);
                }

                if (resultCode != 0)
                {
                    ret.Items = new object[1];
                    ret.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    ret.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    ret.Items[0] = xmlNoCGsError;
                }
                else
                {
                    if (aMgmClass.globalWarningList.Warning != null)
                    {
                        ret.Items = new object[2];
                        ret.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                        ret.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.PrepareFailoverResults;
                        ret.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                        ret.Items[0] = xmlConsistencyGroupsResults;
                        ret.Items[1] = aMgmClass.globalWarningList;
                    }
                    else
                    {
                        ret.Items = new object[1];
                        ret.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                        ret.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.PrepareFailoverResults;
                        ret.Items[0] = xmlConsistencyGroupsResults;
                    }
                }

                aMgmClass.WriteXmlResponse(ret);
            }
        }
    }
}

namespace FenroRix
{
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.vmware.com/srm/sra/v2", IsNullable = false)]
    public class QueryStringsParameters
    {
        private string localeField;

        /// <remarks/>
        public string Locale
        {
            get
            {
                return this.localeField;
            }
            set
            {
                this.localeField = value;
            }
        }
    }
}

namespace FenroRix
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Custom
    {
        private System.Xml.XmlElement[] anyField;

        private System.Xml.XmlAttribute[] anyAttrField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr
        {
            get
            {
                return this.anyAttrField;
            }
            set
            {
                this.anyAttrField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class QuerySyncByKey
    {
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }

        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string syncId
        {
            get
            {
                return this.syncIdField;
            }
            set
            {
                this.syncIdField = value;
            }
        }
        private string keyField;

        private string syncIdField;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TargetDeviceToFailover))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TargetDeviceToFailoverBase
    {
        private TargetDeviceToFailoverBaseAccessGroup[] accessGroupsField;

        private RecoveryPoint recoveryPointField;

        private string keyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("AccessGroup", IsNullable = false)]
        public TargetDeviceToFailoverBaseAccessGroup[] AccessGroups
        {
            get
            {
                return this.accessGroupsField;
            }
            set
            {
                this.accessGroupsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public RecoveryPoint RecoveryPoint
        {
            get
            {
                return this.recoveryPointField;
            }
            set
            {
                this.recoveryPointField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RecoveryPoint
    {
        private string idField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class TargetDeviceToFailover : TargetDeviceToFailoverBase
    {
        private RecoveryPoint recoveryPoint1Field;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RecoveryPoint", Order = 0)]
        public RecoveryPoint RecoveryPoint1
        {
            get
            {
                return this.recoveryPoint1Field;
            }
            set
            {
                this.recoveryPoint1Field = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TargetGroupToFailover
    {
        private RecoveryPoint recoveryPointField;

        private TargetDeviceToFailoverBase[] targetDevicesField;

        private string keyField;

        /// <remarks/>
        public RecoveryPoint RecoveryPoint
        {
            get
            {
                return this.recoveryPointField;
            }
            set
            {
                this.recoveryPointField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("TargetDevice", IsNullable = false)]
        public TargetDeviceToFailoverBase[] TargetDevices
        {
            get
            {
                return this.targetDevicesField;
            }
            set
            {
                this.targetDevicesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AccessGroup
    {
        private Initiator[] initiatorField;

        private string idField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Initiator")]
        public Initiator[] Initiator
        {
            get
            {
                return this.initiatorField;
            }
            set
            {
                this.initiatorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TargetDevices
    {
        private TargetDevice[] targetDeviceField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TargetDevice")]
        public TargetDevice[] TargetDevice
        {
            get
            {
                return this.targetDeviceField;
            }
            set
            {
                this.targetDeviceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class TargetDevice
    {
        private string keyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TargetGroups
    {
        private TargetGroup[] targetGroupField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TargetGroup")]
        public TargetGroup[] TargetGroup
        {
            get
            {
                return this.targetGroupField;
            }
            set
            {
                this.targetGroupField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class TargetGroup
    {
        private string keyField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SourceDevices
    {
        private SourceDevice[] sourceDeviceField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SourceDevice")]
        public SourceDevice[] SourceDevice
        {
            get
            {
                return this.sourceDeviceField;
            }
            set
            {
                this.sourceDeviceField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SourceDevice
    {
        private string idField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ConsistencyGroups
    {
        private ConsistencyGroup[] consistencyGroupField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ConsistencyGroup")]
        public ConsistencyGroup[] ConsistencyGroup
        {
            get
            {
                return this.consistencyGroupField;
            }
            set
            {
                this.consistencyGroupField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ConsistencyGroup
    {
        private string idField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }
}

namespace GalvoNex
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomReplicationSetting
    {

        private string groupNameField = "";

        private string groupIdField = "";

        private string targetNameField = "";

        private string groupStatusField = "";

        private string groupRoleField = "";

        private string syncModeField = "";

        private string groupOptionField = "";

        /// <remarks/>
        public string GroupName
        {
            get
            {
                return this.groupNameField;
            }
            set
            {
                this.groupNameField = value;
            }
        }

        /// <remarks/>
        public string GroupId
        {
            get
            {
                return this.groupIdField;
            }
            set
            {
                this.groupIdField = value;
            }
        }

        /// <remarks/>
        public string TargetName
        {
            get
            {
                return this.targetNameField;
            }
            set
            {
                this.targetNameField = value;
            }
        }

        /// <remarks/>
        public string GroupStatus
        {
            get
            {
                return this.groupStatusField;
            }
            set
            {
                this.groupStatusField = value;
            }
        }

        /// <remarks/>
        public string GroupRole
        {
            get
            {
                return this.groupRoleField;
            }
            set
            {
                this.groupRoleField = value;
            }
        }

        /// <remarks/>
        public string SyncMode
        {
            get
            {
                return this.syncModeField;
            }
            set
            {
                this.syncModeField = value;
            }
        }

        /// <remarks/>
        public string GroupOption
        {
            get
            {
                return this.groupOptionField;
            }
            set
            {
                this.groupOptionField = value;
            }
        }

        /// <remarks/>
        public MemberVVInfo[] Members;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DorneVan.VLunInfo))]
    public class MemberVVInfo
    {

        private string localVVNameField = "";

        private string localVVIdField = "";

        private string remoteVVNameField = "";

        private string remoteVVIdField = "";

        /// <remarks/>
        public string LocalVVName
        {
            get
            {
                return this.localVVNameField;
            }
            set
            {
                this.localVVNameField = value;
            }
        }

        /// <remarks/>
        public string LocalVVId
        {
            get
            {
                return this.localVVIdField;
            }
            set
            {
                this.localVVIdField = value;
            }
        }

        /// <remarks/>
        public string RemoteVVName
        {
            get
            {
                return this.remoteVVNameField;
            }
            set
            {
                this.remoteVVNameField = value;
            }
        }

        /// <remarks/>
        public string RemoteVVId
        {
            get
            {
                return this.remoteVVIdField;
            }
            set
            {
                this.remoteVVIdField = value;
            }
        }

        /// <remarks/>
        public DorneVan.VLunInfo[] ExposureInfo;
    }
}
