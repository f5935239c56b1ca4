/*
 * Builds the replicated-devices answer in a single pass over the groups read for the array and its
 * peer. The role of each group decides whether its members become source devices plus a
 * consistency group, or target devices plus a target group. Member keys collected in the device
 * loop are reused as the group's device list, so group entries name devices by the same keys as
 * the device entries. Port information is gathered before the loop and turned into storage ports
 * afterwards. Failures become one error element, and the result is written either way.
 */
namespace DorneVan
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Lists the replicated devices between this array and its peer: the volumes of the groups
    /// this array is the source of (role Primary, Primary-Rev) as source devices and consistency
    /// groups, those of the groups it is the target of (Secondary, Secondary-Rev) as target devices
    /// and target groups, and the array's storage ports. A device is named by its volume name on
    /// its own array, so a source device's target key is its remote volume name, and a group's
    /// target key is its remote group name; its identity is its WWN.
    /// </summary>
    public class discoverDevices : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                GalvoNex.ReplicatedDevices devices = new GalvoNex.ReplicatedDevices();
                GalvoNex.Error err = new GalvoNex.Error();
                // Stays SUCCESS unless a call sets it; the catch turns SUCCESS into
                // UNEXCPECTEDERROR.
                int errorCode = 0;

                try
                {
                    FenroRix.DiscoverDevicesParameters param = (FenroRix.DiscoverDevicesParameters)aMgmClass.xmlCmd.Item;
                    string sPeerName, sErrDesc = "", sNodeWWN = "";
                    aMgmClass.UpdateStatusFile(0);
                    ArrayList rcList = HandlerSteps.ReadGroups(aMgmClass, param.ArrayId, param.PeerArrayId, ref errorCode, out sPeerName);
                    aMgmClass.UpdateStatusFile(20);
                    Dictionary<string, string> ports = new Dictionary<string, string>();
                    // The condition stores the port call's code in errorCode, so a failure reports
                    // that code rather than the unexpected one.
                    if ((errorCode = aMgmClass.GetInServPortInformation(ref ports, ref sNodeWWN, ref sErrDesc)) != (int)RetCode.SUCCESS)
                        throw new CalvivoSRAException(sErrDesc);
                    aMgmClass.UpdateStatusFile(60);

                    List<GalvoNex.DiscoveredSourceDevice> sources = new List<GalvoNex.DiscoveredSourceDevice>();
                    List<GalvoNex.DiscoveredTargetDevice> targetDevices = new List<GalvoNex.DiscoveredTargetDevice>();
                    List<GalvoNex.DiscoveredConsistencyGroup> groups = new List<GalvoNex.DiscoveredConsistencyGroup>();
                    List<GalvoNex.DiscoveredTargetGroup> targetGroups = new List<GalvoNex.DiscoveredTargetGroup>();
                    foreach (RCInfo rcInfo in rcList)
                    {
                        // A prefix test: every role that does not start with the primary constant,
                        // including an unexpected one, is handled as a target group.
                        bool bSource = rcInfo.sRole.StartsWith(SemConst.sRC_ROLE_PRIMARY);
                        // Local volume names in member order; they feed the group's SourceDevices
                        // or TargetDevices.
                        List<string> memberKeys = new List<string>();
                        foreach (RCMember member in rcInfo.listRCMember)
                        {
                            GalvoNex.DeviceIdentity identity = new GalvoNex.DeviceIdentity();
                            // A new identity object is made for each member and given to whichever
                            // device record that member produces.
                            identity.Wwn = aMgmClass.WWNFormatConversion(member.subLocalVV.sVVWWN);
                            memberKeys.Add(member.subLocalVV.sVVName);
                            if (bSource)
                            {
                                GalvoNex.DiscoveredSourceDevice device = new GalvoNex.DiscoveredSourceDevice();
                                device.id = member.subLocalVV.sVVName;
                                device.state = GalvoNex.DeviceState.readwrite;
                                device.Name = member.subLocalVV.sVVName;
                                device.TargetDevice = new GalvoNex.DeviceKey();
                                // The target key is the remote volume's name, which matches the
                                // key that a target device gets on its own array (its local name).
                                device.TargetDevice.key = member.subRemoteVV.sVVName;
                                device.Identity = identity;
                                sources.Add(device);
                            }
                            else
                            {
                                GalvoNex.DiscoveredTargetDevice device = new GalvoNex.DiscoveredTargetDevice();
                                device.key = member.subLocalVV.sVVName;
                                // The @ is needed because readonly is a C# keyword.
                                device.state = GalvoNex.DeviceState.@readonly;
                                device.Name = member.subLocalVV.sVVName;
                                device.Identity = identity;
                                targetDevices.Add(device);
                            }
                        }
                        if (bSource)
                        {
                            GalvoNex.DiscoveredConsistencyGroup group = new GalvoNex.DiscoveredConsistencyGroup();
                            group.id = rcInfo.sRCGroupName;
                            group.TargetGroup = new GalvoNex.DeviceKey();
                            // The target group is keyed by the remote group name.
                            group.TargetGroup.key = rcInfo.sTargetGrpName;
                            group.SourceDevices = memberKeys.ConvertAll(k => new GalvoNex.DeviceId { id = k }).ToArray();
                            groups.Add(group);
                        }
                        else
                        {
                            GalvoNex.DiscoveredTargetGroup group = new GalvoNex.DiscoveredTargetGroup();
                            group.key = rcInfo.sRCGroupName;
                            group.TargetDevices = memberKeys.ConvertAll(k => new GalvoNex.DeviceKey { key = k }).ToArray();
                            targetGroups.Add(group);
                        }
                    }
                    List<GalvoNex.StoragePort> storagePorts = new List<GalvoNex.StoragePort>();
                    foreach (KeyValuePair<string, string> port in ports)
                    {
                        GalvoNex.StoragePort storagePort = new GalvoNex.StoragePort();
                        storagePort.id = aMgmClass.WWNFormatConversion(port.Key);
                        // Only the exact value "FC" maps to FC; every other port type, whatever
                        // its value, is reported as iSCSI.
                        storagePort.type = port.Value == "FC" ? GalvoNex.StoragePortType.FC : GalvoNex.StoragePortType.iSCSI;
                        storagePorts.Add(storagePort);
                    }
                    // Every list is converted here, so an array with no groups or ports gives
                    // empty arrays rather than null. If anything earlier throws, these fields are
                    // never set.
                    devices.SourceDevices = sources.ToArray();
                    devices.TargetDevices = targetDevices.ToArray();
                    devices.ConsistencyGroups = groups.ToArray();
                    devices.TargetGroups = targetGroups.ToArray();
                    devices.StoragePorts = storagePorts.ToArray();
                    aMgmClass.UpdateStatusFile(90);
                }
                catch (Exception e)
                {
                    if (errorCode == (int)RetCode.SUCCESS)
                        errorCode = (int)RetCode.UNEXCPECTEDERROR;
                    err = aMgmClass.GenerateErrorElement(errorCode, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, errorCode == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, errorCode);
                }

                // Runs on success and failure alike; on failure devices holds none of the lists.
                HandlerSteps.Write(aMgmClass, errorCode, err, GalvoNex.ItemsChoiceType2.ReplicatedDevices, devices);
            }
        }
    }
}
