/*
 * Program-wide managers, each a single static Current. FileManager checks that the program's
 * folder is writable and creates the database there. SettingsManager parses the settings file, and
 * VersionManager keeps the trial's start time and run count, checked against an internet time
 * server. LogManager appends error and data logs. Every path starts from
 * FileManager.Current.Folder, so touching any other manager's path first builds FileManager's
 * instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Torroza.Controls.Settings;

namespace Torroza.Core.Managers
{
    /// <summary>The program's files: all of them beside the program.</summary>
    public class FileManager
    {
        public static readonly FileManager Current = new FileManager();

        public string Folder { get; private set; }
        public bool HasError { get; private set; }
        public string DatabaseFilePath { get { return Path.Combine(Folder, "Baza danych.sdf"); } }

        private FileManager()
        {
            // CodeBase is a file URI; LocalPath turns it into a plain path, and that path's
            // directory becomes the folder.
            Folder = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
        }

        public void Initialize()
        {
            try
            {
                HasError = false;
                // The database, settings, trial and logs are written here.
                File.WriteAllText(Path.Combine(Folder, "write.test"), "");
                // Writing and then deleting leaves nothing behind; a folder that can't be written
                // throws into the catch and sets HasError.
                File.Delete(Path.Combine(Folder, "write.test"));
                // A missing database is made anew: saving its version row creates the file, tables and version.
                if (!File.Exists(DatabaseFilePath))
                {
                    var version = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
                    using (var database = new Torroza.Terminals.WindowsMobile.Database.Database(DatabaseFilePath, Assembly.GetExecutingAssembly().GetName().Version))
                    {
                        database.DataSet.Version.Rows.Add(version, version);
                        database.Save();
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures from the write test or the database are logged instead of thrown, and
                // HasError tells callers about them.
                LogManager.Current.ErrorLoger.Write(exception);
                HasError = true;
            }
        }
    }

    public class SettingsManager : Settings
    {
        public static readonly SettingsManager Current = new SettingsManager();

        /// <summary>
        /// The settings file sits beside the program, so building SettingsManager.Current builds
        /// FileManager.Current first.
        /// </summary>
        private SettingsManager() : base(Path.Combine(FileManager.Current.Folder, "Torroza.Mobile.settings")) { }

        public string PortName { get { return Get("PortName", ""); } set { Set("PortName", value); } }
        /// <summary>
        /// Each getter parses the stored text on every read, so a stored ConverterType of "x"
        /// throws FormatException here.
        /// </summary>
        public int ConverterType { get { return int.Parse(Get("ConverterType", "0")); } set { Set("ConverterType", value); } }
        public byte MaxReadsPerDevice { get { return byte.Parse(Get("MaxReadsPerDevice", "1")); } set { Set("MaxReadsPerDevice", value); } }
        public bool MetisServiceOn { get { return bool.Parse(Get("MetisServiceOn", "False")); } set { Set("MetisServiceOn", value); } }
        public IPAddress MetisServiceIp { get { return IPAddress.Parse(Get("MetisServiceIp", "127.0.0.1")); } set { Set("MetisServiceIp", value); } }
        public int MetisServicePort { get { return int.Parse(Get("MetisServicePort", "8080")); } set { Set("MetisServicePort", value); } }
        public string MetisServiceUserName { get { return Get("MetisServiceUserName", ""); } set { Set("MetisServiceUserName", value); } }
        public string MetisServicePassword { get { return Get("MetisServicePassword", ""); } set { Set("MetisServicePassword", value); } }
        public string MetisServiceClientId { get { return Get("MetisServiceClientId", ""); } set { Set("MetisServiceClientId", value); } }
        /// <summary>
        /// Alarms are kept as one comma-joined value; empty pieces are dropped, so an empty setting
        /// gives an empty list.
        /// </summary>
        public List<string> Alarms { get { return new List<string>(Get("Alarms", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)); } set { Set("Alarms", string.Join(",", value.ToArray())); } }
        /// <summary>Internet time source (RFC 868 time protocol), host:port.</summary>
        public string TimeServer { get { return Get("TimeServer", "127.0.0.1:37"); } set { Set("TimeServer", value); } }

        /// <summary>
        /// A user type with no stored password gets a default built from its number, so each type
        /// starts with its own default until one is set.
        /// </summary>
        public string GetPassword(byte userType) { return Get("Password" + userType, new string((char)('0' + userType), 4)); }
        public void SetPassword(byte userType, string password) { Set("Password" + userType, password); }
    }

    /// <summary>The trial: registered once against an internet time, then limited in days and runs.</summary>
    public class VersionManager
    {
        public static readonly VersionManager Current = new VersionManager();

        private const int TrialDays = 30;
        private const int TrialRuns = 100;

        /// <summary>No licence exists for this build.</summary>
        public static bool IsTrialVersion { get { return true; } }

        /// <summary>Device clock minus internet time, from the last CheckInternetTime.</summary>
        public static TimeSpan? InternetDateTimeDifference { get; private set; }

        private static string TrialFile { get { return Path.Combine(FileManager.Current.Folder, "Torroza.Mobile.trial"); } }

        public static bool CheckInternetTime()
        {
            // Cleared first, so a failed check leaves no earlier difference behind.
            InternetDateTimeDifference = null;
            try
            {
                var server = SettingsManager.Current.TimeServer.Split(':');
                // The setting is a host or host:port; without a port, the time protocol's port 37
                // is used.
                using (var client = new TcpClient(server[0], server.Length > 1 ? int.Parse(server[1]) : 37))
                {
                    var stream = client.GetStream();
                    var data = new byte[4];
                    // A read may return fewer bytes than asked, so reading loops until four have
                    // arrived. A zero-byte read means the server closed early, and the check
                    // fails.
                    for (int read = 0, n; read < 4; read += n)
                        if ((n = stream.Read(data, read, 4 - read)) == 0)
                            return false;
                    // The four bytes are big-endian seconds counted from the 1900 epoch below. The
                    // uint cast keeps counts of 2^31 or more from turning negative, as the int
                    // shifts alone would make them.
                    uint seconds = (uint)(data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]);
                    // The difference is positive when the device clock is ahead: a clock five
                    // minutes fast gives plus five minutes.
                    InternetDateTimeDifference = DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
                    return true;
                }
            }
            catch (Exception exception)
            {
                // Any connection or parse failure is logged and returns false, with the difference
                // left null.
                LogManager.Current.ErrorLoger.Write(exception);
                return false;
            }
        }

        public bool CheckRegisterTrial()
        {
            return File.Exists(TrialFile);
        }

        public bool CheckLimitTrial()
        {
            DateTime registered;
            int runs;
            // The trial holds while runs is at most 100 and the clock lies from the registered
            // time up to 30 days after it. A stored count of 100 still passes and 101 fails. A
            // clock set back before registration fails, and so does a missing or unreadable file.
            return Read(out registered, out runs) && runs <= TrialRuns && DateTime.UtcNow >= registered && DateTime.UtcNow < registered.AddDays(TrialDays);
        }

        /// <summary>Registers the trial on the first call and counts each run.</summary>
        public void UpdateLimitTrial()
        {
            DateTime registered;
            int runs;
            if (!Read(out registered, out runs))
            {
                // Registration uses internet time, the device clock minus the difference, so a
                // clock five minutes fast still records the true time. Without a successful
                // CheckInternetTime, the difference counts as zero and the device clock is used.
                registered = DateTime.UtcNow - InternetDateTimeDifference.GetValueOrDefault();
                runs = 0;
            }
            // The file holds two lines: the registration time as UTC ticks, and the run count
            // including this run. The first call therefore writes 1.
            File.WriteAllLines(TrialFile, new[] { registered.Ticks.ToString(), (runs + 1).ToString() });
        }

        private static bool Read(out DateTime registered, out int runs)
        {
            registered = DateTime.MinValue;
            runs = 0;
            try
            {
                // A missing file, a missing line or text that doesn't parse all make Read return
                // false, with MinValue and 0.
                var lines = File.ReadAllLines(TrialFile);
                registered = new DateTime(long.Parse(lines[0]), DateTimeKind.Utc);
                runs = int.Parse(lines[1]);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class Loger
    {
        private readonly string _fileName;

        public bool IsSuspended { get; set; }

        public Loger(string fileName)
        {
            _fileName = fileName;
        }

        public void Write(object entry)
        {
            // A suspended log drops entries; they are not kept for later.
            if (IsSuspended)
                return;
            // Locking the Loger serializes appends to the file from several threads. Each entry is
            // one line that starts with DateTime.Now in the "u" pattern.
            lock (this)
                File.AppendAllText(Path.Combine(FileManager.Current.Folder, _fileName), string.Format("{0:u} {1}\r\n", DateTime.Now, entry));
        }
    }

    public class LogManager
    {
        public static readonly LogManager Current = new LogManager();

        public Loger ErrorLoger { get; private set; }
        public Loger DataLoger { get; private set; }

        private LogManager()
        {
            ErrorLoger = new Loger("Errors.log");
            DataLoger = new Loger("Data.log");
        }
    }
}
