/*
 * Restores replication for the requested consistency groups of one array. Run reads the groups,
 * asks the peer for the link state, and only then checks the request. Each group is looked up, the
 * link is required to be up, and the group's role picks the action. After that, its recorded
 * setting is re-exported and its DR state is removed. A per-group failure becomes that group's
 * error element, while failures before the loop fail the whole command.
 */
namespace DorneVan
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using FenroRix;

    /// <summary>
    /// Restores replication in its original direction after a failback, in the style of
    /// reverseReplication. A group in the Secondary-Rev role is restored (FailoverRCGroup's restore
    /// branch, which needs the link up); a Primary group is started if it is stopped. Its volumes
    /// are exported again to the hosts that prepareFailover recorded for it
    /// (RestoreLunByReplicationSetting), and its DR state is cleared. A group in any other role is
    /// refused.
    /// </summary>
    public class restoreReplication : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                GalvoNex.DeviceStatusResults results = new GalvoNex.DeviceStatusResults();
                GalvoNex.Error error = new GalvoNex.Error();
                int errorNum = 0;

                try
                {
                    ConfigureReplicationParameters param = (ConfigureReplicationParameters)aMgmClass.xmlCmd.Item;
                    string extraInfo = "", peerName;
                    aMgmClass.UpdateStatusFile(0);
                    // The peer name returned here is what the link check below is asked about.
                    ArrayList rcList = HandlerSteps.ReadGroups(aMgmClass, param.ArrayId, param.PeerArrayId, ref errorNum, out peerName);
                    bool bLinkUp = false;
                    // A failing check fails the whole command, but a link that is reported down
                    // fails only each group, with code 1063.
                    if ((errorNum = aMgmClass.CheckRCLinkStatus(peerName, ref bLinkUp, ref extraInfo)) != 0)
                        throw new CalvivoSRAException(extraInfo);
                    // Checked after the link status, so link errors are reported before a missing
                    // ConsistencyGroups.
                    if (param.ConsistencyGroups == null)
                    {
                        errorNum = (int)RetCode.NEEDINPUTERROR;
                        throw new CalvivoSRAException("ConsistencyGroups");
                    }
                    aMgmClass.UpdateStatusFile(20);

                    // The results keep the request's order; each slot gets its id before its try.
                    results.ConsistencyGroups = new GalvoNex.DeviceStatus[param.ConsistencyGroups.Length];
                    for (int i = 0; i < param.ConsistencyGroups.Length; i++)
                    {
                        int groupError = 0;
                        string groupOutput = "";
                        results.ConsistencyGroups[i] = new GalvoNex.DeviceStatus();
                        results.ConsistencyGroups[i].id = param.ConsistencyGroups[i].id;
                        try
                        {
                            RCInfo rcInfo = HandlerSteps.FindGroup(rcList, param.ConsistencyGroups[i].id);
                            if (rcInfo == null)
                            {
                                groupError = (int)RetCode.NODATAFOUND;
                                throw new CalvivoSRAException(param.ConsistencyGroups[i].id);
                            }
                            // Tested after the lookup, so an unknown group still reports
                            // NODATAFOUND even while the link is down.
                            if (!bLinkUp)
                            {
                                groupError = 1063;
                                throw new CalvivoSRAException(rcInfo.sRCGroupName);
                            }
                            // Exact, case-sensitive comparisons: roles such as "Primary-Rev" or
                            // "Secondary" fall through to the 1068 refusal.
                            if (rcInfo.sRole.Equals("Secondary-Rev"))
                            {
                                if ((groupError = aMgmClass.FailoverRCGroup(rcInfo.sRCGroupName, rcInfo.sTarget, rcInfo.sRole,
                                    rcInfo.sStatus.Equals("Started"), ref groupOutput)) != 0)
                                    throw new CalvivoSRAException(groupOutput);
                            }
                            else if (rcInfo.sRole.Equals("Primary"))
                            {
                                ArrayList tasks = new ArrayList();
                                // A Primary group that is already Started needs no call and goes
                                // straight on to the LUN restore.
                                if (!rcInfo.sStatus.Equals("Started") &&
                                    (groupError = aMgmClass.StartRemoteCopyGroup(rcInfo.sRCGroupName, ref tasks, rcInfo.sTarget, ref groupOutput)) != 0)
                                    throw new CalvivoSRAException(groupOutput);
                            }
                            else
                            {
                                groupError = 1068;
                                throw new CalvivoSRAException(rcInfo.sRCGroupName);
                            }
                            string sDRState = "";
                            GalvoNex.CustomReplicationSetting setting = null;
                            // The key is this array's id and the local group name, the same pair
                            // failover passes to SetCurrentDRStateInReg.
                            aMgmClass.GetCurrentDRStateInReg(param.ArrayId, rcInfo.sRCGroupName, ref sDRState, ref setting);
                            // Without a recorded setting, nothing is exported again, but the DR
                            // state is still removed below.
                            if (setting != null)
                                aMgmClass.RestoreLunByReplicationSetting(setting);
                            aMgmClass.RemoveCurrentDRStateInReg(param.ArrayId, rcInfo.sRCGroupName, false);
                            results.ConsistencyGroups[i].Items = new object[] { new GalvoNex.Success() };
                        }
                        catch (Exception e)
                        {
                            // A throw for which no code was set is logged with its full stack
                            // trace as UNEXCPECTEDERROR.
                            if (groupError == 0)
                                groupError = (int)RetCode.UNEXCPECTEDERROR;
                            cliLog.writeMessage(FenroRix.LogLevel.error, groupError == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, groupError);
                            results.ConsistencyGroups[i].Items = new object[] { aMgmClass.GenerateErrorElement(groupError, e.Message) };
                        }
                    }
                    aMgmClass.UpdateStatusFile(90);
                }
                catch (Exception e)
                {
                    // The codes set by ReadGroups, by the link check or for a missing input are
                    // kept; only 0 becomes UNEXCPECTEDERROR.
                    if (errorNum == 0)
                        errorNum = (int)RetCode.UNEXCPECTEDERROR;
                    error = aMgmClass.GenerateErrorElement(errorNum, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, errorNum == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, errorNum);
                }

                // Writes the per-group results even when the command failed partway through the
                // loop.
                HandlerSteps.Write(aMgmClass, errorNum, error, GalvoNex.ItemsChoiceType2.RestoreReplicationResults, results);
            }
        }
    }
}
