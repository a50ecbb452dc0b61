/*
 * Drives the handheld program's WinForms screens end to end with no compile-time forms reference:
 * the forms assembly is loaded by name, and forms, controls and private fields are reached through
 * dynamic binding and reflection. Run starts an STA thread whose Forms timer, every 100 ms, lists
 * the visible open forms, records a label for each and hands each to the test's answer callback.
 * That callback dismisses message boxes or clicks buttons. Each test first puts the shared
 * singletons (settings, logged user, files) into a known state through Reset, and may load a route
 * database or open a converter. It then shows a form or runs Main, and asserts on the labels,
 * control text, files and converter state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Torroza.Core.Managers;
using Torroza.Core.Users;
using Xunit;

namespace Torroza.Tests
{
    /// <summary>The handheld program's screens, driven on an STA thread; message boxes are answered by the test.</summary>
    [Collection("Mobile")]
    public class MobileTests
    {
        /// <summary>
        /// Read once when the type is initialised; the settings, trial and database files used
        /// below live here.
        /// </summary>
        private static readonly string Folder = FileManager.Current.Folder;

        // The test project has no System.Windows.Forms reference: forms are reached late-bound.
        private static readonly Assembly WinForms = Assembly.Load("System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
        /// <summary>
        /// The program's own assembly, found through a type it defines, so its forms can be created
        /// by name.
        /// </summary>
        private static readonly Assembly Mobile = typeof(FileManager).Assembly;

        private static dynamic Create(string type)
        {
            // The result is dynamic, so every member a test touches on it is bound at run time.
            return Activator.CreateInstance(Mobile.GetType(type));
        }

        /// <summary>Runs the action on an STA thread; every open form is passed to answer (on that thread) until it returns true for it.</summary>
        private static List<string> Run(Action action, Func<dynamic, bool> answer, int seconds = 60)
        {
            // Distinct labels in first-seen order, filled by the timer tick and returned for
            // assertions.
            var shown = new List<string>();
            // An exception left on the worker thread would not fail the test, so it is stored here
            // and rethrown after Join.
            Exception error = null;
            var thread = new Thread(() =>
            {
                // A Forms timer raises Tick through the message loop of the thread that created
                // it. The answer callback therefore runs only while the action pumps messages,
                // through ShowDialog, Application.Run or DoEvents.
                dynamic timer = Activator.CreateInstance(WinForms.GetType("System.Windows.Forms.Timer"));
                timer.Interval = 100;
                EventHandler tick = (s, e) =>
                {
                    var forms = new List<object>();
                    // Open forms are copied into a list first, because answering one can close it
                    // and change OpenForms during the walk.
                    foreach (var form in (System.Collections.IEnumerable)WinForms.GetType("System.Windows.Forms.Application").GetProperty("OpenForms").GetValue(null))
                        forms.Add(form);
                    foreach (dynamic form in forms)
                        if (form.Visible && !form.IsDisposed)
                        {
                            // A message box is labelled with its caption, ": " and the text from
                            // its private msgbox_text field; any other form is labelled with its
                            // type name.
                            string text = IsMessageBox(form) ? form.Text + ": " + Field<string>(form, "msgbox_text") : ((object)form).GetType().Name;
                            if (!shown.Contains(text))
                                shown.Add(text);
                            // Returning true ends this tick's walk; any remaining forms are
                            // offered again on a later tick.
                            if (answer(form))
                                return;
                        }
                };
                ((object)timer).GetType().GetEvent("Tick").AddEventHandler(timer, tick);
                timer.Start();
                // The timer is disposed once the action returns or fails, so no tick runs after
                // it.
                try { action(); }
                catch (Exception e) { error = e; }
                finally { timer.Dispose(); }
            });
            // WinForms needs a single-threaded apartment on the thread that shows forms.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The labels seen so far go into the timeout message, showing how far the screens got.
            Assert.True(thread.Join(TimeSpan.FromSeconds(seconds)), "timed out; seen: " + string.Join(" | ", shown));
            if (error != null)
                throw new Exception("seen: " + string.Join(" | ", shown), error);
            return shown;
        }

        private static bool IsMessageBox(object form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>Answers message boxes with OK/Yes.</summary>
        private static bool Confirm(dynamic form)
        {
            if (!IsMessageBox(form))
                return false;
            // OK, or Yes where the box asks yes or no.
            SetDialogResult(form, Field<object>(form, "msgbox_buttons").ToString().StartsWith("YesNo") ? 6 : 1);
            return true;
        }

        private static void SetDialogResult(object form, int result)
        {
            var property = form.GetType().GetProperty("DialogResult");
            // Enum.ToObject turns the number into the property's own enum type, which is only
            // known at run time.
            property.SetValue(form, Enum.ToObject(property.PropertyType, result));
        }

        private static T Field<T>(object owner, string name)
        {
            // GetField does not return private fields declared on a base type, so each type up the
            // chain is searched in turn.
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            // A name that is not found gives default rather than an error, so the failure shows up
            // later, at the value's first dynamic use.
            return default(T);
        }

        private static dynamic Field(object owner, string name)
        {
            return Field<object>(owner, name);
        }

        private static void Reset(bool trial)
        {
            HandheldDatabaseTests.CopySqliteEngine();
            new Torroza.Core.Languages.Language();
            if (trial)
                File.Delete(Path.Combine(Folder, "Torroza.Mobile.trial"));
            // Each run starts logged out, because User.Current outlives a single test.
            User.Current.LoggedUser = UserTypes.Stranger;
        }

        /// <summary>Runs the program's Main, as started from the command line, on the test's STA thread.</summary>
        private static List<string> RunProgram(Func<dynamic, bool> answer)
        {
            // Main is non-public, static and takes no arguments. An exception from it arrives
            // wrapped in a TargetInvocationException, and Run rethrows it.
            return Run(() => Mobile.GetType("Torroza.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null), answer);
        }

        /// <summary>Clicks a form's button from its message loop (not inside the test's timer tick).</summary>
        private static void Click(dynamic form, string button)
        {
            // The field is read now, during the tick, but PerformClick is queued with BeginInvoke.
            // The tick handler thus returns before any dialog the click opens starts its own modal
            // loop.
            object target = Field(form, button);
            Action click = () => ((dynamic)target).PerformClick();
            form.BeginInvoke(click);
        }

        /// <summary>Runs the program as its first run on a device: the trial registers against the time stand-in.</summary>
        private static List<string> RunFirstStart(Func<dynamic, bool> answer)
        {
            Reset(true);
            // Port 0 lets the system pick a free port, which is read back from the listener's
            // endpoint into the settings.
            var server = TimeServer.Program.Start(0);
            try
            {
                SettingsManager.Current.TimeServer = "127.0.0.1:" + ((System.Net.IPEndPoint)server.LocalEndpoint).Port;
                return RunProgram(answer);
            }
            finally
            {
                // Stopped even when the run fails, so the port is freed for the next test.
                server.Stop();
            }
        }

        [Fact]
        public void ProgramOpensTheMainFormOnlyWithinTheTrialAndExitsOnConfirmSavingSettings()
        {
            var settingsFile = Path.Combine(Folder, "Torroza.Mobile.settings");
            // Deleting the file first means the lines checked later were written during this run.
            File.Delete(settingsFile);
            SettingsManager.Current.MaxReadsPerDevice = 7;
            // First run: the main form opens; Exit asks, Cancel keeps it open, OK ends the program and saves the settings.
            int exits = 0;
            bool asking = false;
            var seen = RunFirstStart(form =>
            {
                if (IsMessageBox(form) && (string)form.Text == "251")
                {
                    // DialogResult 2 is Cancel, so the first answer keeps the main form open; the
                    // second answer, 1 (OK), ends the program.
                    SetDialogResult(form, exits++ == 0 ? 2 : 1);
                    asking = false;
                    return true;
                }
                if (Confirm(form))
                    return true;
                // Exit is clicked only from the main form, once per pending question and at most
                // twice.
                if (((object)form).GetType().Name == "MainForm" && !asking && exits < 2)
                {
                    asking = true;
                    Click(form, "button_Exit");
                }
                return false;
            });
            Assert.Contains("MainForm", seen);
            Assert.Equal(2, exits);
            Assert.Contains("MaxReadsPerDevice=7", File.ReadAllLines(settingsFile));
            // The first run registered the trial against the time server.
            Assert.True(VersionManager.Current.CheckRegisterTrial());

            // Past the trial's limit of runs the program says so and ends.
            for (int i = 0; i < 100; i++)
                VersionManager.Current.UpdateLimitTrial();
            // The run records only that one box.
            Assert.Equal(new[] { "1093: 1092" }, RunProgram(Confirm));

            // Without the time source (the stand-in has stopped) the first run reports no connection and ends.
            Reset(true);
            // The time server setting still points at the port of the listener that has now
            // stopped.
            seen = RunProgram(Confirm);
            Assert.Equal("1089: 1088", seen.Last());
            Assert.DoesNotContain("SplashScreen", seen);
            Assert.False(VersionManager.Current.CheckRegisterTrial());
        }

        [Fact]
        public void MainFormOpensTheConverterOfTheSettingsAndEachScreen()
        {
            UseRouteDatabase();
            using (var converter = new AtWmbus02.Converter())
            {
                SettingsManager.Current.PortName = converter.PortName;
                SettingsManager.Current.ConverterType = 0;
                // Service and installer modes need a service user and the converter; each screen is closed as it opens.
                var buttons = new Queue<string>(new[] { "button_Login", "button_Route", "button_ServiceMode", "button_InstallerMode", "button_BatteryCalculator", "button_Settings", "button_Exit" });
                bool waiting = false;
                string user = null;
                var seen = RunFirstStart(form =>
                {
                    if (Confirm(form))
                        return true;
                    // Any screen other than the main form is closed at once and waiting is
                    // cleared, so the next button may go.
                    if (((object)form).GetType().Name != "MainForm")
                    {
                        form.Close();
                        waiting = false;
                        return true;
                    }
                    // Nothing is clicked until ConverterManager reports the converter open.
                    if (!waiting && buttons.Count > 0 && ConverterManager.Current.IsConverterAvaible)
                    {
                        User.Current.LoggedUser = UserTypes.Serwisant;
                        user = Field(form, "lbl_User").Text;
                        // Exit opens no screen whose closing would clear waiting, so waiting stays
                        // false for it.
                        waiting = buttons.Peek() != "button_Exit";
                        Click(form, buttons.Dequeue());
                    }
                    return false;
                });
                // Message boxes (labels containing ':') and the trial and splash screens are
                // filtered out, leaving the screens in button order.
                Assert.Equal(new[] { "MainForm", "Users", "RoutesManagementForm", "DeviceSelectionForm", "DeviceProfilSelectionForm", "BatteryLifeCalculator", "Settings" },
                    seen.Where(s => !s.Contains(":") && s != "TrialScreen" && s != "SplashScreen").ToArray());
                // The main form shows the logged-in user's caption (string 152 for the service user) in text 156.
                Assert.Equal("156 152", user);
                // Once Main has returned, the converter is no longer open.
                Assert.False(ConverterManager.Current.IsConverterAvaible);
            }
        }

        /// <summary>Pumps the thread's messages until the condition holds.</summary>
        private static void Until(Func<bool> condition, int seconds = 15)
        {
            // DoEvents processes the thread's pending messages, so the form's own handlers run
            // while the test waits.
            var doEvents = WinForms.GetType("System.Windows.Forms.Application").GetMethod("DoEvents");
            // The condition is checked after each pump, 20 ms apart, and the assertion fails the
            // test once the deadline passes.
            for (var end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(20))
            {
                Assert.True(DateTime.Now < end, "condition not met in time");
                doEvents.Invoke(null, null);
            }
        }

        [Fact]
        public void SettingsChooseTheConverterReadAndWriteItAndAreSaved()
        {
            Reset(false);
            User.Current.LoggedUser = UserTypes.Serwisant;
            var settingsFile = Path.Combine(Folder, "Torroza.Mobile.settings");
            // The converter starts with an AFC offset of 17, which the read below shows as 17 /
            // 1.7 = 10.
            using (var converter = new AtWmbus02.Converter { AfcOffset = 17 })
            {
                // An empty port name, so choosing the port below is a real change.
                SettingsManager.Current.PortName = "";
                SettingsManager.Current.ConverterType = 0;
                File.Delete(settingsFile);
                var seen = Run(() =>
                {
                    var settings = Create("Torroza.Forms.Settings");
                    settings.Show();
                    var tabs = Field(settings, "tabControl1");
                    // The form's Enabled flag serves as the busy signal: each operation is awaited
                    // until it reads true again.
                    Func<bool> done = () => (bool)settings.Enabled;
                    // The stand-in's port and then the second converter type: each is opened and answers the status.
                    Field(settings, "portNamesComboBox").SelectedItem = converter.PortName;
                    // The wait ends when the status bar names the chosen port.
                    Until(() => (string)Field(settings, "statusBar").Text == "366 " + converter.PortName);
                    Field(settings, "comboBoxConverterType").SelectedIndex = 1;
                    Until(done);
                    Assert.Equal(AT.Models.Devices.Types.AtWmbus021, (AT.Models.Devices.Types)ConverterManager.Current.Converter.Type);

                    // The AFC offset: the converter keeps 1.7 times the offset shown.
                    tabs.SelectedTab = Field(settings, "tabPage_Afc");
                    Field(settings, "button_OdczytAfc").PerformClick();
                    Until(done);
                    Assert.Equal(10m, (decimal)Field(settings, "numericUpDown_Afc").Value);
                    // Writing -20 stores -20 × 1.7 = -34 in the converter.
                    Field(settings, "numericUpDown_Afc").Value = -20m;
                    Field(settings, "button_ZapiszAfc").PerformClick();
                    Until(done);
                    Assert.Equal(-34, converter.AfcOffset);

                    // The AES key: more than 32 digits or a non-hex digit is refused.
                    tabs.SelectedTab = Field(settings, "tabPage_Aes");
                    var key = Field(settings, "textBox_KluczAES");
                    var save = Field(settings, "button_ZapiszKlucz");
                    // Thirty-three digits, one too many, so the save button stays disabled.
                    key.Text = "00112233445566778899AABBCCDDEEFF0";
                    Assert.False((bool)save.Enabled);
                    // Thirty-two digits, but G is not a hex digit.
                    key.Text = "00112233445566778899AABBCCDDEEFG";
                    Assert.False((bool)save.Enabled);
                    // Lower case is accepted, and the key reaches the converter as the 16 bytes
                    // 0x00, 0x11 up to 0xFF.
                    key.Text = "00112233445566778899aabbccddeeff";
                    save.PerformClick();
                    Until(done);
                    Assert.Equal(Enumerable.Range(0, 16).Select(i => (byte)(i * 0x11)).ToArray(), converter.AesKey);
                    Assert.Equal("1031", (string)Field(settings, "statusBar").Text);

                    // The device status is shown in a message box.
                    tabs.SelectedTab = Field(settings, "tabPage_Common");
                    Field(settings, "btn_DevInfo").PerformClick();
                    Until(done);
                    settings.Close();
                }, Confirm);
                Assert.Contains(seen, s => s.StartsWith("78: 162 2\r\n161 5"));
                // The form saves them on a worker thread as it closes.
                for (int i = 0; i < 100 && !(File.Exists(settingsFile) && File.ReadAllLines(settingsFile).Contains("ConverterType=1")); i++)
                    Thread.Sleep(50);
                Assert.Contains("PortName=" + converter.PortName, File.ReadAllLines(settingsFile));
                Assert.Contains("ConverterType=1", File.ReadAllLines(settingsFile));
                // Disposed inside the using block, before the converter itself.
                ConverterManager.Current.Dispose();
            }
        }

        [Fact]
        public void MetisSettingsCancelledTurnTheIntegrationOffOnlyWhereConnectingToTheServiceFailed()
        {
            Reset(false);
            // A loopback listener on a free port takes the place of the integration service, and
            // the settings start with the integration on.
            var service = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            service.Start();
            SettingsManager.Current.MetisServiceIp = System.Net.IPAddress.Loopback;
            SettingsManager.Current.MetisServicePort = ((System.Net.IPEndPoint)service.LocalEndpoint).Port;
            SettingsManager.Current.MetisServiceOn = true;
            Run(() =>
            {
                var settings = Create("Torroza.Forms.Settings");
                settings.Show();
                var integration = Field(settings, "checkBox_MetisIntegration");
                // While the listener accepts connections, the edit form opens and is closed by the
                // answer callback, and the integration stays checked.
                Field(settings, "button_MetisIntegrationSettings").PerformClick();
                Assert.True((bool)integration.Checked);
                // With the listener stopped the next connection fails, and the cancelled edit form
                // then turns the integration off.
                service.Stop();
                Field(settings, "button_MetisIntegrationSettings").PerformClick();
                Assert.False((bool)integration.Checked);
                settings.Close();
            }, form =>
            {
                // Any other form goes to Confirm; the edit form is closed without saving.
                if (((object)form).GetType().Name != "MetisServiceSettingsEditForm")
                    return Confirm(form);
                form.Close();
                return true;
            });
        }

        [Fact]
        public void SplashScreenOpensTheHandheldDatabase()
        {
            Reset(false);
            // With the database file gone, the splash screen must create it.
            File.Delete(FileManager.Current.DatabaseFilePath);
            FileManager.Current.Initialize();
            dynamic splash = null;
            // ShowDialog runs a modal loop on the STA thread, so the timer can answer any box the
            // splash screen raises.
            Run(() => { splash = Create("Torroza.Forms.SplashScreen"); splash.ShowDialog(); }, Confirm);
            Assert.False((bool)splash.HasErrors);
            Assert.True(File.Exists(FileManager.Current.DatabaseFilePath));
        }

        [Fact]
        public void UsersLogInOutAndChangePasswords()
        {
            Reset(false);
            // User type 3 starts with the password 3333, so the change below is visible.
            SettingsManager.Current.SetPassword(3, "3333");
            var seen = Run(() =>
            {
                var users = Create("Torroza.Forms.Users");
                var list = Field(users, "cbx_User");
                var password = Field(users, "textBox_Hasło");
                users.Show();
                foreach (var type in new[] { UserTypes.Serwisant, UserTypes.Administrator, UserTypes.Inkasent })
                {
                    // The list index is the user type minus one.
                    list.SelectedIndex = (int)type - 1;
                    // A wrong password must leave the user a Stranger before the right one logs
                    // in.
                    password.Text = "wrong";
                    Field(users, "btn_Log").PerformClick();
                    Assert.Equal(UserTypes.Stranger, User.Current.LoggedUser);
                    password.Text = SettingsManager.Current.GetPassword((byte)type);
                    Field(users, "btn_Log").PerformClick();
                    Assert.Equal(type, User.Current.LoggedUser);
                    Assert.True(Field(users, "panel_LogOut").Visible);
                    Field(users, "btn_LogOut").PerformClick();
                    Assert.Equal(UserTypes.Stranger, User.Current.LoggedUser);
                }

                // Index 2 logs in type 3 again before its password is changed.
                list.SelectedIndex = 2;
                password.Text = SettingsManager.Current.GetPassword(3);
                Field(users, "btn_Log").PerformClick();
                Field(users, "comboBox1").SelectedIndex = 1;
                Field(users, "tbx_OldPassword").Text = "bad";
                Field(users, "tbx_NewPassword").Text = "4321";
                Field(users, "btn_ChangePswd").PerformClick();
                // A wrong old password leaves the stored password as it was.
                Assert.NotEqual("4321", SettingsManager.Current.GetPassword(3));
                Field(users, "tbx_OldPassword").Text = SettingsManager.Current.GetPassword(3);
                Field(users, "tbx_NewPassword").Text = "4321";
                Field(users, "btn_ChangePswd").PerformClick();
                Assert.Equal("4321", SettingsManager.Current.GetPassword(3));
                users.Close();
            }, Confirm);
            // A message box with an empty caption and the text 23 appeared during the run.
            Assert.Contains(": 23", seen);
            // User.Current outlives the test, so it is logged out here.
            User.Current.LoggedUser = UserTypes.Stranger;
        }

        /// <summary>The handheld database of HandheldDatabaseTests (one route, two meters) as the program's database.</summary>
        private static void UseRouteDatabase(int deviceType = 13)
        {
            // A unique temporary folder, so the database is created fresh; it is copied over the
            // program's database and the folder is removed.
            var dir = Path.Combine(Path.GetTempPath(), "mobile-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            File.Copy(HandheldDatabaseTests.CreateDatabase(dir, deviceType), FileManager.Current.DatabaseFilePath, true);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void InstallerModeChoosesAProfile()
        {
            Reset(false);
            Run(() =>
            {
                var installer = Create("Torroza.InstallationMode.DeviceProfilSelectionForm");
                installer.Show();
                Field(installer, "List").SelectedIndex = 0;
                Field(installer, "Action").PerformClick();
                Assert.Equal(AT.Models.Devices.Types.AtWmbus01, (AT.Models.Devices.Types)installer.SelectedProfile);
                installer.Close();
            }, Confirm);
        }

        /// <summary>
        /// The route database with two AT-WMBUS-16-1 meters (W1 radio 12345678, W2 87654321), the converter stand-in
        /// opened as the program opens the one in its settings, and a telegram of each meter queued on it (W1 first).
        /// </summary>
        private static void WithConverterRelayingBothMeters(Action<AtWmbus02.Converter> test)
        {
            Reset(false);
            UseRouteDatabase((int)AT.Models.Devices.Types.AtWmbus161);
            using (var converter = new AtWmbus02.Converter())
            {
                SettingsManager.Current.PortName = converter.PortName;
                SettingsManager.Current.ConverterType = 0;
                // Opens the converter from the port name and type just set.
                ConverterManager.Current.SetConverter();
                Assert.True(ConverterManager.Current.IsConverterAvaible);
                var telegram = DeviceFactoryTests.Telegram(new byte[2], DeviceFactoryTests.T1Block().Skip(2).ToArray());
                converter.Telegrams.Enqueue(DeviceFactoryTests.WithBlockCrcs(telegram));
                // Bytes 4 to 7 become 21 43 65 87, the radio number 87654321 with its digit pairs
                // reversed, so the second queued telegram comes from W2.
                new byte[] { 0x21, 0x43, 0x65, 0x87 }.CopyTo(telegram, 4);
                converter.Telegrams.Enqueue(DeviceFactoryTests.WithBlockCrcs(telegram));
                // The manager is disposed even when the test fails, so a later test can open a
                // converter again.
                try { test(converter); }
                finally { ConverterManager.Current.Dispose(); }
            }
        }

        [Fact]
        public void RouteIsReadThroughTheConverterIntoTheHandheldDatabase()
        {
            // W1 already holds one read, the most the settings allow: only W2 takes a read.
            SettingsManager.Current.MaxReadsPerDevice = 1;
            WithConverterRelayingBothMeters(converter => Run(() =>
            {
                var form = Create("Torroza.Routes.Forms.RoutesManagementForm");
                form.Show();
                Field(form, "List").SelectedIndex = 0;
                Field(form, "Action").PerformClick();
                Assert.Equal("1113 1", (string)Field(form, "Status").Text);
                form.Close();
            }, Confirm));
            // The read is in the file.
            Run(() =>
            {
                // A new form reloads the route list, so its text shows what the first run stored
                // in the database file.
                var form = Create("Torroza.Routes.Forms.RoutesManagementForm");
                Assert.Equal("Route 1: 2 1111, 1113 2", (string)Field(form, "List").Items[0]);
                form.Close();
            }, Confirm);
        }

        [Fact]
        public void ServiceModeReadsTheChosenDeviceOnly()
        {
            WithConverterRelayingBothMeters(converter => Run(() =>
            {
                var form = Create("Torroza.ServiceMode.DeviceSelectionForm");
                form.Show();
                // Index 1 selects W2, whose telegram is second in the converter's queue.
                Field(form, "List").SelectedIndex = 1;
                Field(form, "Action").PerformClick();
                Assert.Equal("1113 1", (string)Field(form, "Status").Text);
                Assert.Equal("AtWmbus161 W1 (12345678) 1113 1", (string)Field(form, "List").Items[0]);
                Assert.Equal("AtWmbus161 W2 (87654321) 1113 1", (string)Field(form, "List").Items[1]);
                form.Close();
            }, Confirm));
        }

        [Fact]
        public void BatteryCalculatorCountsFramesForTheInputs()
        {
            Reset(false);
            var seen = Run(() =>
            {
                var calculator = Create("Torroza.Forms.BatteryLifeCalculator");
                calculator.Show();
                Field(calculator, "nud_OkresRamkiWmbus").Value = 60;
                Field(calculator, "nud_OkresRamkiCfg").Value = 30;
                Field(calculator, "nud_LiczbaDniPracyWMiesiącu").Value = 30;
                Field(calculator, "nud_LiczbaGodzinPracy").Value = 24;
                Assert.Equal("11", Field(calculator, "tbx_LiczbaBajtów").Text);
                var blocks = ((IEnumerable<object>)Field(calculator, "checkBoxPanel_KonfiguracjaWmbus").CheckBoxes).Cast<dynamic>().ToList();
                // Indexes 2 and 4 are the third and fifth blocks; together they add 20 bytes,
                // taking the count from 11 to 31.
                blocks[2].Checked = true;
                blocks[4].Checked = true;
                Assert.Equal("31", Field(calculator, "tbx_LiczbaBajtów").Text);
                ((object)calculator).GetType().GetMethod("menuItem_Oblicz_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(calculator, new object[] { null, EventArgs.Empty });
                calculator.Close();
            }, Confirm);
            Assert.Contains(seen, s => s.Contains("297 43200 14 1339200"));
        }
    }
}
