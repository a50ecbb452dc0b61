/*
 * Runs the Android and SonarMobile1 terminals against a phone simulated by a temporary folder
 * named through the PORTABLE_DEVICE_FOLDER variable. Each test writes a routes.sqlite file in the
 * phone's layout with CreatePhoneRoutes, connects through ConnectAndRead and checks the reads
 * built from the stored water-meter row. It then sends a desktop route and disconnects so the
 * terminal writes the file back, which PhoneRouteNames reads again. Run turns the asynchronous
 * Connect and Disconnect into waits on their events. The last model tests build DataSetIS rows
 * directly instead of going through a file.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using AT.Models.Devices;
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals;
using Xunit;
using AndroidModels = Torroza.Terminals.Android.Models;

namespace Torroza.Tests
{
    /// <summary>
    /// The phone terminals (Android, SonarMobile1) on the portable-device stand-in: the phone's storage is a folder of the test.
    /// </summary>
    [Collection("Settings")]
    public class PhoneTerminalsTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, so no two tests share a phone file.
        /// </summary>
        private readonly string _phone = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid());
        private readonly string _routes;
        /// <summary>
        /// Read date and overlay time of the stored read; the Android logged dates are derived from
        /// it.
        /// </summary>
        private static readonly DateTime Overlay = new DateTime(2024, 3, 15, 12, 0, 0);
        /// <summary>
        /// First and last occurrence written into the magnetic-field event register.
        /// </summary>
        private static readonly DateTime First = new DateTime(2023, 3, 14, 10, 45, 0);
        private static readonly DateTime Last = new DateTime(2023, 11, 2, 23, 5, 0);

        public PhoneTerminalsTests()
        {
            // The SQLite engine is copied and the program started before any terminal is created.
            HandheldDatabaseTests.CopySqliteEngine();
            TestProgram.Start();
            // The file sits where the terminals look for it under the phone folder; only
            // CreatePhoneRoutes creates the folders, so tests that skip it have no phone folder at
            // all.
            _routes = Path.Combine(_phone, "Internal storage", "inkaSOID", "routes.sqlite");
            // The variable is process-wide; the Settings collection keeps xUnit from running these
            // tests in parallel with the other tests of that collection.
            Environment.SetEnvironmentVariable("PORTABLE_DEVICE_FOLDER", _phone);
        }

        public void Dispose()
        {
            // Clears the variable first, then removes the folder with everything in it.
            Environment.SetEnvironmentVariable("PORTABLE_DEVICE_FOLDER", null);
            if (Directory.Exists(_phone)) Directory.Delete(_phone, true);
        }

        /// <summary>
        /// Same three-byte packing as the module's event registers: minute with the hour's low
        /// bits, day with the hour's high bits, month with the year's low bits.
        /// </summary>
        private static byte[] Date3B(DateTime t)
        {
            return new[] { (byte)(t.Minute | (t.Hour & 3) << 6), (byte)(t.Day | (t.Hour >> 2) << 5), (byte)(t.Month | (t.Year & 7) << 5) };
        }

        /// <summary>
        /// The phone database layout that the terminals read and write back; CreatePhoneRoutes
        /// fills only some of these columns.
        /// </summary>
        private static readonly string[] Schema =
        {
            "CREATE TABLE LISTA_URZADZEN (ID INTEGER PRIMARY KEY, NAZWA TEXT, METIS_ID INTEGER, LICZBA_URZĄDZEŃ INTEGER, LICZBA_ODCZYTÓW INTEGER, LICZBA_BŁĘDNYCH_ODCZYTÓW INTEGER)",
            "CREATE TABLE BUDYNKI (ID INTEGER PRIMARY KEY, TRASA INTEGER, NAZWA TEXT, UWAGI TEXT, LICZBA_URZĄDZEŃ INTEGER, LICZBA_ODCZYTÓW INTEGER, LICZBA_BŁĘDNYCH_ODCZYTÓW INTEGER)",
            "CREATE TABLE KLATKI (ID INTEGER PRIMARY KEY, TRASA INTEGER, BUDYNEK INTEGER, NAZWA TEXT, UWAGI TEXT, LICZBA_URZĄDZEŃ INTEGER, LICZBA_ODCZYTÓW INTEGER, LICZBA_BŁĘDNYCH_ODCZYTÓW INTEGER)",
            "CREATE TABLE LOKALE (ID INTEGER PRIMARY KEY, TRASA INTEGER, BUDYNEK INTEGER, KLATKA INTEGER, NAZWA TEXT, UWAGI TEXT, WŁAŚCICIEL TEXT, LICZBA_URZĄDZEŃ INTEGER, LICZBA_ODCZYTÓW INTEGER, LICZBA_BŁĘDNYCH_ODCZYTÓW INTEGER)",
            "CREATE TABLE URZADZENIA (ID INTEGER PRIMARY KEY, TRASA INTEGER, BUDYNEK INTEGER, LOKAL INTEGER, NR_RADIOWY INTEGER, TYP_URZ INTEGER, TYP_MIERNIKA INTEGER, MODEL_URZ INTEGER, PARAM1 INTEGER, LOKALIZACJA INTEGER, AES BLOB, UWAGI TEXT, POZYCJA INTEGER, ODCZYTANY INTEGER, BŁĘDNY_ODCZYT INTEGER, POMINIĘTY INTEGER)",
            "CREATE TABLE ODCZYTY_WODOMIERZY (ID_ODCZYTU INTEGER PRIMARY KEY, TRASA INTEGER, NR_RADIOWY INTEGER, DATA_ODCZYTU DATETIME, KOD_PRODUCENTA TEXT, SOFT INTEGER, TYP_NAKŁADKI INTEGER, TYP_URZ INTEGER, NR_MIERNIKA INTEGER, RSSI INTEGER, AFC INTEGER, DNI_BATERII INTEGER, ALARMY INTEGER, OBJĘTOŚĆ NUMERIC, OBJ_WSTECZNA NUMERIC, BŁĄD INTEGER, CZAS_NAKLADKI DATETIME, IMPULSOWANIE INTEGER, HIST_OBJ BLOB, OBJ_MIESIĘCZNA BLOB, DODATKOWE_PARAMETRY BLOB)",
            "CREATE TABLE ODCZYTY_PODZIELNIKOW (ID_ODCZYTU INTEGER PRIMARY KEY, TRASA INTEGER, NR_RADIOWY INTEGER, DATA_ODCZYTU DATETIME)",
            "CREATE TABLE ODCZYTY_CIEPLOMIERZY (ID_ODCZYTU INTEGER PRIMARY KEY, TRASA INTEGER, NR_RADIOWY INTEGER, DATA_ODCZYTU DATETIME)",
            "CREATE TABLE WERSJA (WERSJA_BAZY INTEGER, WERSJA_SOFTU TEXT)",
        };

        /// <summary>
        /// The phone's routes file: a route "Trasa 1" with a building and a water meter (radio number 4711) whose read, of the
        /// given module (maker code, Sw; Hw WATERMETER), has the given error bits, logged volume history and additional parameters.
        /// </summary>
        private void CreatePhoneRoutes(string maker, int sw, int error, byte[] history, byte[] extra)
        {
            // Creates the storage folders, then the schema, one route with one building and one
            // water meter, and finally that meter's single read.
            Directory.CreateDirectory(Path.GetDirectoryName(_routes));
            using (var connection = new SQLiteConnection("Data Source=" + _routes))
            {
                connection.Open();
                foreach (var sql in Schema.Concat(new[]
                {
                    "INSERT INTO WERSJA VALUES (3, '1.50.1')",
                    "INSERT INTO LISTA_URZADZEN VALUES (1, 'Trasa 1', NULL, 1, 1, 0)",
                    "INSERT INTO BUDYNKI VALUES (1, 1, 'Lipowa 5', NULL, 1, 1, 0)",
                    "INSERT INTO URZADZENIA (ID, TRASA, BUDYNEK, NR_RADIOWY, TYP_URZ, TYP_MIERNIKA, MODEL_URZ, PARAM1, LOKALIZACJA, ODCZYTANY, BŁĘDNY_ODCZYT, POMINIĘTY) VALUES (1, 1, 1, 4711, 135, 2, 0, 0, 0, 1, 0, 0)",
                }))
                    using (var command = new SQLiteCommand(sql, connection)) command.ExecuteNonQuery();
                // DATA_ODCZYTU and CZAS_NAKLADKI both take Overlay, and OBJĘTOŚĆ 12.5 is the
                // volume that ConnectAndRead checks.
                using (var command = new SQLiteCommand("INSERT INTO ODCZYTY_WODOMIERZY (ID_ODCZYTU, TRASA, NR_RADIOWY, DATA_ODCZYTU, KOD_PRODUCENTA, SOFT, TYP_NAKŁADKI, OBJĘTOŚĆ, BŁĄD, CZAS_NAKLADKI, IMPULSOWANIE, HIST_OBJ, DODATKOWE_PARAMETRY) " +
                    "VALUES (1, 1, 4711, @date, @maker, @sw, @hw, 12.5, @error, @overlay, @pulse, @history, @extra)", connection))
                {
                    command.Parameters.AddWithValue("@maker", maker);
                    command.Parameters.AddWithValue("@sw", sw);
                    command.Parameters.AddWithValue("@date", Overlay);
                    command.Parameters.AddWithValue("@hw", (int)TypUrządzenia.WATERMETER);
                    command.Parameters.AddWithValue("@error", error);
                    command.Parameters.AddWithValue("@overlay", Overlay);
                    command.Parameters.AddWithValue("@pulse", (int)TypImpulsowania.Impulsowanie_1);
                    command.Parameters.AddWithValue("@history", history);
                    // A null extra block is stored as SQL NULL.
                    command.Parameters.AddWithValue("@extra", (object)extra ?? DBNull.Value);
                    command.ExecuteNonQuery();
                }
            }
        }

        private static string[] PhoneRouteNames(string path)
        {
            var names = new List<string>();
            using (var connection = new SQLiteConnection("Data Source=" + path))
            using (var command = new SQLiteCommand("SELECT NAZWA FROM LISTA_URZADZEN ORDER BY ID", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read()) names.Add(reader.GetString(0));
            }
            // Closes pooled connections so the file is not held open for the terminal or for the
            // folder delete in Dispose.
            SQLiteConnection.ClearAllPools();
            return names.ToArray();
        }

        private static void WaitAvailable(TerminalBase terminal, bool available)
        {
            // Polls every 100 ms for up to ten seconds, then asserts the final state.
            for (var i = 0; i < 100 && terminal.IsAvaible != available; i++) Thread.Sleep(100);
            Assert.Equal(available, terminal.IsAvaible);
        }

        private static void Run(TerminalBase terminal, Action action)
        {
            // Either event ends the wait, so a failed connect that ends in Disconnected also
            // returns, and callers check Error afterwards. The handlers are removed afterwards so
            // later calls on the same terminal do not set a disposed event.
            using (var done = new ManualResetEventSlim())
            {
                TerminalBase.TerminalConnectedHandler connected = (t, db) => done.Set();
                TerminalBase.TerminalEventHandler disconnected = t => done.Set();
                terminal.Connected += connected;
                terminal.Disconnected += disconnected;
                action();
                Assert.True(done.Wait(10000));
                terminal.Connected -= connected;
                terminal.Disconnected -= disconnected;
            }
        }

        /// <summary>
        /// Connects the terminal and gives the phone's water meter, with its reads.
        /// </summary>
        private static IMeasurementPoint ConnectAndRead(TerminalBase terminal)
        {
            // Availability changes in the background, so the test waits for it before connecting.
            WaitAvailable(terminal, true);
            Run(terminal, terminal.Connect);
            Assert.True(terminal.Error == null, terminal.Error?.ToString());

            // Exactly one route, one measurement point and one manual read are expected, all from
            // the rows that CreatePhoneRoutes wrote.
            var route = terminal.Database.GetRoutes().Single();
            Assert.Equal("Trasa 1", route.Name);
            var point = route.GetAllAddressNodes().SelectMany(e => e.MeasurementPoints).Single();
            Assert.Equal(4711u, point.RadioNumber);
            Assert.Equal(MeasuredValue.ColdWaterVolume, point.MeasuredValue);
            Assert.Equal(12.5m, point.Reads.Single(e => e.ReadType == ReadTypes.ManualReciver).Data.OfType<IWaterMeterRead>().Single().Volume);
            return point;
        }

        /// <summary>
        /// Sends a route to the connected terminal and disconnects; gives the route names of the phone's file afterwards.
        /// </summary>
        private string[] SendRouteAndDisconnect(TerminalBase terminal)
        {
            // The route is added to the terminal's database while connected; Disconnect writes it
            // to the phone file, which is then read back.
            terminal.Database.AddRoute(WindowsMobileTerminalTests.DesktopRoute());
            Run(terminal, terminal.Disconnect);
            Assert.True(terminal.Error == null, terminal.Error?.ToString());
            return PhoneRouteNames(_routes);
        }

        private static decimal?[] LoggedVolumes(IMeasurementPoint point, params DateTime[] dates)
        {
            // Logged reads are ordered newest first, and their dates must match the given ones
            // exactly and in that order.
            var logged = point.Reads.Where(e => e.ReadType == ReadTypes.Logged).OrderByDescending(e => e.MeasurementDate).ToArray();
            Assert.Equal(dates, logged.Select(e => e.MeasurementDate));
            return logged.Select(e => e.Data.OfType<IWaterMeterRead>().Single().Volume).ToArray();
        }

        [Fact]
        public void AndroidTerminalReadsThePhoneAndWritesTheSentRouteBack()
        {
            // an is16 module (APA, Sw 5): magnet alarm (bit 0, active) with its history in the additional parameters,
            // monthly history: billing day 1, then 1234 and 1000 pulses of 1 l
            var extra = new List<byte> { 0x80 };
            extra.AddRange(Date3B(First));
            extra.AddRange(Date3B(Last));
            // Count 7, then a duration of 0x0168 = 360 × 10 s = one hour, then 0xFF ends the
            // block.
            extra.AddRange(new byte[] { 7, 0x68, 0x01, 0x00, 0xFF });
            // The error value 0x00010001 sets bits 0 and 16. The history is billing day 1, then
            // 0x04D2 = 1234 and 0x03E8 = 1000 as little-endian four-byte counts, giving 1.234 and
            // 1.0. With the read on 15 Mar 2024 the latest billing day is 1 Mar, so the logged
            // dates are 29 Feb 2024 23:59:59 (a leap year) and then 31 Jan 23:59:59.
            CreatePhoneRoutes("APA", 5, 0x00010001, new byte[] { 1, 0xD2, 0x04, 0, 0, 0xE8, 0x03, 0, 0 }, extra.ToArray());
            using (var terminal = new Torroza.Terminals.Android.Terminal())
            {
                var point = ConnectAndRead(terminal);
                var current = point.Reads.Single(e => e.ReadType == ReadTypes.ManualReciver);
                var magnet = current.Data.OfType<IAlarmRead>().Single();
                Assert.Equal(AT.Models.Events.Types.MagneticField, magnet.AlarmType);
                Assert.Equal(First, magnet.FirstOcurence);
                Assert.Equal(Last, magnet.LastOcurence);
                Assert.Equal(7, magnet.Count);
                Assert.Equal(TimeSpan.FromHours(1), magnet.Duration);
                Assert.True(magnet.IsActive);

                // the monthly volumes at the end of the day before each billing day (the 1st), newest first
                Assert.Equal(new decimal?[] { 1.234m, 1.0m }, LoggedVolumes(point, new DateTime(2024, 2, 29, 23, 59, 59), new DateTime(2024, 1, 31, 23, 59, 59)));
                // The phone file now holds its own route followed by the sent one.
                Assert.Equal(new[] { "Trasa 1", "Desktop route" }, SendRouteAndDisconnect(terminal));
            }
        }

        /// <summary> A date in 4 bytes (type F of M-Bus): minute, hour, day and year's low bits, month and year's high bits. </summary>
        private static byte[] DateF4B(DateTime t)
        {
            // For 2024 the offset year is 24 (binary 011000). Its low three bits go above the day,
            // and its bits 3–5 move to bits 4–6 of the month byte. 1 Feb 2024 gives a day byte of
            // 1 and a month byte of 2 | 48 = 50.
            var year = t.Year - 2000;
            return new[] { (byte)t.Minute, (byte)t.Hour, (byte)(t.Day | (year & 7) << 5), (byte)(t.Month | (year & 0x38) << 1) };
        }

        [Fact]
        public void SonarMobile1TerminalDecodesMiveTroAlarmsAndAsksForTheReconnectBeforeWriting()
        {
            // an OP_4_1 module (AT, Sw 26): stored magnetic field and reverse flow, the magnetic field still current
            var events = new byte[4];
            // The four encoded bytes become the read's error column through BitConverter.ToInt32.
            new AT.Communication.Devices.MiveTro.Data.DeviceEvents(
                AT.Communication.Devices.MiveTro.Enums.Events.MagneticField | AT.Communication.Devices.MiveTro.Enums.Events.ReverseFlow,
                AT.Communication.Devices.MiveTro.Enums.Events.MagneticField).Encode(events, 0);
            // history records of date and volume (pulses of 1 l)
            var history = DateF4B(new DateTime(2024, 2, 1, 0, 0, 0)).Concat(new byte[] { 0xD2, 0x04, 0, 0 })
                .Concat(DateF4B(new DateTime(2024, 3, 1, 0, 0, 0))).Concat(new byte[] { 0x10, 0x27, 0, 0 }).ToArray();
            CreatePhoneRoutes("AT", 26, BitConverter.ToInt32(events, 0), history, null);
            var asked = 0;
            // The callback answers yes every time and counts its calls; the terminal must ask
            // exactly once across connect, send and disconnect.
            using (var terminal = new Torroza.Terminals.SonarMobile1.Terminal(() => ++asked > 0))
            {
                Assert.Equal(Torroza.Terminals.Types.SonarMobile1, terminal.Type);
                var point = ConnectAndRead(terminal);
                var alarms = point.Reads.Single(e => e.ReadType == ReadTypes.ManualReciver).Data.OfType<IAlarmRead>()
                    .ToDictionary(e => e.AlarmType);
                // Both stored events become alarms; sorting the keys makes the comparison
                // independent of dictionary order.
                Assert.Equal(new[] { AT.Models.Events.Types.ReverseFlow, AT.Models.Events.Types.MagneticField }, alarms.Keys.OrderBy(e => e).ToArray());
                Assert.True(alarms[AT.Models.Events.Types.MagneticField].IsActive);
                Assert.False(alarms[AT.Models.Events.Types.ReverseFlow].IsActive);
                Assert.True(alarms[AT.Models.Events.Types.ReverseFlow].IsStored);

                // Unlike the Android read, the logged dates are the record dates themselves, at
                // midnight.
                Assert.Equal(new decimal?[] { 10m, 1.234m }, LoggedVolumes(point, new DateTime(2024, 3, 1), new DateTime(2024, 2, 1)));
                Assert.Equal(new[] { "Trasa 1", "Desktop route" }, SendRouteAndDisconnect(terminal));
                Assert.Equal(1, asked);
            }
        }

        [Fact]
        public void PhoneTerminalsTakeEachNa1AlarmsActiveStateFromItsOwnBit()
        {
            // an APT-WMBUS-NA-1 module (APA, Sw 20): stored reverse flow (bit 5) and maximum flow (bit 6), only the maximum flow active (bit 22)
            CreatePhoneRoutes("APA", 20, 0x20 | 0x40 | 0x400000, new byte[0], null);
            // Both terminals read the same phone file in turn, and the using disposes each one.
            foreach (var terminal in new TerminalBase[] { new Torroza.Terminals.SonarMobile1.Terminal(() => true), new Torroza.Terminals.Android.Terminal() })
                using (terminal)
                {
                    var alarms = ConnectAndRead(terminal).Reads.Single(e => e.ReadType == ReadTypes.ManualReciver).Data.OfType<IAlarmRead>().ToDictionary(e => e.AlarmType);
                    Assert.True(alarms[AT.Models.Events.Types.MaxFlow].IsActive);
                    Assert.False(alarms[AT.Models.Events.Types.ReverseFlow].IsActive);
                    // the phone's file is sent back before the next terminal reads it
                    Run(terminal, terminal.Disconnect);
                }
        }

        /// <summary>
        /// Picks the one monthly entry of a heat cost allocator read; Single throws if there is
        /// none or more than one.
        /// </summary>
        private static IHeatDivisorRead Monthly(IRead read)
        {
            return read.Data.OfType<IHeatDivisorRead>().Single(e => e.AccountingPeriodType == AT.Models.Reads.BillingPeriodType.Month);
        }

        [Fact]
        public void AndroidHeatCostAllocatorReadInFebruaryKeepsItsMonthlyPeriods()
        {
            // a read of 10 Feb 2024 with monthly values; the settlement starts on 30 January, then on 31 January (month ends)
            var row = (DataSetIS.ReadHeatCostAllocatorRow)new DataSetIS().ReadHeatCostAllocator.NewRow();
            row["NR_RADIOWY"] = 1u;
            row["DATA_ODCZYTU"] = new DateTime(2024, 2, 10, 12, 0, 0);
            row["KOD_PRODUCENTA"] = "APA";
            row["SOFT"] = (byte)2;
            // Previous-period values are stored as text.
            row["POMIAR_POPRZEDNI_MIESIECZNY_OKRES"] = "5";
            row["POMIAR_POPRZEDNI_MIESIECZNY_OKRES_ROCZNY"] = "7";
            row["POCZĄTEK_OKRESU_ROZLICZENIOWEGO"] = new DateTime(2023, 1, 30);
            var point = DatabaseTests.NewPoint("HCA", 1, null);
            // With a start day of 30 January the logged read still yields one monthly entry in
            // February 2024, which has no 30th, and that entry holds the previous monthly value 5.
            Assert.Equal(5u, Monthly(new AndroidModels.ReadHeatCostAllocatorLogged(row, point, AT.Models.Reads.BillingPeriodType.Month)).Indication);

            row["POCZĄTEK_OKRESU_ROZLICZENIOWEGO"] = new DateTime(2023, 1, 31);
            // For a read of 10 Feb 2024 the current monthly period starts on 31 Jan 2024, because
            // 29 Feb lies after the read.
            Assert.Equal(new DateTime(2024, 1, 31), Monthly(new AndroidModels.ReadHeatCostAllocator(row, point)).AccountingPeriodStartDate);
            // the logged read holds the month before the last completed one
            Assert.Equal(new DateTime(2023, 12, 31), Monthly(new AndroidModels.ReadHeatCostAllocatorLogged(row, point, AT.Models.Reads.BillingPeriodType.Month)).AccountingPeriodStartDate);
        }

        [Fact]
        public void SonarMobile1LoggedHeatOfTheSelectedDateKeepsThatDateInMonthMode()
        {
            // a logged heat-meter read with no last-month energy, only the energy of the selected date 10.02.2024
            var row = (DataSetIS.ReadHeatMeterRow)new DataSetIS().ReadHeatMeter.NewRow();
            row["NR_RADIOWY"] = 1u;
            row["DATA_ODCZYTU"] = new DateTime(2024, 3, 15, 12, 0, 0);
            row["KOD_PRODUCENTA"] = "APA";
            row["SOFT"] = (byte)2;
            // DATA_OSTATNI_MIESIAC is set but no last-month energy, so only the selected-date
            // energy is there to use.
            row["DATA_OSTATNI_MIESIAC"] = "29.02.24";
            row["ENERGIA_WYBRANA_DATA"] = "12.5";
            row["DATA_WYBRANA_DATA"] = "10.02.24";
            var read = new Torroza.Terminals.SonarMobile1.Models.ReadHeatMeterLogged(row, DatabaseTests.NewPoint("HM", 1, null), true, HeatMeterReadTypes.HeatMeasurement);
            Assert.Equal(12.5m, read.Data.OfType<IHeatMeterRead>().Single().Energy);
            // The read is dated one second before the selected day begins: 10.02.24 gives 9 Feb
            // 2024 23:59:59.
            Assert.Equal(new DateTime(2024, 2, 9, 23, 59, 59), read.MeasurementDate);
        }

        [Fact]
        public void AndroidReadOfAnotherDeviceTypeThanItsModuleIsAnInconsistency()
        {
            // the module's maker code, Hw and Sw (APA, 7, 5) name MiveTroV27; the read says another type
            CreatePhoneRoutes("APA", 5, 0, new byte[0], null);
            // Overwrites the read's device type after the file is written, so it no longer matches
            // the type that its maker code, Hw and Sw select.
            using (var connection = new SQLiteConnection("Data Source=" + _routes))
            using (var command = new SQLiteCommand("UPDATE ODCZYTY_WODOMIERZY SET TYP_URZ = @type", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@type", (int)AT.Models.Devices.Types.AtWmbus161);
                command.ExecuteNonQuery();
            }
            // Closes pooled connections before the terminal opens the file.
            SQLiteConnection.ClearAllPools();
            using (var terminal = new Torroza.Terminals.Android.Terminal())
            {
                // The read still loads; the mismatch shows only as one inconsistency on the route
                // for radio number 4711.
                ConnectAndRead(terminal);
                var inconsistency = ((Torroza.Models.Models.Errors.IErrors)terminal.Database.GetRoutes().Single()).DeviceInconsistences.Single();
                Assert.Equal(4711u, inconsistency.RadioNumber);
            }
        }

        [Fact]
        public void AndroidTerminalWithoutPhoneIsNotConnected()
        {
            using (var terminal = new Torroza.Terminals.Android.Terminal())
            {
                // No phone folder was created, and the pause gives the terminal time to look for
                // the phone before IsAvaible is read.
                Thread.Sleep(1500);
                Assert.False(terminal.IsAvaible);
                // Connecting anyway still raises an event, so Run returns, leaving no connection
                // and a CommunicationException of type DatabaseReadError.
                Run(terminal, terminal.Connect);
                Assert.False(terminal.IsConnected);
                Assert.Equal(CommunicationErrorTypes.DatabaseReadError, Assert.IsType<CommunicationException>(terminal.Error).CommunicationError);
            }
        }
    }
}
