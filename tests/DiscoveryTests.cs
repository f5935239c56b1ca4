/*
 * Runs each SRM discovery and query command once through Cli.Xml, against a registry copy pointed
 * at the port of sites.A, and checks the first element of the response. Sites is a class fixture,
 * so one set of array servers is shared by the whole class. Each Run still gets its own Cli and
 * registry. Code turns an Error element into its code and anything else into a string that cannot
 * equal a code, so an unexpected success fails with the response in the message.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>The discovery and query commands, each run as "DorneVan.exe xml request" against the stand-ins.</summary>
public class DiscoveryTests : IClassFixture<Sites>
{
    /// <summary>
    /// xUnit creates this once and hands the same instance to every test in the class.
    /// </summary>
    readonly Sites sites;
    static readonly XNamespace N = Cli.Ns;

    public DiscoveryTests(Sites sites) { this.sites = sites; }

    /// <summary>
    /// Each call copies the registry anew, so nothing one command writes reaches another. The
    /// address picks the array the request goes to.
    /// </summary>
    XElement Run(string command, string parameters = "", string address = "127.0.0.1", string password = "srmpass")
    {
        using (var cli = new Cli().WithArrayPort(sites.A.Port))
            return cli.Xml(command, address, parameters, password);
    }

    /// <summary>
    /// An Error element gives its code, e.g. "1012". Any other element gives "no error: " plus its
    /// XML, which fails the equality check and shows what came back.
    /// </summary>
    static string Code(XElement e) => e.Name.LocalName == "Error" ? (string)e.Attribute("code") : "no error: " + e;

    [Fact]
    public void QueryInfoNamesTheAdapter()
    {
        var r = Run("queryInfo");
        Assert.Equal("DorneVan", (string)r.Element(N + "Name"));
        Assert.Equal("ZENTETRA", (string)r.Element(N + "Vendor"));
    }

    [Fact]
    public void QueryCapabilitiesListsTheCommands()
    {
        // Each command element carries its name in an attribute. Only two names are checked, so
        // the list may hold more.
        var names = Run("queryCapabilities").Element(N + "Commands").Elements().Select(c => (string)c.Attribute("name")).ToList();
        Assert.Contains("discoverDevices", names);
        Assert.Contains("failover", names);
    }

    [Fact]
    public void QueryConnectionParametersAsksForAddressUserAndPassword()
    {
        var c = Run("queryConnectionParameters").Element(N + "Connection");
        Assert.Equal("InServAddr", (string)c.Element(N + "Addresses").Element(N + "Address").Attribute("id"));
        Assert.Equal("Password", (string)c.Element(N + "Password").Element(N + "Title"));
    }

    [Theory]
    [InlineData("en")]
    [InlineData("fr")] // a locale the resource lacks falls back to its neutral strings
    public void QueryStringsReturnsTheMessages(string locale)
    {
        // The locale travels inside the parameters element. The reply echoes it in its locale
        // attribute, and Error1012 must be among the strings for both locales.
        var r = Run("queryStrings", "<QueryStringsParameters><Locale>" + locale + "</Locale></QueryStringsParameters>");
        Assert.Equal(locale, (string)r.Attribute("locale"));
        Assert.Contains(r.Elements(), s => (string)s.Attribute("id") == "Error1012");
    }

    [Fact]
    public void QueryStringsRefusesAnUnknownLocale()
    {
        // An unrecognised locale gives error 101, unlike "fr", which still returns strings.
        Assert.Equal("101", Code(Run("queryStrings", "<QueryStringsParameters><Locale>xx-YY</Locale></QueryStringsParameters>")));
    }

    [Fact]
    public void QueryErrorDefinitionsDescribesEachError()
    {
        // Single fails if code 1012 is defined twice or not at all.
        var d = Run("queryErrorDefinitions").Elements().Single(e => (string)e.Attribute("code") == "1012");
        Assert.StartsWith("The array id", (string)d.Element(N + "Description"));
        Assert.NotNull(d.Element(N + "FixHint"));
    }

    [Fact]
    public void DiscoverArraysReadsTheArray()
    {
        var a = Run("discoverArrays").Element(N + "Array");
        Assert.Equal("10001", (string)a.Attribute("id"));
        Assert.Equal("SiteA", (string)a.Element(N + "Name"));
        Assert.Equal("ZENTETRA F-Class", (string)a.Element(N + "Model").Element(N + "Name"));
        Assert.Equal("3.1.2", (string)a.Element(N + "ReplicationSoftware").Element(N + "Version"));
        Assert.Equal("10002", (string)a.Element(N + "PeerArrays").Element(N + "PeerArray").Attribute("id"));
    }

    [Fact]
    public void DiscoverDevicesPairsSourceAndTargetSites()
    {
        var source = Run("discoverDevices", "<DiscoverDevicesParameters><ArrayId>10001</ArrayId><PeerArrayId>10002</PeerArrayId></DiscoverDevicesParameters>");
        var device = source.Element(N + "SourceDevices").Elements().First();
        Assert.Equal("a_vol1", (string)device.Attribute("id"));
        Assert.Equal("b_vol1", (string)device.Element(N + "TargetDevice").Attribute("key"));
        Assert.Equal("50:00:2A:C0:00:01:00:01", (string)device.Element(N + "Identity").Element(N + "Wwn"));
        var group = source.Element(N + "ConsistencyGroups").Element(N + "ConsistencyGroup");
        Assert.Equal("rcg1.r", (string)group.Element(N + "TargetGroup").Attribute("key"));
        Assert.Equal("20:21:00:02:AC:00:A0:01", (string)source.Element(N + "StoragePorts").Element(N + "StoragePort").Attribute("id"));

        var target = Run("discoverDevices", "<DiscoverDevicesParameters><ArrayId>10002</ArrayId><PeerArrayId>10001</PeerArrayId></DiscoverDevicesParameters>", "127.0.0.2");
        Assert.Equal(new[] { "b_vol1", "b_vol2" }, target.Element(N + "TargetGroups").Element(N + "TargetGroup").Element(N + "TargetDevices").Elements().Select(d => (string)d.Attribute("key")));
        Assert.Empty(target.Element(N + "SourceDevices").Elements());
    }

    [Fact]
    public void QueryReplicationSettingsDescribesEachGroupOrItsError()
    {
        // One known and one unknown group in a single request. The results come back in request
        // order: rcg1 with its settings, then "nosuch" with error 1022, so one bad group does not
        // fail the command.
        var groups = Run("queryReplicationSettings", "<QueryReplicationSettingsParameters><ArrayId>10001</ArrayId><PeerArrayId>10002</PeerArrayId>" +
            "<ConsistencyGroups><ConsistencyGroup id=\"rcg1\"/><ConsistencyGroup id=\"nosuch\"/></ConsistencyGroups></QueryReplicationSettingsParameters>")
            .Element(N + "ConsistencyGroups").Elements().ToList();
        var setting = groups[0].Element(N + "Custom").Elements().Single();
        // Descendants is called without the namespace because the Custom payload uses unqualified
        // element names.
        Assert.Equal(new[] { "b_vol1", "b_vol2" }, setting.Descendants("RemoteVVName").Select(e => e.Value));
        Assert.Equal("esxA", setting.Descendants("sExposedHostName").Single().Value);
        Assert.Equal("1022", Code(groups[1].Elements().Single()));
    }

    [Theory]
    [InlineData("queryDeviceDetails")]
    [InlineData("queryRecoveryPoints")]
    public void DeviceDetailsAndRecoveryPointsAreNotSupported(string command)
    {
        // Both commands answer with error 100 even when no parameters are sent.
        Assert.Equal("100", Code(Run(command)));
    }

    [Fact]
    public void RequestsForAnotherArrayOrWithAWrongPasswordFail()
    {
        // An ArrayId that does not match the array at the address gives 1012. A wrong password
        // gives 1001 with the login message in the error text.
        Assert.Equal("1012", Code(Run("discoverDevices", "<DiscoverDevicesParameters><ArrayId>99999</ArrayId><PeerArrayId>10002</PeerArrayId></DiscoverDevicesParameters>")));
        var e = Run("discoverArrays", password: "wrong");
        Assert.Equal("1001", Code(e));
        Assert.Contains("Invalid user or password", e.Value);
    }

    [Fact]
    public void AnArrayWithoutTheRemoteCopyLicenceIsRefused()
    {
        string scenario = Path.GetTempFileName();
        // Renaming the feature removes Remote Copy from this array's licence list. The adapter
        // answers 1010 and names the missing feature as the error text.
        File.WriteAllText(scenario, File.ReadAllText(Path.Combine(StandInArray.Root, "stubs", "scenarios", "site-a.json"))
            .Replace("\"Remote Copy\"", "\"Thin Provisioning\""));
        // This array is not the fixture's, so the Cli is pointed at its own port.
        using (var array = new StandInArray(scenario))
        using (var cli = new Cli().WithArrayPort(array.Port))
        {
            var e = cli.Xml("discoverArrays", "127.0.0.1");
            Assert.Equal("1010", Code(e));
            Assert.Equal("Remote Copy", e.Value);
        }
        File.Delete(scenario);
    }
}
