/*
 * Answers the connection-parameters query by describing one connection, "InServConn", with an
 * address field, a user name and a password, each carrying a title and a hint. Each Localizable
 * holds a string ID together with the text that arrayMgm.GetMessageString returns for that ID.
 * Progress goes to the status file at 0, 20, 40, 60, 95 and 100. 95 is written before the response
 * and 100 after it.
 */
using System;


namespace DorneVan
{
    public class queryConnectionParameters : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                GalvoNex.Response response = new GalvoNex.Response();
                GalvoNex.AdapterConnectionParameters data = new GalvoNex.AdapterConnectionParameters();
                GalvoNex.Error err = new GalvoNex.Error();
                // errorCode is never set inside the try, so any exception while building the
                // descriptor is reported as 1001, with the full exception text in the log.
                int errorCode = 0;

                try
                {
                    aMgmClass.UpdateStatusFile(0);

    // Start Configure In-Serv connection
                    data.Connection = new GalvoNex.Connection[1];
                    data.Connection[0] = new GalvoNex.Connection();

                    data.Connection[0].id = "InServConn";

                    // Every Title and Hint pairs a stringId with the text looked up for it, so the
                    // ID sent in the response always matches the text beside it.
                    data.Connection[0].Title = new GalvoNex.Localizable();
                    data.Connection[0].Title.stringId = "SetupTitle";
                    data.Connection[0].Title.Value = arrayMgm.GetMessageString(data.Connection[0].Title.stringId);

                    data.Connection[0].Hint = new GalvoNex.Localizable();
                    data.Connection[0].Hint.stringId = "InfoHint103";
                    data.Connection[0].Hint.Value = arrayMgm.GetMessageString(data.Connection[0].Hint.stringId);

                    aMgmClass.UpdateStatusFile(20);

                    // Start configure In-Serv IP
                    data.Connection[0].Addresses = new GalvoNex.NamedParameter[1];
                    data.Connection[0].Addresses[0] = new GalvoNex.NamedParameter();

                    data.Connection[0].Addresses[0].id = "InServAddr";

                    data.Connection[0].Addresses[0].Title = new GalvoNex.Localizable();
                    data.Connection[0].Addresses[0].Title.stringId = "InServIP";
                    data.Connection[0].Addresses[0].Title.Value = arrayMgm.GetMessageString(data.Connection[0].Addresses[0].Title.stringId);

                    data.Connection[0].Addresses[0].Hint = new GalvoNex.Localizable();
                    data.Connection[0].Addresses[0].Hint.stringId = "InfoHint104";
                    data.Connection[0].Addresses[0].Hint.Value = arrayMgm.GetMessageString(data.Connection[0].Addresses[0].Hint.stringId);

                    aMgmClass.UpdateStatusFile(40);

                    // Start configure In-Serv user name
                    data.Connection[0].Username = new GalvoNex.Parameter();

                    data.Connection[0].Username.Title = new GalvoNex.Localizable();
                    data.Connection[0].Username.Title.stringId = "InServUser";
                    data.Connection[0].Username.Title.Value = arrayMgm.GetMessageString(data.Connection[0].Username.Title.stringId);

                    data.Connection[0].Username.Hint = new GalvoNex.Localizable();
                    data.Connection[0].Username.Hint.stringId = "InfoHint105";
                    data.Connection[0].Username.Hint.Value = arrayMgm.GetMessageString(data.Connection[0].Username.Hint.stringId);

                    aMgmClass.UpdateStatusFile(60);

                    // Start configure In-Serv password
                    data.Connection[0].Password = new GalvoNex.Parameter();

                    data.Connection[0].Password.Title = new GalvoNex.Localizable();
                    data.Connection[0].Password.Title.stringId = "InServPassword";
                    data.Connection[0].Password.Title.Value = arrayMgm.GetMessageString(data.Connection[0].Password.Title.stringId);

                    data.Connection[0].Password.Hint = new GalvoNex.Localizable();
                    data.Connection[0].Password.Hint.stringId = "InfoHint106";
                    data.Connection[0].Password.Hint.Value = arrayMgm.GetMessageString(data.Connection[0].Password.Hint.stringId);
                }
                catch (Exception ex)
                {
                    if (errorCode == 0)
                        errorCode = 1001;
                    err = aMgmClass.GenerateErrorElement(errorCode, ex.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, errorCode == 1001 ? ex.ToString() : ex.Message, errorCode);
                }

                // An exception discards the partly built descriptor and returns only the Error
                // element. Otherwise the descriptor goes out, followed by the collected warnings
                // when globalWarningList has any.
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
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.AdapterConnectionParameters;
                    response.ItemsElementName[1] = GalvoNex.ItemsChoiceType2.Warnings;
                    response.Items[0] = data;
                    response.Items[1] = aMgmClass.globalWarningList;
                }
                else
                {
                    response.Items = new object[1];
                    response.ItemsElementName = new GalvoNex.ItemsChoiceType2[1];
                    response.ItemsElementName[0] = GalvoNex.ItemsChoiceType2.AdapterConnectionParameters;
                    response.Items[0] = data;
                }

                // 95 is written before the response is serialised and 100 only after
                // WriteXmlResponse returns. A status left at 95 therefore means the write did not
                // finish.
                aMgmClass.UpdateStatusFile(95);
                aMgmClass.WriteXmlResponse<GalvoNex.Response>(response);
                aMgmClass.UpdateStatusFile(100);

            }
        }
    }
}
