using System.Collections.Generic;
using CalvivoTcl;
using TalteNia;
using Xunit;

public class TclListTests
{
    [Fact]
    public void SplitsNestedAndEmptyBraces()
    {
        var l = new TclList("{a {b {c d}} {} e}");
        Assert.Equal(4, l.Count);
        Assert.Equal("{b {c d}}", l[1]);
        Assert.True(new TclList(l[2]).IsEmpty);
        Assert.True(new TclList("{ }").IsEmpty);
    }
}
