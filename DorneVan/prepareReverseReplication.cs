/*
 * Handles the prepare-reverse-replication request. It checks the connected array against the
 * requested ArrayId, requires the "Virtual Copy" and "Remote Copy" licenses, resolves the peer
 * array from its ID, loads volume and remote-copy group details, and reads the link status. Each
 * requested consistency group then gets either a success or its own error, and a success also
 * clears that group's stored DR state; every requested device gets error 1078. A failure in the
 * shared checks replaces the whole result with one Error element, and any warnings in
 * globalWarningList are appended to a successful result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using FenroRix;

namespace DorneVan
{
    public class prepareReverseReplication : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                GalvoNex.Response response = new GalvoNex.Response();
                GalvoNex.DeviceStatusResults data = new GalvoNex.DeviceStatusResults();
                GalvoNex.Error err = new GalvoNex.Error();
                // errorCode is set before each deliberate throw, either directly or from a
                // helper's nonzero return, so the outer catch reports that code. It stays 0 only
                // for unexpected exceptions, which the catch turns into 1001.
                int errorCode = 0;

                try
                {
                    string activeArrayModel = "";
                    string activeArrayId = "";
                    string activeArrayName = "";
                    string extraInfo = "";
                    string peerArrayName = "";
                    Dictionary<string, string> peerNameIdPair = null;
                    ArrayList rcInfoList = new ArrayList();
                    ArrayList inServVVDetailList = new ArrayList();

                // Get Parameter from XML request
                    ConfigureReplicationParameters reqInfo = (ConfigureReplicationParameters)aMgmClass.xmlCmd.Item;

                // Do common array checking first
                    errorCode = aMgmClass.CheckInServConnectivity(ref activeArrayModel, ref activeArrayId, ref activeArrayName, ref extraInfo);
                    if (errorCode != 0)
                        throw new CalvivoSRAException(extraInfo);

                    // The array reached by CheckInServConnectivity must be the one the request
                    // names. A mismatch fails with 1012, with the requested ID as detail.
                    if (!activeArrayId.Equals(reqInfo.ArrayId))
                    {
                        errorCode = 1012;
                        throw new CalvivoSRAException(reqInfo.ArrayId);
                    }

                    errorCode = aMgmClass.CheckInServLicense("Virtual Copy", ref extraInfo);
                    if (errorCode != 0)
                        throw new CalvivoSRAException(extraInfo);

                    errorCode = aMgmClass.CheckInServLicense("Remote Copy", ref extraInfo);
                    if (errorCode != 0)
                        throw new CalvivoSRAException(extraInfo);

                    // peerNameIdPair maps peer names to IDs. The loop searches the values for the
                    // requested PeerArrayId and keeps the first matching name; no match fails with
                    // 1013.
                    errorCode = aMgmClass.GetRCTargetSysInfo(ref peerNameIdPair, ref extraInfo);
                    if (errorCode != 0)
                        throw new CalvivoSRAException(extraInfo);

                    foreach(KeyValuePair<string, string> peerNameId in peerNameIdPair)
                    {
                        if (peerNameId.Value.Equals(reqInfo.PeerArrayId))
                        {
                            peerArrayName = peerNameId.Key;
                            break;
                        }
                    }
                    
                    if (string.IsNullOrEmpty(peerArrayName))
                    {
                        errorCode = 1013;
                        throw new CalvivoSRAException(reqInfo.PeerArrayId);
                    }

                    errorCode = aMgmClass.GetInServVVInformation(ref inServVVDetailList, ref extraInfo);
                    if (errorCode != 0)
                        throw new CalvivoSRAException(extraInfo);

                    Dictionary<string, RCInfo> tmpReplicatedVVNameByGroup = new Dictionary<string, RCInfo>();
                    // rcInfoList receives the remote-copy groups for this peer and active array.
                    // The per-group loop below matches request IDs against each group's
                    // sRCGroupName.
                    errorCode = aMgmClass.GetDetailRCInformation(ref rcInfoList, ref tmpReplicatedVVNameByGroup, inServVVDetailList, peerArrayName, activeArrayId, ref extraInfo);
                    if (errorCode != 0)
                        throw new CalvivoSRAException(extraInfo);

                    bool bToClearDRStateInReg = false;
                    // Check remote-copy status
                    errorCode = aMgmClass.CheckRCLinkStatus(peerArrayName, ref bToClearDRStateInReg, ref extraInfo);
                    if (errorCode != 0)
                        throw new CalvivoSRAException(extraInfo);
                    
                    // Process Group level Reverse replication


                    if (reqInfo.ConsistencyGroups == null)
                    {
                        // A request without a ConsistencyGroups element fails as a whole with
                        // 1073, naming the missing element.
                        errorCode = 1073;
                        extraInfo = "ConsistencyGroups";
                        throw new CalvivoSRAException(extraInfo);
                    }

                    // The results array follows the request order: one DeviceStatus per group,
                    // carrying the same id.
                    data.ConsistencyGroups = new GalvoNex.DeviceStatus[reqInfo.ConsistencyGroups.Length];
                    for (int i = 0; i < reqInfo.ConsistencyGroups.Length; i++)
                    {
                        bool bRCGroupSnapShotFound = false;
                        int RCGroupErrorCode = 0;
                        string RCGroupNameWithError = "";
                        
                        data.ConsistencyGroups[i] = new GalvoNex.DeviceStatus();
                        data.ConsistencyGroups[i].id = reqInfo.ConsistencyGroups[i].id;
                        // The inner try keeps one group's failure from stopping the others. Take
                        // groups A and B, with only A in rcInfoList and bToClearDRStateInReg true:
                        // A gets a Success item and its DR state is cleared, while B gets error
                        // 1022.
                        try
                        {
                            foreach(RCInfo rcGroup in rcInfoList)
                            {
                                if (rcGroup.sRCGroupName.Equals(reqInfo.ConsistencyGroups[i].id))
                                {
                                    // A group that exists but whose link check left
                                    // bToClearDRStateInReg false fails with 1063, and its stored
                                    // state is not removed.
                                    if (!bToClearDRStateInReg)
                                    {
                                        RCGroupErrorCode = 1063;
                                        RCGroupNameWithError = rcGroup.sRCGroupName;
                                        throw new CalvivoSRAException(RCGroupNameWithError);
                                    }
                                    data.ConsistencyGroups[i].Items = new GalvoNex.Success[1];
                                    data.ConsistencyGroups[i].Items[0] = new GalvoNex.Success();
                                    
                                    // Clean current DR State in Registry. 
                                    aMgmClass.RemoveCurrentDRStateInReg(activeArrayId, rcGroup.sRCGroupName, false);

                                    bRCGroupSnapShotFound = true;
                                    break;
                                }
                            }

                            if (!bRCGroupSnapShotFound)
                            {
                                RCGroupErrorCode = 1022;
                                RCGroupNameWithError = reqInfo.ConsistencyGroups[i].id;
                                throw new CalvivoSRAException(RCGroupNameWithError);
                            }
                        }
                        catch (Exception tpdex)
                        {
                            // A code set before the throw is kept; anything else becomes 1001. For
                            // 1001 the full exception text is logged instead of just the message.
                            if (RCGroupErrorCode == 0)
                                RCGroupErrorCode = 1001;

                            cliLog.writeMessage(FenroRix.LogLevel.error, RCGroupErrorCode == 1001 ? tpdex.ToString() : tpdex.Message, RCGroupErrorCode);
                            data.ConsistencyGroups[i].Items = new object[1];
                            data.ConsistencyGroups[i].Items[0] = aMgmClass.GenerateErrorElement(RCGroupErrorCode, tpdex.Message);
                        }
                    }

                    // Process Device level Reverse replication
                    if (reqInfo.Devices != null)
                    {
                        int i;
                        int RCGroupErrorCode;

                        // Devices are not processed. Every listed device is logged and answered
                        // with error 1078 carrying its id, while the overall response can still
                        // succeed.
                        RCGroupErrorCode = 1078;
                        data.Devices = new GalvoNex.DeviceStatus[reqInfo.Devices.Length];
                        for (i = 0; i < reqInfo.Devices.Length; i++)
                        {
                            data.Devices[i] = new GalvoNex.DeviceStatus();
                            data.Devices[i].id = reqInfo.Devices[i].id;
                            data.Devices[i].Items = new object[1];
                            cliLog.writeMessage(FenroRix.LogLevel.error, reqInfo.Devices[i].id, RCGroupErrorCode);
                            data.Devices[i].Items = new object[1];
                            data.Devices[i].Items[0] = aMgmClass.GenerateErrorElement(RCGroupErrorCode, reqInfo.Devices[i].id);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (errorCode == 0)
                        errorCode = 1001;
                    err = aMgmClass.GenerateErrorElement(errorCode, ex.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, errorCode == 1001 ? ex.ToString() : ex.Message, errorCode);
                }

                // Per-group and per-device errors live inside data and leave errorCode at 0, so
                // they still produce a results response. Only a shared-check failure switches to a
                // lone Error element and drops data.
                if (errorCode != 0)
                {
                    response.Items = new object[1];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    response.Items[0] = err;
                }
                else if (aMgmClass.globalWarningList.Warning != null)
                {
                    response.Items = new object[2];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.PrepareReverseReplicationResults;
                    response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                    response.Items[0] = data;
                    response.Items[1] = aMgmClass.globalWarningList;
                }
                else
                {
                    response.Items = new object[1];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.PrepareReverseReplicationResults;
                    response.Items[0] = data;
                }

                aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);
            }
        }
    }
}
