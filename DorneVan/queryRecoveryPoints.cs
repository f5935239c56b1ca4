/*
 * Answers the query-recovery-points command by building a GalvoNex.Response and writing it through
 * aMgmClass. The try block sets code 100 and throws an exception carrying the command name. The
 * catch turns that exception into an error element and logs it. The response then holds either
 * that error alone or the results, optionally followed by the global warnings.
 */
using System;

using System.Xml.Serialization;
using System.Windows.Forms;

namespace DorneVan
{
    public class queryRecoveryPoints: SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (funcTrace trace = new funcTrace())
            {
                GalvoNex.Response resp = new GalvoNex.Response();
                GalvoNex.QueryRecoveryPointsResults backups = new GalvoNex.QueryRecoveryPointsResults();
                GalvoNex.Error genError  = new GalvoNex.Error();
                // Error code for the response, where 0 means no error.
                int gNo = 0;


                try
                {
                    // The code is set before the throw so the catch keeps 100 rather than falling
                    // back to 1001.
                    gNo = 100;
                    throw new CalvivoSRAException(aMgmClass.xmlCmd.Name.ToString());
                }
                catch (Exception e)
                {
                    // An exception raised before any code was assigned gets 1001, and only then is
                    // the full e.ToString() logged instead of just the message.
                    if (gNo == 0) gNo = 1001;

                    genError = aMgmClass.GenerateErrorElement(gNo, e.Message);

                    /* log */
                    cliLog.writeMessage(FenroRix.LogLevel.error ,
                        gNo == 1001 ? e.ToString() : e.Message, gNo);
                }

                if (gNo != 0)
                {
                    // Items and ItemsElementName are filled in step, so that index i of
                    // ItemsElementName names the element held in Items[i].
                    resp.Items = new Object[1];
                    resp.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    resp.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.Error;
                    resp.Items[0] = genError;
                }
                else if (aMgmClass.globalWarningList.Warning != null)
                {
                    // Warnings go after the results, in the second slot of both arrays.
                    resp.Items = new Object[2];
                    resp.ItemsElementName = new GalvoNex.ItemsChoiceType2[2];
                    resp.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.QueryRecoveryPointsResults;
                    resp.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                    resp.Items[0] = backups;
                    resp.Items[1] = aMgmClass.globalWarningList;
                }
                else
                {
                    resp.Items = new Object[1];
                    resp.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    resp.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.QueryRecoveryPointsResults;
                    resp.Items[0] = backups;
                }

                //* Write Response
                aMgmClass.WriteXmlResponse(resp);
            }
        }
    }
}
