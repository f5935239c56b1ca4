/*
 * Answers a query-sync-status request and writes progress percentages to a status file as it goes.
 * It runs the same checks of connectivity, serial number, licenses and peer, then collects remote
 * copy group details and the link state. For each consistency-group item in the request, every
 * group gets a DeviceSync whose progress is worked out either from task IDs carried in its syncId
 * or from the sync status text of its members. Items of any other type add global warning 2016 and
 * are skipped. A per-group failure becomes that group's error entry; an earlier failure becomes
 * the reply's single Error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DorneVan
{
	public class querySyncStatus : SRAInterface
	{
		#region Implementation of SRAInterface
		public void Run(arrayMgm aMgmClass)
		{
			using (new funcTrace()) {
				GalvoNex.Response response = new GalvoNex.Response();
				GalvoNex.SyncResults syncResult = new GalvoNex.SyncResults();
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

					// The status file moves through 0, 10, 20, 30 and 40 during setup, 80 after
					// each item, 95 before the reply is written and 100 after it.
					aMgmClass.UpdateStatusFile(0);

					FenroRix.QuerySyncStatusParameters qsParam = 
						(FenroRix.QuerySyncStatusParameters)aMgmClass.xmlCmd.Item;
		    
					if ((iRet = aMgmClass.CheckInServConnectivity(ref sArrayModel, ref sArraySN, ref sArrayName,
						ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);
					if (!sArraySN.Equals(qsParam.ArrayId))
					{
						iRet = 1012;
						throw new CalvivoSRAException(qsParam.ArrayId);
					}
					
					//Objective: check interested licenses are available on the array
					if ((iRet = aMgmClass.CheckInServLicense("Virtual Copy", ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);
					if ((iRet = aMgmClass.CheckInServLicense("Remote Copy", ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);

					if ((iRet = aMgmClass.GetRCTargetSysInfo(ref dictRC, ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);
					foreach (KeyValuePair<string, string> rcTarget in dictRC)
					{
						if (rcTarget.Value.Equals(qsParam.PeerArrayId)){
							sPeerArrayID = rcTarget.Key;
							break;
						}
					}
					if (string.IsNullOrEmpty(sPeerArrayID)){
						iRet = 1013;
						throw new CalvivoSRAException(qsParam.PeerArrayId);
					}

					aMgmClass.UpdateStatusFile(10);

					if ((iRet = aMgmClass.GetInServVVInformation(ref listInServVVInfo, ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);

					aMgmClass.UpdateStatusFile(20);

					Dictionary<string, RCInfo> dictRcLinkRole = new Dictionary<string, RCInfo>();
					if ((iRet = aMgmClass.GetDetailRCInformation(ref listReportingFail, ref dictRcLinkRole,
						listInServVVInfo, sPeerArrayID, sArraySN, ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);

					aMgmClass.UpdateStatusFile(30);

					bool isLinkUp = false;
					if ((iRet = aMgmClass.CheckRCLinkStatus(sPeerArrayID, ref isLinkUp, ref sErrDesc)) != SemConst.iSUCCESS)
						throw new CalvivoSRAException(sErrDesc);

					aMgmClass.UpdateStatusFile(40);

					// A missing item list fails the whole request with 1073 and the text "Items".
					if (qsParam.Items == null)
					{
						iRet = 1073;
						sErrDesc = "Items";
						throw new CalvivoSRAException(sErrDesc);
					}

					{
						int index;

						for (index = 0; index < qsParam.Items.Length; index++)
						{
							// Items that are not consistency-group lists are skipped, and each one
							// adds warning 2016.
							if ((qsParam.Items[index] is FenroRix.QuerySyncStatusParametersConsistencyGroups) == false)
							{
								aMgmClass.AddGlobalWarning(2016,SemConst.sEmptyStr);
								continue;
							}
							FenroRix.QuerySyncStatusParametersConsistencyGroups groups = 
								(FenroRix.QuerySyncStatusParametersConsistencyGroups)qsParam.Items[index];
							GalvoNex.SyncResultsConsistencyGroups groupResults =
								new GalvoNex.SyncResultsConsistencyGroups();

							// One result per requested group, at the same index and with the same
							// id.
							groupResults.ConsistencyGroup = new GalvoNex.SyncResultById[groups.ConsistencyGroup.Length];

							for (int i = 0; i < groups.ConsistencyGroup.Length; i++){
								bool hasFound = false;
								iRet = 0;
								sErrDesc = SemConst.sEmptyStr;
								groupResults.ConsistencyGroup[i] = new GalvoNex.SyncResultById();
								groupResults.ConsistencyGroup[i].id = groups.ConsistencyGroup[i].id;
								try{
									foreach (RCInfo rcinfo in listReportingFail){
										if (rcinfo.sRCGroupName.Equals(groups.ConsistencyGroup[i].id)){
											// The reply echoes the request's syncId; the status
											// starts as inProgress and is set again at the end.
											GalvoNex.DeviceSync deviceSync = new GalvoNex.DeviceSync(); 
											deviceSync.status = GalvoNex.DeviceSyncStatus.inProgress;
											deviceSync.id = groups.ConsistencyGroup[i].syncId;
											if (!isLinkUp){
												iRet = 1063;
												sErrDesc = rcinfo.sRCGroupName;
												throw new CalvivoSRAException(sErrDesc);
											}
											// A group that is not Started fails with 1060.
											if (!rcinfo.sStatus.Equals("Started")){
												iRet = 1060;
												sErrDesc = rcinfo.sRCGroupName;
												throw new CalvivoSRAException(sErrDesc);
											}
											bool hasPeriodicMode = false;
											// syncId must start with "sync"; IDs starting with
											// "synced-" also pass this check.
											if (!groups.ConsistencyGroup[i].syncId.StartsWith("sync")){
												iRet = 1091;
												sErrDesc = groups.ConsistencyGroup[i].syncId;
												throw new CalvivoSRAException(sErrDesc);
											}
											if (groups.ConsistencyGroup[i].syncId.Contains(":")){
												// Drops the first 8 characters and splits the rest
												// on the ID separator; each piece is queried as a
												// task. A syncId shorter than 8 characters makes
												// Substring throw, which becomes 1001 for this
												// group.
												string sSyncHead = groups.ConsistencyGroup[i].syncId.Substring(8);
												string[] syncHeads = sSyncHead.Split(new char[] { SemConst.cSYNCED_ID_HEAD_SEP });
												if (syncHeads != null){
													int finCount = 0;
													foreach (string itemSyncHead in syncHeads){
														string sTaskName = SemConst.sEmptyStr;
														string sErrLoc = SemConst.sEmptyStr;
														// GetTaskStatus returns the task's sub-state in
														// sErrLoc; a cancelled or failed task fails the
														// group with 1061 and the task name.
														if ((iRet = aMgmClass.GetTaskStatus(itemSyncHead, ref sTaskName, ref sErrLoc, ref sErrDesc)) != SemConst.iSUCCESS)
															throw new CalvivoSRAException(sErrDesc);
														if (sErrLoc.Equals(SemConst.sTASK_SUBSTATE_CANCELLED)
															|| sErrLoc.Equals(SemConst.sTASK_SUBSTATE_FAILED)){
															iRet = 1061;
															sErrDesc = sTaskName;
															throw new CalvivoSRAException(sErrDesc);
														}else if (sErrLoc.Equals(SemConst.sTASK_SUBSTATE_DONE)){
															finCount ++;
														}
													}
													// hasPeriodicMode set to true means Progress is
													// already final and the member scan below is
													// skipped. Example: 2 of 3 tasks done in a mode
													// other than periodic gives 2*100/3 = 66 by integer
													// division. In periodic mode, unfinished tasks send
													// the group on to the fallback below.
													if (finCount == syncHeads.Length){
														deviceSync.Progress = SemConst.sJOB_PROGRESS_FINISHED;
														hasPeriodicMode = true;
													}else if (rcinfo.sMode.Equals(SemConst.sRC_MODE_PERIODIC)){
														//for periodic, it won't reporting progress
														hasPeriodicMode = false;
													}else{
														deviceSync.Progress = (finCount * 100 / syncHeads.Length).ToString();
														hasPeriodicMode = true;
													}
												}
											}
											// Reached when there is no colon, or when periodic
											// tasks are unfinished; a "synced-" prefix counts as
											// finished with no further checks.
											if (!hasPeriodicMode){
												//checks if the synced id starts with "synced" string.
												if (groups.ConsistencyGroup[i].syncId.StartsWith("synced-")){
													deviceSync.Progress = SemConst.sJOB_PROGRESS_FINISHED;
												}else{
													//not periodic mode, check the status of AO or Async/Sync mode
													bool isSyncing = false;
													int total = 0;
													// A syncing member adds the first integer token
													// found after splitting on percent sign, space and
													// brackets (0 if there is none); a member that is
													// not syncing adds iPERCENT_FINISHED. Example: a
													// syncing member at 40 plus one member that is not
													// syncing gives (40 + iPERCENT_FINISHED) / 2.
													foreach (RCMember rcmember in rcinfo.listRCMember){
														if (rcmember.sSyncStatus.Contains(SemConst.sRC_PROGRESS_SYNCING)){
															isSyncing = true;
															string[] status = rcmember.sSyncStatus.Split(new char[] {
                                                                                SemConst.cPERCENT_SIGN, SemConst.cWHITE_SPACE, SemConst.cLEFT_BRACKET, SemConst.cRIGHT_BRACKET });
															foreach (string item in status)
																		{
																int progress = 0;
																if (int.TryParse(item, out progress)){
																	total += progress;
																	break;
																}
															}
														}else{
															total +=SemConst.iPERCENT_FINISHED;
														}
													}
													// isSyncing is true only when at least one member
													// was seen, so the average never divides by a count
													// of zero; a group with no members is reported as
													// finished.
													if (!isSyncing){
														//Ao mode finished
														deviceSync.Progress = SemConst.sJOB_PROGRESS_FINISHED;
													}else{
														//Ao mode not finished
														deviceSync.Progress = (total / rcinfo.listRCMember.Count).ToString();
													}
												}
											}
											// Every path above sets Progress; the status is
											// complete only when Progress equals the finished
											// marker exactly.
											deviceSync.status = (deviceSync.Progress.Equals(SemConst.sJOB_PROGRESS_FINISHED))
												? GalvoNex.DeviceSyncStatus.complete
												: GalvoNex.DeviceSyncStatus.inProgress;
											groupResults.ConsistencyGroup[i].Items = new object[1];
											groupResults.ConsistencyGroup[i].Items[0] = deviceSync;
											hasFound = true;
											break;
										}
									}
									// A group name that matches none of the collected groups fails
									// with 1022.
									if (!hasFound){
										iRet = 1022;
										sErrDesc = groups.ConsistencyGroup[i].id;
										throw new CalvivoSRAException(sErrDesc);
									}
						
								} catch (Exception cgException) {
									// An exception without a code becomes 1001 and its full stack
									// trace is logged; a coded error logs only its message.
									if (iRet == 0)
										iRet = 1001;
									cliLog.writeMessage(FenroRix.LogLevel.error,
										iRet == 1001 ? cgException.ToString() : cgException.Message, iRet);
									groupResults.ConsistencyGroup[i].Items = new object[1];
									groupResults.ConsistencyGroup[i].Items[0] = aMgmClass.GenerateErrorElement(iRet, cgException.Message);
									// The group's error stands in its own result; it does not fail the whole reply.
									iRet = 0;
								}
							}
							aMgmClass.UpdateStatusFile(80);
							// The groups of an earlier item stay in the result, ahead of these.
							if (syncResult.Item != null)
								groupResults.ConsistencyGroup = syncResult.Item.ConsistencyGroup.Concat(groupResults.ConsistencyGroup).ToArray();
							syncResult.Item = groupResults;
						} //for
					}
				} catch (Exception ex) {
					// Reached only by failures outside the per-group catch, such as setup checks,
					// the 1073 check or exceptions in the item loop; err becomes the reply's only
					// item.
					if (iRet == 0)
						iRet = 1001;
					err = aMgmClass.GenerateErrorElement(iRet, ex.Message);
					cliLog.writeMessage(FenroRix.LogLevel.error,
						iRet == 1001 ? ex.ToString() : ex.Message, iRet);
				}
				if (iRet != 0) {
					response.Items = new object[1];
					response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
					response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
					response.Items[0] = err;
				} else {
					// Global warnings, including any 2016 added above, go out as a second item
					// after the results.
					if (aMgmClass.globalWarningList.Warning != null) {
						response.Items = new object[2];
						response.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
						response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.QuerySyncStatusResults;
						response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
						response.Items[0] = syncResult;
						response.Items[1] = aMgmClass.globalWarningList;
					} else {
						response.Items = new object[1];
						response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
						response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.QuerySyncStatusResults;
						response.Items[0] = syncResult;
					}
				}
				aMgmClass.UpdateStatusFile(95);
				aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);
		        
				aMgmClass.UpdateStatusFile(100);				
			}
		}
		#endregion
	}

}
