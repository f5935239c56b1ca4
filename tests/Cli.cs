using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// Runs DorneVan.exe under Mono as an administrator does, with its own copy of the shipped
/// registry key (MONO_REGISTRY_PATH) so that runs do not touch the machine's.
/// </summary>
public sealed class Cli : IDisposable
{
    public readonly string Registry = Path.Combine(Path.GetTempPath(), "dornevan-reg-" + Guid.NewGuid().ToString("N"));
    static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorneVan.exe");

    public Cli()
    {
        string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "DorneVan", "registry");
        foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(Registry, f.Substring(shipped.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
    }

    /// <summary>
    /// Points the service at the stand-in arrays' Tcl port, and at a service port when one is
    /// given (HKLM\SOFTWARE\ZENTETRA\RMWEBACCESS).
    /// </summary>
    public Cli WithArrayPort(int port, int servicePort = 0)
    {
        string file = Path.Combine(Registry, "LocalMachine", "software", "zentetra", "rmwebaccess", "values.xml");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "<values>\n<value name=\"TCLNonSSLPort\"\ntype=\"int\">" + port + "</value>\n" +
            (servicePort == 0 ? "" : "<value name=\"Port\"\ntype=\"string\">" + servicePort + "</value>\n") + "</values>\n");
        return this;
    }

    /// <summary>
    /// Runs one SRM request as the orchestrator does: a request file naming the command, the
    /// connection to the array and the parameters, then "DorneVan.exe xml file"; returns the response.
    /// </summary>
    public XElement Xml(string command, string address, string parameters = "", string password = "srmpass")
    {
        string dir = Path.Combine(Registry, "run");
        Directory.CreateDirectory(dir);
        string request = Path.Combine(dir, command + ".xml"), output = Path.Combine(dir, command + ".out.xml");
        File.WriteAllText(request, "<Command xmlns=\"" + Ns.NamespaceName + "\"><Name>" + command + "</Name>" +
            "<OutputFile>" + output + "</OutputFile><StatusFile>" + Path.Combine(dir, "status.xml") + "</StatusFile>" +
            "<LogLevel>info</LogLevel><LogDirectory>" + dir + "</LogDirectory><Connections><Connection id=\"InServConn\">" +
            "<Addresses><Address id=\"InServAddr\">" + address + "</Address></Addresses><Username>srmadmin</Username>" +
            "<Password>" + password + "</Password></Connection></Connections>" + parameters + "</Command>");
        File.Delete(output);
        Run(null, "xml", request);
        return XElement.Load(output).Elements().First();
    }

    public static readonly XNamespace Ns = "http://www.vmware.com/srm/sra/v2";

    public string KeyFile(params string[] path) =>
        Path.Combine(Registry, "LocalMachine", "software", "zentetra", "srm", Path.Combine(path).ToLowerInvariant(), "values.xml");

    public (int Code, string Out) Run(string input, params string[] args)
    {
        var psi = new ProcessStartInfo("mono", "\"" + Exe + "\" " + string.Join(" ", args))
        {
            UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true, RedirectStandardError = true,
        };
        psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Registry;
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (var p = Process.Start(psi))
        {
            if (input != null) p.StandardInput.Write(input);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return (p.ExitCode, output);
        }
    }

    public void Dispose()
    {
        try { Directory.Delete(Registry, true); } catch (IOException) { }
    }
}
