namespace DorneVan
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Fails the requested target groups over on the recovery site, in the style of prepareFailover.
    /// Each group is stopped if it still runs and failed over (FailoverRCGroup), so that its volumes
    /// become the read-write primary copies. They are then exported to the hosts the request's
    /// access groups name by initiator; without access groups, to the hosts of the setting that
    /// prepareFailover recorded on the protected site, where this array has them, with the LUNs
    /// recorded there. The group's failover state and that setting are recorded for this array.
    /// </summary>
    public class failover : RecoverySiteCommand
    {
        protected override GalvoNex.ItemsChoiceType2 ResultName { get { return GalvoNex.ItemsChoiceType2.FailoverResults; } }

        protected override List<GalvoNex.FailoverDeviceResult> RunGroup(arrayMgm aMgmClass, RCInfo rcInfo, ref int groupStatus, ref string groupOutput)
        {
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
                int lun = -1; // -1 asks GetNextAvailableLunNo for the next free one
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
                devices.Add(Device(aMgmClass, member.subLocalVV.sVVName, member.subLocalVV.sVVWWN));
            }
            aMgmClass.SetCurrentDRStateInReg(sArrayId, rcInfo.sRCGroupName, arrayMgm.RegDRState.failover.ToString(), setting);
            return devices;
        }
    }
}
