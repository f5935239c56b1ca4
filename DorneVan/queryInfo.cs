/*
 * Answers the adapter-information request from the running assembly's product name and version and
 * from the message resource's vendor string. Any failure becomes the fixed code 1001, and the
 * result is written either way.
 */
namespace DorneVan
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Reports the adapter's name, version and vendor: the product name and version that "-v"
    /// prints, and the vendor string of the message resource.
    /// </summary>
    public class queryInfo : SRAInterface
    {
        public void Run(arrayMgm aMgmClass)
        {
            using (new funcTrace())
            {
                GalvoNex.AdapterInfo info = new GalvoNex.AdapterInfo();
                GalvoNex.Error err = new GalvoNex.Error();
                int errorCode = 0;

                try
                {
                    aMgmClass.UpdateStatusFile(0);
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    // This is null when the assembly carries no product attribute; reading Product
                    // then throws, and the catch turns that into 1001.
                    AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));

                    info.Name = new GalvoNex.Localizable();
                    info.Name.stringId = "AdapterName";
                    info.Name.Value = product.Product;
                    info.Version = assembly.GetName().Version.ToString();
                    info.Vendor = new GalvoNex.Localizable();
                    info.Vendor.stringId = "AdapterVendor";
                    info.Vendor.Value = arrayMgm.GetMessageString(info.Vendor.stringId);
                    aMgmClass.UpdateStatusFile(90);
                }
                catch (Exception e)
                {
                    // The same code is used for every failure, and the full exception is always
                    // logged.
                    errorCode = 1001;
                    err = aMgmClass.GenerateErrorElement(errorCode, e.Message);
                    cliLog.writeMessage(FenroRix.LogLevel.error, e.ToString(), errorCode);
                }

                HandlerSteps.Write(aMgmClass, errorCode, err, GalvoNex.ItemsChoiceType2.AdapterInfo, info);
            }
        }
    }
}
