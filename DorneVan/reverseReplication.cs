/*
 * Handles a reverse-replication request against one storage array and writes a single XML
 * response. It first runs a chain of setup checks: connectivity, that the connected array is the
 * one requested, Virtual Copy and Remote Copy licenses, and the remote-copy target whose id
 * matches the peer array. It then loads volume and remote-copy group details. Each requested
 * consistency group is started according to its role and gets its own success or error entry.
 * Setup failures go to the outer catch and replace the whole reply with one error, while per-group
 * failures stay inside that group's entry.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;


namespace DorneVan
{
    /// <summary>
    /// Holds no fields; every value lives in locals of Run, and all array access goes through the
    /// arrayMgm passed in.
    /// </summary>
    public class reverseReplication : SRAInterface
    {
        /// <summary>
        /// Expects aMgmClass.xmlCmd.Item to be a FenroRix.ConfigureReplicationParameters. Any other
        /// type makes the cast throw inside the outer try, so the request is answered with error
        /// 1001.
        /// </summary>
        public void Run(arrayMgm aMgmClass)
        {
            // The trace object is disposed only after the response has been written, so it spans
            // the whole request.
            using (funcTrace trace = new funcTrace())
            {
                GalvoNex.Response response = new GalvoNex.Response();
                GalvoNex.DeviceStatusResults devResults = new GalvoNex.DeviceStatusResults();
                // Replaced only in the outer catch, and sent only when errorNum is nonzero.
                GalvoNex.Error globalError = new GalvoNex.Error();

                // Outcome code of the setup steps. It is either the return value of an aMgmClass
                // check or a code set just before a throw. If an exception leaves it at zero, the
                // outer catch turns it into 1001.
                int errorNum = 0;

                try
                {

                    // Declare Variables

                    string arrayModel = "";
                    string arrayId = "";
                    string arrayName = "";

                    string errString = "";

                    string targetSys = "";

                    Dictionary<string, string> tgtDict = null;

                    ArrayList rcInfoList = new ArrayList();

                    ArrayList vvInfoList = new ArrayList();

                    // Check In Serv Connectivity
                    FenroRix.ConfigureReplicationParameters configReplicationParameter = (FenroRix.ConfigureReplicationParameters)aMgmClass.xmlCmd.Item;
                    // Each aMgmClass check returns 0 on success. The assignment inside the
                    // condition keeps a nonzero code for the outer catch, and errString becomes
                    // the exception message.
                    if ((errorNum = aMgmClass.CheckInServConnectivity(ref arrayModel, ref arrayId, ref arrayName, ref errString)) != 0)
                    {
                        throw new CalvivoSRAException(errString);
                    }

                    // The connected array must match the requested ArrayId. Otherwise the request
                    // fails with 1012, and the requested id is the message.
                    if (!arrayId.Equals(configReplicationParameter.ArrayId))
                    {
                        errorNum = 1012;
                        throw new CalvivoSRAException(configReplicationParameter.ArrayId);
                    }

                    // Check In Serv license
                    if ((errorNum = aMgmClass.CheckInServLicense("Virtual Copy", ref errString)) != 0)
                    {
                        throw new CalvivoSRAException(errString);
                    }
                    
                    // Both licenses are required. Virtual Copy is checked first, so its error is
                    // the one reported when both are missing.
                    if ((errorNum = aMgmClass.CheckInServLicense("Remote Copy", ref errString)) != 0)
                    {
                        throw new CalvivoSRAException(errString);
                    }

                    // Get Target Name
                    if ((errorNum = aMgmClass.GetRCTargetSysInfo(ref tgtDict, ref errString)) != 0)
                    {
                        throw new CalvivoSRAException(errString);
                    }

                    // tgtDict maps a target system name to its array id, and the first entry whose
                    // id equals PeerArrayId wins. For example, {"tgtA":"123"} with PeerArrayId
                    // "123" gives targetSys "tgtA".
                    foreach (KeyValuePair<string, string> pair in tgtDict)
                    {
                        if (pair.Value.Equals(configReplicationParameter.PeerArrayId))
                        {
                            targetSys = pair.Key;
                            break;
                        }
                    }

                    // No target carries the peer id, so the whole request fails with 1013, and the
                    // peer id is the message.
                    if (String.IsNullOrEmpty(targetSys))
                    {
                        errorNum = 1013;
                        throw new CalvivoSRAException(configReplicationParameter.PeerArrayId);
                    }

                    // Get VV information
                    if ((errorNum = aMgmClass.GetInServVVInformation(ref vvInfoList, ref errString)) != 0)
                    {
                        throw new CalvivoSRAException(errString);
                    }
                     
                    // Get RC Information
                    {
                        Dictionary<string, RCInfo> detailRCDict = new Dictionary<string, RCInfo>();

                        // Fills rcInfoList with RCInfo entries for targetSys, built from the
                        // volume list loaded above. The loop below reads only rcInfoList.
                        if ((errorNum = aMgmClass.GetDetailRCInformation(ref rcInfoList, ref detailRCDict, vvInfoList, targetSys, arrayId, ref errString)) != 0)
                        {
                            throw new CalvivoSRAException(errString);
                        }

                        {
                            bool bLinkUp = false;

                            // Link state is read once for all groups. A down link does not fail
                            // the request; instead every group that matches reports 1063.
                            if ((errorNum = aMgmClass.CheckRCLinkStatus(targetSys, ref bLinkUp, ref errString)) != 0)
                            {
                                throw new CalvivoSRAException(errString);
                            }

                            // A request with no ConsistencyGroups element fails as a whole with
                            // 1073.
                            if (configReplicationParameter.ConsistencyGroups == null)
                            {
                                errorNum = 1073;
                                errString = "ConsistencyGroups";
                                throw new CalvivoSRAException(errString);
                            }

                            // Results are parallel to the requested groups: entry i carries the id
                            // of request i and ends with exactly one Success or error item.
                            devResults.ConsistencyGroups = new GalvoNex.DeviceStatus[configReplicationParameter.ConsistencyGroups.Length];

                            for (int i = 0; i < configReplicationParameter.ConsistencyGroups.Length; i++)
                            {
                                // Per-group state is reset for each group. inErrNum is kept apart
                                // from errorNum so a group failure never turns the overall
                                // response into an error.
                                bool bIsFound = false;
                                int inErrNum = 0;
                                string errDevice = "";

                                // RevRep Process
                                devResults.ConsistencyGroups[i] = new GalvoNex.DeviceStatus();
                                devResults.ConsistencyGroups[i].id = configReplicationParameter.ConsistencyGroups[i].id;
                                try
                                {
                                    // Only the first RCInfo whose group name equals the requested
                                    // id is processed; the break after success stops the scan.
                                    foreach (RCInfo tmpRCInfo in rcInfoList)
                                    {
                                        ArrayList arlCmdResult = new ArrayList();

                                        if (tmpRCInfo.sRCGroupName.Equals(configReplicationParameter.ConsistencyGroups[i].id))
                                        {
                                            if (!bLinkUp)
                                            {
                                                // In case of Fault Link Down
                                                inErrNum = 1063;
                                                errDevice = tmpRCInfo.sRCGroupName;
                                                throw new CalvivoSRAException(errDevice);
                                            }

                                            // Do startrcopygroup
                                            if (tmpRCInfo.sRole.Equals("Primary-Rev"))
                                            {
                                                // A Primary-Rev group is started only if it is not
                                                // already Started. If the start call returns
                                                // nonzero, a recovery is tried, and only a failed
                                                // recovery fails the group. For example, status
                                                // "Stopped", start returns 3 and recover returns 0:
                                                // the group still reports success.
                                                if (!tmpRCInfo.sStatus.Equals("Started"))
                                                {
                                                    string errorMsg = "";
                                                    if (aMgmClass.StartRemoteCopyGroup(tmpRCInfo.sRCGroupName, ref arlCmdResult, tmpRCInfo.sTarget, ref errorMsg) != 0)
                                                    {
                                                        if ((inErrNum = aMgmClass.RecoverRemoteCopyGroup(tmpRCInfo.sRCGroupName, tmpRCInfo.sTarget, ref errDevice)) != 0)
                                                        {
                                                            throw new CalvivoSRAException(errDevice);
                                                        }
                                                    }
                                                }
                                            }
                                            else if (tmpRCInfo.sRole.Equals("Primary"))
                                            {
                                                // A Primary group is started unconditionally, and a
                                                // nonzero start code becomes the group's error code.
                                                if ((inErrNum = aMgmClass.StartRemoteCopyGroup(tmpRCInfo.sRCGroupName, ref arlCmdResult, tmpRCInfo.sTarget, ref errDevice)) != 0)
                                                {
                                                    throw new CalvivoSRAException(errDevice);
                                                }
                                            }
                                            else
                                            {
                                                // Any other role, or an empty one, is rejected with
                                                // 1068 for this group.
                                                inErrNum = 1068;
                                                errDevice = tmpRCInfo.sRCGroupName;
                                                throw new CalvivoSRAException(errDevice);
                                            }

                                            // Reverse Replication Success

                                            {
                                                // Reached only after the start or recovery
                                                // succeeded, and before the DR state is cleared.
                                                devResults.ConsistencyGroups[i].Items = new GalvoNex.Success[1];
                                                devResults.ConsistencyGroups[i].Items[0] = new GalvoNex.Success();
                                            }

                                            // Clears the stored DR state for this array and group
                                            // once the group has been handled successfully.
                                            aMgmClass.RemoveCurrentDRStateInReg(arrayId, tmpRCInfo.sRCGroupName, false);

                                            bIsFound = true;
                                            break;
                                        }
                                    }

                                    // Cannot find Rep Group from input and StorServ
                                    if (!bIsFound)
                                    {
                                        // The requested group was not in rcInfoList at all, so
                                        // this group fails with 1022.
                                        inErrNum = 1022;
                                        errDevice = configReplicationParameter.ConsistencyGroups[i].id;
                                        throw new CalvivoSRAException(errDevice);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception raised without a known code, such as one from a
                                    // library call, is reported as 1001. For 1001 the full
                                    // ex.ToString() is logged; known codes log only the message.
                                    if (inErrNum == 0)
                                    {
                                        inErrNum = 1001;
                                    }
                                    cliLog.writeMessage(FenroRix.LogLevel.error, inErrNum == 1001 ? ex.ToString() : ex.Message, inErrNum);
                                    {
                                        devResults.ConsistencyGroups[i].Items = new object[1];
                                        // The error element replaces any Items set earlier, and
                                        // the loop then moves on to the next group.
                                        devResults.ConsistencyGroups[i].Items[0] = aMgmClass.GenerateErrorElement(inErrNum, ex.Message);
                                    }
                                }
                            }

                            // Devices Generating
                            {
                                int inErrNum = 0;

                                if (configReplicationParameter.Devices != null)
                                {
                                    // Every listed device is answered with 1078, and no device
                                    // operation is attempted.
                                    inErrNum = 1078; // It is not supported feature.

                                    devResults.Devices = new GalvoNex.DeviceStatus[configReplicationParameter.Devices.Length];

                                    for (int i = 0; i < configReplicationParameter.Devices.Length; i++)
                                    {
                                        devResults.Devices[i] = new GalvoNex.DeviceStatus();
                                        devResults.Devices[i].id = configReplicationParameter.Devices[i].id;

                                        // Generate error element
                                        {
                                            devResults.Devices[i].Items = new object[1];
                                        }

                                        // Logs each device id with code 1078 before its error
                                        // element is built.
                                        cliLog.writeMessage(FenroRix.LogLevel.error, configReplicationParameter.Devices[i].id, inErrNum);
                                        {
                                            devResults.Devices[i].Items = new object[1];
                                            devResults.Devices[i].Items[0] = aMgmClass.GenerateErrorElement(inErrNum, devResults.Devices[i].id);
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches setup failures and any exception not caught per group. It keeps the
                    // code set before the throw, or 1001 when none was set.
                    if (errorNum == 0)
                    {
                        errorNum = 1001;
                    }
                    globalError = aMgmClass.GenerateErrorElement(errorNum, ex.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, errorNum == 1001 ? ex.ToString() : ex.Message, errorNum);
                }

                // Any nonzero errorNum sends only the global error, and the per-group results are
                // dropped.
                if (errorNum != 0)
                {
                    response.Items = new object[1];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    response.Items[0] = globalError;
                }
                else
                {
                    // ItemsElementName must line up index for index with Items so the serializer
                    // names each element. Warnings, when present, go second after the results.
                    if (aMgmClass.globalWarningList.Warning != null)
                    {
                        response.Items = new object[2];
                        response.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                        response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.ReverseReplicationResults;
                        response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                        response.Items[0] = devResults;
                        response.Items[1] = aMgmClass.globalWarningList;
                    }
                    else
                    {
                        response.Items = new object[1];
                        response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                        response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.ReverseReplicationResults;
                        response.Items[0] = devResults;
                    }
                }

                // Runs on every path, including failures, because the outer catch does not
                // rethrow.
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);
            }
            return;
        }
    }
}
