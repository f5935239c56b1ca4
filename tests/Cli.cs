using System;
using System.Diagnostics;
using System.IO;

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
        string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "004_DorneVan", "registry");
        foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(Registry, f.Substring(shipped.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
    }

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
