/*
 * Handles a prepare-restore-replication request. It checks that it can reach the array, that the
 * serial number matches, that both licenses are present and that the peer is known, and it
 * collects remote copy group details and the link state. Then, for each requested consistency
 * group, it may undo the group's role, clears its stored DR state, removes its LUN exposure and
 * records a success or an error for that group. A failure before the group loop turns the whole
 * reply into a single Error; a failure inside one group only changes that group's entry. Every
 * requested device gets error code 1078.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DorneVan
{
	public class prepareRestoreReplication : SRAInterface
	{
		#region Implementartion of SRAInterface
		/// <summary>
		/// The order of the checks matters: the connectivity check supplies sArraySN, which later
		/// calls and the registry cleanup depend on.
		/// </summary>
		public void Run(arrayMgm aMgmClass)
		{
			using (new funcTrace())
			{
				GalvoNex.Response response = new GalvoNex.Response();
				GalvoNex.DeviceStatusResults deviceStatus = new GalvoNex.DeviceStatusResults();
				GalvoNex.Error err = new GalvoNex.Error();

				int iRet = 0;
       
				try
				{
					string sArrayModel = SemConst.sEmptyStr;
					string sArraySN = SemConst.sEmptyStr;
					string sArrayName = SemConst.sEmptyStr;
					string sErrDesc = SemConst.sEmptyStr;
					string sPeerArrayID = SemConst.sEmptyStr;
					Dictionary<string, string> dictRC = null;	//key is CliUser:ip, element is systemID
					ArrayList	listReportingFail = new ArrayList();
					ArrayList	listInServVVInfo = new ArrayList(); 	//keep vv information, should not be changed or retrieved after this time
   					FenroRix.ConfigureReplicationParameters prParam =
								(FenroRix.ConfigureReplicationParameters)aMgmClass.xmlCmd.Item;
     
					// A mismatch between the connected array's serial number and the request's
					// ArrayId fails the whole request with code 1012.
					if ((iRet = aMgmClass.CheckInServConnectivity(ref sArrayModel, ref sArraySN, ref sArrayName,
						ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);
					if (!sArraySN.Equals(prParam.ArrayId))
					{
						iRet = 1012;
						throw new CalvivoSRAException(prParam.ArrayId);
					}
					//Objective: check interested licenses are available on the array
					if ((iRet = aMgmClass.CheckInServLicense("Virtual Copy", ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);
					if ((iRet = aMgmClass.CheckInServLicense("Remote Copy", ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);

					if ((iRet = aMgmClass.GetRCTargetSysInfo(ref dictRC, ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);
					// Finds the first target whose system ID equals PeerArrayId; its key, not its
					// ID, becomes sPeerArrayID for later calls. If nothing matches, the request
					// fails with 1013.
					foreach (KeyValuePair<string, string> rcTarget in dictRC)
					{
						if (rcTarget.Value.Equals(prParam.PeerArrayId))
						{
							sPeerArrayID = rcTarget.Key;
							break;
						}
					}
					if (string.IsNullOrEmpty(sPeerArrayID))
					{
						iRet = 1013;
						throw new CalvivoSRAException(prParam.PeerArrayId);
					}

					// The VV list is read once here and passed into GetDetailRCInformation, which
					// fills listReportingFail with the RCInfo groups searched below.
					if ((iRet = aMgmClass.GetInServVVInformation(ref listInServVVInfo, ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);


					Dictionary<string, RCInfo> dictRcLinkRole = new Dictionary<string, RCInfo>();
					if ((iRet = aMgmClass.GetDetailRCInformation(ref listReportingFail, ref dictRcLinkRole,
						listInServVVInfo, sPeerArrayID, sArraySN, ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);

					// The link state is read once and used for every group in the loop.
					bool isLinkUp = false;
					if ((iRet = aMgmClass.CheckRCLinkStatus(sPeerArrayID, ref isLinkUp, ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);

					// A missing group list fails the whole request with 1073.
					if (prParam.ConsistencyGroups == null)
					{
						iRet = 1073;
						sErrDesc = SemConst.sSRM_CONSISTENCY_GROUPS;
						throw new CalvivoSRAException(sErrDesc);
					}

					// The result array matches the request one to one: each index and id comes
					// from the requested group.
					deviceStatus.ConsistencyGroups = new GalvoNex.DeviceStatus[prParam.ConsistencyGroups.Length];
					int index;
					for (index = 0; index < prParam.ConsistencyGroups.Length; index++)
					{
						bool hasFound = false;
						// iRet and sErrDesc are reset for each group so that one group's code
						// cannot reach the next group's catch.
						iRet = 0;
						sErrDesc = SemConst.sEmptyStr;

						deviceStatus.ConsistencyGroups[index] = new GalvoNex.DeviceStatus();
						deviceStatus.ConsistencyGroups[index].id = prParam.ConsistencyGroups[index].id;
						try
						{
							// Linear search by group name; only the first match is handled.
							foreach (RCInfo rcinfo in listReportingFail)
							{
								if (rcinfo.sRCGroupName.Equals(prParam.ConsistencyGroups[index].id))
								{
									// With the link down, the group fails with 1063 before any
									// change is made.
									if (!isLinkUp)
									{
										iRet = 1063;
										sErrDesc = rcinfo.sRCGroupName;
										throw new CalvivoSRAException(sErrDesc);
									}
									// Only Primary and Primary-Rev groups have their role undone;
									// other roles go straight to success. The fourth argument
									// passed to UndoRemoteCopyGroupRole is true only for
									// Primary-Rev.
									if (rcinfo.sRole.Equals(SemConst.sRC_ROLE_PRIMARY) 
										|| rcinfo.sRole.Equals(SemConst.sRC_ROLE_PRIMARY_REV))
									{
										// A Primary group that is still Started is refused with
										// 1076; a Started Primary-Rev group still goes on to the
										// undo.
										if (rcinfo.sStatus.Equals("Started")
											&& rcinfo.sRole.Equals(SemConst.sRC_ROLE_PRIMARY)){
											iRet = 1076;
											sErrDesc = rcinfo.sRCGroupName;
											throw new CalvivoSRAException(sErrDesc);
										}
										//PrepareRestoreReplication may be used to failback. Remote Copy Group role is Primary-Rev
										if ((iRet = aMgmClass.UndoRemoteCopyGroupRole(
											rcinfo.sRCGroupName,
											isLinkUp, 
											rcinfo.sRole, 
											rcinfo.sRole.Equals(SemConst.sRC_ROLE_PRIMARY)?false:true,
											rcinfo.sTarget,
											ref sErrDesc)) != SemConst.iSUCCESS){
												throw new CalvivoSRAException(sErrDesc);
										}
									}

									// Success is recorded before cleanup. The registry call's
									// result is not checked and an exposure-removal failure is
									// only logged, but an exception from either replaces this with
									// an error.
									deviceStatus.ConsistencyGroups[index].Items = new GalvoNex.Success[1];
									deviceStatus.ConsistencyGroups[index].Items[0] = new GalvoNex.Success();

									aMgmClass.RemoveCurrentDRStateInReg(sArraySN, rcinfo.sRCGroupName, false);

									//remove lun exposure for the remote copy group
									GalvoNex.CustomReplicationSetting crs = null;
									if (aMgmClass.RemoveAllLunExposureByRemoteCopyGroup(rcinfo, null, ref crs, ref sErrDesc) != SemConst.iSUCCESS) {
										cliLog.Always(sErrDesc);
									}
									hasFound = true;
									break;
								}
							}
							// A requested group with no match among the collected groups fails
							// with 1022.
							if (!hasFound)
							{
								iRet = 1022;
								sErrDesc = prParam.ConsistencyGroups[index].id;
								throw new CalvivoSRAException(sErrDesc);
							}
						}
						catch (Exception cgException)
						{
							// An iRet of 0 here means an exception without a code; it becomes 1001
							// and the full stack trace is logged, while coded errors log only the
							// message.
							if (iRet == 0)
								iRet = 1001;
							cliLog.writeMessage(FenroRix.LogLevel.error,
								iRet == 1001 ? cgException.ToString() : cgException.Message, iRet);
							deviceStatus.ConsistencyGroups[index].Items = new object[1];
							deviceStatus.ConsistencyGroups[index].Items[0] = aMgmClass.GenerateErrorElement(iRet, cgException.Message);
							// The group's error stands in its own result; it does not fail the whole reply.
							iRet = 0;
						}
					} //for

					//process devices, which are from peer SRA.
					if (prParam.Devices != null){
						// Each device listed in the request gets an error entry with code 1078 and
						// a log line; no device is acted on.
						int devUnimpCode = 1078;
						deviceStatus.Devices = new GalvoNex.DeviceStatus[prParam.Devices.Length];
						for (int i = 0; i < prParam.Devices.Length; i ++){
							deviceStatus.Devices[i] = new GalvoNex.DeviceStatus();
							deviceStatus.Devices[i].id = prParam.Devices[i].id;
							deviceStatus.Devices[i].Items = new object[1];

							cliLog.writeMessage(FenroRix.LogLevel.error,prParam.Devices[i].id,devUnimpCode);
							
							deviceStatus.Devices[i].Items = new object[1];
							deviceStatus.Devices[i].Items[0] = aMgmClass.GenerateErrorElement(devUnimpCode, prParam.Devices[i].id);
							
						}
					}

				}
				catch (Exception ex)
				{
					// Reached by any failure outside the per-group catch; err becomes the single
					// item of the reply.
					if (iRet == 0)
						iRet = 1001;
					err = aMgmClass.GenerateErrorElement(iRet, ex.Message);
					cliLog.writeMessage(FenroRix.LogLevel.error,
						iRet == 1001 ? ex.ToString() : ex.Message, iRet);
				}

				if (iRet != 0)
				{
					response.Items = new object[1];
					response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
					response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
					response.Items[0] = err;
				}
				else
				{
					// When global warnings exist, they travel as a second item after the results.
					if (aMgmClass.globalWarningList.Warning != null)
					{
						response.Items = new object[2];
						response.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
						response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.PrepareRestoreReplicationResults;
						response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
						response.Items[0] = deviceStatus;
						response.Items[1] = aMgmClass.globalWarningList;
					}
					else
					{
						response.Items = new object[1];
						response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
						response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.PrepareRestoreReplicationResults;
						response.Items[0] = deviceStatus;
					}
				}

				aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);
			}
		}
		#endregion
	}
}
