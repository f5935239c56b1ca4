using System.Linq;
using System.Xml.Linq;
using TalteNia;
using Xunit;

/// <summary>
/// Reprotect and failback after the planned migration of FailoverTests, each command run against
/// the stand-in of the site it addresses; the stand-ins hand group states to each other as linked arrays do.
/// </summary>
public class ReprotectTests
{
    /// <summary>
    /// Namespace of the response elements that Results and the tests read.
    /// </summary>
    static readonly XNamespace N = Cli.Ns;
    /// <summary>
    /// Parameters for site B as the local array. They list its replicated group and a group the
    /// array lacks, so every response carries two entries in that order. OnA names only site A's
    /// group.
    /// </summary>
    const string OnB = "<ArrayId>10002</ArrayId><PeerArrayId>10001</PeerArrayId><ConsistencyGroups><ConsistencyGroup id=\"rcg1.r\"/><ConsistencyGroup id=\"nosuch\"/></ConsistencyGroups>";
    const string OnA = "<ArrayId>10001</ArrayId><PeerArrayId>10002</PeerArrayId><ConsistencyGroups><ConsistencyGroup id=\"rcg1\"/></ConsistencyGroups>";

    /// <summary>
    /// Names the parameters element after the command with its first letter capitalized. For
    /// example, "reverseReplication" wraps the fragment in
    /// &lt;ReverseReplicationParameters&gt;…&lt;/ReverseReplicationParameters&gt;.
    /// </summary>
    static XElement Run(Cli cli, string command, string address, string parameters) =>
        cli.Xml(command, address, "<" + char.ToUpper(command[0]) + command.Substring(1) + "Parameters>" + parameters + "</" + char.ToUpper(command[0]) + command.Substring(1) + "Parameters>");

    static void FailOver(Cli cli)
    {
        // Prepare must go to site A (array 10001) before failover goes to site B (array 10002).
        // The failover exports the recovered group to the FC initiator listed in the access group.
        cli.Xml("prepareFailover", "127.0.0.1", "<PrepareFailoverParameters><ArrayId>10001</ArrayId><ConsistencyGroups><ConsistencyGroup id=\"rcg1\"/></ConsistencyGroups></PrepareFailoverParameters>");
        cli.Xml("failover", "127.0.0.2", "<FailoverParameters><ArrayId>10002</ArrayId><AccessGroups><AccessGroup id=\"esx\"><Initiator type=\"FC\">10:00:00:00:C9:B0:00:01</Initiator>" +
            "</AccessGroup></AccessGroups><TargetGroups><TargetGroup key=\"rcg1.r\"/></TargetGroups></FailoverParameters>");
    }

    /// <summary>
    /// Single throws unless the array reports exactly one group of that name.
    /// </summary>
    static InServRemoteCopyGroupinfo Group(StandInArray array, string name) => array.Client().getrcopy("groups", name).groupdata.Single().groupinfo;

    /// <summary>
    /// Maps each group entry, in response order, to "Success" or to its error code attribute.
    /// </summary>
    static string[] Results(XElement response) => response.Element(N + "ConsistencyGroups").Elements()
        .Select(g => g.Element(N + "Success") != null ? "Success" : (string)g.Element(N + "Error").Attribute("code")).ToArray();

    [Fact]
    public void ReprotectClearsTheStateAndReplicatesBackToTheProtectedSite()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            FailOver(cli);
            Assert.Equal(new[] { "Success", "1022" }, Results(Run(cli, "prepareReverseReplication", "127.0.0.2", OnB)));
            // The regex checks that viewstate no longer lists array 10002 together with rcg1.r
            // once prepareReverseReplication has run.
            Assert.DoesNotMatch(@"10002\s+rcg1.r", cli.Run(null, "viewstate").Out);
            Assert.Equal(new[] { "Success", "1022" }, Results(Run(cli, "reverseReplication", "127.0.0.2", OnB)));
            var b = Group(sites.B, "rcg1.r");
            // Role, natural role and state: B now acts as primary while its natural role stays
            // secondary.
            Assert.Equal(new[] { "Primary", "Secondary", "Started" }, new[] { b.grprole, b.grpnatural, b.grpstate });
            var a = Group(sites.A, "rcg1");
            Assert.Equal(new[] { "Secondary", "Primary", "Started" }, new[] { a.grprole, a.grpnatural, a.grpstate });
        }
    }

    [Fact]
    public void FailbackRestoresRolesExportsAndState()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            FailOver(cli);
            Run(cli, "prepareReverseReplication", "127.0.0.2", OnB);
            Run(cli, "reverseReplication", "127.0.0.2", OnB);
            Assert.Equal(new[] { "Success", "1022" }, Results(Run(cli, "prepareRestoreReplication", "127.0.0.2", OnB)));
            Assert.Equal("Secondary", Group(sites.B, "rcg1.r").grprole);
            // With B back to secondary, a getvlun query on B with "Template" as its third argument
            // finds no exports.
            Assert.Empty(sites.B.Client().getvlun(null, null, "Template"));

            // Restore is sent to site A with OnA, so only A's one group is listed and failback
            // completes there.
            Assert.Equal(new[] { "Success" }, Results(Run(cli, "restoreReplication", "127.0.0.1", OnA)));
            var a = Group(sites.A, "rcg1");
            Assert.Equal(new[] { "Primary", "Primary", "Started" }, new[] { a.grprole, a.grpnatural, a.grpstate });
            Assert.Equal("esxA", sites.A.Client().getvlun("a_vol1", null, null).Single().hname); // the export prepareFailover removed
            // Completing failback also discards the recorded DR state.
            Assert.Contains("No DR state is recorded.", cli.Run(null, "viewstate").Out);
        }
    }

    [Fact]
    public void RestoreFromASecondaryRevGroupRestoresTheOriginalRoles()
    {
        // an earlier restore of the group that failed, long before this one
        using (var sites = new Sites(StandInArray.WithTasks("site-a.json", "{\"taskid\":\"900\",\"type\":\"remote_copy_restore\",\"name\":\"rcg1\"," +
            "\"done\":\"1\",\"err\":\"restore of rcg1 failed\",\"start_time\":\"2020-01-01 00:00:00 UTC\"}")))
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            // The prepare steps are skipped here: reverseReplication alone precedes the restore,
            // and the seeded failed task in A's scenario must not stop it.
            FailOver(cli);
            Run(cli, "reverseReplication", "127.0.0.2", OnB);
            Assert.Equal(new[] { "Success" }, Results(Run(cli, "restoreReplication", "127.0.0.1", OnA)));
            Assert.Equal("remote_copy_restore", sites.A.Client().gettask(null, null).Last().type);
            Assert.Equal("Primary", Group(sites.A, "rcg1").grprole);
            Assert.Equal("Secondary", Group(sites.B, "rcg1.r").grprole);
        }
    }

    [Fact]
    public void GroupsInARoleTheCommandRefusesFail()
    {
        using (var sites = new Sites())
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
        {
            // Without a prior failover, both commands refuse site B's group with 1068 while the
            // absent group gets 1022, and the role is left unchanged.
            Assert.Equal(new[] { "1068", "1022" }, Results(Run(cli, "reverseReplication", "127.0.0.2", OnB)));
            Assert.Equal(new[] { "1068", "1022" }, Results(Run(cli, "restoreReplication", "127.0.0.2", OnB)));
            Assert.Equal("Secondary", Group(sites.B, "rcg1.r").grprole);
        }
    }
}
