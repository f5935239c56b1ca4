/*
 * Checks the parsing of Tcl replies. TclList splits brace-delimited lists. CalvivoInterfaces reads
 * the field positions that a gettpdinterface reply gives for each interface.
 * CalvivoTclParser.PopulateInServObject fills a typed object by looking up each field's position
 * and taking that list element. A short decryption check ends the file.
 */
using System.Linq;
using CalvivoTcl;
using TalteNia;
using Xunit;

public class TclListTests
{
    [Fact]
    public void SplitsNestedAndEmptyBraces()
    {
        // The top-level split keeps inner braces, so element 1 comes back braced. Both {} and { }
        // parse to an empty list.
        var l = new TclList("{a {b {c d}} {} e}");
        Assert.Equal(4, l.Count);
        Assert.Equal("{b {c d}}", l[1]);
        Assert.True(new TclList(l[2]).IsEmpty);
        Assert.True(new TclList("{ }").IsEmpty);
    }

    [Fact]
    public void MalformedListBecomesErrorPair()
    {
        // Text without outer braces yields a two-element list whose first element is "1".
        var l = new TclList("a b");
        Assert.Equal("1", l[0]);
        Assert.Equal(2, l.Count);
    }
}

public class ParserTests
{
    // A gettpdinterface reply as the array sends it: interface name, then {field position} pairs.
    const string Interfaces =
        "{getsysInd {{name 0} {id 1} {capacity 2} {capacity,total 0} {capacity,free 1} {node0 3} {node,hname 0} {node,uptime 1}}} " +
        "{showlicenseInd {{version 0} {featlist 1} {featlist,name 0} {featlist,expdate 1}}} " +
        "{gethostInd {{id 0} {name 1} {pstart 2} {type 0} {fc,wwn 1} {iscsi,iscsi_name 1}}} " +
        "{getrcopyInd {{groupdata 0} {groupinfo,grpname 0} {groupinfo,grprole 1} {groupvvdata,vvname 0} {groupvvdata,remvvname 1}}} " +
        "{getvvcpgInd {{vvname 0} {vvcpglist 1} {vvcpginfo,cpgname 0} {vvcpginfo,usr 1}}} " +
        "{getsetInd {{id 0} {name 1} {members 2}}}";

    /// <summary>
    /// Parses the reply with the layout above and fills a new T.
    /// </summary>
    static T Parse<T>(string data) where T : new() =>
        CalvivoTclParser.PopulateInServObject<T>(new CalvivoInterfaces(Interfaces), new TclList(data));

    [Fact]
    public void ReadsInterfacePositionsAndAddsBuiltInLicenceLayout()
    {
        var i = new CalvivoInterfaces(Interfaces);
        Assert.Equal(2, i.GetInterfaceIndex("getsysInd", "capacity"));
        // getlicInd is absent from the layout string yet resolves to 4, so CalvivoInterfaces
        // supplies that layout itself. An unknown field and an unknown interface both give -1.
        Assert.Equal(4, i.GetInterfaceIndex("getlicInd", "feature"));
        Assert.Equal(-1, i.GetInterfaceIndex("getsysInd", "nosuch"));
        Assert.Equal(-1, i.GetInterfaceIndex("nosuchInd", "name"));
    }

    [Fact]
    public void FillsScalarNestedObjectAndFixedInlineArray()
    {
        // node0 at position 3 starts the node entries. {n0 10} and {n1 11} fill Nodes, and the
        // empty lists after them add no nodes.
        var s = Parse<InServSystem>("{sys1 1234 {100 40} {n0 10} {n1 11} {} {} {} {} {} {}}");
        Assert.Equal("sys1", s.name);
        Assert.Equal("1234", s.id);
        Assert.Equal("40", s.capacity.free);
        Assert.Equal(new[] { "n0", "n1" }, s.Nodes.Select(n => n.hname));
        // a two-node array lists only its own nodes
        Assert.Equal(new[] { "n0", "n1" }, Parse<InServSystem>("{sys1 1234 {100 40} {n0 10} {n1 11}}").Nodes.Select(n => n.hname));
    }

    [Fact]
    public void FillsListOfLists()
    {
        // featlist at position 1 is a list of lists. Each inner list is read with the
        // featlist,name and featlist,expdate positions.
        var l = Parse<InServLicense>("{3.1 {{Remote_Copy {}} {Virtual_Copy 2027}}}");
        Assert.Equal(new[] { "Remote_Copy", "Virtual_Copy" }, l.featlist.Select(f => f.name));
    }

    [Fact]
    public void HostPortsPickTheirTypeByTagAndDropOthers()
    {
        // pstart 2 marks where the ports begin. The first word of each port picks its class: fc
        // and iscsi map to theirs and sas is dropped, leaving two ports.
        var h = Parse<InServHost>("{7 esx1 {fc 10000000C9000001} {iscsi iqn.1998-01.host:esx1} {sas 5000}}");
        Assert.IsType<InServHostFcPort>(h.ports[0]);
        Assert.Equal("10000000C9000001", ((InServHostFcPort)h.ports[0]).wwn);
        Assert.IsType<InServHostIScsiPort>(h.ports[1]);
        Assert.Equal(2, h.ports.Count);
    }

    [Fact]
    public void RemoteCopyGroupTakesInfoFirstAndVolumesAfter()
    {
        // In each group, the first list is the group info and every later list is a volume pair.
        var r = Parse<InServRemoteCopy>("{{{{rcg1 Primary} {vv1 vv1.r} {vv2 vv2.r}}}}");
        var g = r.groupdata.Single();
        Assert.Equal("rcg1", g.groupinfo.grpname);
        Assert.Equal(new[] { "vv1.r", "vv2.r" }, g.groupvvdata.Select(v => v.remvvname));
    }

    [Fact]
    public void VvCpgListTakesTheRemainingPositions()
    {
        // vvcpglist at position 1 takes every element from there to the end, not just one.
        var c = Parse<InServVVCpg>("{vv1 {cpgA 10} {cpgB 20}}");
        Assert.Equal(new[] { "cpgA", "cpgB" }, c.vvcpglist.Select(x => x.cpgname));
    }

    [Fact]
    public void SetMembersAreAStringList()
    {
        var s = Parse<InServSet>("{3 set1 {vv1 vv2}}");
        Assert.Equal(new[] { "vv1", "vv2" }, s.members);
    }

    [Fact]
    public void TypeWithoutInterfaceIsRefused()
    {
        // ResponseHeader has no interface in the layout, so parsing it throws.
        Assert.ThrowsAny<System.Exception>(() => Parse<ResponseHeader>("{a}"));
    }
}

/// <summary>
/// A credential that fails to decrypt makes GenerateEncryptedDecryptedString return false instead
/// of throwing.
/// </summary>
public class CalvivoCryptoTests
{
    [Fact]
    public void ACredentialThatDoesNotDecryptIsRefused()
    {
        // one byte is no whole cipher block
        Assert.False(CalvivoCrypto.GenerateEncryptedDecryptedString(false, "{00}", new System.Text.StringBuilder(), 512));
    }
}
