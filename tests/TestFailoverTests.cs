/*
 * Checks test failover on site B through the command-line tool. It covers checkTestFailoverStart
 * against a single array, testFailoverStart and testFailoverStop against the paired sites, and the
 * interactive cleansnaps verb. Start always lists one real group and one missing group.
 * TestVolumes reads back the volumes the start creates on B, so each test can check that they
 * appear and are later removed.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>Test failover on the recovery site B, and the cleansnaps verb, against the stand-in.</summary>
public class TestFailoverTests
{
    static readonly XNamespace N = Cli.Ns;

    static XElement Start(Cli cli) => cli.Xml("testFailoverStart", "127.0.0.2",
        "<TestFailoverStartParameters><ArrayId>10002</ArrayId><AccessGroups><AccessGroup id=\"esx\"><Initiator type=\"FC\">10:00:00:00:C9:B0:00:01</Initiator>" +
        "</AccessGroup></AccessGroups><TargetGroups><TargetGroup key=\"rcg1.r\"/><TargetGroup key=\"nosuch\"/></TargetGroups></TestFailoverStartParameters>");

    /// <summary>
    /// Keeps only volumes with this name prefix, sorted, so counts and order compare reliably.
    /// </summary>
    static string[] TestVolumes(StandInArray array) => array.Client().getvv(null).Select(v => v.name).Where(n => n.StartsWith("SRM_")).OrderBy(n => n).ToArray();

    [Fact]
    public void CheckTestFailoverStartReportsEachGroup()
    {
        using (var array = new StandInArray("site-b.json"))
        using (var cli = new Cli().WithArrayPort(array.Port))
        {
            var groups = cli.Xml("checkTestFailoverStart", "127.0.0.1", "<CheckTestFailoverStartParameters><ArrayId>10002</ArrayId><TargetGroups>" +
                "<TargetGroup key=\"rcg1.r\"/><TargetGroup key=\"nosuch\"/></TargetGroups></CheckTestFailoverStartParameters>").Element(N + "TargetGroups").Elements().ToList();
            Assert.NotNull(groups[0].Element(N + "Success"));
            Assert.Equal("1022", (string)groups[1].Element(N + "Error").Attribute("code"));
        }
    }

    [Fact]
    public void TestFailoverStartExportsReadWriteSnapshotsAndStopRemovesThem()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            var groups = Start(cli).Element(N + "TargetGroups").Elements().ToList();
            Assert.Equal("1022", (string)groups[1].Element(N + "Error").Attribute("code"));
            var b = sites.B.Client();
            // Start leaves two read-only and two read-write volumes on B.
            Assert.Equal(new[] { "SRM_RO_1", "SRM_RO_2", "SRM_RW_1", "SRM_RW_2" }, TestVolumes(sites.B));
            string rw1 = b.getvv("SRM_RW_1").Single().wwn;
            // The reported WWN is the first 16 characters of the volume's WWN split into
            // colon-separated pairs. For example, "0011223344556677" becomes
            // "00:11:22:33:44:55:66:77".
            Assert.Equal(string.Join(":", Enumerable.Range(0, 8).Select(i => rw1.Substring(2 * i, 2))),
                (string)groups[0].Descendants(N + "TargetDevice").First(d => (string)d.Attribute("key") == "b_vol1").Element(N + "Identity").Element(N + "Wwn"));
            // Only the read-write volumes are exported to esxB; Distinct folds a volume that
            // appears in more than one export.
            Assert.Equal(new[] { "SRM_RW_1", "SRM_RW_2" }, b.getvlun(null, "esxB", null).Select(e => e.vname).Distinct().OrderBy(n => n));
            // Test failover leaves the replication group started.
            Assert.Equal("Started", b.getrcopy("groups", "rcg1.r").groupdata.Single().groupinfo.grpstate);

            var stop = cli.Xml("testFailoverStop", "127.0.0.2", "<TestFailoverStopParameters><ArrayId>10002</ArrayId><TargetGroups><TargetGroup key=\"rcg1.r\"/></TargetGroups></TestFailoverStopParameters>");
            Assert.NotNull(stop.Descendants(N + "Success").SingleOrDefault());
            // Stop removes every test volume and leaves no Template exports on B.
            Assert.Empty(TestVolumes(sites.B));
            Assert.Empty(sites.B.Client().getvlun(null, null, "Template"));
        }
    }

    [Fact]
    public void CleansnapsRemovesTestSnapshotsOnlyOnYes()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            Start(cli);
            // Answering "no" at the prompt leaves all four volumes in place.
            var no = cli.Run("no\n", "cleansnaps", "-sys", "127.0.0.2", "-user", "srmadmin", "-pass", "srmpass");
            Assert.Contains("Continue? (yes/no)", no.Out);
            Assert.Equal(4, TestVolumes(sites.B).Length);
            cli.Run("yes\n", "cleansnaps", "-sys", "127.0.0.2", "-user", "srmadmin", "-pass", "srmpass", "-loglevel", "3");
            Assert.Empty(TestVolumes(sites.B));
            Assert.Empty(sites.B.Client().getvlun(null, null, "Template"));
        }
    }

    [Fact]
    public void CleansnapsRefusesABadLogLevel()
    {
        using (var cli = new Cli())
        {
            // This Cli has no array port set; the test only checks that a log level of 9 is
            // rejected with the usage text and exit code 1.
            var r = cli.Run(null, "cleansnaps", "-sys", "127.0.0.2", "-user", "srmadmin", "-pass", "srmpass", "-loglevel", "9");
            Assert.Contains("Invalid log level specified.", r.Out);
            Assert.Contains("Usage: DorneVan.exe", r.Out);
            Assert.Equal(1, r.Code);
        }
    }
}
