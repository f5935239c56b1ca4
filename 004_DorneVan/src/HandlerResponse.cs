namespace DorneVan
{
    /// <summary>
    /// Writes the response of the handlers added beside the shipped ones: the Error element
    /// when the command failed, else its result followed by the global warnings when there are any.
    /// </summary>
    public static class HandlerResponse
    {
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
