/*
 * Runs the recovery-site half of a failover-style request and writes one result document for it.
 * Run reads the array's groups and host ports, then fills the shared fields sArrayId, arrayHosts
 * and accessHosts. Only after that does it call the subclass's RunGroup once per requested group,
 * so a RunGroup may rely on those fields being set. A failure inside one group becomes that
 * group's error element and the loop goes on to the next group. A failure before or around the
 * loop becomes the command's error, and HandlerSteps.Write runs in both cases.
 */
namespace DorneVan
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using FenroRix;

    /// <summary>
    /// The part that failover and testFailoverStart share on the recovery site: the array, licence
    /// and request checks, then for each requested target group the group found on this array is
    /// handed to the command, whose devices or error become that group's result; target devices
    /// are reported as MIXDEVICES, as checkFailover does.
    /// </summary>
    public abstract class RecoverySiteCommand : SRAInterface
    {
        /// <summary>
        /// Set from the request before any RunGroup call; it stays "" until then.
        /// </summary>
        protected string sArrayId = "";
        /// <summary>
        /// Run appends the name of every host port, so a host with several ports appears once per
        /// port.
        /// </summary>
        protected List<string> arrayHosts = new List<string>();
        /// <summary>
        /// Null until Run sets it. After that it is never null: AccessGroupHosts always returns a
        /// list, which is empty when no initiator matches.
        /// </summary>
        protected List<string> accessHosts;

        /// <summary>
        /// Chooses both the result type built in Run and the element name handed to
        /// HandlerSteps.Write.
        /// </summary>
        protected abstract GalvoNex.ItemsChoiceType2 ResultName { get; }

        /// <summary>Works on one group; returns its devices, or sets groupStatus and throws.</summary>
        protected abstract List<GalvoNex.FailoverDeviceResult> RunGroup(arrayMgm aMgmClass, RCInfo rcInfo, ref int groupStatus, ref string groupOutput);

        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                // Only FailoverResults gets the base type; every other ResultName gets
                // TestFailoverResults, which must derive from FailoverResults to be assigned here.
                GalvoNex.FailoverResults results = ResultName == GalvoNex.ItemsChoiceType2.FailoverResults ? new GalvoNex.FailoverResults() : new GalvoNex.TestFailoverResults();
                GalvoNex.Error error = new GalvoNex.Error();
                // Stays 0 unless a step sets it; the outer catch turns 0 into UNEXCPECTEDERROR.
                int resultCode = 0;

                try
                {
                    FailoverParameters xmlCmd = (FailoverParameters)aMgmClass.xmlCmd.Item;
                    string errorMsg = "", noPeer;
                    aMgmClass.UpdateStatusFile(0);
                    sArrayId = xmlCmd.ArrayId;
                    // ReadGroups may set resultCode through ref, so its code reaches the outer
                    // catch if a later step throws.
                    ArrayList rcList = HandlerSteps.ReadGroups(aMgmClass, xmlCmd.ArrayId, null, ref resultCode, out noPeer);
                    ArrayList hostPorts = new ArrayList();
                    // The assignment inside the test keeps the port lookup's code in resultCode
                    // for the outer catch.
                    if ((resultCode = aMgmClass.GetInServHostPortInformation(ref hostPorts, ref errorMsg)) != 0)
                        throw new CalvivoSRAException(errorMsg);
                    // This check comes after the array is read, so array errors are reported
                    // before missing input. A request without TargetGroups fails as NEEDINPUTERROR
                    // with the message "TargetGroups".
                    if (xmlCmd.TargetGroups == null)
                    {
                        resultCode = (int)RetCode.NEEDINPUTERROR;
                        throw new CalvivoSRAException("TargetGroups");
                    }
                    foreach (HostInfo port in hostPorts)
                        arrayHosts.Add(port.sName);
                    accessHosts = AccessGroupHosts(hostPorts, xmlCmd.AccessGroups);
                    aMgmClass.UpdateStatusFile(20);

                    // The results keep the request's length and order. Each slot gets its key
                    // before its try, so a failed group still reports which group it is.
                    results.TargetGroups = new GalvoNex.FailoverGroupResult[xmlCmd.TargetGroups.Length];
                    for (int i = 0; i < xmlCmd.TargetGroups.Length; i++)
                    {
                        GalvoNex.FailoverGroupResult groupResult = new GalvoNex.FailoverGroupResult();
                        groupResult.key = xmlCmd.TargetGroups[i].key;
                        results.TargetGroups[i] = groupResult;
                        // Reset for each group; RunGroup sets it through ref before it throws.
                        int groupStatus = 0;
                        string groupOutput = "";
                        try
                        {
                            RCInfo rcInfo = HandlerSteps.FindGroup(rcList, groupResult.key);
                            if (rcInfo == null)
                            {
                                groupStatus = (int)RetCode.NODATAFOUND;
                                throw new CalvivoSRAException(groupResult.key);
                            }
                            // TargetDevices is set only when RunGroup returns; on a throw the
                            // group carries just the error element.
                            groupResult.TargetDevices = RunGroup(aMgmClass, rcInfo, ref groupStatus, ref groupOutput).ToArray();
                            groupResult.Items = new object[] { new GalvoNex.Success() };
                        }
                        catch (Exception e)
                        {
                            // For example, a missing group arrives here with NODATAFOUND and its
                            // key as the message. An exception for which no status was set becomes
                            // UNEXCPECTEDERROR, and its full stack trace is logged.
                            if (groupStatus == 0)
                                groupStatus = (int)RetCode.UNEXCPECTEDERROR;
                            cliLog.writeMessage(FenroRix.LogLevel.error, groupStatus == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, groupStatus);
                            groupResult.Items = new object[] { aMgmClass.GenerateErrorElement(groupStatus, e.Message) };
                        }
                    }
                    // Every requested target device is answered with a MIXDEVICES error naming its
                    // key, whatever happened to the groups.
                    if (xmlCmd.TargetDevices != null)
                    {
                        results.TargetDevices = new GalvoNex.TargetDeviceStatus[xmlCmd.TargetDevices.Length];
                        for (int i = 0; i < xmlCmd.TargetDevices.Length; i++)
                        {
                            results.TargetDevices[i] = new GalvoNex.TargetDeviceStatus();
                            results.TargetDevices[i].key = xmlCmd.TargetDevices[i].key;
                            results.TargetDevices[i].Items = new object[] { aMgmClass.GenerateErrorElement((int)RetCode.MIXDEVICES, xmlCmd.TargetDevices[i].key) };
                        }
                    }
                    aMgmClass.UpdateStatusFile(90);
                }
                catch (Exception e)
                {
                    // Groups already filled into results are still written, next to the
                    // command-level error.
                    if (resultCode == 0)
                        resultCode = (int)RetCode.UNEXCPECTEDERROR;
                    error = aMgmClass.GenerateErrorElement(resultCode, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, resultCode == (int)RetCode.UNEXCPECTEDERROR ? e.ToString() : e.Message, resultCode);
                }

                // Runs on success and failure alike; on success the error is the empty Error
                // created above.
                HandlerSteps.Write(aMgmClass, resultCode, error, ResultName, results);
            }
        }

        /// <summary>The names of the array's hosts that have a port among the access groups' initiators.</summary>
        static List<string> AccessGroupHosts(ArrayList hostPorts, AccessGroup[] accessGroups)
        {
            List<string> names = new List<string>();
            // A null access-group array or initiator list counts as empty, so no hosts are added
            // for it.
            foreach (AccessGroup group in accessGroups ?? new AccessGroup[0])
            {
                foreach (Initiator initiator in group.Initiator ?? new Initiator[0])
                {
                    foreach (HostInfo port in hostPorts)
                    {
                        // Colons are dropped and case is ignored, so a port "50:01:AB" matches the
                        // initiator "5001ab". The Contains test adds each host name only once.
                        if (String.Compare(port.sWWNOrScsiName.Replace(":", ""), initiator.Value.Replace(":", ""), true) == 0 && !names.Contains(port.sName))
                            names.Add(port.sName);
                    }
                }
            }
            return names;
        }

        /// <summary>A device of the result: a read-write volume and its WWN.</summary>
        protected static GalvoNex.FailoverDeviceResult Device(arrayMgm aMgmClass, string key, string wwn)
        {
            // The state is always readwrite; the WWN is passed through WWNFormatConversion before
            // it is stored.
            GalvoNex.FailoverDeviceResult device = new GalvoNex.FailoverDeviceResult();
            device.key = key;
            device.state = GalvoNex.DeviceState.readwrite;
            device.Identity = new GalvoNex.DeviceIdentity();
            device.Identity.Wwn = aMgmClass.WWNFormatConversion(wwn);
            return device;
        }
    }
}
