/*
 * Answers a replication-settings query for a list of requested consistency group ids. Run checks
 * connectivity, checks that the connected array's id equals the requested ArrayId, checks two
 * licenses, maps PeerArrayId to a key of the RC target list, then gathers VV and RC group details
 * through aMgmClass. Each step returns a code, and any code other than SUCCEEDED is kept in
 * nRetCode and aborts the whole command through an exception. Each requested id is matched to an
 * RCInfo by sRCGroupName and returned as serialized XML inside a Custom element. A failure for a
 * single id becomes an Error element for that id only.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace DorneVan
{
    /// <summary>
    /// Implements SRAInterface with Run as its only member and keeps no fields between calls.
    /// </summary>
    public class queryReplicationSettings : SRAInterface
    {
        /// <summary>
        /// Parameters come from aMgmClass.xmlCmd.Item. If that object is not a
        /// QueryReplicationSettingsParameters, the cast throws while nRetCode is still 0, so the
        /// command is reported as FATAL_ERROR.
        /// </summary>
        public void Run(arrayMgm aMgmClass)
        {
            using (funcTrace xFuncTrace = new funcTrace())
            {

                GalvoNex.Response response = new GalvoNex.Response();
                GalvoNex.ReplicationSettings replicationsResult = new GalvoNex.ReplicationSettings();
                GalvoNex.Error error = new GalvoNex.Error();

                // Each check assigns its return code here before throwing, so the outer catch
                // keeps that specific code instead of replacing it with FATAL_ERROR.
                int nRetCode = 0;

                try
                {
                    string sName = "";
                    string sArrayId = "";
                    string sErrMsg = "";
                    string sModel = "";
                    String sPeerArrayId = "";

                    Dictionary<string, string> listTargetSysInfo = null;

                    ArrayList listRCInfo = new ArrayList();
                    ArrayList listVVInfo = new ArrayList();

                    FenroRix.QueryReplicationSettingsParameters qrsParams = (FenroRix.QueryReplicationSettingsParameters)aMgmClass.xmlCmd.Item;

                    //
                    // Check if IP address is valid and CLI credentials are correct
                    //
                    if ((nRetCode = aMgmClass.CheckInServConnectivity(ref sModel, ref sArrayId, ref sName, ref sErrMsg)) != (int)rmWarningId.SUCCEEDED)
                    {
                        // The failing code is already stored by the assignment in the condition;
                        // sErrMsg becomes the exception message that GenerateErrorElement
                        // receives.
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // sArrayId was filled through ref by the connectivity check. The comparison is
                    // an exact, case-sensitive string match against the requested ArrayId.
                    if (!sArrayId.Equals(qrsParams.ArrayId))
                    {
                        //
                        // The specified ArrayId is not allowed to access
                        //
                        nRetCode = (int)rmErrorId.ARRAYID_NOT_MATCH;
                        // The message is the requested id itself, not descriptive text.
                        throw new CalvivoSRAException(qrsParams.ArrayId);
                    }

                    //
                    // Check if virtual copy is licensed
                    //
                    if ((nRetCode = aMgmClass.CheckInServLicense("Virtual Copy", ref sErrMsg)) != (int)rmWarningId.SUCCEEDED)
                    {
                        // Same pattern for each license check: the returned code is kept and the
                        // message comes from the call.
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    //
                    // Check if remote copy is licensed
                    //
                    if ((nRetCode = aMgmClass.CheckInServLicense("Remote Copy", ref sErrMsg)) != (int)rmWarningId.SUCCEEDED)
                    {
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    //
                    // Lookup the RC target peer array
                    //
                    if ((nRetCode = aMgmClass.GetRCTargetSysInfo(ref listTargetSysInfo, ref sErrMsg)) != (int)rmWarningId.SUCCEEDED)
                    {
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // Finds the first entry whose value equals the requested PeerArrayId and keeps
                    // its key. For example, an entry "k1" to "peerA" with PeerArrayId "peerA" sets
                    // sPeerArrayId to "k1", and that key is what GetDetailRCInformation receives.
                    foreach (KeyValuePair<string, string> kvp in listTargetSysInfo)
                    {
                        if (kvp.Value.Equals(qrsParams.PeerArrayId))
                        {
                            sPeerArrayId = kvp.Key;
                            break;
                        }
                    }

                    // An empty result means no entry matched, so the command stops with
                    // PEER_ARRAYID_NO_MATCH.
                    if (String.IsNullOrEmpty(sPeerArrayId))
                    {
                        //
                        // Array manager id specified in qrsParams.PeerArrayId is not the target peer for the source array.
                        //
                        nRetCode = (int)rmErrorId.PEER_ARRAYID_NO_MATCH;
                        throw new CalvivoSRAException(qrsParams.PeerArrayId);
                    }

                    //
                    // Determine the replication mode
                    //
                    if ((nRetCode = aMgmClass.GetInServVVInformation(ref listVVInfo, ref sErrMsg)) != (int)rmWarningId.SUCCEEDED)
                    {
                        // listVVInfo must be filled here first, because the next call takes it as
                        // input.
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    //
                    // Get all Remote Copy groups in the system
                    //
                    Dictionary<String, RCInfo> mapRCGroup = new Dictionary<string, RCInfo>();
                    // Fills listRCInfo with the groups between this array (sArrayId) and the
                    // matched peer key; the matching loop below searches only that list.
                    if ((nRetCode = aMgmClass.GetDetailRCInformation(ref listRCInfo, ref mapRCGroup, listVVInfo, sPeerArrayId, sArrayId, ref sErrMsg)) != (int)rmWarningId.SUCCEEDED)
                    {
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    //
                    // In specified parameters a list of volume will be provided for filtering purpose.
                    // If the list is empty, nothing will be returned.
                    //
                    if (qrsParams.Items == null)
                    {
                        // A null Items list aborts the whole command with code
                        // INVALID_CLI_RESPONSE and message "Items". An empty, non-null list skips
                        // the loop and returns ReplicationSettings with no group entries.
                        nRetCode = (int)rmErrorId.INVALID_CLI_RESPONSE;
                        sErrMsg = "Items";
                        throw new CalvivoSRAException(sErrMsg);
                    }

                    // Every item must be a ConsistencyGroups. Any other type aborts the command
                    // with INVALID_PARAMETER, and entries already built for earlier items are
                    // dropped, because the response then carries only the Error element.
                    for (int idx = 0; idx < qrsParams.Items.Length; idx++)
                    {
                        if (qrsParams.Items[idx] is FenroRix.ConsistencyGroups)
                        {
                            GalvoNex.ReplicationSettingsConsistencyGroups rscg = new GalvoNex.ReplicationSettingsConsistencyGroups();

                            // Per-group error state, reset for each requested id, so that a
                            // group-level failure does not touch nRetCode or the next id.
                            int nCGErrCode = 0;
                            String sCGErrMsg = "";

                            FenroRix.ConsistencyGroups srmCG = (FenroRix.ConsistencyGroups)qrsParams.Items[idx];
                            // One result slot per requested id, in request order, so output
                            // positions line up with the request.
                            rscg.ConsistencyGroup = new GalvoNex.ReplicationSettingsById[srmCG.ConsistencyGroup.Length];

                            for (int idxCG = 0; idxCG < srmCG.ConsistencyGroup.Length; idxCG++)
                            {
                                Boolean bFound = false;
                                nCGErrCode = 0;
                                rscg.ConsistencyGroup[idxCG] = new GalvoNex.ReplicationSettingsById();
                                // The id is copied before the lookup so that an error entry still
                                // names the id it belongs to.
                                rscg.ConsistencyGroup[idxCG].id = srmCG.ConsistencyGroup[idxCG].id;

                                try
                                {
                                    //
                                    // Return the vvset info in query replication settings result
                                    //
                                    foreach (RCInfo rcInfo in listRCInfo)
                                    {
                                        // Exact, case-sensitive match on the group name; the first
                                        // matching RCInfo is used and the loop stops.
                                        if (rcInfo.sRCGroupName.Equals(srmCG.ConsistencyGroup[idxCG].id))
                                        {
                                            GalvoNex.CustomReplicationSetting crs = new GalvoNex.CustomReplicationSetting();
                                            crs.GroupId = rcInfo.sRCGroupName;
                                            // GroupId and GroupName both take sRCGroupName.
                                            crs.GroupName = rcInfo.sRCGroupName;
                                            crs.GroupRole = rcInfo.sRole;
                                            crs.SyncMode = rcInfo.sMode;
                                            crs.TargetName = rcInfo.sTarget;
                                            crs.GroupStatus = rcInfo.sStatus;

                                            // One MemberVVInfo per RC member, pairing the local VV
                                            // with its remote VV in list order.
                                            crs.Members = new GalvoNex.MemberVVInfo[rcInfo.listRCMember.Count];
                                            for (int idxRCMember = 0; idxRCMember < rcInfo.listRCMember.Count; idxRCMember++)
                                            {
                                                RCMember subRCMember = (RCMember)rcInfo.listRCMember[idxRCMember];

                                                crs.Members[idxRCMember] = new GalvoNex.MemberVVInfo();
                                                crs.Members[idxRCMember].LocalVVId = subRCMember.subLocalVV.sVVID;
                                                crs.Members[idxRCMember].LocalVVName = subRCMember.subLocalVV.sVVName;
                                                crs.Members[idxRCMember].RemoteVVId = subRCMember.subRemoteVV.sVVID;
                                                crs.Members[idxRCMember].RemoteVVName = subRCMember.subRemoteVV.sVVName;
                                                // ToArray with typeof(VLunInfo) throws if any list
                                                // element is not a VLunInfo; that exception is
                                                // caught below and becomes a FATAL_ERROR entry for
                                                // this id only.
                                                crs.Members[idxRCMember].ExposureInfo = (VLunInfo[])subRCMember.subLocalVV.listVLunInfo.ToArray(typeof(VLunInfo));
                                            }

                                            // Serialize the custom structure
                                            XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(GalvoNex.CustomReplicationSetting));
                                            // crs is serialized to a string and parsed back into
                                            // an XmlDocument, because Custom.Any takes XmlElement
                                            // objects rather than typed objects.
                                            XmlDocument xd = new XmlDocument();
                                            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                                            // The empty prefix makes the namespace from the
                                            // "XmlNamespace" message the default namespace of the
                                            // serialized element.
                                            ns.Add("", arrayMgm.GetMessageString("XmlNamespace"));
                                            using (StringWriter sw = new StringWriter())
                                            {
                                                s.Serialize(sw, crs, ns);
                                                // Parsed inside the using block, before the
                                                // StringWriter is disposed.
                                                xd.LoadXml(sw.ToString());
                                            }

                                            GalvoNex.Custom userElement = new GalvoNex.Custom();
                                            // Only the document's root element, the serialized
                                            // CustomReplicationSetting, is attached.
                                            userElement.Any = new XmlElement[] { xd.DocumentElement };
                                            rscg.ConsistencyGroup[idxCG].Item = userElement;
                                            bFound = true;
                                            break;
                                        }
                                    }

                                    // An id with no matching group gets REMOTECOPYGROUP_NOT_EXIST,
                                    // with the id as its message.
                                    if (!bFound)
                                    {
                                        //
                                        // Not find the remote copy group with matching name
                                        //
                                        nCGErrCode = (int)rmErrorId.REMOTECOPYGROUP_NOT_EXIST;
                                        sCGErrMsg = srmCG.ConsistencyGroup[idxCG].id;
                                        throw new CalvivoSRAException(sCGErrMsg);
                                    }
                                }
                                catch (Exception rscgex)
                                {
                                    // A code set for this id is kept; any other exception for this
                                    // id is reported as FATAL_ERROR.
                                    if (nCGErrCode == 0)
                                    {
                                        nCGErrCode = (int)SRAException.ErrorId.FATAL_ERROR;
                                    }
                                    cliLog.writeMessage(FenroRix.LogLevel.error, (nCGErrCode == (int)SRAException.ErrorId.FATAL_ERROR) ? rscgex.ToString() : rscgex.Message, nCGErrCode);

                                    rscg.ConsistencyGroup[idxCG].Item = new Object[1];
                                    // The id's Item becomes an Error element, while the other ids
                                    // and the overall nRetCode are left as they were.
                                    rscg.ConsistencyGroup[idxCG].Item = aMgmClass.GenerateErrorElement(nCGErrCode, rscgex.Message);
                                }
                            }

                            // Assigned after every id has been processed, so the result holds an
                            // entry for each requested id, after those of earlier items.
                            if (replicationsResult.Item != null)
                                rscg.ConsistencyGroup = replicationsResult.Item.ConsistencyGroup.Concat(rscg.ConsistencyGroup).ToArray();
                            // Example: a first item with ids a and b and a second item with id c
                            // give a single ReplicationSettingsConsistencyGroups holding entries
                            // for a, b and c.
                            replicationsResult.Item = rscg;
                        }
                        else
                        {
                            nRetCode = (int)rmErrorId.INVALID_PARAMETER;
                            // A plain Exception is used here; the catch keeps the
                            // INVALID_PARAMETER code set just above.
                            throw new Exception("Unsupported groups specified.");
                        }
                    }
                }
                catch (Exception qrsEx)
                {
                    // Reached when a whole-command step fails; a 0 code means an unexpected
                    // exception, reported as FATAL_ERROR.
                    if (nRetCode == 0)
                    {
                        nRetCode = (int)SRAException.ErrorId.FATAL_ERROR;
                    }
                    error = aMgmClass.GenerateErrorElement(nRetCode, qrsEx.Message);
                    // Fatal errors log the full exception text with its stack trace; known codes
                    // log only the message.
                    cliLog.writeMessage(FenroRix.LogLevel.error, (nRetCode == (int)SRAException.ErrorId.FATAL_ERROR) ? qrsEx.ToString() : qrsEx.Message, nRetCode);
                }

                // Per-id errors do not reach this branch. They stay inside replicationsResult, so
                // a partly failed query still returns ReplicationSettings.
                if (nRetCode != (int)rmWarningId.SUCCEEDED)
                {
                    response.Items = new Object[1];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    response.Items[0] = error;
                }
                else
                {
                    // Items and ItemsElementName stay parallel: ReplicationSettings is at index 0
                    // and Warnings, when present, is at index 1.
                    if (aMgmClass.globalWarningList.Warning != null)
                    {
                        response.Items = new Object[2];
                        response.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                        response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.ReplicationSettings;
                        response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                        response.Items[0] = replicationsResult;
                        response.Items[1] = aMgmClass.globalWarningList;
                    }
                    else
                    {
                        response.Items = new Object[1];
                        response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                        response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.ReplicationSettings;
                        response.Items[0] = replicationsResult;
                    }
                }

                // This command makes no UpdateStatusFile calls. The write is outside the try, so
                // an exception from it leaves Run.
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);
            }
        }
    }
}
