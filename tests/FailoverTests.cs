using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// A planned migration, each command run as "DorneVan.exe xml request" against the stand-in of
/// the site it addresses: site A (10001, group rcg1) protects, site B (10002, group rcg1.r) recovers.
/// </summary>
public class FailoverTests
{
    static readonly XNamespace N = Cli.Ns;
    /// <summary>
    /// Request for array 10002 with one access group holding a single FC initiator. It names two
    /// target groups, rcg1.r and "nosuch", and only the second should fail.
    /// </summary>
    const string FailoverB = "<FailoverParameters><ArrayId>10002</ArrayId><AccessGroups><AccessGroup id=\"esx\">" +
        "<Initiator type=\"FC\">10:00:00:00:C9:B0:00:01</Initiator></AccessGroup></AccessGroups><TargetGroups>" +
        "<TargetGroup key=\"rcg1.r\"/><TargetGroup key=\"nosuch\"/></TargetGroups></FailoverParameters>";

    /// <summary>
    /// Returns null when there is no code attribute, so a success where an error was expected fails
    /// as a null mismatch.
    /// </summary>
    static string Code(XElement e) => (string)e.Attribute("code");

    /// <summary>
    /// Prepares group rcg1 on array 10001 at 127.0.0.1.
    /// </summary>
    static XElement PrepareA(Cli cli) => cli.Xml("prepareFailover", "127.0.0.1",
        "<PrepareFailoverParameters><ArrayId>10001</ArrayId><ConsistencyGroups><ConsistencyGroup id=\"rcg1\"/></ConsistencyGroups></PrepareFailoverParameters>");

