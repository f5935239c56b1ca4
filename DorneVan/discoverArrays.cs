/*
 * Builds the response describing one array and its replication peers. Run makes a fixed sequence
 * of checks through the arrayMgm object: connectivity, two licenses, remote copy targets and the
 * interface version. Each check returns a nonzero code on failure, and that failure throws; the
 * catch turns the code into a single Error element. On success the Arrays element carries the
 * serial number, name, model, vendor text, replication software version and one peer entry per
 * target system. Progress goes to UpdateStatusFile at fixed percentages, and a response is written
 * on both paths.
 */
namespace DorneVan
{
    using System;
    using System.Collections.Generic;
    using ResponseElement = GalvoNex;
    using RequestElement = FenroRix;

    public class discoverArrays : SRAInterface
    {
        /**
         * Entry point to run the discoveryArrays CLI.
         * 
         * 1. Check InServ connectivity.
         * 2. Check if Virtual Copy and Remote Copy InServ license are installed.
         * 3. Check if Remote Copy target systems are present and not ambiguous.
         * 4. Output to response file.
         */
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                ResponseElement.Response xmlResponse = new ResponseElement.Response();
                ResponseElement.Arrays xmlArrays = new ResponseElement.Arrays();
                ResponseElement.Error xmlError = new GalvoNex.Error();
                // iErrCode also serves as the outcome flag. It stays 0 only if every step
                // succeeds, and the branch after the try picks the response shape from it.
                int iErrCode = 0;

                try
                {
                    string sInServModelName = "";
                    string sArraySerialNumber = "";
                    string sInServName = "";
                    string sErrDesc = "";
                    Dictionary<string, string> dListTgtSysInfo = null;

                    // Only one array is reported: the one that CheckInServConnectivity resolves.
                    xmlArrays.Array = new GalvoNex.Array[1];
                    xmlArrays.Array[0] = new GalvoNex.Array();
                    aMgmClass.UpdateStatusFile(0);
                    /// Connect to InServ check connectivity
                    if ((iErrCode = aMgmClass.CheckInServConnectivity(ref sInServModelName, ref sArraySerialNumber, ref sInServName, ref sErrDesc)) != 0)
                    {
                        // The assignment inside the if has already stored the check's return code
                        // in iErrCode, so the catch keeps that specific code instead of replacing
                        // it with 1001.
                        throw new CalvivoSRAException(sErrDesc);
                    }
                    /// Check Virtual Copy License 
                    if ((iErrCode = aMgmClass.CheckInServLicense("Virtual Copy", ref sErrDesc)) != 0)
                    {
                        throw new CalvivoSRAException(sErrDesc);
                    }
                    /// Check Remote Copy License
                    if ((iErrCode = aMgmClass.CheckInServLicense("Remote Copy", ref sErrDesc)) != 0)
                    {
                        throw new CalvivoSRAException(sErrDesc);
                    }
                    /// Check Remote Copy Target System connectivity
                    if ((iErrCode = aMgmClass.GetRCTargetSysInfo(ref dListTgtSysInfo, ref sErrDesc)) != 0)
                    {
                        throw new CalvivoSRAException(sErrDesc);
                    }
                    aMgmClass.UpdateStatusFile(20);
                    xmlArrays.Array[0].id = sArraySerialNumber;
                    xmlArrays.Array[0].Name = sInServName;
                    xmlArrays.Array[0].Model = new GalvoNex.ArrayModel(); 
                    xmlArrays.Array[0].Model.Name = sInServModelName;
                    xmlArrays.Array[0].Model.Vendor = new GalvoNex.Localizable();
                    xmlArrays.Array[0].Model.Vendor.stringId = "AdapterVendor";
                    // The vendor text is looked up by the same stringId stored just above, so the
                    // id and its value stay paired.
                    xmlArrays.Array[0].Model.Vendor.Value = arrayMgm.GetMessageString(xmlArrays.Array[0].Model.Vendor.stringId);

                    aMgmClass.UpdateStatusFile(40);
                    /// Get CLI version information
                    string szCliversion = "";
                    xmlArrays.Array[0].ReplicationSoftware = new GalvoNex.ReplicationSoftware();
                    xmlArrays.Array[0].ReplicationSoftware.Name = "ZENTETRA Remote Copy";
                    /// Check SRA Interface version compatibility
                    int iPrima3CliVersion = 0;
                    // The version check has three outcomes. A value above 1 is an error code and
                    // becomes iErrCode. A value of 0 means the version is not accepted, which
                    // reports 1055 with the version text as argument. A value of 1 continues and
                    // stores szCliversion.
                    if ((iPrima3CliVersion = aMgmClass.CheckInFormVersion(arrayMgm.sraSupportedVersions[0], ref szCliversion, ref sErrDesc)) > 1)
                    {
                        iErrCode = iPrima3CliVersion;
                        throw new CalvivoSRAException(sErrDesc);
                    }
                    if (iPrima3CliVersion == 0) 
                    {
                        iErrCode = 1055;
                        throw new CalvivoSRAException(szCliversion);
                    }
                    xmlArrays.Array[0].ReplicationSoftware.Version = szCliversion;

                    aMgmClass.UpdateStatusFile(60);
                    /// List Target Systems connected to the InServ.
                    xmlArrays.Array[0].PeerArrays = new GalvoNex.PeerArraysPeerArray[dListTgtSysInfo.Count];
                    int iTargetSysIndex = 0;
                    foreach (KeyValuePair<string, string> kvp in dListTgtSysInfo)
                    {
                        xmlArrays.Array[0].PeerArrays[iTargetSysIndex] = new GalvoNex.PeerArraysPeerArray();
                        // Only the dictionary values are used as peer ids; the keys are ignored
                        // here. The post-increment fills slot 0, then slot 1, and so on, in
                        // enumeration order.
                        xmlArrays.Array[0].PeerArrays[iTargetSysIndex++].id = kvp.Value;
                    }

                    aMgmClass.SendUserEvent();

                    aMgmClass.UpdateStatusFile(80);
                }
                catch (System.Exception e)
                {
                    // Exceptions not raised by a failed check, such as a null reference, leave
                    // iErrCode at 0 and are reported as 1001. For those, the full exception text
                    // is logged rather than just the message.
                    if (iErrCode == 0) iErrCode = 1001;
                    xmlError = aMgmClass.GenerateErrorElement(iErrCode, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, iErrCode == 1001 ? e.ToString() : e.Message, iErrCode);
                }

