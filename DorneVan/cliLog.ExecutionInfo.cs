/*
 * Holds static logging settings shared across cliLog: two flags, both starting false, and a log
 * level that starts at info.
 */
namespace DorneVan
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public partial class cliLog
    {
        /*** CLI EXECUTION INFO ***/
        static public bool isDisabled = false;
        static public bool isCLILog = false;
        static public FenroRix.LogLevel logLevel = FenroRix.LogLevel.info;
    }

}
