// Stand-in for the internet time source that Torroza.Mobile's trial check reads (setting TimeServer,
// host:port): an RFC 868 time server on this machine, answering each connection with this
// machine's clock as 4 big-endian bytes of seconds since 1900-01-01 UTC.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TimeServer
{
    public static class Program
    {
        public static TcpListener Start(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (var client = listener.AcceptTcpClient())
                        {
                            uint seconds = (uint)(DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                            client.GetStream().Write(new[] { (byte)(seconds >> 24), (byte)(seconds >> 16), (byte)(seconds >> 8), (byte)seconds }, 0, 4);
                        }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        public static void Main(string[] args)
        {
            var listener = Start(args.Length > 0 ? int.Parse(args[0]) : 37);
            Console.WriteLine("Time server on {0}", listener.LocalEndpoint);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