    [Fact]
    public void SyncOnceStartsASyncThatQuerySyncStatusReportsComplete()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            var sync = cli.Xml("syncOnce", "127.0.0.1", "<SyncOnceParameters><ArrayId>10001</ArrayId><PeerArrayId>10002</PeerArrayId>" +
                "<ConsistencyGroups><ConsistencyGroup id=\"rcg1\"/></ConsistencyGroups></SyncOnceParameters>").Descendants(N + "Synchronization").Single();
            string syncId = (string)sync.Attribute("id");
            Assert.StartsWith("syncing-", syncId);
            // The sync id is "syncing-" plus the array's task id. Substring(8) strips the
            // eight-character prefix, so "syncing-42" gives task 42, which must be of type
            // remote_copy_sync.
            Assert.Equal("remote_copy_sync", sites.A.Client().gettask(syncId.Substring(8), null).Single().type);
            // The same sync id is given for an unknown group. That group gets 1022, while rcg1
            // reports complete at progress 100.
            var status = cli.Xml("querySyncStatus", "127.0.0.1", "<QuerySyncStatusParameters><ArrayId>10001</ArrayId><PeerArrayId>10002</PeerArrayId>" +
                "<ConsistencyGroups><ConsistencyGroup id=\"rcg1\" syncId=\"" + syncId + "\"/><ConsistencyGroup id=\"nosuch\" syncId=\"" + syncId + "\"/>" +
                "</ConsistencyGroups></QuerySyncStatusParameters>").Descendants(N + "ConsistencyGroup").ToList();
            Assert.Equal("1022", Code(status[1].Element(N + "Error")));
            var progress = status[0].Element(N + "Synchronization");
            Assert.Equal("complete", (string)progress.Attribute("status"));
            Assert.Equal("100", (string)progress.Element(N + "Progress"));
        }
    }

    [Fact]
    public void ASyncTaskThatEndedInErrorFailsItsGroup()
    {
        // Format template for one task record. The doubled braces give literal JSON braces around
        // slots for the id, error text and detail.
        const string Task = "{{\"taskid\":\"{0}\",\"type\":\"remote_copy_sync\",\"name\":\"rcg1\",\"done\":\"1\",\"err\":\"{1}\",\"detail\":\"{2}\"}}";
        // Task 900 ends cleanly, and task 901 ends with an error text.
        using (var sites = new Sites(StandInArray.WithTasks("site-a.json", string.Format(Task, 900, "", "done"), string.Format(Task, 901, "link to rcg1.r lost", "failed"))))
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            // The id after the prefix names both tasks, separated by a colon. The one failed task
            // is enough for the group to get 1061 carrying that task's error text.
            var error = cli.Xml("querySyncStatus", "127.0.0.1", "<QuerySyncStatusParameters><ArrayId>10001</ArrayId><PeerArrayId>10002</PeerArrayId>" +
                "<ConsistencyGroups><ConsistencyGroup id=\"rcg1\" syncId=\"syncing-900:901\"/></ConsistencyGroups></QuerySyncStatusParameters>").Descendants(N + "Error").Single();
            Assert.Equal("1061", Code(error));
            Assert.Contains("link to rcg1.r lost", error.Value);
        }
    }

    [Fact]
    public void CheckFailoverReportsEachGroupAndRefusesDevices()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            // Sent to 10002: the known target group succeeds and the unknown one gets 1022. The
            // single device gets 1078 even though b_vol1 exists on that array.
            var r = cli.Xml("checkFailover", "127.0.0.2", "<CheckFailoverParameters><ArrayId>10002</ArrayId><TargetGroups><TargetGroup key=\"rcg1.r\"/>" +
                "<TargetGroup key=\"nosuch\"/></TargetGroups><TargetDevices><TargetDevice key=\"b_vol1\"/></TargetDevices></CheckFailoverParameters>");
            var groups = r.Element(N + "TargetGroups").Elements().ToList();
            Assert.NotNull(groups[0].Element(N + "Success"));
            Assert.Equal("1022", Code(groups[1].Element(N + "Error")));
            Assert.Equal("1078", Code(r.Element(N + "TargetDevices").Element(N + "TargetDevice").Element(N + "Error")));
        }
    }

    [Fact]
    public void PrepareFailoverStopsTheGroupKeepsRecoverySnapshotsAndRemovesExports()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            // SingleOrDefault gives null when there is no Success element and throws if there are
            // several.
            Assert.NotNull(PrepareA(cli).Descendants(N + "Success").SingleOrDefault());
            var a = sites.A.Client();
            Assert.Equal("Stopped", a.getrcopy("groups", "rcg1").groupdata.Single().groupinfo.grpstate);
            // After prepare, the only volumes with the SRM_ prefix are two recovery snapshots, in
            // this order.
            Assert.Equal(new[] { "SRM_RECOVER_RO_1", "SRM_RECOVER_RO_2" }, a.getvv(null).Where(v => v.name.StartsWith("SRM_")).Select(v => v.name));
            Assert.Empty(a.getvlun(null, null, "Template"));
            // viewstate lists the array id, group and command name.
            Assert.Matches(@"10001\s+rcg1\s+prepareFailover", cli.Run(null, "viewstate").Out);
        }
    }

    [Fact]
    public void FailoverMakesTheRecoverySiteServeTheGroup()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            PrepareA(cli);
            var groups = cli.Xml("failover", "127.0.0.2", FailoverB).Element(N + "TargetGroups").Elements().ToList();
            Assert.NotNull(groups[0].Element(N + "Success"));
            // Each device of the group reports read-write after failover.
            Assert.Equal(new[] { "read-write", "read-write" }, groups[0].Descendants(N + "TargetDevice").Select(d => (string)d.Attribute("state")));
            Assert.Equal("1022", Code(groups[1].Element(N + "Error")));

            var b = sites.B.Client();
            var info = b.getrcopy("groups", "rcg1.r").groupdata.Single().groupinfo;
            // grprole is now Primary while grpnatural is Secondary.
            Assert.Equal("Primary", info.grprole);
            Assert.Equal("Secondary", info.grpnatural);
            var exports = b.getvlun(null, "esxB", null);
            Assert.Equal("1", exports.First(e => e.vname == "b_vol1").lun); // the LUN it had on the protected site
            Assert.Contains(exports, e => e.vname == "b_vol2");
            // viewstate now lists 10002 and rcg1.r with failover.
            Assert.Matches(@"10002\s+rcg1.r\s+failover", cli.Run(null, "viewstate").Out);
        }
    }

    [Fact]
    public void FailoverOnAnotherArrayIsRefused()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            Assert.Equal("1012", Code(cli.Xml("failover", "127.0.0.1", FailoverB)));
            Assert.Equal("Secondary", sites.B.Client().getrcopy("groups", "rcg1.r").groupdata.Single().groupinfo.grprole);
        }
    }
}
