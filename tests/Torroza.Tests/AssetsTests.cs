/*
 * Tests the language manager's culture switching and string lookup, the settings store's save and
 * load checks, and the error log's file output. Each test class first makes sure a program
 * instance is current, since the settings read their version from it. These classes share one
 * collection that xUnit runs apart from all others, because they change process-wide state: the UI
 * culture, saved settings and an environment variable.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Assets.Settings;
using Xunit;
using Types = Torroza.Assets.Settings.Types;

namespace Torroza.Tests
{
    // The program that the settings read their version from (a derived class sets Program.Current).
    class TestProgram : Torroza.Models.Program
    {
        /// <summary>
        /// Versions are fixed, so anything that reads them sees the same values in every run.
        /// </summary>
        public override string AssemblyVersion { get; protected set; } = "1.0.0";
        public override string FullSemVer { get; protected set; } = "1.0.0";

        internal static void Start()
        {
            // Current is shared by the whole process, so a program is made only when none is
            // current; later calls keep the first instance.
            if (Current == null) Current = new TestProgram();
        }
    }

    /// <summary>
    /// With parallelization disabled, no other collection runs at the same time as this one. That
    /// keeps changes to culture, settings, environment variables and the working directory from
    /// leaking into other tests.
    /// </summary>
    [CollectionDefinition("Settings", DisableParallelization = true)]
    public class SettingsCollection { }

    [Collection("Settings")]
    public class AssetsTests
    {
        public AssetsTests() { TestProgram.Start(); }

        [Fact]
        public void LanguageManagerSwitchesTheUiCultureAndReturnsStrings()
        {
            var manager = LanguageManager.Current;
            string changed = null;
            EventHandler<PropertyChangedEventArgs> handler = (s, e) => changed = e.PropertyName;
            LanguageManager.PropertyChangedStatic += handler;
            try
            {
                // Setting a culture raises the static event with the property name. Setting an
                // equal culture a second time raises nothing, which the test checks after clearing
                // changed.
                LanguageManager.UiCulture = new CultureInfo("en-GB");
                Assert.Equal("UiCulture", changed);
                Assert.False(manager.IsPlCulture());
                // A key that has no string comes back as the key itself; passing true makes the
                // same lookup throw instead.
                Assert.Equal("NoSuchKey", manager.GetString("NoSuchKey"));
                Assert.Throws<ApplicationException>(() => manager.GetString("NoSuchKey", true));
                changed = null;
                LanguageManager.UiCulture = new CultureInfo("en-GB");
                Assert.Null(changed);
                LanguageManager.UiCulture = new CultureInfo("pl-PL");
                Assert.True(manager.IsPlCulture());
            }
            finally { LanguageManager.PropertyChangedStatic -= handler; }
        }

        [Fact]
        public void SettingsManagerSavesAndLoadsASettingAndRejectsWrongValues()
        {
            // The random suffix makes the value differ from anything an earlier run saved, so
            // reading it back proves this save took effect.
            var format = "yyyy-MM-dd " + Guid.NewGuid().ToString("N").Substring(0, 4);
            SettingsManager.SaveSetting(Types.ExportDateFormat, format);
            Assert.Equal(format, SettingsManager.LoadSetting(Types.ExportDateFormat));
            // The store is expected to reject a long for ExportVolumeDecimalPlaces and to refuse
            // loading IsStableVersion, each with an ApplicationException.
            Assert.Throws<ApplicationException>(() => SettingsManager.SaveSetting(Types.ExportVolumeDecimalPlaces, 2L));
            Assert.Throws<ApplicationException>(() => SettingsManager.LoadSetting(Types.IsStableVersion));
        }

        [Fact]
        public void LogAppendsAnErrorToTheLogFile()
        {
            var home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // The log file's folder comes from XDG_DATA_HOME, so pointing it at a fresh temporary
            // folder lets the test read the file it expects.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            try
            {
                var log = new Log();
                var file = Path.Combine(home, "Inkasent PC4", "errors.log");
                log.Write("Import", new Exception("first"));
                // This write has no source name but has an inner exception. The file must keep
                // both entries in write order and include the inner message.
                log.Write(new InvalidOperationException("second", new Exception("inner")));
                var text = File.ReadAllText(file);
                Assert.Contains("ExceptionSource: Import", text);
                Assert.True(text.IndexOf("Message: first") < text.IndexOf("Message: second"));
                Assert.Contains("InnerException:", text);
                Assert.Contains("Message: inner", text);
            }
            finally
            {
                // These steps sit in finally, so they run even when an assertion fails.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }
    }
}
