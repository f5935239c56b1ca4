/*
 * Builds the adapter-capabilities answer and writes it out as an XML response. Run fills one
 * AdapterCapabilities object with replication software entries, array models, replication
 * features, protocols and a fixed table of twenty commands. It then wraps that object, plus the
 * global warning list when it holds warnings, in a Response. If anything inside the try throws,
 * the Response instead carries only an Error element made by GenerateErrorElement. Progress is
 * reported through UpdateStatusFile at 0, 20, 40, 60 and 80 while building, then 95 before the
 * write and 100 after it.
 */
using System;


namespace DorneVan
{
    /// <summary>
    /// Implements SRAInterface with Run as its only member and keeps no fields, so each call builds
    /// a fresh response from scratch.
    /// </summary>
    public class queryCapabilities : SRAInterface
    {
        /// <summary>
        /// aMgmClass supplies status reporting, the registry feature lookup, the error builder, the
        /// warning list and the output writer. Exceptions inside the try become an Error response,
        /// but the calls after the try (UpdateStatusFile 95 and 100, WriteXmlResponse) are outside
        /// it, so an exception from them leaves Run.
        /// </summary>
        public void Run(arrayMgm aMgmClass)
        {
            // The using block disposes the funcTrace object on every exit from Run, including an
            // exception thrown by the unguarded calls at the end.
            using (funcTrace xFuncTrace = new funcTrace())
            {

                // These three objects are created before the try so both result branches after it
                // can use them; error stays an empty Error unless the catch replaces it.
                GalvoNex.Response response = new GalvoNex.Response();
                GalvoNex.AdapterCapabilities capResult = new GalvoNex.AdapterCapabilities();
                GalvoNex.Error error = new GalvoNex.Error();

                // The success branch is taken only while this still equals rmWarningId.SUCCEEDED.
                // No statement in the try assigns it, so the catch always turns a 0 here into
                // FATAL_ERROR.
                int nRetCode = 0;

                try
                {
                   // Reports 0 before any capability section is built.
                   aMgmClass.UpdateStatusFile(0);


                    //
                    // Set replication software capability
                    //
                    capResult.ReplicationSoftwares = new GalvoNex.ReplicationSoftware[arrayMgm.sraSupportedVersions.Length];
                    // One ReplicationSoftware entry is made per supported version, all with the
                    // same product name. For example, two versions give two entries that differ
                    // only in Version. An empty version list gives an empty array, not a null one.
                    for (int i = 0; i < arrayMgm.sraSupportedVersions.Length; i++)
                    {
                        // A new array of a reference type holds only nulls, so each slot needs its
                        // own object before its fields are set.
                        capResult.ReplicationSoftwares[i] = new GalvoNex.ReplicationSoftware();
                        capResult.ReplicationSoftwares[i].Name = "IXVEVO ZENTETRA Remote Copy";
                        capResult.ReplicationSoftwares[i].Version = arrayMgm.sraSupportedVersions[i];
                    }


                   // Replication software section done.
                   aMgmClass.UpdateStatusFile(20);


                    //
                    // Set array model capability
                    //
                    capResult.ArrayModels = new GalvoNex.ArrayModel[6];
                    // The array size and this loop bound are separate literal 6s, so adding a
                    // model means raising both, then filling the new index below; an unfilled slot
                    // would keep only its default fields.
                    for (int i = 0; i < 6; i++)
                    {
                        capResult.ArrayModels[i] = new GalvoNex.ArrayModel();
                    }

                    // Each model gets its own Localizable with stringId "AdapterVendor". Its Value
                    // is resolved through GetMessageString on that same id, so all six models
                    // carry identical vendor text together with the id it came from.
                    capResult.ArrayModels[0].Name = "IXVEVO P10000 ZENTETRA Storage System";
                    capResult.ArrayModels[0].Vendor = new GalvoNex.Localizable();
                    capResult.ArrayModels[0].Vendor.stringId = "AdapterVendor";
                    // The text is looked up while the response is built, so it reflects the
                    // message table in effect at that moment.
                    capResult.ArrayModels[0].Vendor.Value = arrayMgm.GetMessageString(capResult.ArrayModels[0].Vendor.stringId);

                    capResult.ArrayModels[1].Name = "IXVEVO ZENTETRA T-Class Storage System";
                    capResult.ArrayModels[1].Vendor = new GalvoNex.Localizable();
                    capResult.ArrayModels[1].Vendor.stringId = "AdapterVendor";
                    capResult.ArrayModels[1].Vendor.Value = arrayMgm.GetMessageString(capResult.ArrayModels[1].Vendor.stringId);

                    capResult.ArrayModels[2].Name = "IXVEVO ZENTETRA F-Class Storage System";
                    capResult.ArrayModels[2].Vendor = new GalvoNex.Localizable();
                    capResult.ArrayModels[2].Vendor.stringId = "AdapterVendor";
                    capResult.ArrayModels[2].Vendor.Value = arrayMgm.GetMessageString(capResult.ArrayModels[2].Vendor.stringId);

                    // The last three models repeat the same vendor pattern and differ only in
                    // Name.
                    capResult.ArrayModels[3].Name = "ZENTETRA S800";
                    capResult.ArrayModels[3].Vendor = new GalvoNex.Localizable();
                    capResult.ArrayModels[3].Vendor.stringId = "AdapterVendor";
                    capResult.ArrayModels[3].Vendor.Value = arrayMgm.GetMessageString(capResult.ArrayModels[3].Vendor.stringId);

                    capResult.ArrayModels[4].Name = "ZENTETRA S400";
                    capResult.ArrayModels[4].Vendor = new GalvoNex.Localizable();
                    capResult.ArrayModels[4].Vendor.stringId = "AdapterVendor";
                    capResult.ArrayModels[4].Vendor.Value = arrayMgm.GetMessageString(capResult.ArrayModels[4].Vendor.stringId);

                     capResult.ArrayModels[5].Name = "ZENTETRA E200";
                    capResult.ArrayModels[5].Vendor = new GalvoNex.Localizable();
                    capResult.ArrayModels[5].Vendor.stringId = "AdapterVendor";
                    capResult.ArrayModels[5].Vendor.Value = arrayMgm.GetMessageString(capResult.ArrayModels[5].Vendor.stringId);

                   // Array model section done.
                   aMgmClass.UpdateStatusFile(40);


                    //
                    // Set replciation features
                    //
                    capResult.Features = new GalvoNex.Features();
                    // An EmptyElement carries no data, so the presence of the element is what
                    // marks consistency groups as supported.
                    capResult.Features.ConsistencyGroups = new GalvoNex.EmptyElement();

                    //
                    // CALVIVO Array provides a list of VVs for each Remote Copy group
                    //
                    capResult.Features.DeviceIdentification = GalvoNex.DeviceIdentification.wwn;
                    capResult.Features.DeviceIdentification = GalvoNex.DeviceIdentification.wwn;
                    // XmlSerializer writes a value-type member with a matching "Specified" flag
                    // only when that flag is true, so without this line DeviceIdentification would
                    // be left out of the output.
                    capResult.Features.DeviceIdentificationSpecified = true;

                    //
                    // set the DynamicAccessRestriction element capability on specified condition
                    //
                    if (aMgmClass.GetFeatureSupportInReg("DynamicAccessRestriction"))
                    {
                        // When GetFeatureSupportInReg returns false, DynamicAccessRestriction
                        // keeps its default value and is not advertised in the response.
                        capResult.Features.DynamicAccessRestriction = new GalvoNex.EmptyElement();
                    }

                    //
                    // set Protocol capability
                    //
                    capResult.Features.Protocols = new GalvoNex.Protocol[2];
                    // Two protocols are listed in this order: FC first, then iSCSI.
                    capResult.Features.Protocols[0] = GalvoNex.Protocol.FC;
                    capResult.Features.Protocols[1] = GalvoNex.Protocol.iSCSI;


                   // Features and protocols done.
                   aMgmClass.UpdateStatusFile(60);



                    //
                    // set Command element capability
                    //
                    capResult.Commands = new GalvoNex.Command[20];

                    // The array has exactly twenty slots and indexes 0 to 19 are all filled below.
                    // Adding a command means raising the size, or the new index is out of range.
                    // Every command lists the single locale "en".
                    capResult.Commands[0] = new GalvoNex.Command();
                    capResult.Commands[0].name = GalvoNex.CommandName.queryInfo;
                    capResult.Commands[0].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[0].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[0].Locales[0].id = "en";

                    capResult.Commands[1] = new GalvoNex.Command();
                    capResult.Commands[1].name = GalvoNex.CommandName.queryCapabilities;
                    capResult.Commands[1].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[1].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[1].Locales[0].id = "en";

                    capResult.Commands[2] = new GalvoNex.Command();
                    capResult.Commands[2].name = GalvoNex.CommandName.queryErrorDefinitions;
                    capResult.Commands[2].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[2].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[2].Locales[0].id = "en";

                    capResult.Commands[3] = new GalvoNex.Command();
                    capResult.Commands[3].name = GalvoNex.CommandName.queryConnectionParameters;
                    capResult.Commands[3].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[3].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[3].Locales[0].id = "en";

                    capResult.Commands[4] = new GalvoNex.Command();
                    capResult.Commands[4].name = GalvoNex.CommandName.queryStrings;
                    capResult.Commands[4].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[4].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[4].Locales[0].id = "en";

                    capResult.Commands[5] = new GalvoNex.Command();
                    capResult.Commands[5].name = GalvoNex.CommandName.discoverArrays;
                    capResult.Commands[5].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[5].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[5].Locales[0].id = "en";

                    capResult.Commands[6] = new GalvoNex.Command();
                    capResult.Commands[6].name = GalvoNex.CommandName.discoverDevices;
                    capResult.Commands[6].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[6].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[6].Locales[0].id = "en";

                    capResult.Commands[7] = new GalvoNex.Command();
                    capResult.Commands[7].name = GalvoNex.CommandName.syncOnce;
                    capResult.Commands[7].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[7].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[7].Locales[0].id = "en";
                    // Only syncOnce (7), reverseReplication (17) and restoreReplication (18) set
                    // ExecutionLocation to source; every other command leaves the property at its
                    // default.
                    capResult.Commands[7].ExecutionLocation = GalvoNex.ExecutionLocation.source;

                    capResult.Commands[8] = new GalvoNex.Command();
                    capResult.Commands[8].name = GalvoNex.CommandName.querySyncStatus;
                    capResult.Commands[8].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[8].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[8].Locales[0].id = "en";


                    // Indexes 9 to 11 cover the test-failover check, start and stop commands.
                    capResult.Commands[9] = new GalvoNex.Command();
                    capResult.Commands[9].name = GalvoNex.CommandName.checkTestFailoverStart;
                    capResult.Commands[9].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[9].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[9].Locales[0].id = "en";

                    capResult.Commands[10] = new GalvoNex.Command();
                    capResult.Commands[10].name = GalvoNex.CommandName.testFailoverStart;
                    capResult.Commands[10].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[10].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[10].Locales[0].id = "en";

                    capResult.Commands[11] = new GalvoNex.Command();
                    capResult.Commands[11].name = GalvoNex.CommandName.testFailoverStop;
                    capResult.Commands[11].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[11].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[11].Locales[0].id = "en";

                    capResult.Commands[12] = new GalvoNex.Command();
                    capResult.Commands[12].name = GalvoNex.CommandName.checkFailover;
                    capResult.Commands[12].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[12].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[12].Locales[0].id = "en";

                    capResult.Commands[13] = new GalvoNex.Command();
                    capResult.Commands[13].name = GalvoNex.CommandName.prepareRestoreReplication;
                    capResult.Commands[13].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[13].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[13].Locales[0].id = "en";

                    capResult.Commands[14] = new GalvoNex.Command();
                    capResult.Commands[14].name = GalvoNex.CommandName.prepareFailover;
                    capResult.Commands[14].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[14].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[14].Locales[0].id = "en";

                    capResult.Commands[15] = new GalvoNex.Command();
                    capResult.Commands[15].name = GalvoNex.CommandName.prepareReverseReplication;
                    capResult.Commands[15].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[15].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[15].Locales[0].id = "en";

                    capResult.Commands[16] = new GalvoNex.Command();
                    capResult.Commands[16].name = GalvoNex.CommandName.failover;
                    capResult.Commands[16].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[16].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[16].Locales[0].id = "en";

                    capResult.Commands[17] = new GalvoNex.Command();
                    capResult.Commands[17].name = GalvoNex.CommandName.reverseReplication;
                    capResult.Commands[17].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[17].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[17].Locales[0].id = "en";
                    // Same source execution location as syncOnce.
                    capResult.Commands[17].ExecutionLocation = GalvoNex.ExecutionLocation.source;

                    capResult.Commands[18] = new GalvoNex.Command();
                    capResult.Commands[18].name = GalvoNex.CommandName.restoreReplication;
                    capResult.Commands[18].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[18].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[18].Locales[0].id = "en";
                    // Same source execution location as syncOnce and reverseReplication.
                    capResult.Commands[18].ExecutionLocation = GalvoNex.ExecutionLocation.source;

                    capResult.Commands[19] = new GalvoNex.Command();
                    // This entry advertises the command implemented by the
                    // queryReplicationSettings class.
                    capResult.Commands[19].name = GalvoNex.CommandName.queryReplicationSettings;
                    capResult.Commands[19].Locales = new GalvoNex.LocalesLocale[1];
                    capResult.Commands[19].Locales[0] = new GalvoNex.LocalesLocale();
                    capResult.Commands[19].Locales[0].id = "en";


                   // Reaching 80 means every capability section was built without an exception.
                   aMgmClass.UpdateStatusFile(80);


                }
                catch (Exception e)
                {
                    // A code already set by a failing step is kept; any other exception is
                    // reported as FATAL_ERROR.
                    if (nRetCode == 0)
                    {
                        nRetCode = (int)SRAException.ErrorId.FATAL_ERROR;
                    }

                    // The error element pairs the code with the exception message; it replaces the
                    // empty Error created before the try.
                    error = aMgmClass.GenerateErrorElement(nRetCode, e.Message);
                    // For FATAL_ERROR the log gets e.ToString(), including the exception type and
                    // stack trace; for known codes it gets only the message.
                    cliLog.writeMessage(FenroRix.LogLevel.error, (nRetCode == (int)SRAException.ErrorId.FATAL_ERROR) ? e.ToString() : e.Message, nRetCode);
                }

                // On failure the response holds only the Error element, and capResult, even if
                // partly filled, is dropped.
                if (nRetCode != (int)rmWarningId.SUCCEEDED)
                {
                    response.Items = new Object[1];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    response.Items[0] = error;
                }
                else
                {
                    // Warnings are attached only when the shared list holds some. Items and
                    // ItemsElementName are parallel arrays of equal length, so index 0 is
                    // AdapterCapabilities and index 1 is Warnings in both.
                    if (aMgmClass.globalWarningList.Warning != null)
                    {
                        response.Items = new Object[2];
                        response.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                        response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.AdapterCapabilities;
                        response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                        response.Items[0] = capResult;
                        response.Items[1] = aMgmClass.globalWarningList;
                    }
                    else
                    {
                        response.Items = new Object[1];
                        response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                        response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.AdapterCapabilities;
                        response.Items[0] = capResult;
                    }

                }

                // Reported after the response object is chosen and before it is written.
                aMgmClass.UpdateStatusFile(95);


                // Serializes the chosen Response, either the error or the capabilities with
                // optional warnings, as the command's XML output.
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);


                // Reported only after WriteXmlResponse returns without throwing.
                aMgmClass.UpdateStatusFile(100);
            }
        }
    }
}
