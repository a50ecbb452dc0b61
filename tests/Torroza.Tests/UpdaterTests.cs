/*
 * Checks that the updater reports whether the running build is a stable release and whether a
 * newer one exists, using a SoftwareInfo.xml served by a local HTTP listener. Each check creates a
 * separate application domain and runs this assembly's empty Main there. It passes the generated
 * XML in through domain data, then starts the program and the listener inside that domain. It
 * stores the listener address in the settings and waits for the updater to load. The two flags
 * come back to the caller as one space-separated string, and the domain is unloaded afterwards.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Torroza.Assets.Settings;
using Xunit;
using Types = Torroza.Assets.Settings.Types;

namespace Torroza.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, so these checks never overlap with the
    /// other class in the "Settings" collection.
    /// </summary>
    [Collection("Settings")]
    public class UpdaterTests
    {
        // Serves one SoftwareInfo.xml on 127.0.0.1 and returns the folder URL the updater is given.
        internal static string ServeSoftwareInfo(string xml, out HttpListener listener)
        {
            // Binding to port 0 lets the OS pick a free loopback port; the probe is stopped at
            // once so HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var prefix = "http://127.0.0.1:" + port + "/soft/";
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var l = listener;
            // The background thread answers requests until Stop ends listening; GetContext then
            // throws, and the empty catch lets the thread exit quietly. Only a path ending in
            // /SoftwareInfo.xml gets the XML with 200; anything else gets an empty 404.
            new Thread(() =>
            {
                try
                {
                    while (l.IsListening)
                    {
                        var ctx = l.GetContext();
                        var ok = ctx.Request.Url.AbsolutePath.EndsWith("/SoftwareInfo.xml");
                        var body = Encoding.UTF8.GetBytes(ok ? xml : "");
                        ctx.Response.StatusCode = ok ? 200 : 404;
                        ctx.Response.ContentLength64 = body.Length;
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            return prefix.TrimEnd('/');
        }

        /// <summary>
        /// Builds the document with one VersionInfo element per (version, stable) pair, each
        /// pointing at setup/&lt;version&gt;.zip; name and versions go into the markup exactly as
        /// given.
        /// </summary>
        internal static string SoftwareInfoXml(string name, params (string version, bool stable)[] versions)
        {
            var sb = new StringBuilder("<?xml version=\"1.0\"?><SoftwareInfo Name=\"" + name + "\"><Versions>");
            foreach (var v in versions)
                sb.Append("<VersionInfo Version=\"" + v.version + "\" IsStable=\"" + (v.stable ? "true" : "false") + "\" Path=\"setup/" + v.version + ".zip\" />");
            return sb.Append("</Versions></SoftwareInfo>").ToString();
        }

        // The program's update check: 005's updater takes the address from the settings and hands it to
        // 003's. The updater compares with the entry assembly, which a test host lacks: the check runs in
        // a domain whose entry assembly is this one (see EntryPoint).
        static string CheckInProgramDomain(Func<AssemblyName, string> xml)
        {
            var domain = AppDomain.CreateDomain("program");
            try
            {
                // Runs the empty EntryPoint.Main first, so this assembly is the domain's entry
                // assembly before the updater code runs there.
                domain.ExecuteAssembly(typeof(UpdaterTests).Assembly.Location);
                // The delegate runs here in the calling domain with this assembly's name; only its
                // string result crosses into the new domain through domain data, and the result
                // returns the same way.
                domain.SetData("xml", xml(typeof(UpdaterTests).Assembly.GetName()));
                domain.DoCallBack(() =>
                {
                    TestProgram.Start();
                    var url = ServeSoftwareInfo((string)AppDomain.CurrentDomain.GetData("xml"), out var listener);
                    try
                    {
                        SettingsManager.SaveSetting(Types.UpdaterAddress, url);
                        var updater = new Torroza.Assets.Updater.Updater();
                        // The updater loads asynchronously; the check fails if IsLoaded is not
                        // true within 20 seconds.
                        Assert.True(SpinWait.SpinUntil(() => updater.IsLoaded, TimeSpan.FromSeconds(20)));
                        AppDomain.CurrentDomain.SetData("result", updater.IsStable + " " + updater.NeedsUpdate);
                    }
                    finally { listener.Stop(); }
                });
                return (string)domain.GetData("result");
            }
            finally { AppDomain.Unload(domain); }
        }

        [Fact]
        public void UpdaterSaysWhetherTheRunningVersionIsStableAndNeedsUpdate()
        {
            Assert.Equal("True True", CheckInProgramDomain(n => SoftwareInfoXml(n.Name, (n.Version.ToString(), true), (new Version(n.Version.Major + 1, 0).ToString(), true))));
            Assert.Equal("True False", CheckInProgramDomain(n => SoftwareInfoXml(n.Name, (n.Version.ToString(), true))));
            Assert.Equal("False True", CheckInProgramDomain(n => SoftwareInfoXml(n.Name, (new Version(n.Version.Major, n.Version.Minor, n.Version.Build + 1).ToString(), false))));
        }
    }

    /// <summary>
    /// Gives the test assembly an entry point, so that ExecuteAssembly in CheckInProgramDomain has
    /// something to run.
    /// </summary>
    static class EntryPoint
    {
        static void Main() { }
    }
}
