/*
 * Drives the administrator verbs of DorneVan.exe through Cli.Run and checks exit codes, printed
 * text and the values.xml files the verbs write under the srm key. Each test gets its own registry
 * copy, which Dispose deletes. RecordState writes a state record straight to disk, so viewstate
 * and cleanstate have something to list and remove.
 */
using System.IO;
using Xunit;

public class AdminVerbTests
{
    [Fact]
    public void VersionPrintsProductAndVersion()
    {
        using (var cli = new Cli())
        {
            var r = cli.Run(null, "-v");
            Assert.Equal(0, r.Code);
            Assert.Contains("DorneVan version 2.0.0", r.Out);
        }
    }

    [Fact]
    public void LogStoresSizeAndCountAndShowsThem()
    {
        using (var cli = new Cli())
        {
            // The first query shows the values from the shipped registry copy, before any -size or
            // -cnt has been written.
            Assert.Contains("Log file size: 2 MB, log file count: 20", cli.Run(null, "log").Out);
            cli.Run(null, "log", "-size", "5", "-cnt", "3");
            Assert.Contains("Log file size: 5 MB, log file count: 3", cli.Run(null, "log").Out);
            // KeyFile with no parts resolves to the values.xml of the srm key itself, so the count
            // 3 is checked as stored as well as printed.
            Assert.Contains(">3</value>", File.ReadAllText(cli.KeyFile()));
        }
    }

    [Fact]
    public void DynamicEnablesAndDisables()
    {
        using (var cli = new Cli())
        {
            Assert.Contains("restriction is disabled", cli.Run(null, "dynamic", "-disable").Out);
            Assert.Contains("restriction is disabled", cli.Run(null, "dynamic").Out);
            Assert.Contains("restriction is enabled", cli.Run(null, "dynamic", "-enable").Out);
            // The expected text has the same layout that RecordState and WithArrayPort write: a
            // newline between the name and type attributes. The value 1 is the stored form of
            // enabled.
            Assert.Contains("<value name=\"DynamicAccessRestriction\"\ntype=\"int\">1</value>", File.ReadAllText(cli.KeyFile()));
        }
    }

    /// <summary>
    /// KeyFile lowercases the path, so the record lands under array/&lt;id&gt;/&lt;group&gt;. The
    /// directory must exist before the write.
    /// </summary>
    static void RecordState(Cli cli, string array, string group, string state)
    {
        string file = cli.KeyFile("Array", array, group);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "<values>\n<value name=\"state\"\ntype=\"string\">" + state + "</value>\n</values>\n");
    }

    [Fact]
    public void ViewstateListsRecordsOrSaysThereAreNone()
    {
        using (var cli = new Cli())
        {
            Assert.Contains("No DR state is recorded.", cli.Run(null, "viewstate").Out);
            RecordState(cli, "1234", "rcg1", "PrepareFailover");
            Assert.Matches(@"1234\s+rcg1\s+PrepareFailover", cli.Run(null, "viewstate").Out);
        }
    }

    [Fact]
    public void CleanstateRemovesTheRecordOnlyOnYes()
    {
        using (var cli = new Cli())
        {
            RecordState(cli, "1234", "rcg1", "PrepareFailover");
            // Neither answer is YES, so the record must still be there afterwards.
            cli.Run("maybe\nno\n", "cleanstate", "-sysid", "1234", "-rcgroup", "rcg1");
            Assert.True(File.Exists(cli.KeyFile("Array", "1234", "rcg1")));
            cli.Run(null, "cleanstate", "-sysid", "1234", "-rcgroup", "rcg1"); // the input ends with no answer
            Assert.True(File.Exists(cli.KeyFile("Array", "1234", "rcg1")));
            var r = cli.Run("YES\n", "cleanstate", "-sysid", "1234", "-rcgroup", "rcg1");
            Assert.Contains("The DR state was removed.", r.Out);
            // The whole group directory must be gone, not only its values.xml.
            Assert.False(Directory.Exists(Path.GetDirectoryName(cli.KeyFile("Array", "1234", "rcg1"))));
        }
    }

    [Theory]
    [InlineData("")]
    [InlineData("unknown")]
    [InlineData("viewstate extra")]
    [InlineData("cleanstate -sysid 1234")]
    public void WrongCommandLinePrintsUsage(string args)
    {
        using (var cli = new Cli())
        {
            // Run joins the arguments with spaces. The empty case therefore passes no argument at
            // all, and "viewstate extra" arrives as two words. Every case must end with code 1 and
            // the usage text.
            var r = cli.Run(null, args);
            Assert.Equal(1, r.Code);
            Assert.Contains("Usage: DorneVan.exe", r.Out);
        }
    }
}
