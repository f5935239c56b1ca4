using System;
using System.Threading;

namespace CalvivoTclWebService
{
    /// <summary>
    /// Self-hosts the REST service: starts CalvivoTclLoginSvc as a web service, prints its base
    /// URL and serves until the process is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            CalvivoTclLoginSvc.StartLoginEndPoint(true);
            Console.WriteLine(CalvivoTclLoginSvc.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
