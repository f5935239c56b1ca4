// Stand-in storage array (not the real device). It listens on a loopback address and answers the
// Tcl-list protocol of CalvivoTclClient from a scenario's state kept in memory.
//   ArrayStub.exe [--listen 127.0.0.1:5782] [--scenario scenario.json]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ArrayStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string listen = "127.0.0.1:5782";
            string scenario = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "scenarios", "site-a.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--listen") listen = args[i + 1];
                else if (args[i] == "--scenario") scenario = args[i + 1];
            }
            string[] hp = listen.Split(':');
            var array = new StorageArray(Scenario.Load(scenario)) { PeerPort = int.Parse(hp[1]) };
            var listener = new TcpListener(IPAddress.Parse(hp[0]), int.Parse(hp[1]));
            listener.Start();
            Console.WriteLine("Stand-in array on " + listen + " with " + scenario);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(array, client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(StorageArray array, TcpClient client)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false)))
            using (var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true })
            {
                try
                {
                    writer.WriteLine("0 {Stand-in array ready}");
                    string line = reader.ReadLine();
                    var login = StorageArray.Words(Unwrap(line ?? ""));
                    var connection = login.Count < 2 ? null : array.Login(login[0], login[1], client.Client.RemoteEndPoint.ToString());
                    if (connection == null)
                    {
                        writer.WriteLine("0 {Invalid user or password.}");
                        return;
                    }
                    writer.WriteLine("0 {Logged in}");
                    try
                    {
                        while ((line = reader.ReadLine()) != null)
                            writer.WriteLine(array.Execute(Unwrap(line)));
                    }
                    finally
                    {
                        array.Logout(connection);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        static string Unwrap(string line)
        {
            line = line.Trim();
            return line.StartsWith("{") && line.EndsWith("}") ? line.Substring(1, line.Length - 2) : line;
        }
    }
}
