/*
 * Runs the remote-terminal stack end to end against an in-process collector server, using a
 * licence whose server URL is that server's address so the program's web services reach it. The
 * tests decode and refuse licence keys, and manage reads collectors through
 * WebReadsCollectorsService. They also send a route through a Terminal bound to a collector's
 * topic. A raw HTTP client then answers the server's pending request as a collector would, and a
 * second Terminal must get the route back carrying the decoded read. Each test that starts a
 * server stops it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torroza.Models.Routes;
using Torroza.Terminals;
using Torroza.Terminals.Remote.Services;
using RemoteModels = Torroza.Terminals.Remote.Models;
using Xunit;

namespace Torroza.Tests
{
    /// <summary>
    /// Sharing the "Settings" collection means xUnit runs these tests one at a time with other
    /// classes in that collection, since they all change the same stored program settings.
    /// </summary>
    [Collection("Settings")]
    public class RemoteTerminalTests
    {
        static string FreePrefix()
        {
            // Binding to port 0 lets the operating system pick an unused loopback port, which is
            // read back and released so a server can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        // The program's services; the licence carries the server address.
        static HttpListener StartServerWithLicence(DateTime validTo)
        {
            // The program's service container has to be in place before the licence is set and
            // before any service that uses it.
            DesktopProgram.Use(TorrozaProgram.BuildContainer());
            var prefix = FreePrefix();
            var licences = new LicenceService();
            // The licence stores the prefix without its trailing slash as the server URL, with the
            // same admin login and password the server is started with below, and a limit of 3
            // reads collectors.
            licences.SetLicence(licences.GenerateLicenceKey(prefix.TrimEnd('/'), "collector-admin", "s3cret", 3, validTo));
            // The returned listener is what callers stop in their finally blocks.
            return ReadsCollectorServer.Program.Start(prefix, "collector-admin", "s3cret");
        }

        [Fact]
        public void LicenceKeyIsDecodedAndAnExpiredOneIsRefused()
        {
            var service = new LicenceService();
            // A key whose validity ended yesterday still decodes, so decoding and validation are
            // separate steps.
            var expired = service.GenerateLicenceKey("http://127.0.0.1:1", "login", "password", 7, DateTime.Now.AddDays(-1));
            var licence = service.DecodeLicence(expired);
            Assert.Equal(("http://127.0.0.1:1", "login", "password", (ushort)7), (licence.ServerUrl, licence.Login, licence.Password, licence.MaxReadsCollectorsCount));
            Assert.False(service.ValidateLicenceKey(expired));
            // A string that is not a key at all is refused rather than thrown on.
            Assert.False(service.ValidateLicenceKey("not a licence"));
            service.SetLicence(expired);
            // Setting an expired key is accepted, but it does not count as a valid licence.
            Assert.False(service.HasValidLicence());
        }

        [Fact]
        public void ReadsCollectorsAreListedAddedEditedAndDeletedOnTheServer()
        {
            var server = StartServerWithLicence(DateTime.Today.AddDays(1));
            try
            {
                var service = new WebReadsCollectorsService(new Apt.OmsFrame.Decoder.FrameDecoder());
                // Create only builds the collector locally; it reaches the server through Add.
                var collector = service.Create();
                collector.Login = "anna";
                collector.Password = "first";
                collector.Description = "block A";
                service.Add(collector);
                // The reads-collectors panel lists what the server holds.
                var stored = new Torroza.Controls.ReadsCollectorsPanel.ViewModels.ReadsCollectorsViewModel(null).Collection.Single();
                Assert.Equal(("anna", "first", "block A"), (stored.Login, stored.Password, stored.Description));

                stored.Description = "block B";
                service.Update(stored);
                // The password is changed through its own call rather than through Update, and
                // both changes are then read back from the server by TopicId.
                service.ChangePassword(stored.TopicId, "second");
                var changed = service.Get(stored.TopicId);
                Assert.Equal(("block B", "second"), (changed.Description, changed.Password));

                service.Delete(stored.TopicId);
                Assert.Empty(service.Get());
                // After deletion the list is empty, and asking for the removed TopicId throws
                // ApplicationException rather than returning null.
                Assert.Throws<ApplicationException>(() => service.Get(stored.TopicId));
            }
            finally { server.Stop(); }
        }
    
        static DatabaseBase Connect(Torroza.Terminals.Remote.Terminal terminal)
        {
            // The event is set on either Connected or Disconnected, so a failed connection ends
            // the wait at once instead of running into the 20-second timeout.
            var connected = new ManualResetEventSlim();
            DatabaseBase database = null;
            terminal.Connected += (t, db) => { database = db; connected.Set(); };
            terminal.Disconnected += t => connected.Set();
            terminal.Connect();
            Assert.True(connected.Wait(TimeSpan.FromSeconds(20)));
            // A disconnect also sets the event, so a null Error is what shows that Connected fired
            // and that database was assigned.
            Assert.Null(terminal.Error);
            return database;
        }

        [Fact]
        public void RouteSentToATopicComesBackFromTheServer()
        {
            var server = StartServerWithLicence(DateTime.Today.AddDays(1));
            try
            {
                var service = new WebReadsCollectorsService(new Apt.OmsFrame.Decoder.FrameDecoder());
                var collector = service.Create();
                collector.Login = "piotr";
                collector.Password = "pw";
                service.Add(collector);
                // The topic id assigned by the server is what binds both terminals and the HTTP
                // client to this collector.
                var topicId = service.Get().Single().TopicId;

                var route = new RemoteModels.Route { Name = "Route A" };
                var building = new RemoteModels.AddressNode { Name = "Main St 5", Type = AddressNodeTypes.Building };
                building.MeasurementPoints.Add(new RemoteModels.MeasurementPoint { Name = "WM1", RadioNumber = 12345678, Type = AT.Models.Devices.Types.AtWmbus161, MeasuredValue = AT.Models.Devices.MeasuredValue.ColdWaterVolume, MeterNumber = "M-1", AddressNode = building });
                // The route holds one building with one water-meter point, whose radio number
                // 12345678 is the one the uploaded read is sent under.
                route.Buildings = new List<IRouteAddressNode> { new RemoteModels.RouteAddressNode(route, building, 1) };

                using (var terminal = new Torroza.Terminals.Remote.Terminal())
                {
                    // A new terminal reports itself unavailable until a connection parameter, here
                    // the topic id, is given.
                    Assert.False(terminal.IsAvaible);
                    terminal.SetConnectionParameter(topicId.ToString());
                    var database = Connect(terminal);
                    Assert.Empty(database.GetRoutes());
                    database.AddRoute(route);
                    // SaveChanges sends the route, which leaves a request on the topic for a
                    // collector to answer.
                    database.SaveChanges();
                }

                // A collector answers the request with the water meter's telegram.
                using (var web = new WebClient())
                {
                    // Basic authentication with the same admin credentials the server was started
                    // with.
                    web.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("collector-admin:s3cret"));
                    var topic = server.Prefixes.Single() + "topic/" + topicId;
                    // The first entry of the topic's pending requests supplies the RequestId that
                    // the response is posted to.
                    var requestId = (string)Newtonsoft.Json.Linq.JArray.Parse(web.DownloadString(topic + "/requests"))[0]["RequestId"];
                    // Each read pairs a device type and radio number with a raw frame and a read
                    // date; the frame is built from a telegram the device factory tests also use.
                    var reads = new[] { new { DeviceTypeId = (int)AT.Models.Devices.Types.AtWmbus161, RadioNumber = 12345678u, Frame = DeviceFactoryTests.WithBlockCrcs(DeviceFactoryTests.Telegram(new byte[2], DeviceFactoryTests.T1Block().Skip(2).ToArray())), ReadDate = (DateTime?)new DateTime(2024, 3, 15, 10, 25, 0) } };
                    // The reads are serialized to JSON and then to UTF-8 bytes, and Json.NET
                    // writes that byte array into the response body as a Base64 string.
                    var data = System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(reads));
                    web.Headers[HttpRequestHeader.ContentType] = "application/json";
                    web.UploadString(topic + "/request/" + requestId + "/responses", Newtonsoft.Json.JsonConvert.SerializeObject(new { Date = DateTime.Now, Data = data }));
                }

                using (var terminal = new Torroza.Terminals.Remote.Terminal())
                {
                    // A fresh terminal on the same topic must load what the server now holds, not
                    // anything kept from the first terminal.
                    terminal.SetConnectionParameter(topicId.ToString());
                    var sent = Assert.Single(Connect(terminal).GetRoutes());
                    Assert.Equal("Route A", sent.Name);
                    var point = Assert.Single(sent.GetAllAddressNodes().SelectMany(n => n.MeasurementPoints));
                    Assert.Equal((12345678u, "WM1", AT.Models.Devices.Types.AtWmbus161), (point.RadioNumber, point.Name, point.Type));
                    var read = Assert.Single(point.Reads);
                    // The expected measurement date, 10:20, differs from the uploaded ReadDate of
                    // 10:25, so what is checked is not the upload's date passed straight through.
                    Assert.Equal(new DateTime(2024, 3, 15, 10, 20, 0), read.MeasurementDate);
                    // The frame must have been decoded into parameters, among them a flow volume
                    // of exactly 12.345.
                    Assert.Contains(read.Data.OfType<RemoteModels.ReadParameter>(), p => p.Parameter.Type == AT.Models.Parameters.Types.FlowVolume && ((AT.Models.Parameters.Numeric)p.Parameter).Value == 12.345m);
                }
            }
            finally { server.Stop(); }
        }
    }
}
