/*
 * Exercises the REST service host over HTTP. The RestService fixture launches the host under mono
 * with a registry that points it at a StandInArray. It waits for the host's first output line,
 * then issues requests relative to that base URL. Sessions are opened by query or login and return
 * a URL that prefixes later calls. Errors surface as WebException, whose HTTP status Status
 * extracts. The class shares one RestService through IClassFixture, so tests that change the array
 * undo their changes, and the test that breaks the array connection starts its own instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using TalteNia;
using Xunit;

/// <summary>
/// Starts the REST service host as its README says, with the service port and the array's Tcl
/// port set in its registry key, against a stand-in array; talks to it over HTTP on loopback.
/// </summary>
public sealed class RestService : IDisposable
{
    /// <summary>
    /// The array the host talks to; disposing it early cuts the host's connection.
    /// </summary>
    public readonly StandInArray Array = new StandInArray();
    public readonly string Base;
    /// <summary>
    /// Only its registry directory is used, handed to the host through MONO_REGISTRY_PATH.
    /// </summary>
    readonly Cli registry = new Cli();
    readonly Process host;

    public RestService()
    {
        int port = StandInArray.FreePort();
        // Writes the array's port and the chosen service port into the registry before the host
        // starts, so the host can read them when it launches.
        registry.WithArrayPort(Array.Port, port);
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalvivoTclWebServiceHost.exe") + "\"")
        { UseShellExecute = false, RedirectStandardOutput = true };
        psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry.Registry;
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        host = Process.Start(psi);
        // Blocks until the host writes a line; the assertion below confirms the URL ends with the
        // chosen port.
        string url = host.StandardOutput.ReadLine(); // the base URL, once it serves
        Assert.EndsWith(":" + port, url);
        // Requests go to localhost whatever host name the printed URL carries.
        Base = "http://localhost:" + port + "/";
    }

    public static T Json<T>(string text) =>
        (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(text)));

    public string Call(string method, string path, string body = null)
    {
        // Absolute URLs, such as those returned by Session, are used as given; anything else is
        // taken relative to Base.
        var request = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : Base + path);
        request.Method = method;
        if (body != null)
        {
            request.ContentType = "application/json";
            using (var w = new StreamWriter(request.GetRequestStream())) w.Write(body);
        }
        // GetResponse throws WebException for error statuses, so this returns only bodies of
        // successful calls.
        using (var response = (HttpWebResponse)request.GetResponse())
        using (var r = new StreamReader(response.GetResponseStream()))
            return r.ReadToEnd();
    }

    /// <summary>Opens a session; returns the URL that prefixes its operations.</summary>
    public string Session(string password = "srmpass") =>
        Json<string>(Call("GET", "Service?InServ=127.0.0.1&User=srmadmin&Password=" + password + "&PasswordType=2&SSL=false&Signature=test")).Replace("http://" + Dns.GetHostName() + ":", "http://localhost:") + "/";

    public void Dispose()
    {
        // Kill throws InvalidOperationException if the host has already exited; that case is
        // ignored so the array and registry are still disposed.
        try { host.Kill(); } catch (InvalidOperationException) { }
        Array.Dispose();
        registry.Dispose();
    }
}

public class RestServiceTests : IClassFixture<RestService>
{
    readonly RestService svc;
    /// <summary>
    /// Response header fragment placed at the start of every POST body below.
    /// </summary>
    const string Header = "\"RespHeader\":{\"activityHistoryList\":[]}";

    public RestServiceTests(RestService svc) { this.svc = svc; }

    /// <summary>
    /// Fails unless the call throws a WebException, then returns the status code of the HTTP
    /// response attached to it.
    /// </summary>
    static HttpStatusCode Status(Action call) => ((HttpWebResponse)Assert.Throws<WebException>(call).Response).StatusCode;

    [Fact]
    public void SessionsOpenByQueryOrLoginAndEndOnLogoff()
    {
        Assert.Contains("\"ServicePort\"", svc.Call("GET", "Ping"));
        string login = RestService.Json<string>(svc.Call("POST", "Login",
            "{\"InServ\":\"127.0.0.1\",\"User\":\"srmadmin\",\"Password\":\"srmpass\",\"PassType\":2,\"UseSSL\":false,\"Signature\":\"test\"}"));
        Assert.Contains("/127.0.0.1/srmadmin/", login);
        string session = svc.Session();
        // After Logoff the same session URL answers with 500, as does a session opened with a
        // wrong password.
        Assert.Equal("OK", RestService.Json<string>(svc.Call("GET", session + "Logoff")));
        Assert.Equal(HttpStatusCode.InternalServerError, Status(() => svc.Call("GET", session + "VV")));
        Assert.Equal(HttpStatusCode.InternalServerError, Status(() => svc.Session("wrong")));
    }

    [Fact]
    public void QueriesReturnTheArraysData()
    {
        string session = svc.Session();
        var vv = RestService.Json<GetInServVVResult>(svc.Call("GET", session + "VV/a_vol1")).oInServVV.Single();
        Assert.Equal("50002AC000010001", vv.wwn);
        var rc = RestService.Json<GetInServRemoteCopyResult>(svc.Call("GET", session + "RemoteCopy"));
        Assert.Equal("rcg1.r", rc.oInServRemoteCopy.groupdata.Single().groupinfo.grprmname);
    }

    [Fact]
    public void ChangesShowInTheNextQuery()
    {
        string session = svc.Session();
        svc.Call("POST", session + "CreateVV", "{" + Header + ",\"oInServVV\":[{\"name\":\"restvv\",\"virtualsz\":\"2097152\",\"blocksize\":\"512\",\"usr_cpg_name\":\"FC_r5\"}]}");
        string mount = "{" + Header + ",\"hname\":\"esxA\",\"oInServMount\":[{\"rovname\":\"restvv\"}]}";
        svc.Call("POST", session + "Mount", mount);
        svc.Call("POST", session + "Mount", mount); // a second mount of the same volume gets the next read-write name
        // Filters by prefix because exports of other volumes on the shared array appear in the
        // same list.
        var exports = RestService.Json<GetInServVlunResult>(svc.Call("GET", session + "VLun")).oInServVlun.Where(v => v.vname.StartsWith("restvv")).ToList();
        Assert.Equal(new[] { "restvv.rw.0", "restvv.rw.1" }, exports.Select(v => v.vname).OrderBy(n => n));
        Assert.All(exports, v => Assert.Equal("esxA", v.hname));
        // Each export is removed with its read-write name and LUN, then the volume is deleted.
        // This leaves the shared array as the other tests in the class expect.
        svc.Call("POST", session + "UnMount", "{" + Header + ",\"hname\":\"esxA\",\"oInServMount\":["
            + string.Join(",", exports.Select(v => "{\"rovname\":\"restvv\",\"rwvname\":\"" + v.vname + "\",\"lun\":\"" + v.lun + "\"}")) + "]}");
        svc.Call("DELETE", session + "VV/restvv?nowait=true");
        Assert.DoesNotContain(RestService.Json<GetInServVVResult>(svc.Call("GET", session + "VV")).oInServVV, v => v.name.StartsWith("restvv"));
    }

    [Fact]
    public void AFailedExportBatchRemovesOnlyTheExportsItMade()
    {
        string session = svc.Session();
        // The batch's second volume does not exist, so the whole request fails with 404.
        Assert.Equal(HttpStatusCode.NotFound, Status(() => svc.Call("POST", session + "VLun", "{" + Header +
            ",\"Action\":\"New\",\"oInServVlun\":[{\"vname\":\"a_vol1\",\"hname\":\"esxA\"},{\"vname\":\"nosuch\",\"hname\":\"esxA\"}]}")));
        // a_vol1 was exported to esxA before the batch
        Assert.Contains(RestService.Json<GetInServVlunResult>(svc.Call("GET", session + "VLun")).oInServVlun, v => v.vname == "a_vol1" && v.hname == "esxA");
    }

    [Fact]
    public async Task MountEndsWhenTheArrayConnectionIsLost()
    {
        // A separate instance, since disposing its array would break the shared fixture for the
        // other tests.
        using (var own = new RestService())
        {
            string session = own.Session();
            own.Array.Dispose();
            var mount = Task.Run(() => Status(() => own.Call("POST", session + "Mount", "{" + Header + ",\"hname\":\"esxA\",\"oInServMount\":[{\"rovname\":\"a_vol1\"}]}")));
            // WhenAny returns whichever task finishes first. If the 60-second delay wins,
            // Assert.Same fails, so a hung mount is reported instead of blocking the run.
            Assert.Same(mount, await Task.WhenAny(mount, Task.Delay(60000)));
            Assert.Equal(HttpStatusCode.InternalServerError, await mount);
        }
    }

    [Fact]
    public void UnknownVolumeIsNotFound()
    {
        // A volume name the array does not hold answers with 404 rather than an empty list.
        Assert.Equal(HttpStatusCode.NotFound, Status(() => svc.Call("GET", svc.Session() + "VV/nosuch")));
    }
}
