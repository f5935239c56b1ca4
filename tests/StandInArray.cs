using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CalvivoTcl;
using TalteNia;

/// <summary>Starts the stand-in array from stubs/ on a free loopback port with a scenario.</summary>
public sealed class StandInArray : IDisposable
{
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
    public readonly string Address;
    public readonly int Port;
    readonly Process process;

    public StandInArray(string scenario = "site-a.json", string address = "127.0.0.1", int port = 0)
    {
        Port = port == 0 ? FreePort() : port;
        Address = address;
        process = Process.Start(new ProcessStartInfo("mono",
            "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArrayStub.exe") + "\" --listen " + address + ":" + Port +
            " --scenario \"" + (Path.IsPathRooted(scenario) ? scenario : Path.Combine(Root, "stubs", "scenarios", scenario)) + "\"")
        { UseShellExecute = false, RedirectStandardOutput = true });
        process.StandardOutput.ReadLine(); // "Stand-in array on ..." once it listens
    }

    /// <summary>A copy of a shipped scenario whose array already holds these tasks, each a JSON object.</summary>
    public static string WithTasks(string scenario, params string[] tasks)
    {
        string file = Path.Combine(Path.GetTempPath(), "scenario-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(file, "{\"tasks\":[" + string.Join(",", tasks) + "]," + File.ReadAllText(Path.Combine(Root, "stubs", "scenarios", scenario)).TrimStart().Substring(1));
        return file;
    }

    /// <summary>A loopback port that nothing listens on now.</summary>
    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>A CalvivoTclClient logged in to this stand-in.</summary>
    public CalvivoTclClient Client(string password = "srmpass")
    {
        var c = new CalvivoTclClient(Address, "srmadmin", password, PasswordType.Clear, CalvivoTclClient.DonotUseSecureConnection, Port, "test");
        // The client's reader is a BackgroundWorker; started under xunit's context, a reader left
        // running (after a refused login) would hold the test open. The service has no such context.
        var context = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(null);
        try { c.Open(); }
        finally { SynchronizationContext.SetSynchronizationContext(context); }
        return c;
    }

    public void Dispose()
    {
        try { process.Kill(); } catch (InvalidOperationException) { }
        process.Dispose();
    }
}

/// <summary>The replicated pair: site A (protected, 127.0.0.1) and site B (recovery, 127.0.0.2) on one port.</summary>
public sealed class Sites : IDisposable
{
    public readonly StandInArray A, B;

    public Sites() : this("site-a.json") { }

    internal Sites(string scenarioA)
    {
        A = new StandInArray(scenarioA, "127.0.0.1");
        B = new StandInArray("site-b.json", "127.0.0.2", A.Port);
        if (Path.IsPathRooted(scenarioA))
            File.Delete(scenarioA);
    }

    public void Dispose()
    {
        A.Dispose();
        B.Dispose();
    }
}
