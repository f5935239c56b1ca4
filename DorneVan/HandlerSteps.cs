namespace DorneVan
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Steps that several handlers share.
    /// </summary>
    public static class HandlerSteps
    {
        /// <summary>
        /// The checks each of them starts with: the array reached must be the request's one, with
        /// Virtual Copy and Remote Copy licensed. Then reads the array's remote copy groups: those
        /// replicating to the peer array when peerArrayId is given (whose target name is returned
        /// in peerName), else all of them. A failure sets errorCode and throws.
        /// </summary>
        public static ArrayList ReadGroups(arrayMgm aMgmClass, string arrayId, string peerArrayId, ref int errorCode, out string peerName)
        {
            string sModel = "", sArrayId = "", sName = "", errorMsg = "";
            peerName = "";
            if ((errorCode = aMgmClass.CheckInServConnectivity(ref sModel, ref sArrayId, ref sName, ref errorMsg)) != 0)
                throw new CalvivoSRAException(errorMsg);
            if (!sArrayId.Equals(arrayId))
            {
                errorCode = (int)RetCode.DIFFARRAY;
                throw new CalvivoSRAException(arrayId);
            }
            if ((errorCode = aMgmClass.CheckInServLicense("Virtual Copy", ref errorMsg)) != 0)
                throw new CalvivoSRAException(errorMsg);
            if ((errorCode = aMgmClass.CheckInServLicense("Remote Copy", ref errorMsg)) != 0)
                throw new CalvivoSRAException(errorMsg);
            if (peerArrayId != null)
            {
                Dictionary<string, string> targets = null;
                if ((errorCode = aMgmClass.GetRCTargetSysInfo(ref targets, ref errorMsg)) != 0)
                    throw new CalvivoSRAException(errorMsg);
                foreach (KeyValuePair<string, string> target in targets)
                {
                    if (target.Value.Equals(peerArrayId))
                    {
                        peerName = target.Key;
                        break;
                    }
                }
                if (String.IsNullOrEmpty(peerName))
                {
                    errorCode = (int)rmErrorId.PEER_ARRAYID_NO_MATCH;
                    throw new CalvivoSRAException(peerArrayId);
                }
            }
            ArrayList vvList = new ArrayList();
            if ((errorCode = aMgmClass.GetInServVVInformation(ref vvList, ref errorMsg)) != 0)
                throw new CalvivoSRAException(errorMsg);
            ArrayList rcList = new ArrayList();
            Dictionary<string, RCInfo> rcPool = new Dictionary<string, RCInfo>();
            if ((errorCode = aMgmClass.GetDetailRCInformation(ref rcList, ref rcPool, vvList, peerName, sArrayId, ref errorMsg)) != 0)
                throw new CalvivoSRAException(errorMsg);
            return rcList;
        }

        /// <summary>The group of that name among the groups read, or null.</summary>
        public static RCInfo FindGroup(ArrayList rcList, string name)
        {
            foreach (RCInfo rcInfo in rcList)
            {
                if (rcInfo.sRCGroupName.Equals(name))
                    return rcInfo;
            }
            return null;
        }

        /// <summary>
        /// Writes the response: the Error element when the command failed, else its result followed
        /// by the global warnings when there are any.
        /// </summary>
        public static void Write(arrayMgm aMgmClass, int errorCode, GalvoNex.Error error, GalvoNex.ItemsChoiceType2 resultName, object result)
        {
            GalvoNex.Response response = new GalvoNex.Response();
            bool bWarnings = errorCode == 0 && aMgmClass.globalWarningList.Warning != null;
            response.Items = new object[bWarnings ? 2 : 1];
            response.ItemsElementName = new GalvoNex.ItemsChoiceType2[bWarnings ? 2 : 1];
            response.ItemsElementName[0] = errorCode != 0 ? GalvoNex.ItemsChoiceType2.Error : resultName;
            response.Items[0] = errorCode != 0 ? (object)error : result;
            if (bWarnings)
            {
                response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                response.Items[1] = aMgmClass.globalWarningList;
            }
            aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);
            aMgmClass.UpdateStatusFile(100);
        }
    }
}
