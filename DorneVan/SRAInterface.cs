/*
 * Four commands run against one shared arrayMgm, and each builds a single GalvoNex.Response that
 * it passes to WriteXmlResponse at the end. checkFailover, checkTestFailoverStart and
 * testFailoverStop share a prerequisite chain: connectivity, an array id match, two license
 * checks, then the VV and remote copy detail queries. Each of them then matches the request's
 * TargetGroups against the returned RCInfo list, and reports every TargetDevices entry as
 * MIXDEVICES. queryErrorDefinitions instead turns keys of a localized resource set into error and
 * warning definitions, and writes progress values to a status file as it goes. In every Run,
 * retVal decides the response shape: a lone Error, the results, or the results followed by
 * aMgmClass.globalWarningList when its Warning is non-null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;

namespace DorneVan
{
    /// <summary>
    /// Implementations get everything through the shared arrayMgm. The command classes here read
    /// their request from aMgmClass.xmlCmd.Item, and their only output is the response they write,
    /// since Run returns nothing.
    /// </summary>
    public interface SRAInterface
    {
        void Run( arrayMgm aMgmClass  ); 
    }

    /// <summary>
    /// Reports, for each requested target group, whether its remote copy group on this array is
    /// ready. A group can get Success, Success plus one warning, or an error element. Failures
    /// before the group loop replace the whole result with a single Error.
    /// </summary>
    public class checkFailover : SRAInterface
    {
        /// <summary>
        /// Runs the prerequisite chain and stops at the first non-success code. It then fills one
        /// status slot per requested group, each inside its own try, so one group's failure cannot
        /// abort the others. The response is built after the outer try/catch.
        /// </summary>
        public void Run( arrayMgm aMgmClass  )
        {
            // The funcTrace instance is disposed when this block exits, including when an
            // exception escapes WriteXmlResponse.
            using( new funcTrace() ) 
            {
                // These are created before the try so the response-building code after the catch
                // can use them whatever point the failure came from; errorXml is replaced only in
                // the catch.
                GalvoNex.Response  respXml = new GalvoNex.Response();
                GalvoNex.TargetDeviceStatusResults  targetDeviceStatusResultsXml = new GalvoNex.TargetDeviceStatusResults();
                GalvoNex.Error errorXml = new GalvoNex.Error();
                // retVal holds the code of the step that failed. Every deliberate throw below is
                // preceded by a retVal assignment or a failed call, so the outer catch reports
                // that code rather than UNEXCPECTEDERROR.
                int retVal = 0;

                try
                {
                    string sModel = "";
                    string sArrayId = "";
                    string sName = "";
                    string resultData = "";
                    //Store the rclink which onnects to the target group
                    ArrayList RCInfoList = new ArrayList();
                    //Store the informtation of all the vv in the initiator array
                    ArrayList allInitArrayVVs = new ArrayList();
                    // If xmlCmd.Item is not a CheckFailoverParameters, the cast throws
                    // InvalidCastException, which the outer catch handles.
                    FenroRix.CheckFailoverParameters  checkFailoverParametersXml = (FenroRix.CheckFailoverParameters)aMgmClass.xmlCmd.Item;

                    // Call the Common ssh function to check the SRM readyness.
                    retVal = aMgmClass.CheckInServConnectivity( ref sModel, ref sArrayId, ref sName, ref resultData  );
                    // On failure resultData carries the text that becomes the exception message,
                    // and through that the data of the Error element.
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException( resultData  );
                    }
                    // The array id reported by the connection must equal the requested ArrayId
                    // exactly, ordinal and case-sensitive. A null ArrayId also fails this test.
                    if ( !sArrayId.Equals( checkFailoverParametersXml.ArrayId ) )
                    {
                        // The code is set before throwing so the outer catch keeps DIFFARRAY; the
                        // requested id becomes the error data.
                        retVal = ( int )RetCode.DIFFARRAY;
                        throw new CalvivoSRAException( checkFailoverParametersXml.ArrayId );
                    } 
                    // Check VV license.
                    retVal = aMgmClass.CheckInServLicense( "Virtual Copy", ref resultData  );
                    // Both licenses must be present. resultData is reused, so after each call it
                    // holds only that call's text.
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException(resultData);
                    }
                    // Check RC license.
                    retVal = aMgmClass.CheckInServLicense( "Remote Copy", ref resultData  );
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException(resultData);
                    }

                    //Get all the informtation of the vv in the initiator array
                    retVal = aMgmClass.GetInServVVInformation(ref allInitArrayVVs, ref resultData);
                    // The VV list gathered here is an input to GetDetailRCInformation, so this
                    // query must come first.
                    if(retVal != (int)RetCode.SUCCESS)
                    {
                        throw new CalvivoSRAException(resultData);
                    }
                    Dictionary<string,RCInfo> rcGroups = new Dictionary<string,RCInfo>();
                    // The empty string and sArrayId are passed positionally, so their order must
                    // match GetDetailRCInformation. RCInfoList is filled here and is the only
                    // source the group loop searches.
                    retVal = aMgmClass.GetDetailRCInformation(ref RCInfoList, 
                        ref rcGroups, 
                        allInitArrayVVs, 
                        "",
                        sArrayId, 
                        ref resultData);
                    // Only after this succeeds does RCInfoList hold the remote copy groups that
                    // the per-group loop matches against.
                    if(retVal != (int)RetCode.SUCCESS)
                    {
                        throw new CalvivoSRAException(resultData);
                    }    
                    // A null TargetGroups aborts the whole command with NEEDINPUTERROR and
                    // "TargetGroups" as data. An empty array passes and yields an empty group
                    // result.
                    if(checkFailoverParametersXml.TargetGroups == null)
                    {
                        retVal = ( int )RetCode.NEEDINPUTERROR;
                        resultData = "TargetGroups";
                        throw new CalvivoSRAException(resultData);
                    }
                    // Result slot iLoop always belongs to request entry iLoop, so results keep the
                    // request's order and count.
                    targetDeviceStatusResultsXml.TargetGroups = new GalvoNex.TargetGroupStatus[checkFailoverParametersXml.TargetGroups.Length];
                    for (int iLoop = 0; iLoop < checkFailoverParametersXml.TargetGroups.Length; iLoop++)
                    {
                        // Per-group state is reset on each pass. warningType keeps its initial
                        // value unless a warning branch assigns it, and it is later compared with
                        // RetCode.SUCCESS to decide whether a Warnings element is added.
                        bool bFound = false;
                        int retValCache = 0;
                        int warningType = 0;
                        string resultDataCache = "";
                        string warningData = "";
                        targetDeviceStatusResultsXml.TargetGroups[iLoop] = new GalvoNex.TargetGroupStatus();
                        // The request key is copied so each status can be matched to the group
                        // that was asked about.
                        targetDeviceStatusResultsXml.TargetGroups[iLoop].key = checkFailoverParametersXml.TargetGroups[iLoop].key;
                        try
                        {
                            // Linear search for the first RCInfo whose group name equals the key,
                            // case-sensitive. The break after a match means later entries with the
                            // same name are never examined.
                            for (int innerLoop = 0; innerLoop < RCInfoList.Count; innerLoop++)
                            {
                                RCInfo rcInstance = (RCInfo)RCInfoList[innerLoop];
                                if (rcInstance.sRCGroupName.Equals(checkFailoverParametersXml.TargetGroups[iLoop].key))
                                {
                                    bFound = true;
                                    bool bStarted = false;
                                    //Check rc link status.
                                    if ((retValCache = aMgmClass.CheckRCLinkStatus(rcInstance.sTarget, ref bStarted, ref resultDataCache)) != (int)RetCode.SUCCESS)
                                    {
                                        warningType = (int)RetCode.RCUNUSUALSTATUSERROR;
                                        warningData = rcInstance.sRCGroupName;
                                    }
                                    // The role test is a case-sensitive substring match, so any
                                    // role text containing "Secondary" takes this branch. Any
                                    // other role gets the RCWARNINGEROR2 warning but still counts
                                    // as Success.
                                    if (rcInstance.sRole.Contains("Secondary"))
                                    {
                                        // The sync check runs only when the group status is
                                        // "Started" and the link reported started. The first
                                        // member whose sSyncStatus is not exactly "Synced" turns
                                        // the whole group into an RCNOTSYNCEDERROR error. For
                                        // example, with members Synced, Syncing, Synced, the
                                        // second member throws and the third is not checked.
                                        if (rcInstance.sStatus.Equals("Started") && bStarted)
                                        {
                                            foreach (RCMember member in rcInstance.listRCMember)
                                            {
                                                if (member.sSyncStatus.CompareTo("Synced") != 0)
                                                {
                                                    retValCache = (int)RetCode.RCNOTSYNCEDERROR;
                                                    // The empty message makes the error element carry
                                                    // the RCNOTSYNCEDERROR code with empty data. The
                                                    // catch below keeps that code because it is not
                                                    // SUCCESS.
                                                    throw new CalvivoSRAException("");
                                                }
                                            }
                                        }
                                        else if(bStarted)
                                        {
                                            // This assignment overwrites any warning set by the
                                            // link check, because each group reports at most one
                                            // warning.
                                            warningType = (int)RetCode.RCWARNINGERROR;
                                            warningData = rcInstance.sRCGroupName;
                                        }  
                                    }
                                    else
                                    {
                                        warningType = (int)RetCode.RCWARNINGEROR2;
                                        warningData = rcInstance.sRCGroupName;
                                    }
                                    // The size follows warningType: 1 when no warning was set,
                                    // leaving only Success, or 2 when Success is followed by one
                                    // Warnings element.
                                    targetDeviceStatusResultsXml.TargetGroups[iLoop].Items = new object[warningType == (int)RetCode.SUCCESS ? 1 : 2];
                                    targetDeviceStatusResultsXml.TargetGroups[iLoop].Items[0] = new GalvoNex.Success();
                                    if (warningType != (int)RetCode.SUCCESS)
                                    {
                                        GalvoNex.Warnings warningsXml = new GalvoNex.Warnings();
                                        warningsXml.Warning = new GalvoNex.Error[1];
                                        // Only one Error entry is placed in Warnings: the last
                                        // warning code assigned in this pass together with its
                                        // group name.
                                        warningsXml.Warning[0] = aMgmClass.GenerateErrorElement(warningType, warningData );
                                        targetDeviceStatusResultsXml.TargetGroups[iLoop].Items[1] = warningsXml;
                                        // Warnings are logged at warning level with the group name
                                        // as text and the warning code.
                                        cliLog.writeMessage(FenroRix.LogLevel.warning, warningData, warningType);
                                    }
                                    // The search ends at the first matching group, so bFound is
                                    // true and the not-found check below is skipped.
                                    break;
                                }
                            }
                            // No RCInfo carried the requested name, so the group reports
                            // NODATAFOUND with its key as data.
                            if (!bFound)
                            {
                                retValCache = (int)RetCode.NODATAFOUND;
                                resultDataCache = checkFailoverParametersXml.TargetGroups[iLoop].key;
                                throw new CalvivoSRAException(resultDataCache);
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception with no code set yet is reported as UNEXCPECTEDERROR.
                            // Only in that case is the full exception text logged; known codes log
                            // just the message.
                            if(retValCache == (int)RetCode.SUCCESS)
                            {
                                 retValCache = (int)RetCode.UNEXCPECTEDERROR;
                            }
                            
                            cliLog.writeMessage(FenroRix.LogLevel.error, retValCache == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, retValCache);
                            // The group's Items are replaced by one error element, which discards
                            // a Success or Warnings that was already placed before the exception.
                            targetDeviceStatusResultsXml.TargetGroups[iLoop].Items = new object[1];
                            targetDeviceStatusResultsXml.TargetGroups[iLoop].Items[0] = aMgmClass.GenerateErrorElement(retValCache, e.Message);
                        }
                    }
                    // Target devices are not examined. Each requested device gets a MIXDEVICES
                    // error element keyed and described by its own key, and is logged. When
                    // TargetDevices is null, the result carries no device list.
                    if (checkFailoverParametersXml.TargetDevices != null)
                    {
                        int retvalTarget = (int)RetCode.MIXDEVICES;
                        targetDeviceStatusResultsXml.TargetDevices = new GalvoNex.TargetDeviceStatus[checkFailoverParametersXml.TargetDevices.Length];
                        for (int iLoop = 0; iLoop < checkFailoverParametersXml.TargetDevices.Length; iLoop++)
                        {
                            targetDeviceStatusResultsXml.TargetDevices[iLoop] = new GalvoNex.TargetDeviceStatus();
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].key = checkFailoverParametersXml.TargetDevices[iLoop].key;
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items = new object[1];
                            cliLog.writeMessage(FenroRix.LogLevel.error, checkFailoverParametersXml.TargetDevices[iLoop].key, retvalTarget);
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items = new object[1];
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items[0] = aMgmClass.GenerateErrorElement(retvalTarget, checkFailoverParametersXml.TargetDevices[iLoop].key);
                        }
                    }                
                }
                catch (Exception e)
                {

                    // Failures outside the per-group try land here: prerequisite steps, the
                    // TargetGroups null check and the device loop. An exception that arrives while
                    // retVal is still SUCCESS is mapped to UNEXCPECTEDERROR.
                    if (retVal == (int)RetCode.SUCCESS)
                    {
                        retVal = (int)RetCode.UNEXCPECTEDERROR;
                    }
                    errorXml = aMgmClass.GenerateErrorElement(retVal, e.Message);
                    // Full exception text is logged only for unexpected errors; coded failures log
                    // their message only.
                    cliLog.writeMessage(FenroRix.LogLevel.error, retVal == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, retVal);
                }

                // Items and ItemsElementName are parallel arrays of equal length, and index i of
                // one names the element at index i of the other. An Error response drops every
                // group result built so far.
                if (retVal != (int)RetCode.SUCCESS)
                {
                    respXml.Items = new object[1];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    respXml.Items[0] = errorXml;
                }
                else if (aMgmClass.globalWarningList.Warning != null)
                {
                    respXml.Items = new object[2];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.CheckFailoverResults;
                    respXml.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                    respXml.Items[0] = targetDeviceStatusResultsXml;
                    respXml.Items[1] = aMgmClass.globalWarningList;
                }
                else
                {
                    respXml.Items = new object[1];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.CheckFailoverResults;
                    respXml.Items[0] = targetDeviceStatusResultsXml;
                }

                // A response is written on every path that reaches this point, error or not. An
                // exception from this call is not caught in this method.
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(respXml);
            }
        }
    }

    /// <summary>
    /// Answers with every error and warning code defined in the localized message resources, each
    /// with its description and, where present, a fix hint. Progress goes to the status file at
    /// fixed points: 0, 10, 50, 90, 95 and 100.
    /// </summary>
    public class queryErrorDefinitions : SRAInterface
    {
        /// <summary>
        /// Enumerates the resource set once to collect code numbers. It then builds error
        /// definitions, then warning definitions, and writes one response. The per-entry FixHint
        /// lookups swallow their own failures, but any other exception aborts the whole command.
        /// </summary>
        public void Run( arrayMgm aMgmClass  )
        {
            using( new funcTrace() ) 
            {
                GalvoNex.Response respXml = new GalvoNex.Response();
                GalvoNex.ErrorDefinitions errorDefinitionsXml = new GalvoNex.ErrorDefinitions();
                GalvoNex.WarningDefinitions warningDefinitionsXml = new GalvoNex.WarningDefinitions();
                GalvoNex.Error errorXml = new GalvoNex.Error();
                // retVal stays SUCCESS unless the resource set is missing or the catch maps an
                // exception.
                int retVal = (int)RetCode.SUCCESS;

                try
                {
                    // Progress values only increase through the run; 95 and 100 are written even
                    // when the response is an Error.
                    aMgmClass.UpdateStatusFile(0);
                    // Resources are looked up for the current thread culture. A null set aborts
                    // with MISSINGRESOURCEERROR and an empty message.
                    ResourceSet resSet = arrayMgm.GetSRAMessageResource(System.Threading.Thread.CurrentThread.CurrentCulture, true, true);
                    if (resSet == null)
                    {
                        retVal = (int)RetCode.MISSINGRESOURCEERROR;
                        throw new CalvivoSRAException("");
                    }
                    // The lists keep resource enumeration order, so definitions come out in that
                    // order and are not sorted by code.
                    ArrayList errorCodeNumberList = new ArrayList();
                    ArrayList warningCodeNumberList = new ArrayList();

                    IDictionaryEnumerator iterator = resSet.GetEnumerator();
                    int errorNumber = 0;
                    int warningNumber = 0;

                    //get the number of warning or error.
                    string resourceNumberTemp = "";
                    int resourceNumber = 0;
                    aMgmClass.UpdateStatusFile(10);
                    // Keys that start with neither "Warning2", "Warning5" nor "Error1", such as
                    // FixHint keys, are ignored by this loop.
                    while (iterator.MoveNext())
                    {
                        if (iterator.Key.ToString().StartsWith("Warning2") || iterator.Key.ToString().StartsWith("Warning5") )
                        {
                            // Substring(7) drops the seven letters of "Warning", so a key
                            // "Warning2001" yields "2001" and code 2001. Int32.Parse throws on a
                            // non-numeric suffix, which aborts the whole command as
                            // UNEXCPECTEDERROR.
                            resourceNumberTemp = iterator.Key.ToString().Substring(7);
                            resourceNumber = Int32.Parse(resourceNumberTemp);
                            warningCodeNumberList.Add(resourceNumber);
                            // The counters always equal the list counts, and they size the
                            // definition arrays below.
                            warningNumber++;
                        }
                        else if (iterator.Key.ToString().StartsWith("Error1" ))
                        {
                            // Substring(5) drops "Error", so a key "Error1003" yields 1003.
                            // Because the kept part starts with 1, 2 or 5, never 0, printing the
                            // parsed number again rebuilds the original key for digit-only
                            // suffixes.
                            resourceNumberTemp = iterator.Key.ToString().Substring(5);
                            resourceNumber = Int32.Parse(resourceNumberTemp);
                            errorCodeNumberList.Add(resourceNumber);
                            errorNumber++;
                        }
                    }

                    //to generate the error resource definition.
                    errorDefinitionsXml.ErrorDefinition = new GalvoNex.ErrorDefinition[errorNumber];
                    // Both arrays are sized from the counts, so every slot gets filled by the
                    // loops that follow, and an empty category becomes a zero-length array.
                    warningDefinitionsXml.WarningDefinition = new GalvoNex.WarningDefinition[warningNumber];

                    // Each error code produces a definition with its code, plus a Description
                    // whose stringId and value both come from the key "Error" + code. That key
                    // exists, since the code was read from it during enumeration.
                    for (int iLoop = 0; iLoop < errorCodeNumberList.Count; iLoop++)
                    {
                        string description = "";
                        errorDefinitionsXml.ErrorDefinition[iLoop] = new GalvoNex.ErrorDefinition();
                        errorDefinitionsXml.ErrorDefinition[iLoop].code = errorCodeNumberList[iLoop].ToString();

                        //Generate Description information
                        errorDefinitionsXml.ErrorDefinition[iLoop].Description = new GalvoNex.Localizable();
                        errorDefinitionsXml.ErrorDefinition[iLoop].Description.stringId = "Error" + errorCodeNumberList[iLoop].ToString();
                        // The cast to string sits outside the FixHint try. A non-string resource
                        // value here throws InvalidCastException and aborts the command.
                        description = (string)resSet.GetObject("Error" + errorCodeNumberList[iLoop].ToString());
                        errorDefinitionsXml.ErrorDefinition[iLoop].Description.Value = description;

                        //Generate FixHint information
                        try
                        {
                            // ResourceSet.GetObject returns null for a missing key, so a code
                            // without a hint is skipped by the emptiness test, and the empty catch
                            // swallows anything else. Error and warning hints share the "FixHint"
                            // + number key space, and they cannot collide because error numbers
                            // start with 1 while warning numbers start with 2 or 5.
                            description = (string)resSet.GetObject("FixHint" + errorCodeNumberList[iLoop].ToString());
                            if (!String.IsNullOrEmpty(description))
                            {
                                errorDefinitionsXml.ErrorDefinition[iLoop].FixHint = new GalvoNex.Localizable();
                                errorDefinitionsXml.ErrorDefinition[iLoop].FixHint.stringId = "FixHint" + errorCodeNumberList[iLoop].ToString();
                                errorDefinitionsXml.ErrorDefinition[iLoop].FixHint.Value = description;
                            }
                        }
                        catch (Exception)
                        { }
                    }
                    // The midpoint progress value is written between the error and warning passes.
                    aMgmClass.UpdateStatusFile(50);
                    // Same construction as the error pass, using "Warning" + code to rebuild the
                    // Description key.
                    for (int iLoop = 0; iLoop < warningCodeNumberList.Count; iLoop++)
                    {
                        string description = "";
                        warningDefinitionsXml.WarningDefinition[iLoop] = new GalvoNex.WarningDefinition();
                        warningDefinitionsXml.WarningDefinition[iLoop].code = warningCodeNumberList[iLoop].ToString();

                        //Generate Description information
                        warningDefinitionsXml.WarningDefinition[iLoop].Description = new GalvoNex.Localizable();
                        warningDefinitionsXml.WarningDefinition[iLoop].Description.stringId = "Warning" + warningCodeNumberList[iLoop].ToString();
                        // As in the error pass, a non-string value here throws and aborts the
                        // whole command.
                        description = (string)resSet.GetObject("Warning" + warningCodeNumberList[iLoop].ToString());
                        warningDefinitionsXml.WarningDefinition[iLoop].Description.Value = description;

                        //Generate FixHint information
                        try
                        {
                            // A missing hint leaves FixHint unset on this warning definition; it
                            // does not raise an error.
                            description = (string)resSet.GetObject("FixHint" + warningCodeNumberList[iLoop].ToString());
                            if (!String.IsNullOrEmpty(description))
                            {
                                warningDefinitionsXml.WarningDefinition[iLoop].FixHint = new GalvoNex.Localizable();
                                warningDefinitionsXml.WarningDefinition[iLoop].FixHint.stringId = "FixHint" + warningCodeNumberList[iLoop].ToString();
                                warningDefinitionsXml.WarningDefinition[iLoop].FixHint.Value = description;
                            }
                        }
                        catch (Exception)
                        { }
                    }
                    aMgmClass.UpdateStatusFile(90);
                }
                catch (Exception e)
                {

                    // Same mapping as the other commands: an uncoded exception becomes
                    // UNEXCPECTEDERROR, and only then is the full exception text logged.
                    if (retVal == (int)RetCode.SUCCESS)
                    {
                        retVal = (int)RetCode.UNEXCPECTEDERROR;
                    }
                    errorXml = aMgmClass.GenerateErrorElement(retVal, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, retVal == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, retVal);
                }

                // An Error response replaces both definition lists. Otherwise the two lists go out
                // in a fixed order, ErrorDefinitions then WarningDefinitions, with global warnings
                // appended third when present.
                if (retVal != (int)RetCode.SUCCESS)
                {
                    respXml.Items = new object[1];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    respXml.Items[0] = errorXml;
                }
                else if (aMgmClass.globalWarningList.Warning != null)
                {
                    respXml.Items = new object[3];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[3];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.ErrorDefinitions;
                    respXml.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.WarningDefinitions;
                    respXml.ItemsElementName[2] = GalvoNex.ItemsChoiceType2.Warnings;
                    respXml.Items[0] = errorDefinitionsXml;
                    respXml.Items[1] = warningDefinitionsXml;
                    respXml.Items[2] = aMgmClass.globalWarningList;
                }
                else
                {
                    respXml.Items = new object[2];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.ErrorDefinitions;
                    respXml.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.WarningDefinitions;
                    respXml.Items[0] = errorDefinitionsXml;
                    respXml.Items[1] = warningDefinitionsXml;
                }

                // Progress 95 comes before writing and 100 after, so 100 means the response was
                // written, not that the command succeeded.
                aMgmClass.UpdateStatusFile(95);
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(respXml);
                aMgmClass.UpdateStatusFile(100);
            }
        }
    }

    /// <summary>
    /// Checks groups for a test failover start. It uses the same prerequisite chain as
    /// checkFailover but evaluates each group differently. Entries with status "Backup" never count
    /// as a match, the role is not examined, any link problem or non-started state gives
    /// RCWARNINGERROR, and warnings are not logged.
    /// </summary>
    public class checkTestFailoverStart : SRAInterface
    {
        /// <summary>
        /// Progress is written only at 0, before the prerequisites, and at 40, after the array
        /// queries. The per-group loop and response building follow the same structure as
        /// checkFailover.
        /// </summary>
        public void Run( arrayMgm aMgmClass  )
        {
            using( new funcTrace() ) 
            {
                GalvoNex.Response respXml = new GalvoNex.Response();
                GalvoNex.TargetDeviceStatusResults targetDeviceStatusResultsXml = new GalvoNex.TargetDeviceStatusResults();
                GalvoNex.Error errorXml = new GalvoNex.Error();
                // As in checkFailover, each deliberate throw is preceded by a retVal assignment or
                // a failed call, so the outer catch keeps that code.
                int retVal = 0;

                try
                {
                    string sModel = "";
                    string sArrayId = "";
                    string sName = "";
                    string resultData = "";
                    //Store the rclink which onnects to the target group
                    ArrayList targetRCList = new ArrayList();
                    //Store the informtation of all the vv in the initiator array
                    ArrayList allInitArrayVVs = new ArrayList();
                    
                    aMgmClass.UpdateStatusFile(0);
                    // The same CheckFailoverParameters type is read here as in checkFailover; any
                    // other request type throws InvalidCastException into the outer catch.
                    FenroRix.CheckFailoverParameters checkFailoverParametersXml = (FenroRix.CheckFailoverParameters)aMgmClass.xmlCmd.Item;

                    // Call the Common ssh function to check the SRM readyness.
                    retVal = aMgmClass.CheckInServConnectivity( ref sModel, ref sArrayId, ref sName, ref resultData  );
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException( resultData  );
                    }
                    // Exact, case-sensitive comparison of the connected array's id with the
                    // requested one; a mismatch aborts with DIFFARRAY.
                    if ( !sArrayId.Equals( checkFailoverParametersXml.ArrayId ) )
                    {
                        retVal = ( int )RetCode.DIFFARRAY;
                        throw new CalvivoSRAException( checkFailoverParametersXml.ArrayId );
                    } 
                    // Check VV license.
                    retVal = aMgmClass.CheckInServLicense( "Virtual Copy", ref resultData  );
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException(resultData);
                    }
                    // Check RC license.
                    retVal = aMgmClass.CheckInServLicense( "Remote Copy", ref resultData  );
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException(resultData);
                    }

                    //Get all the informtation of the vv in the initiator array
                    retVal = aMgmClass.GetInServVVInformation(ref allInitArrayVVs, ref resultData);
                    if(retVal != (int)RetCode.SUCCESS)
                    {
                        throw new CalvivoSRAException(resultData);
                    }
                    Dictionary<string, RCInfo> rcGroups = new Dictionary<string, RCInfo>();
                    // The empty string and sArrayId are passed positionally in the same order as
                    // in checkFailover. targetRCList is the only list the group loop searches.
                    retVal = aMgmClass.GetDetailRCInformation(ref targetRCList,
                        ref rcGroups, 
                        allInitArrayVVs, 
                        "",
                        sArrayId, 
                        ref resultData);
                    if(retVal != (int)RetCode.SUCCESS)
                    {
                        throw new CalvivoSRAException(resultData);
                    }                    
                    
                    // This marks the end of the array queries; no later progress values are
                    // written by this command.
                    aMgmClass.UpdateStatusFile(40);
                    // A null TargetGroups aborts with NEEDINPUTERROR; an empty array yields an
                    // empty group result.
                    if(checkFailoverParametersXml.TargetGroups == null)
                    {
                        retVal = ( int )RetCode.NEEDINPUTERROR;
                        resultData = "TargetGroups";
                        throw new CalvivoSRAException(resultData);
                    }
                    targetDeviceStatusResultsXml.TargetGroups = new GalvoNex.TargetGroupStatus[checkFailoverParametersXml.TargetGroups.Length];
                    for (int iLoop = 0; iLoop < checkFailoverParametersXml.TargetGroups.Length; iLoop++)
                    {
                        bool bFound = false;
                        int retValCache = 0;
                        int warningType = 0;
                        string resultDataCache = "";
                        string warningData = "";
                        targetDeviceStatusResultsXml.TargetGroups[iLoop] = new GalvoNex.TargetGroupStatus();
                        targetDeviceStatusResultsXml.TargetGroups[iLoop].key = checkFailoverParametersXml.TargetGroups[iLoop].key;
                        try
                        {
                            // The search continues past entries whose status is "Backup". For
                            // example, with entries g (Backup) and g (Started), the second one is
                            // used. If only Backup entries carry the name, the group reports
                            // NODATAFOUND.
                            for (int innerLoop = 0; innerLoop < targetRCList.Count; innerLoop++)
                            {
                                RCInfo rcInstance = (RCInfo)targetRCList[innerLoop];
                                if (rcInstance.sRCGroupName.Equals(checkFailoverParametersXml.TargetGroups[iLoop].key))
                                {
                                    bool bStarted = false;
                                    //Check rc link status.
                                    if (!rcInstance.sStatus.Equals("Backup"))
                                    {
                                        bFound = true;
                                        // When the link check fails, the group gets RCWARNINGERROR
                                        // and the sync check is skipped entirely.
                                        if ((retValCache = aMgmClass.CheckRCLinkStatus(rcInstance.sTarget, ref bStarted, ref resultDataCache)) != (int)RetCode.SUCCESS)
                                        {
                                            warningType = (int)RetCode.RCWARNINGERROR;
                                            warningData = rcInstance.sRCGroupName;
                                        }
                                        else
                                        {
                                            // Every member must be exactly "Synced" when the group
                                            // is "Started" and its link started; the first one
                                            // that is not throws RCNOTSYNCEDERROR for the whole
                                            // group. Any other status combination is only a
                                            // warning.
                                            if (rcInstance.sStatus.Equals("Started") && bStarted)
                                            {
                                                foreach (RCMember member in rcInstance.listRCMember)
                                                {
                                                    if (member.sSyncStatus.CompareTo("Synced") != 0)
                                                    {
                                                        retValCache = (int)RetCode.RCNOTSYNCEDERROR;
                                                        throw new CalvivoSRAException("");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                warningType = (int)RetCode.RCWARNINGERROR;
                                                warningData = rcInstance.sRCGroupName;
                                            }
                                        }
                                        // Success is always first, with one Warnings element
                                        // appended when warningType was set. Unlike checkFailover,
                                        // the warning is not logged.
                                        targetDeviceStatusResultsXml.TargetGroups[iLoop].Items = new object[warningType == (int)RetCode.SUCCESS ? 1 : 2];
                                        targetDeviceStatusResultsXml.TargetGroups[iLoop].Items[0] = new GalvoNex.Success();
                                        if (warningType != (int)RetCode.SUCCESS)
                                        {
                                            GalvoNex.Warnings warningsXml = new GalvoNex.Warnings();
                                            warningsXml.Warning = new GalvoNex.Error[1];
                                            warningsXml.Warning[0] = aMgmClass.GenerateErrorElement(warningType, warningData);
                                            targetDeviceStatusResultsXml.TargetGroups[iLoop].Items[1] = warningsXml;
                                        }
                                        // The break is inside the non-Backup branch, so only a
                                        // usable entry stops the search.
                                        break;
                                    }
                                }
                            }
                            // bFound is set only for non-Backup entries, so a name that matches
                            // only Backup entries also ends here.
                            if (!bFound)
                            {
                                retValCache = (int)RetCode.NODATAFOUND;
                                resultDataCache = checkFailoverParametersXml.TargetGroups[iLoop].key;
                                throw new CalvivoSRAException(resultDataCache);
                            }
                        }
                        catch (Exception e)
                        {
                            // An uncoded exception becomes UNEXCPECTEDERROR, and any partial Items
                            // for this group are replaced by the error element.
                            if(retValCache == (int)RetCode.SUCCESS)
                            {
                                 retValCache = (int)RetCode.UNEXCPECTEDERROR;
                            }
                            cliLog.writeMessage(FenroRix.LogLevel.error, retValCache == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, retValCache);
                            targetDeviceStatusResultsXml.TargetGroups[iLoop].Items = new object[1];
                            targetDeviceStatusResultsXml.TargetGroups[iLoop].Items[0] = aMgmClass.GenerateErrorElement(retValCache, e.Message);
                        }
                    }
                    // Devices are not examined; each requested device gets a MIXDEVICES error
                    // element keyed by its own key.
                    if (checkFailoverParametersXml.TargetDevices != null)
                    {
                        int retvalTarget = (int)RetCode.MIXDEVICES;
                        targetDeviceStatusResultsXml.TargetDevices = new GalvoNex.TargetDeviceStatus[checkFailoverParametersXml.TargetDevices.Length];
                        for (int iLoop = 0; iLoop < checkFailoverParametersXml.TargetDevices.Length; iLoop++)
                        {
                            targetDeviceStatusResultsXml.TargetDevices[iLoop] = new GalvoNex.TargetDeviceStatus();
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].key = checkFailoverParametersXml.TargetDevices[iLoop].key;
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items = new object[1];
                            cliLog.writeMessage(FenroRix.LogLevel.error, checkFailoverParametersXml.TargetDevices[iLoop].key, retvalTarget);
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items = new object[1];
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items[0] = aMgmClass.GenerateErrorElement(retvalTarget, checkFailoverParametersXml.TargetDevices[iLoop].key);
                        }
                    }                
                }
                catch (Exception e)
                {

                    // Only failures outside the per-group try reach here; an uncoded one becomes
                    // UNEXCPECTEDERROR.
                    if (retVal == (int)RetCode.SUCCESS)
                    {
                        retVal = (int)RetCode.UNEXCPECTEDERROR;
                    }
                    errorXml = aMgmClass.GenerateErrorElement(retVal, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, retVal == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, retVal);
                }

                // An Error response drops all group results; otherwise results come first,
                // followed by global warnings when the list holds entries.
                if (retVal != (int)RetCode.SUCCESS)
                {
                    respXml.Items = new object[1];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    respXml.Items[0] = errorXml;
                }
                else if (aMgmClass.globalWarningList.Warning != null)
                {
                    respXml.Items = new object[2];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.CheckTestFailoverStartResults;
                    respXml.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                    respXml.Items[0] = targetDeviceStatusResultsXml;
                    respXml.Items[1] = aMgmClass.globalWarningList;
                }
                else
                {
                    respXml.Items = new object[1];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.CheckTestFailoverStartResults;
                    respXml.Items[0] = targetDeviceStatusResultsXml;
                }

                // The response is written on every path that reaches this point.
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(respXml);
            }
        }
    }  

    /// <summary>
    /// Ends a test failover for each requested group. For every member of its remote copy group, it
    /// withdraws the "SRM_RW_" VV from hosts and removes the RO/RW snapshot of the member's local
    /// VV. Unmatched groups report NODATAFOUND. Requested devices always report MIXDEVICES.
    /// </summary>
    public class testFailoverStop : SRAInterface
    {
        /// <summary>
        /// Runs the prerequisite chain plus a host port query, then processes groups without a
        /// per-group try. Any exception during member cleanup therefore reaches the outer catch and
        /// turns the whole response into one Error, discarding the results of groups already
        /// processed.
        /// </summary>
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                GalvoNex.Response respXml = new GalvoNex.Response();
                GalvoNex.TargetDeviceStatusResults targetDeviceStatusResultsXml = new GalvoNex.TargetDeviceStatusResults();
                GalvoNex.Error errorXml = new GalvoNex.Error();
                // retVal starts at SUCCESS, so an exception thrown before any call has set it,
                // such as a failed cast, is reported as UNEXCPECTEDERROR.
                int retVal = (int)RetCode.SUCCESS;

                try
                {
                    string sModel = "";
                    string sArrayId = "";
                    string sName = "";
                    string resultData = "";
                    //Store the rclink which onnects to the target group
                    ArrayList targetRCList = new ArrayList();
                    //Store the informtation of all the vv in the initiator array
                    ArrayList allInitArrayVVs = new ArrayList();
                    
                    // The request must be a TestFailoverStopParameters; otherwise the cast throws
                    // into the outer catch.
                    FenroRix.TestFailoverStopParameters testFailoverStopParametersXml = (FenroRix.TestFailoverStopParameters)aMgmClass.xmlCmd.Item;

                    // Call the Common ssh function to check the SRM readyness.
                    retVal = aMgmClass.CheckInServConnectivity( ref sModel, ref sArrayId, ref sName, ref resultData  );
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException( resultData  );
                    }
                    // The requested ArrayId must match the connected array's id exactly; otherwise
                    // the command stops with DIFFARRAY.
                    if ( !sArrayId.Equals( testFailoverStopParametersXml.ArrayId ) )
                    {
                        retVal = ( int )RetCode.DIFFARRAY;
                        throw new CalvivoSRAException( testFailoverStopParametersXml.ArrayId );
                    } 
                    // Check VV license.
                    retVal = aMgmClass.CheckInServLicense( "Virtual Copy", ref resultData  );
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException(resultData);
                    }
                    // Check RC license.
                    retVal = aMgmClass.CheckInServLicense( "Remote Copy", ref resultData  );
                    if ( retVal != ( int )RetCode.SUCCESS )
                    {
                        throw new CalvivoSRAException(resultData);
                    }

                    //Get all the informtation of the vv in the initiator array
                    retVal = aMgmClass.GetInServVVInformation(ref allInitArrayVVs, ref resultData);
                    if(retVal != (int)RetCode.SUCCESS)
                    {
                        throw new CalvivoSRAException(resultData);
                    }
                    Dictionary<string, RCInfo> rcGroups = new Dictionary<string, RCInfo>();
                    // The VV list from the previous call is an input here, so the two queries must
                    // keep this order.
                    retVal = aMgmClass.GetDetailRCInformation(ref targetRCList,
                        ref rcGroups, 
                        allInitArrayVVs, 
                        "",
                        sArrayId, 
                        ref resultData);
                    if(retVal != (int)RetCode.SUCCESS)
                    {
                        throw new CalvivoSRAException(resultData);
                    }
                    ArrayList hostPortInfoList = new ArrayList();
                    // A failed host port query aborts the command like the other prerequisites,
                    // before any group is touched.
                    retVal = aMgmClass.GetInServHostPortInformation(ref hostPortInfoList, ref resultData);
                    if (retVal != (int)RetCode.SUCCESS)
                    {
                        throw new CalvivoSRAException(resultData);
                    }

                    // The null check comes after all array queries. An empty TargetGroups array
                    // performs no cleanup and returns an empty group result.
                    if(testFailoverStopParametersXml.TargetGroups == null)
                    {
                        retVal = ( int )RetCode.NEEDINPUTERROR;
                        resultData = "TargetGroups";
                        throw new CalvivoSRAException(resultData);
                    }
                    targetDeviceStatusResultsXml.TargetGroups = new GalvoNex.TargetGroupStatus[testFailoverStopParametersXml.TargetGroups.Length];
                    for (int iLoop = 0; iLoop < testFailoverStopParametersXml.TargetGroups.Length; iLoop++)
                    {
                        bool bFound = false;
                        targetDeviceStatusResultsXml.TargetGroups[iLoop] = new GalvoNex.TargetGroupStatus();
                        targetDeviceStatusResultsXml.TargetGroups[iLoop].key = testFailoverStopParametersXml.TargetGroups[iLoop].key;
                        // foreach casts each list element to RCInfo. The first entry whose name
                        // equals the key is used, whatever its status or role.
                        foreach (RCInfo rcInstance in targetRCList)
                        {
                            if (rcInstance.sRCGroupName.Equals(testFailoverStopParametersXml.TargetGroups[iLoop].key))
                            {
                                bFound = true;
                                // Members are handled one at a time: the unexpose call, then the
                                // snapshot removal for the same local VV, before moving to the
                                // next member.
                                for (int localMemberLoop = 0; localMemberLoop < rcInstance.listRCMember.Count; localMemberLoop++)
                                {
                                    RCMember member = (RCMember)rcInstance.listRCMember[localMemberLoop];
                                    // The exposed VV's name is built from the member's local VV id
                                    // with the "SRM_RW_" prefix. The -1 and null arguments are
                                    // passed positionally.
                                    aMgmClass.UnExposeVVFromHost("SRM_RW_" + member.subLocalVV.sVVID, -1, null);
                                    aMgmClass.RemoveVVRORWSnapshot(member.subLocalVV.sVVID);
                                }
                                // Success is placed once every member has been processed; a group
                                // with no members also reports Success.
                                targetDeviceStatusResultsXml.TargetGroups[iLoop].Items = new object[1];
                                targetDeviceStatusResultsXml.TargetGroups[iLoop].Items[0] = new GalvoNex.Success();
                                break;
                            }
                        }
                        // An unmatched group is logged and gets a NODATAFOUND element keyed by its
                        // name. No exception is thrown here, unlike the two check commands.
                        if (!bFound)
                        {
                            int iGroupErrCode = (int)RetCode.NODATAFOUND;
                            cliLog.writeMessage(FenroRix.LogLevel.error, testFailoverStopParametersXml.TargetGroups[iLoop].key, iGroupErrCode);
                            targetDeviceStatusResultsXml.TargetGroups[iLoop].Items = new object[1];
                            targetDeviceStatusResultsXml.TargetGroups[iLoop].Items[0] = aMgmClass.GenerateErrorElement(iGroupErrCode, testFailoverStopParametersXml.TargetGroups[iLoop].key);
                        }
                    }
                    // Devices are not processed; each one gets a MIXDEVICES error, using the key
                    // already copied into the result object.
                    if (testFailoverStopParametersXml.TargetDevices != null)
                    {
                        int retvalTarget = (int)RetCode.MIXDEVICES;
                        targetDeviceStatusResultsXml.TargetDevices = new GalvoNex.TargetDeviceStatus[testFailoverStopParametersXml.TargetDevices.Length];
                        for (int iLoop = 0; iLoop < testFailoverStopParametersXml.TargetDevices.Length; iLoop++)
                        {
                            targetDeviceStatusResultsXml.TargetDevices[iLoop] = new GalvoNex.TargetDeviceStatus();
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].key = testFailoverStopParametersXml.TargetDevices[iLoop].key;
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items = new object[1];
                            cliLog.writeMessage(FenroRix.LogLevel.error, targetDeviceStatusResultsXml.TargetDevices[iLoop].key, retvalTarget);
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items = new object[1];
                            targetDeviceStatusResultsXml.TargetDevices[iLoop].Items[0] = aMgmClass.GenerateErrorElement(retvalTarget, targetDeviceStatusResultsXml.TargetDevices[iLoop].key);
                        }
                    }
                }
                catch (Exception e)
                {

                    // Any exception in this command, including one from member cleanup, is handled
                    // here; an uncoded one becomes UNEXCPECTEDERROR.
                    if (retVal == (int)RetCode.SUCCESS)
                    {
                        retVal = (int)RetCode.UNEXCPECTEDERROR;
                    }
                    errorXml = aMgmClass.GenerateErrorElement(retVal, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, retVal == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, retVal);
                }

                // An Error response discards the group statuses, including those for groups whose
                // cleanup already completed.
                if (retVal != (int)RetCode.SUCCESS)
                {
                    respXml.Items = new object[1];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    respXml.Items[0] = errorXml;
                }
                else if (aMgmClass.globalWarningList.Warning != null)
                {
                    respXml.Items = new object[2];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.TestFailoverStopResults;
                    respXml.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                    respXml.Items[0] = targetDeviceStatusResultsXml;
                    respXml.Items[1] = aMgmClass.globalWarningList;
                }
                else
                {
                    respXml.Items = new object[1];
                    respXml.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    respXml.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.TestFailoverStopResults;
                    respXml.Items[0] = targetDeviceStatusResultsXml;
                }

                // The response is written on every path that reaches this point, whether it
                // carries an Error or results.
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(respXml);
            }
        }
    }  
}
