/*
 * Handles a request to synchronize the consistency groups named in the request, for one array and
 * one peer array. Run first checks connectivity and that the connected serial equals ArrayId. It
 * then checks both licenses and that PeerArrayId maps to a known remote copy target name, and
 * loads volume and remote copy group details; a failure at any of these steps yields a single
 * Error response. Next, for each requested group, it finds the matching known group and starts it,
 * syncs it, or reports its current state as a DeviceSync entry. A failure inside one group is
 * caught and recorded on that group only.
 */
namespace DorneVan
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Text.RegularExpressions;
	using ResponseElement = GalvoNex;
	using RequestElement = FenroRix;

	public class syncOnce : SRAInterface
	{
		/**
		 * Entry point to run the syncOnce CLI.
		 *
		 * 1. Check InServ connectivity.
		 * 2. Check if Virtual Copy and Remote Copy InServ license are installed.
		 * 3. Get Interferced Consistency Group information.
		 * 4. Ask InServ to sync/start all Interferced CGs.
		 * 5. Output to response file.
		 */
		public void Run(arrayMgm aMgmClass)
		{
			using (new funcTrace()) 
			{
				ResponseElement.Response xmlResponse = new ResponseElement.Response();
				ResponseElement.SyncResults xmlSyncResults = new ResponseElement.SyncResults();
				ResponseElement.Error xmlError = new GalvoNex.Error();
				int iErrCode = 0;

				try {
					string sInServModelName = "";
					string sInServSysSerialNum = "";
					string sInServName = "";
					string sErrDesc = "";
					string sTgtSysName = "";
					Dictionary<string, string> dKnownTgtSysInfo = null;
					ArrayList listGroupId = new ArrayList();
					ArrayList listVVInfo = new ArrayList();

					aMgmClass.UpdateStatusFile(0);
					// The request item is cast directly, so a request of another kind throws here
					// and is reported as 1001.
					RequestElement.SyncOnceParameters xmlSyncOnceParams = (RequestElement.SyncOnceParameters) aMgmClass.xmlCmd.Item;
					/// Check_if_InFrom the destination array is having the replication software are all valid accessible
					if ((iErrCode = aMgmClass.CheckInServConnectivity(
							ref sInServModelName, ref sInServSysSerialNum, 
							ref sInServName, ref sErrDesc)) != 0) {
						throw new CalvivoSRAException(sErrDesc);
					}
					aMgmClass.UpdateStatusFile(10);
					// A serial mismatch means the connected array is not the one requested. The
					// requested ArrayId becomes the error argument for code 1012.
					if (!sInServSysSerialNum.Equals(xmlSyncOnceParams.ArrayId)) {
						iErrCode = 1012;
						throw new CalvivoSRAException(xmlSyncOnceParams.ArrayId);
					}
					aMgmClass.UpdateStatusFile(20);
					if ((iErrCode = aMgmClass.CheckInServLicense("Virtual Copy", ref sErrDesc)) != 0) {
						throw new CalvivoSRAException(sErrDesc);
					}
					aMgmClass.UpdateStatusFile(30);
					if ((iErrCode = aMgmClass.CheckInServLicense("Remote Copy", ref sErrDesc)) != 0) {
						throw new CalvivoSRAException(sErrDesc);
					}
					aMgmClass.UpdateStatusFile(40);
					/// Check if target system is reachable.
					if ((iErrCode = aMgmClass.GetRCTargetSysInfo(ref dKnownTgtSysInfo, ref sErrDesc)) != 0) {
						throw new CalvivoSRAException(sErrDesc);
					}
					// The dictionary maps target name to peer id, so the peer is found by
					// searching the values; the first match supplies the target name.
					foreach(KeyValuePair<string, string> kvp in dKnownTgtSysInfo) {
						if (kvp.Value.Equals(xmlSyncOnceParams.PeerArrayId)) {
							sTgtSysName = kvp.Key;
							break;
						}
					}
					if (string.IsNullOrEmpty(sTgtSysName)) {
						iErrCode = 1013;
						throw new CalvivoSRAException(xmlSyncOnceParams.PeerArrayId);
					}
					/// List ConsisitGroup per Volume bases.
					if ((iErrCode = aMgmClass.GetInServVVInformation(ref listVVInfo, ref sErrDesc)) != 0) {
						throw new CalvivoSRAException(sErrDesc);
					}
					Dictionary<string, RCInfo> dictRcGroups = new Dictionary<string, RCInfo>();
					// listVVInfo from the previous call is an input here. listGroupId is filled
					// with the RCInfo entries that the per-group loop below searches by name.
					if ((iErrCode = aMgmClass.GetDetailRCInformation(ref listGroupId, ref dictRcGroups, 
				    		listVVInfo, sTgtSysName, sInServSysSerialNum, ref sErrDesc)) != 0){
						throw new CalvivoSRAException(sErrDesc);
					}
					if (xmlSyncOnceParams.Items == null) {
						iErrCode = 1073;
						sErrDesc = "Items";
						throw new CalvivoSRAException(sErrDesc);
					}
					bool bIsPrimaryTarget = false;
					// bIsPrimaryTarget is only consulted once a requested group is matched. On a
					// non-primary link, each matched group fails with 1063 rather than the whole
					// request failing.
					if ((iErrCode = aMgmClass.CheckRCLinkStatus(sTgtSysName, ref bIsPrimaryTarget, ref sErrDesc)) != 0) {
						throw new CalvivoSRAException(sErrDesc);
					}
					// List ConsistencyGroups
					for (int i = 0; i < xmlSyncOnceParams.Items.Length ; i++) {
						// Items entries that are not ConsistencyGroups add global warning 2016 and
						// are skipped.
						if (xmlSyncOnceParams.Items[i] is FenroRix.ConsistencyGroups == false) {
							aMgmClass.AddGlobalWarning(2016, "");
							continue;
						}
						FenroRix.ConsistencyGroups xmlConsistencyGroups =
							(FenroRix.ConsistencyGroups) xmlSyncOnceParams.Items[i];
						ResponseElement.SyncResultsConsistencyGroups xmlSyncedCGs = 
							new ResponseElement.SyncResultsConsistencyGroups();
						// One result slot per requested group id, in request order, so slot j
						// always answers request entry j.
						xmlSyncedCGs.ConsistencyGroup = new ResponseElement.SyncResultById[xmlConsistencyGroups.ConsistencyGroup.Length];
						//List Consistency Group
						aMgmClass.UpdateStatusFile(50);
						for (int j = 0; j < xmlConsistencyGroups.ConsistencyGroup.Length; j++) {
							bool bIsFoundInKnownRC = false;
							// The error code is kept per group. If it is still 0 when the catch
							// runs, the exception was unexpected and is reported as 1001.
							int iCurrIteratingErr = 0;
							string sArgument = "";
							xmlSyncedCGs.ConsistencyGroup[j] = new ResponseElement.SyncResultById();
							xmlSyncedCGs.ConsistencyGroup[j].id = xmlConsistencyGroups.ConsistencyGroup[j].id;
							try {
								foreach (RCInfo structRcGroupInfo in listGroupId) {
									ArrayList listSucceedSyncedVV = new ArrayList();
									string sSyncId = "";
									if (structRcGroupInfo.sRCGroupName.Equals(xmlConsistencyGroups.ConsistencyGroup[j].id)) { 
										int iSyncWarningCode = 0;
										ResponseElement.DeviceSync taskDeviceSync = new ResponseElement.DeviceSync();
										taskDeviceSync.status = ResponseElement.DeviceSyncStatus.inProgress;

										if (!bIsPrimaryTarget) {
											iCurrIteratingErr = 1063;
											sArgument = structRcGroupInfo.sRCGroupName;
											throw new CalvivoSRAException(sArgument);
										}

										// For a group already in the Started state, the member
										// sync statuses decide the outcome, and the group is not
										// started again.
										if (structRcGroupInfo.sStatus.Equals("Started")) {
											// Mark this group as synced already, no need to interact with target InServ
											// Also it might cause problem if we try to start the already started group.
											bool bStillSyncing = false;
											foreach (RCMember structRcPair in structRcGroupInfo.listRCMember) {
												if (structRcPair.sSyncStatus.Contains("Syncing")) {
													bStillSyncing = true;
													break;
												}
											}
											// A periodic group with no member still syncing is
											// sent a new sync. If a member is still syncing, the
											// group gets a "syncing-" id and warning 500. Progress
											// is 0 in both cases.
											if (structRcGroupInfo.sMode.Equals("Periodic")) {
												if (!bStillSyncing) { 
													// The group is periodic sync, and not in "Syncing" state, so sync it
													if ((iCurrIteratingErr = aMgmClass.SyncRemoteCopyGroup(
														structRcGroupInfo.sRCGroupName, 
														ref listSucceedSyncedVV, 
														structRcGroupInfo.sTarget, ref sArgument)) != 0) {
														throw new CalvivoSRAException(sArgument);
													}
												} else { // Keep polling for sync status next time
													listSucceedSyncedVV.Add("syncing-" + structRcGroupInfo.sRCGroupName);
													iSyncWarningCode = 500;
												}
												taskDeviceSync.Progress = "0";
											}
											else { // The group is sync already
												// Only a started, non-periodic group with no syncing
												// member is reported with progress 100.
												if (!bStillSyncing) { 
													// return synced
													listSucceedSyncedVV.Add("synced-" + structRcGroupInfo.sRCGroupName);
													taskDeviceSync.Progress = "100";
												}
												else {
													listSucceedSyncedVV.Add("syncing-" + structRcGroupInfo.sRCGroupName);
													taskDeviceSync.Progress = "0";
													iSyncWarningCode = 500;
												}
											}
										}
										else {
											// return in_progress
											if ((iCurrIteratingErr = aMgmClass.StartRemoteCopyGroup(
												structRcGroupInfo.sRCGroupName,
												ref listSucceedSyncedVV, 
												structRcGroupInfo.sTarget, ref sArgument)) != 0) {
												throw new CalvivoSRAException(sArgument);
											}
											if (listSucceedSyncedVV.Count == 0) {
												// Volume is in stopped state, so sync it
												if (structRcGroupInfo.sMode.Equals("Periodic")) {
													if ((iCurrIteratingErr = aMgmClass.SyncRemoteCopyGroup(
														structRcGroupInfo.sRCGroupName, 
														ref listSucceedSyncedVV,
														structRcGroupInfo.sTarget, ref sArgument)) != 0) {
														throw new CalvivoSRAException(sArgument);
													}
												}
											}
											taskDeviceSync.Progress = "0";
										}

										// The first entry is kept as is if it begins with "sync",
										// which matches both "synced-" and "syncing-"; otherwise
										// it gets a "syncing-" prefix. Later entries are appended
										// after a colon. For example, entries vv1 and vv2 give
										// "syncing-vv1:vv2".
										for (int k = 0; k < listSucceedSyncedVV.Count; k++) {
											if (k == 0) {
												if (listSucceedSyncedVV[k].ToString().StartsWith("sync")) {
													sSyncId = (string) listSucceedSyncedVV[k];
												} else {
													sSyncId = "syncing-" + (string) listSucceedSyncedVV[k];
												}
											} else { 
												sSyncId += ":" + (string) listSucceedSyncedVV[k];
											}
										}
										taskDeviceSync.id = sSyncId;
										// Status is complete only when Progress is "100". That is
										// set only on the started, non-periodic, not-syncing path.
										taskDeviceSync.status = taskDeviceSync.Progress.Equals("100") ?
											ResponseElement.DeviceSyncStatus.complete :
											ResponseElement.DeviceSyncStatus.inProgress;

										// Collect return results
										xmlSyncedCGs.ConsistencyGroup[j].Items = new object[(iSyncWarningCode == 0) ? 1 : 2];
										xmlSyncedCGs.ConsistencyGroup[j].Items[0] = taskDeviceSync;
										if (iSyncWarningCode != 0) {
											ResponseElement.Warnings xmlSyncWarningList = new ResponseElement.Warnings();
											xmlSyncWarningList.Warning = new ResponseElement.Error[1];
											xmlSyncWarningList.Warning[0] = aMgmClass.GenerateErrorElement(iSyncWarningCode, structRcGroupInfo.sRCGroupName);
											xmlSyncedCGs.ConsistencyGroup[j].Items[1] = xmlSyncWarningList;
											cliLog.writeMessage(RequestElement.LogLevel.warning, structRcGroupInfo.sRCGroupName, iSyncWarningCode);
										}
										bIsFoundInKnownRC = true;
										// Only the first known group with the requested name is
										// used.
										break; // From foreach
									}
								}
								// No known group matched the requested id, so the group is
								// reported with code 1022 and its id as argument.
								if (!bIsFoundInKnownRC) { 
									// this InServ volume doesn't have replication relationship.
									// different from the volumes in the rc group list returned, such as CG
									iCurrIteratingErr = 1022;
									sArgument = xmlConsistencyGroups.ConsistencyGroup[j].id;
									throw new CalvivoSRAException(sArgument);
								}
							}
							catch (System.Exception e)
							{
								if (iCurrIteratingErr == 0) iCurrIteratingErr = 1001;
								cliLog.writeMessage(RequestElement.LogLevel.error, iCurrIteratingErr == 1001 ? e.ToString() : e.Message, iCurrIteratingErr);
								// The catch replaces any partial result for this group with a
								// single Error element, and the loop moves on to the next group.
								xmlSyncedCGs.ConsistencyGroup[j].Items = new object[1];
								xmlSyncedCGs.ConsistencyGroup[j].Items[0] = aMgmClass.GenerateErrorElement(iCurrIteratingErr, e.Message);
							}
						}
						xmlSyncResults.Item = xmlSyncedCGs;

						aMgmClass.UpdateStatusFile(80);
					}
				}
				catch (System.Exception e) {
					if (iErrCode == 0) iErrCode = 1001;
					xmlError = aMgmClass.GenerateErrorElement(iErrCode, e.Message);
					cliLog.writeMessage(FenroRix.LogLevel.error, iErrCode == 1001 ? e.ToString() : e.Message, iErrCode);
				}

				// Per-group failures never set iErrCode, so the response still carries
				// SyncOnceResults. It is replaced by a single Error only when a step before the
				// loop, or the loop setup itself, failed.
				if (iErrCode != 0) {
					xmlResponse.Items = new object[1];
					xmlResponse.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
					xmlResponse.ItemsElementName[0] = ResponseElement.ItemsChoiceType2.Error;
					xmlResponse.Items[0] = xmlError;
				}
				else if (aMgmClass.globalWarningList.Warning != null) {
					xmlResponse.Items = new object[2];
					xmlResponse.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
					xmlResponse.ItemsElementName[0] = ResponseElement.ItemsChoiceType2.SyncOnceResults;
					xmlResponse.ItemsElementName[1] = ResponseElement.ItemsChoiceType2.Warnings;
					xmlResponse.Items[0] = xmlSyncResults;
					xmlResponse.Items[1] = aMgmClass.globalWarningList;
				}
				else {
					xmlResponse.Items = new object[1];
					xmlResponse.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
					xmlResponse.ItemsElementName[0] = ResponseElement.ItemsChoiceType2.SyncOnceResults;
					xmlResponse.Items[0] = xmlSyncResults;
				}

				// The response is written outside the try, so it happens after both success and
				// failure.
				aMgmClass.UpdateStatusFile(95);
				aMgmClass.WriteXmlResponse<ResponseElement.Response>(xmlResponse);
				aMgmClass.UpdateStatusFile(100);
			}
		}
	}
} // DorneVan
