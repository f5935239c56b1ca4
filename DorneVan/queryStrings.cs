/*
 * Answers the strings query with every entry of the message resource for the requested locale,
 * each as an id and value pair. The locale becomes a CultureInfo, arrayMgm.GetSRAMessageResource
 * supplies the resource set, and its entries are copied into data.String. A locale that
 * CultureInfo rejects, or one that yields no resource set, is reported as error 101; other
 * failures are reported as 1001.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Resources;
using System.Collections;
using FenroRix;


namespace DorneVan
{
    public class queryStrings : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                GalvoNex.Response response = new GalvoNex.Response();
                // reqInfo is read before the try, so a request item of another type throws outside
                // the error handling here.
                QueryStringsParameters reqInfo = (QueryStringsParameters)aMgmClass.xmlCmd.Item;

                aMgmClass.UpdateStatusFile(0);

                GalvoNex.Strings data = new GalvoNex.Strings();
                GalvoNex.Error err = new GalvoNex.Error();
                int errorCode = 0;

                try
                {
                    data.locale = reqInfo.Locale;

                    // Read the string from Resouce
                    CultureInfo reqcultureInfo = new CultureInfo(reqInfo.Locale);
                    // A null result means there is no resource set for this culture; it fails with
                    // 101, with the locale as detail.
                    ResourceSet reslocalizedString = arrayMgm.GetSRAMessageResource(reqcultureInfo, true, true);

                    aMgmClass.UpdateStatusFile(10);
                    
                    // If user typed in the wrong locale
                    if (reslocalizedString == null)
                    {
                        errorCode = 101;
                        throw new CalvivoSRAException(reqInfo.Locale);
                    }

                    // The enumerator is walked twice: first to count the entries so the array can
                    // be sized, then after Reset to fill it. Three entries give iCount 3 and an
                    // array of 3, with slots 0 to 2 filled in enumeration order.
                    IDictionaryEnumerator enumerator = reslocalizedString.GetEnumerator();

                    int iCount = 0;
                    while (enumerator.MoveNext())
                        iCount++;

                    enumerator.Reset();

                    data.String = new GalvoNex.StringsString[iCount];

                    iCount = 0;
                    while (enumerator.MoveNext())
                    {
                        data.String[iCount] = new GalvoNex.StringsString();
                        // Keys and values are cast to string, so a non-string resource entry
                        // throws and the request ends with 1001.
                        data.String[iCount].id = (string)enumerator.Key;
                        data.String[iCount].Value = (string)enumerator.Value;
                        iCount++;
                    }

                    aMgmClass.UpdateStatusFile(90);
                }
                catch (ArgumentException argex)
                {
                    // CultureInfo reports an unknown locale as an ArgumentException whose
                    // parameter is "name". That case becomes error 101, with the requested locale
                    // as detail. Any other ArgumentException becomes 1001 unless a code was
                    // already set.
                    if (argex.ParamName.Equals("name") && argex.Message.Contains("Culture name"))
                    {
                        errorCode = 101;
                        err = aMgmClass.GenerateErrorElement(errorCode, reqInfo.Locale);
                        cliLog.writeMessage(FenroRix.LogLevel.error, errorCode == 1001 ? argex.ToString() : argex.Message, errorCode);
                    }
                    else
                    {
                        if (errorCode == 0)
                            errorCode = 1001;
                        err = aMgmClass.GenerateErrorElement(errorCode, argex.Message);
                        cliLog.writeMessage(FenroRix.LogLevel.error, errorCode == 1001 ? argex.ToString() : argex.Message, errorCode);
                    }
                }
                catch (Exception ex)
                {
                    if (errorCode == 0)
                        errorCode = 1001;
                    err = aMgmClass.GenerateErrorElement(errorCode, ex.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, errorCode == 1001 ? ex.ToString() : ex.Message, errorCode);
                }

                // Any error returns only the Error element. Otherwise the strings go out, with the
                // collected warnings appended when globalWarningList has any.
                if (errorCode != 0)
                {
                    response.Items = new object[1];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    response.Items[0] = err;
                }
                else if (aMgmClass.globalWarningList.Warning != null)
                {
                    response.Items = new object[2];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Strings;
                    response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                    response.Items[0] = data;
                    response.Items[1] = aMgmClass.globalWarningList;
                }
                else
                {
                    response.Items = new object[1];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Strings;
                    response.Items[0] = data;
                }

                aMgmClass.UpdateStatusFile(95);
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);
                aMgmClass.UpdateStatusFile(100);
            }
        }
    }
}
