namespace DorneVan
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using FenroRix;

    /// <summary>
    /// Fails the requested target groups over on the recovery site, in the style of prepareFailover.
    /// Each group found on this array is stopped if it still runs and failed over
    /// (FailoverRCGroup), so that its volumes become the read-write primary copies. They are then
    /// exported to the hosts the request's access groups name by initiator; without access groups,
    /// to the hosts of the setting that prepareFailover recorded on the protected site, where this
    /// array has them. The group's failover state and that setting are recorded for this array.
    /// Target devices are reported as MIXDEVICES, as checkFailover does.
    /// </summary>
    public class failover : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                GalvoNex.FailoverResults results = new GalvoNex.FailoverResults();
                GalvoNex.Error error = new GalvoNex.Error();
                int resultCode = 0;

                try
                {
                    FailoverParameters xmlCmd = (FailoverParameters)aMgmClass.xmlCmd.Item;
                    string sModel = "", sArrayId = "", sName = "", errorMsg = "";
                    aMgmClass.UpdateStatusFile(0);
                    if ((resultCode = aMgmClass.CheckInServConnectivity(ref sModel, ref sArrayId, ref sName, ref errorMsg)) != 0)
                        throw new CalvivoSRAException(errorMsg);
                    if (!sArrayId.Equals(xmlCmd.ArrayId))
                    {
                        resultCode = (int)RetCode.DIFFARRAY;
                        throw new CalvivoSRAException(xmlCmd.ArrayId);
                    }
                    if ((resultCode = aMgmClass.CheckInServLicense("Virtual Copy", ref errorMsg)) != 0)
                        throw new CalvivoSRAException(errorMsg);
                    if ((resultCode = aMgmClass.CheckInServLicense("Remote Copy", ref errorMsg)) != 0)
                        throw new CalvivoSRAException(errorMsg);
                    ArrayList vvList = new ArrayList();
                    if ((resultCode = aMgmClass.GetInServVVInformation(ref vvList, ref errorMsg)) != 0)
                        throw new CalvivoSRAException(errorMsg);
                    ArrayList rcList = new ArrayList();
                    Dictionary<string, RCInfo> rcPool = new Dictionary<string, RCInfo>();
                    if ((resultCode = aMgmClass.GetDetailRCInformation(ref rcList, ref rcPool, vvList, "", sArrayId, ref errorMsg)) != 0)
                        throw new CalvivoSRAException(errorMsg);
                    if (xmlCmd.TargetGroups == null)
                    {
                        resultCode = (int)RetCode.NEEDINPUTERROR;
                        throw new CalvivoSRAException("TargetGroups");
                    }
                    ArrayList hostPorts = new ArrayList();
                    if ((resultCode = aMgmClass.GetInServHostPortInformation(ref hostPorts, ref errorMsg)) != 0)
                        throw new CalvivoSRAException(errorMsg);
                    List<string> arrayHosts = new List<string>();
                    foreach (HostInfo port in hostPorts)
                        arrayHosts.Add(port.sName);
                    List<string> accessHosts = AccessGroupHosts(hostPorts, xmlCmd.AccessGroups);
                    aMgmClass.UpdateStatusFile(20);

                    results.TargetGroups = new GalvoNex.FailoverGroupResult[xmlCmd.TargetGroups.Length];
                    for (int i = 0; i < xmlCmd.TargetGroups.Length; i++)
                    {
                        GalvoNex.FailoverGroupResult groupResult = new GalvoNex.FailoverGroupResult();
                        groupResult.key = xmlCmd.TargetGroups[i].key;
                        results.TargetGroups[i] = groupResult;
                        int groupStatus = 0;
                        string groupOutput = "";
                        try
                        {
                            RCInfo rcInfo = null;
                            foreach (RCInfo candidate in rcList)
                            {
                                if (candidate.sRCGroupName.Equals(groupResult.key))
                                {
                                    rcInfo = candidate;
                                    break;
                                }
                            }
                            if (rcInfo == null)
                            {
                                groupStatus = (int)RetCode.NODATAFOUND;
                                throw new CalvivoSRAException(groupResult.key);
                            }
                            string sDRState = "";
                            GalvoNex.CustomReplicationSetting setting = null;
                            aMgmClass.GetCurrentDRStateInReg(rcInfo.sTargetSystemID, rcInfo.sTargetGrpName, ref sDRState, ref setting);
                            if ((groupStatus = aMgmClass.FailoverRCGroup(rcInfo.sRCGroupName, rcInfo.sTarget, rcInfo.sRole,
                                rcInfo.sStatus.Equals("Started"), ref groupOutput)) != 0)
                                throw new CalvivoSRAException(groupOutput);

                            List<GalvoNex.FailoverDeviceResult> devices = new List<GalvoNex.FailoverDeviceResult>();
                            foreach (RCMember member in rcInfo.listRCMember)
                            {
                                List<string> hosts = new List<string>(accessHosts);
                                int lun = -1;
                                if (setting != null && setting.Members != null)
                                {
                                    foreach (GalvoNex.MemberVVInfo recorded in setting.Members)
                                    {
                                        if (!member.subLocalVV.sVVName.Equals(recorded.RemoteVVName) || recorded.ExposureInfo == null)
                                            continue;
                                        foreach (VLunInfo exposure in recorded.ExposureInfo)
                                        {
                                            lun = Convert.ToInt32(exposure.sVLunID);
                                            if (accessHosts.Count == 0 && arrayHosts.Contains(exposure.sExposedHostName) && !hosts.Contains(exposure.sExposedHostName))
                                                hosts.Add(exposure.sExposedHostName);
                                        }
                                    }
                                }
                                if (hosts.Count > 0)
                                {
                                    if (lun < 0 && (groupStatus = aMgmClass.GetNextAvailableLunNo(ref lun, hosts.ToArray(), ref groupOutput)) != 0)
                                        throw new CalvivoSRAException(groupOutput);
                                    if ((groupStatus = aMgmClass.ExposeVvToHostGroup(lun, member.subLocalVV.sVVName, hosts, ref groupOutput)) != 0)
                                        throw new CalvivoSRAException(groupOutput);
                                }
                                GalvoNex.FailoverDeviceResult device = new GalvoNex.FailoverDeviceResult();
                                device.key = member.subLocalVV.sVVName;
                                device.state = GalvoNex.DeviceState.readwrite;
                                device.Identity = new GalvoNex.DeviceIdentity();
                                device.Identity.Wwn = aMgmClass.WWNFormatConversion(member.subLocalVV.sVVWWN);
                                devices.Add(device);
                            }
                            aMgmClass.SetCurrentDRStateInReg(sArrayId, rcInfo.sRCGroupName, arrayMgm.RegDRState.failover.ToString(), setting);
                            groupResult.TargetDevices = devices.ToArray();
                            groupResult.Items = new object[] { new GalvoNex.Success() };
                        }
                        catch (Exception e)
                        {
                            if (groupStatus == 0)
                                groupStatus = (int)RetCode.UNEXCPECTEDERROR;
                            cliLog.writeMessage(FenroRix.LogLevel.error, groupStatus == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, groupStatus);
                            groupResult.Items = new object[] { aMgmClass.GenerateErrorElement(groupStatus, e.Message) };
                        }
                    }
                    if (xmlCmd.TargetDevices != null)
                    {
                        results.TargetDevices = new GalvoNex.TargetDeviceStatus[xmlCmd.TargetDevices.Length];
                        for (int i = 0; i < xmlCmd.TargetDevices.Length; i++)
                        {
                            results.TargetDevices[i] = new GalvoNex.TargetDeviceStatus();
                            results.TargetDevices[i].key = xmlCmd.TargetDevices[i].key;
                            results.TargetDevices[i].Items = new object[] { aMgmClass.GenerateErrorElement((int)RetCode.MIXDEVICES, xmlCmd.TargetDevices[i].key) };
                        }
                    }
                    aMgmClass.UpdateStatusFile(90);
                }
                catch (Exception e)
                {
                    if (resultCode == 0)
                        resultCode = (int)RetCode.UNEXCPECTEDERROR;
                    error = aMgmClass.GenerateErrorElement(resultCode, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, resultCode == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, resultCode);
                }

                HandlerResponse.Write(aMgmClass, resultCode, error, GalvoNex.ItemsChoiceType2.FailoverResults, results);
            }
        }

        /// <summary>The names of the array's hosts that have a port among the access groups' initiators.</summary>
        static List<string> AccessGroupHosts(ArrayList hostPorts, AccessGroup[] accessGroups)
        {
            List<string> names = new List<string>();
            foreach (AccessGroup group in accessGroups ?? new AccessGroup[0])
            {
                foreach (Initiator initiator in group.Initiator ?? new Initiator[0])
                {
                    foreach (HostInfo port in hostPorts)
                    {
                        if (String.Compare(port.sWWNOrScsiName.Replace(":", ""), initiator.Value.Replace(":", ""), true) == 0 && !names.Contains(port.sName))
                            names.Add(port.sName);
                    }
                }
            }
            return names;
        }
    }
}
