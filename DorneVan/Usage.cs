/*
 * Prints the command-line help and looks flags up in the argument array. PrintUsage ends the
 * process with exit code 1 after printing. The two lookups match a flag only by exact,
 * case-sensitive string comparison.
 */
using System;

namespace DorneVan
{
    /// <summary>
    /// Command-line help and option lookup for MainCli.
    /// </summary>
    public static class Usage
    {
        /// <summary>
        /// Environment.Exit means a caller never continues past this call.
        /// </summary>
        public static void PrintUsage()
        {
            Console.WriteLine("Usage: DorneVan.exe <command> [options]");
            Console.WriteLine("  -v                                   show the product name and version");
            Console.WriteLine("  xml <request.xml>                    run one SRM request file");
            Console.WriteLine("  cleansnaps -sys <array> -user <user> -pass <password> [-loglevel 1-5]");
            Console.WriteLine("                                       remove the test failover snapshots left on an array");
            Console.WriteLine("  cleanstate -sysid <id> -rcgroup <group>");
            Console.WriteLine("                                       remove one recorded DR state");
            Console.WriteLine("  viewstate                            list the recorded DR states");
            Console.WriteLine("  log [-size <MB>] [-cnt <files>]      show or set the log size and file count");
            Console.WriteLine("  dynamic [-enable | -disable]         show or set dynamic access restriction");
            Environment.Exit(1);
        }

        /// <summary>
        /// The value that follows the flag, or null when the flag or its value is missing.
        /// </summary>
        public static string getCommandLineArg(string[] args, string flag)
        {
            // Only the first occurrence counts. For example, {"log","-size","10"} gives "10" for
            // "-size", while {"log","-size"} gives null. With {"-size","-cnt"} the result is
            // "-cnt", because the next word is not checked.
            int i = Array.IndexOf(args, flag);
            return (i >= 0 && i + 1 < args.Length) ? args[i + 1] : null;
        }

        public static bool hasCommandLineArg(string[] args, string flag)
        {
            // Tests only for presence; any value after the flag is ignored.
            return Array.IndexOf(args, flag) >= 0;
        }
    }
}
