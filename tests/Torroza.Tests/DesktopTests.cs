/*
 * Tests the desktop program's container and several features that go through stored settings, the
 * CSV export or a network service. DesktopProgram.Use first starts the shared TestProgram and then
 * sets its Container, so a test calls it before touching any code that resolves services. The
 * settings and export tests change stored settings and write the old values back in finally
 * blocks. Running in the "Settings" collection keeps them from running alongside the other tests
 * that read the same settings. The AES key and geocoder tests start a local server on a free
 * loopback port and run the client inside a new AppDomain whose configuration file points at that
 * port, passing input and output through the domain's data slots.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AesKeyService;
using Autofac;
using Autofac.Core;
using Torroza.Assets.Settings;
using Torroza.Controls.SettingsPanel.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Exports;
using Torroza.Models.Models.SonarServer;
using Torroza.ViewModels;
using Xunit;

namespace Torroza.Tests
{
    /// <summary>
    /// Program.Current for the desktop program's tests (import, export, map, commands): the one TestProgram, with the
    /// container a test registers its services in. The tests that use it run in the "Settings" collection, one at a time.
    /// </summary>
    class DesktopProgram : TestProgram
    {
        /// <summary>
        /// Start runs before the container is built, and the caller's registrations go into a new
        /// builder. A null register gives an empty container. Container is replaced on every call,
        /// so a test only sees what it registered itself.
        /// </summary>
        internal static void Use(Action<ContainerBuilder> register = null)
        {
            Start();
            var builder = new ContainerBuilder();
            register?.Invoke(builder);
            Container = builder.Build();
        }

        /// <summary>
        /// Takes a container built elsewhere, such as the program's own, and keeps the same order
        /// of Start and then Container as the other overload.
        /// </summary>
        internal static void Use(IContainer container)
        {
            Start();
            Container = container;
        }
    }

    /// <summary>
    /// The licence server as the desktop program asks it, refusing: no map, no remote terminal.
    /// </summary>
    class RefusingSonarServer : ISonarServerService
    {
        public event EventHandler LicenseChanged;
        /// <summary>
        /// Every access check answers false and GetCredentials returns null, so code asking for map
        /// or remote terminal access takes its refused path. Authenticate, Initialize and
        /// SetCredentials do nothing.
        /// </summary>
        public bool MapAccessGranted => false;
        public string Email => null;
        public bool RemoteTerminalAccessGranted => false;
        public void Authenticate(string email, string password, string appName, bool rememberMe) { }
        public bool GetMapAccess() => false;
        public bool GetRemoteTerminalAccess() => false;
        public void Initialize() { }
        public void SetCredentials(string userName, string password, bool rememberMe) { }
        public Tuple<string, string, bool> GetCredentials() => null;
    }

    [Collection("Settings")]
    public class DesktopTests
    {
        [Fact]
        public void StartBuildsTheContainerAndEachRegistrationResolvesToTheRealService()
        {
            // The program's real container is installed, so the registrations checked below are
            // the ones the desktop program builds.
            var container = TorrozaProgram.BuildContainer();
            DesktopProgram.Use(container);
            // Flattens each registration into pairs of service interface and concrete activator
            // type. Services from Autofac's own assembly, such as the container's
            // self-registrations, are dropped so only the program's services remain.
            var services = container.ComponentRegistry.Registrations
                .SelectMany(r => r.Services.OfType<TypedService>().Select(e => (e.ServiceType, r.Activator.LimitType)))
                .Where(e => e.ServiceType.Assembly != typeof(IContainer).Assembly).ToList();

            // The comparison is ordered, so adding, removing or reordering a registration in
            // BuildContainer breaks it. Each entry is the interface's short name followed by the
            // implementation's full name.
            Assert.Equal(new[]
            {
                "IEncryptionService Torroza.Services.EncryptionService", "ISonarServerService Torroza.Services.SonarServerService",
                "IFrameDecoder Apt.OmsFrame.Decoder.FrameDecoder", "IReadsCollectorsService Torroza.Terminals.Remote.Services.WebReadsCollectorsService",
                "IIm4LicenceService Torroza.Terminals.Remote.Services.LicenceService", "IMapService Torroza.Maps.MapService",
            }, services.Select(e => e.ServiceType.Name + " " + e.LimitType.FullName));
            // the map's service hands out a WPF control, whose type Mono cannot load
            foreach (var (service, type) in services.Where(e => e.ServiceType.Name != "IMapService"))
                Assert.IsType(type, container.Resolve(service));
        }

        [Fact]
        public void AlarmsSettingsDialogRefusesGenerationWithoutAReadTypeAndStoresWhatTheAlarmGenerationReads()
        {
            DesktopProgram.Use();
            // The stored settings are captured before the dialog changes anything, so finally can
            // restore them whatever the assertions do.
            var before = SettingsManager.GetAlarmsStandingWaterMetersSettings();
            try
            {
                // as AlarmsSettingsWindow opens it, then OK
                var dialog = new AlarmsSettingsWindowViewModel(SettingsManager.GetAlarmsStandingWaterMetersSettings())
                {
                    IsGenerateAlarm = true, IsInstantRead = false, IsLoggedRead = false, IsManualInkasentRead = false, IsManualReciverRead = false,
                    DaysStopover = before.DiffDays + 1,
                };
                // With alarm generation on and all four read types off, Save must refuse.
                // HasErrors becomes true and the stored DiffDays stays at its old value even
                // though the dialog asked for one more day.
                dialog.Save();
                Assert.True(dialog.HasErrors);
                Assert.Equal(before.DiffDays, SettingsManager.GetAlarmsStandingWaterMetersSettings().DiffDays);

                // One read type is enough for the same Save to succeed. Storage then carries the
                // flag, the read type and the raised day count, so a stored 7 would become 8.
                dialog.IsLoggedRead = true;
                dialog.Save();
                var stored = SettingsManager.GetAlarmsStandingWaterMetersSettings();
                Assert.False(dialog.HasErrors);
                Assert.Equal((true, true, before.DiffDays + 1), (stored.IsGenerateAlarm, stored.IsLoggedRead, stored.DiffDays));
            }
            finally
            {
                // Restores through SettingsManager.Current so later tests in the collection see
                // the original values.
                SettingsManager.Current.SetSetting(Types.AlarmStandingWaterMeters, before);
            }
        }

        [Fact]
        public void DataFormatDialogRefusesTheColumnSeparatorAndTheExportWritesWithTheFormatItSaved()
        {
            DesktopProgram.Use();
            // Both export settings are read first and saved back in finally.
            var (format, places) = (SettingsManager.LoadSetting(Types.ExportDateFormat), SettingsManager.LoadSetting(Types.ExportVolumeDecimalPlaces));
            // A unique folder per run, deleted with its contents at the end.
            var dir = Path.Combine(Path.GetTempPath(), "torroza-format-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // "dd;MM" contains the semicolon that separates the CSV columns, so Validate
                // refuses it.
                var dialog = new DataFormatSettingsViewModel { ExportDateFormat = "dd;MM" };
                Assert.False(dialog.Validate());
                dialog.ExportDateFormat = "yyyy/MM/dd";
                // With one decimal place the volume 12.34 below is exported as 12.3. The expected
                // text uses 12.3m.ToString("F1") so it follows the current culture's decimal
                // separator.
                dialog.ExportVolumeDecimalPlaces = 1;
                Assert.True(dialog.Validate());
                // SaveChanges stores the format, and the export takes it from the settings, not
                // from the dialog.
                dialog.SaveChanges();

                var file = Path.Combine(dir, "w.csv");
                var read = new ViewWaterMeterRead { MeasuredDate = new DateTime(2024, 3, 1), Volume = 12.34m, MeasuredValueId = (int)AT.Models.Devices.MeasuredValue.ColdWaterVolume };
                using (var model = new Model(dir))
                {
                    // RunExport returns the file's lines. Index 1 is the first data row after the
                    // header, and columns 13 and 14 hold the formatted date and volume.
                    var fields = ExportTests.RunExport(new ExportWatermeterReads(file, model, "H", new IViewRead[] { read }), file)[1].Split(';');
                    Assert.Equal(new[] { "2024/03/01", 12.3m.ToString("F1") }, new[] { fields[13], fields[14] });
                }
            }
            finally
            {
                SettingsManager.SaveSetting(Types.ExportDateFormat, format);
                SettingsManager.SaveSetting(Types.ExportVolumeDecimalPlaces, places);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AesServiceConnectorRefusesAWrongPasswordAndLoadsTheKeysOfAKnownUser()
        {
            // Binding to port 0 lets the system choose a free loopback port. The listener is
            // stopped at once so the server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var config = Path.GetTempFileName();
            using (var server = new AesKeyServer())
            {
                // Each of the two users has one key, and a successful login below returns only the
                // first user's key. The connector must therefore load just the keys of the user
                // who logged in.
                server.AddUser("jan", "tajne");
                server.AddKey("jan", new DeviceKey { DeviceTypeId = 3, SerialNumber = "00123", Value = new byte[] { 1, 2, 0xAB } });
                server.AddUser("ewa", "inne");
                server.AddKey("ewa", new DeviceKey { DeviceTypeId = 4, SerialNumber = "77", Value = new byte[] { 9 } });
                server.Start(port);
                // Endpoints for a configured WCF client come from the application configuration
                // file, and an AppDomain's configuration file is fixed when the domain is created.
                // That is why the connector runs in a new domain built with this file.
                File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><system.serviceModel><client>"
                    + $"<endpoint address=\"http://127.0.0.1:{port}/AuthService.svc\" binding=\"basicHttpBinding\" contract=\"Torroza.CalmeTec.AuthService, Torroza\" />"
                    + $"<endpoint address=\"http://127.0.0.1:{port}/PeltaTro.asmx\" binding=\"basicHttpBinding\" contract=\"Torroza.PeltaTro.PeltaTroSoap, Torroza\" />"
                    + "</client></system.serviceModel></configuration>");
                // ApplicationBase is the test's own folder, so the new domain loads the same
                // assemblies.
                var domain = AppDomain.CreateDomain("aes", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
                try
                {
                    // A wrong password reaches RunConnector through OnConnectorError, which
                    // prefixes the error name with "error:".
                    Assert.Equal("error:WrongUserNameOrPassword", Connect(domain, "jan", "zle"));
                    // The one loaded key is formatted as device type 3, serial "00123" and the
                    // bytes 1, 2, 0xAB as BitConverter's hyphenated hex "01-02-AB".
                    Assert.Equal("3/00123/01-02-AB", Connect(domain, "jan", "tajne"));
                }
                finally
                {
                    // The domain is unloaded before its configuration file is deleted.
                    AppDomain.Unload(domain);
                    File.Delete(config);
                }
            }
        }

        [Fact]
        public void CoordinateTrackerGeocodesAKnownBuildingThroughTheSettingAndRefusesAnUnknownOne()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var config = Path.GetTempFileName();
            using (var server = new Geocoder.GeocoderServer())
            {
                // Registers one address with its latitude and then its longitude.
                server.Add("Słupsk, Długa 5", 54.4641, 17.0287);
                server.Start(port);
                // In the interpolated string, {{0}} yields a literal {0} placeholder for the
                // address, and &amp; is the XML escape for the query's &.
                File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings>"
                    + $"<add key=\"GeocoderUrl\" value=\"http://127.0.0.1:{port}/?q={{0}}&amp;format=xml\" /></appSettings></configuration>");
                var domain = AppDomain.CreateDomain("geo", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
                try
                {
                    // The coordinates come back as longitude then latitude: Item1 prints 17.0287,
                    // which was registered second.
                    Assert.Equal("17.0287;54.4641", Geocode(domain, "Słupsk, Długa 5"));
                    // An unknown address fails the tracker's task, and Geocode returns the inner
                    // exception's message.
                    Assert.Equal("Coordinates for Słupsk, Krótka 1 not found", Geocode(domain, "Słupsk, Krótka 1"));
                }
                finally
                {
                    AppDomain.Unload(domain);
                    File.Delete(config);
                }
            }
        }

        /// <summary>
        /// The callback reads its input and writes its output through the domain's data slots
        /// rather than captured variables. The delegate therefore carries no closure object across
        /// the domain boundary.
        /// </summary>
        private static string Geocode(AppDomain domain, string address)
        {
            domain.SetData("address", address);
            domain.DoCallBack(() =>
            {
                string result;
                try
                {
                    // Result blocks until the lookup finishes and wraps any failure in an
                    // AggregateException.
                    var c = new Torroza.Maps.CoordinateTracker().GetCoordinates((string)AppDomain.CurrentDomain.GetData("address")).Result;
                    // The invariant culture keeps '.' as the decimal point whatever the machine's
                    // culture, so the text can be compared as a literal.
                    result = c.Item1.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + c.Item2.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (AggregateException e)
                {
                    result = e.InnerException.Message;
                }
                AppDomain.CurrentDomain.SetData("result", result);
            });
            // Read back in the calling domain after DoCallBack has returned.
            return (string)domain.GetData("result");
        }

        private static string Connect(AppDomain domain, string user, string password)
        {
            domain.SetData("user", user);
            domain.SetData("password", password);
            // A static method is passed, so nothing from this domain is captured.
            domain.DoCallBack(RunConnector);
            return (string)domain.GetData("result");
        }

        private static void RunConnector()
        {
            // Static state is separate in each AppDomain, so the program has to be started again
            // inside the new domain.
            TestProgram.Start();
            var domain = AppDomain.CurrentDomain;
            // "timeout" stays the result if neither event fires before the wait ends.
            string result = "timeout";
            var done = new ManualResetEvent(false);
            var connector = new AesServiceConnector();
            // Either event sets the result and then signals. The wait below keeps the callback
            // from returning before one of them has fired.
            connector.OnConnectorError += e => { result = "error:" + e; done.Set(); };
            // Keys are joined with ';', and each is formatted as device type/serial/hex bytes.
            connector.OnWebserviceDataLoaded += keys => { result = string.Join(";", keys.Select(k => k.DeviceType_Id + "/" + k.SerialNumber + "/" + BitConverter.ToString(k.Value))); done.Set(); };
            connector.Connect((string)domain.GetData("user"), (string)domain.GetData("password"), DateTimeOffset.MinValue);
            // Waits 30 seconds at most. The return value is not checked, because the "timeout"
            // text shows up in the result instead.
            done.WaitOne(30000);
            domain.SetData("result", result);
        }
    }
}
