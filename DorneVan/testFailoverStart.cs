namespace DorneVan
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Starts a test failover on the recovery site. Every member volume of each requested group
    /// gets a read-only snapshot SRM_RO_&lt;id&gt; and a read-write snapshot SRM_RW_&lt;id&gt; of it
    /// (CreateRCGroupSnapshotForTest); the read-write snapshots are exported to the hosts the
    /// request's access groups name by initiator, and their WWNs are reported. Replication is left
    /// running. testFailoverStop and cleansnaps remove them.
    /// </summary>
    public class testFailoverStart : RecoverySiteCommand
    {
        protected override GalvoNex.ItemsChoiceType2 ResultName { get { return GalvoNex.ItemsChoiceType2.TestFailoverStartResults; } }

        protected override List<GalvoNex.FailoverDeviceResult> RunGroup(arrayMgm aMgmClass, RCInfo rcInfo, ref int groupStatus, ref string groupOutput)
        {
            SnapshotInfo[] snapshots = new SnapshotInfo[rcInfo.listRCMember.Count];
            for (int m = 0; m < snapshots.Length; m++)
            {
                RCMember member = (RCMember)rcInfo.listRCMember[m];
                snapshots[m] = new SnapshotInfo();
                snapshots[m].sBaseName = member.subLocalVV.sVVName;
                snapshots[m].sBaseVVID = member.subLocalVV.sVVID;
                snapshots[m].sRecoveryParentImageName = member.subLocalVV.sVVName;
                snapshots[m].sROSnapName = "SRM_RO_" + member.subLocalVV.sVVID;
                snapshots[m].sRWSnapName = "SRM_RW_" + member.subLocalVV.sVVID;
            }
            if ((groupStatus = aMgmClass.CreateRCGroupSnapshotForTest(snapshots, ref groupOutput)) != 0)
                throw new CalvivoSRAException(groupOutput);
            foreach (SnapshotInfo snapshot in snapshots)
            {
                if (accessHosts.Count == 0)
                    break;
                int lun = -1; // the next free LUN of these hosts
                if ((groupStatus = aMgmClass.GetNextAvailableLunNo(ref lun, accessHosts.ToArray(), ref groupOutput)) != 0)
                    throw new CalvivoSRAException(groupOutput);
                if ((groupStatus = aMgmClass.ExposeVvToHostGroup(lun, snapshot.sRWSnapName, accessHosts, ref groupOutput)) != 0)
                    throw new CalvivoSRAException(groupOutput);
            }
            ArrayList currentVVs = new ArrayList();
            if ((groupStatus = aMgmClass.GetInServVVInformation(ref currentVVs, ref groupOutput)) != 0)
                throw new CalvivoSRAException(groupOutput);
            List<GalvoNex.FailoverDeviceResult> devices = new List<GalvoNex.FailoverDeviceResult>();
            foreach (SnapshotInfo snapshot in snapshots)
            {
                SnapshotInfo filled = snapshot;
                if (!aMgmClass.FillTestSnapshotInfo(currentVVs, ref filled))
                {
                    groupStatus = (int)DorneVanErrorCodes.fillSnapshotInfoFailed;
                    throw new CalvivoSRAException(snapshot.sRWSnapName);
                }
                devices.Add(Device(aMgmClass, filled.sBaseName, filled.sRWSnapWWN));
            }
            return devices;
        }
    }
}
