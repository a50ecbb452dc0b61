// Stand-in for the licence server that Torroza.Services.SonarServerService calls (setting
// LicenceServerAddress): it listens on this machine and refuses every request with 401.
using System;
using System.Net;
using System.Threading;

namespace LicenceServer
{
    public static class Program
    {
        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        context.Response.StatusCode = (int)HttpStatusCode.Unauthorized;
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://127.0.0.1:8088/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
