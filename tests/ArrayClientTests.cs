/*
 * Exercises CalvivoTclClient against local array servers from StandInArray. The tests cover
 * logging in, reading system, volume, remote copy and licence data, creating and removing a
 * read-only copy and its export, and running a remote copy command as a task. They also check that
 * the client fails as expected on dropped connections, a TLS mismatch, a wrong password and an
 * unknown volume. Each test opens its own client and closes it, and the using block ends the
 * server.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CalvivoTcl;
using TalteNia;
using Xunit;

public class ArrayClientTests
{
    /// <summary>
    /// The default password is the one the server accepts, so a test passes another value only to
    /// force the login refusal.
    /// </summary>
    static CalvivoTclClient Open(StandInArray array, string password = "srmpass") => array.Client(password);

    [Fact]
    public void LogsInAndReadsTheScenario()
    {
        using (var array = new StandInArray())
        {
            var c = Open(array);
            Assert.Equal(new Version("3.1.2.422"), c.InFormVersion);
            Assert.Equal("10001", c.getsys().id);
            Assert.Equal(new[] { "a_vol1", "a_vol2" }, c.getvv(null).Select(v => v.name));
            var g = c.getrcopy("groups", "rcg1").groupdata.Single();
            Assert.Equal("Primary", g.groupinfo.grprole);
            Assert.Equal("b_vol2", g.groupvvdata[1].remvvname);
            Assert.Equal("{Remote Copy}", c.getlicense().featlist[1].name);
            c.Close();
        }
    }

    [Fact]
    public void SnapshotAndExportShowInTheNextQuery()
    {
        using (var array = new StandInArray())
        {
            var c = Open(array);
            // The "source:copy" pair names the read-only copy. The getvv that follows proves the
            // array records it as a copy of a_vol2 with ro set to "1".
            c.creategroupsv(VCTYPE.RO, "a_vol2:a_vol2.ro", "", 0, 0, false);
            var snap = c.getvv("a_vol2.ro").Single();
            Assert.Equal("a_vol2", snap.copyofname);
            Assert.Equal("1", snap.ro);
            c.createvlun("a_vol2.ro", "7", "esxA");
            var export = c.getvlun("a_vol2.ro", null, null).Single();
            Assert.Equal("7", export.lun);
            Assert.Equal("10000000C9A00001", export.hwwn);
            // The steps are undone in reverse order, export first. The final getvv(null) lists
            // every volume to show that the copy is gone.
            c.removevlun("a_vol2.ro", "7", "esxA");
            c.removevv("a_vol2.ro", false);
            Assert.DoesNotContain("a_vol2.ro", c.getvv(null).Select(v => v.name));
            c.Close();
        }
    }

    [Fact]
    public void RemoteCopyCommandRunsAsATask()
    {
        using (var array = new StandInArray())
        {
            var c = Open(array);
            string reply = c.getrawdata("stoprcopygroup rcg1");
            // The task id is cut from just after "task ID = " (10 characters) up to the closing
            // brace. A reply ending "task ID = 42}" gives "42".
            string id = reply.Substring(reply.IndexOf("task ID = ") + 10).TrimEnd('}');
            Assert.Equal("done", c.gettask(id, null).Single().detail);
            // The task's effect shows on the next group query, where the group state is Stopped.
            Assert.Equal("Stopped", c.getrcopy("groups", "rcg1").groupdata.Single().groupinfo.grpstate);
            c.Close();
        }
    }

    [Fact]
    public async Task AFailedOpenEndsAndCanBeTriedAgain()
    {
        // an array that closes each connection at once: Open ends instead of waiting for a reply
        var closing = new TcpListener(IPAddress.Loopback, 0);
        closing.Start();
        // The loop accepts and closes connections until closing.Stop makes AcceptTcpClient throw a
        // SocketException, which ends the background thread.
        new Thread(() => { try { while (true) closing.AcceptTcpClient().Close(); } catch (SocketException) { } }) { IsBackground = true }.Start();
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
        var c = new CalvivoTclClient("127.0.0.1", "srmadmin", "srmpass", PasswordType.Clear, CalvivoTclClient.DonotUseSecureConnection, ((IPEndPoint)closing.LocalEndpoint).Port, "test");
        // Two rounds check that a failed Open leaves the client able to try again and fail the
        // same way.
        for (int i = 0; i < 2; i++)
        {
            Task open = Task.Run(() => Assert.ThrowsAny<Exception>(() => c.Open()));
            // WhenAny returns the open task only if it ends within 30 seconds. Otherwise the delay
            // task wins and Assert.Same fails.
            Assert.Same(open, await Task.WhenAny(open, Task.Delay(30000)));
            await open;
        }
        closing.Stop();
        // TLS to an array that answers in plain text: the handshake fails, and so does the next try
        using (var array = new StandInArray())
        {
            var s = new CalvivoTclClient(array.Address, "srmadmin", "srmpass", PasswordType.Clear, CalvivoTclClient.UseSecureConnection, array.Port, "test");
            // Both tries must throw, so the first failed handshake does not change the outcome of
            // the second.
            Assert.ThrowsAny<Exception>(() => s.Open());
            Assert.ThrowsAny<Exception>(() => s.Open());
        }
    }

    [Fact]
    public void WrongPasswordAndUnknownVolumeAreRefused()
    {
        using (var array = new StandInArray())
        {
            // The wrong password throws the authentication exception from Open itself. The correct
            // one still logs in afterwards.
            Assert.Throws<CalvivoTclAuthenticationFailedException>(() => Open(array, "wrong"));
            var c = Open(array);
            var e = Assert.Throws<CalvivoTclWebException>(() => c.getvv("nosuch"));
            // An unknown volume comes back as a web exception whose StatusCode is NotFound.
            Assert.Equal(System.Net.HttpStatusCode.NotFound, e.StatusCode);
            c.Close();
        }
    }
}