                // An error takes precedence: the partly built Arrays element and any global
                // warnings are left out of the response.
                if (iErrCode != 0)
                {
                    xmlResponse.Items = new object[1];
                    xmlResponse.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    xmlResponse.ItemsElementName[0] = ResponseElement.ItemsChoiceType2.Error;
                    xmlResponse.Items[0] = xmlError;
                }
                else if (aMgmClass.globalWarningList.Warning != null)
                {
                    // Items and ItemsElementName are parallel arrays. Entry i of ItemsElementName
                    // names the kind of Items[i], so both must have the same length and order.
                    xmlResponse.Items = new object[2];
                    xmlResponse.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                    xmlResponse.ItemsElementName[0] = ResponseElement.ItemsChoiceType2.Arrays;
                    xmlResponse.ItemsElementName[1] = ResponseElement.ItemsChoiceType2.Warnings;
                    xmlResponse.Items[0] = xmlArrays;
                    xmlResponse.Items[1] = aMgmClass.globalWarningList;
                }
                else
                {
                    xmlResponse.Items = new object[1];
                    xmlResponse.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    xmlResponse.ItemsElementName[0] = ResponseElement.ItemsChoiceType2.Arrays;
                    xmlResponse.Items[0] = xmlArrays;
                }

                // The response is written outside the try, so it happens after both success and
                // failure.
                aMgmClass.UpdateStatusFile(95);
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(xmlResponse);
                aMgmClass.UpdateStatusFile(100);
            }
        }
    }
} // DorneVan
