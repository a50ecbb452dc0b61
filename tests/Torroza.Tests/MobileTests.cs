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
        private static readonly string Folder = FileManager.Current.Folder;

        // The test project has no System.Windows.Forms reference: forms are reached late-bound.
        private static readonly Assembly WinForms = Assembly.Load("System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
        private static readonly Assembly Mobile = typeof(FileManager).Assembly;

        private static dynamic Create(string type)
        {
            return Activator.CreateInstance(Mobile.GetType(type));
        }

        /// <summary>Runs the action on an STA thread; every open form is passed to answer (on that thread) until it returns true for it.</summary>
        private static List<string> Run(Action action, Func<dynamic, bool> answer, int seconds = 60)
        {
            var shown = new List<string>();
            Exception error = null;
            var thread = new Thread(() =>
            {
                dynamic timer = Activator.CreateInstance(WinForms.GetType("System.Windows.Forms.Timer"));
                timer.Interval = 100;
                EventHandler tick = (s, e) =>
                {
                    var forms = new List<object>();
                    foreach (var form in (System.Collections.IEnumerable)WinForms.GetType("System.Windows.Forms.Application").GetProperty("OpenForms").GetValue(null))
                        forms.Add(form);
                    foreach (dynamic form in forms)
                        if (form.Visible && !form.IsDisposed)
                        {
                            string text = IsMessageBox(form) ? form.Text + ": " + Field<string>(form, "msgbox_text") : ((object)form).GetType().Name;
                            if (!shown.Contains(text))
                                shown.Add(text);
                            if (answer(form))
                                return;
                        }
                };
                ((object)timer).GetType().GetEvent("Tick").AddEventHandler(timer, tick);
                timer.Start();
                try { action(); }
                catch (Exception e) { error = e; }
                finally { timer.Dispose(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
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
            property.SetValue(form, Enum.ToObject(property.PropertyType, result));
        }

        private static T Field<T>(object owner, string name)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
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
            User.Current.LoggedUser = UserTypes.Stranger;
        }

        [Fact]
        public void TrialRegistersOnlyAgainstTheTimeServerAndEndsAtItsLimit()
        {
            Reset(true);
            var server = TimeServer.Program.Start(0);
            try
            {
                SettingsManager.Current.TimeServer = "127.0.0.1:" + ((System.Net.IPEndPoint)server.LocalEndpoint).Port;
                Assert.False(VersionManager.Current.CheckRegisterTrial());
                dynamic trial = null;
                Run(() => { trial = Create("Torroza.Forms.TrialScreen"); trial.ShowDialog(); }, Confirm);
                Assert.False((bool)(trial.HasErrorsInternetConnection || trial.HasErrorsDeviceDateTime || trial.HasErrorsTrialEnd));
                Assert.True(VersionManager.Current.CheckRegisterTrial());
                Assert.True(VersionManager.Current.CheckLimitTrial());
                Assert.InRange(VersionManager.InternetDateTimeDifference.Value.TotalSeconds, -5, 5);

                // Each run counts; past the limit of runs the trial no longer holds.
                for (int i = 0; i < 100; i++)
                    VersionManager.Current.UpdateLimitTrial();
                Assert.False(VersionManager.Current.CheckLimitTrial());
            }
            finally
            {
                server.Stop();
            }

            // Without the time source the first run reports no connection.
            Reset(true);
            dynamic noServer = null;
            Run(() => { noServer = Create("Torroza.Forms.TrialScreen"); noServer.ShowDialog(); }, Confirm);
            Assert.True((bool)noServer.HasErrorsInternetConnection);
            Assert.False(VersionManager.Current.CheckRegisterTrial());
        }

        [Fact]
        public void SplashScreenOpensTheHandheldDatabase()
        {
            Reset(false);
            File.Delete(FileManager.Current.DatabaseFilePath);
            FileManager.Current.Initialize();
            dynamic splash = null;
            Run(() => { splash = Create("Torroza.Forms.SplashScreen"); splash.ShowDialog(); }, Confirm);
            Assert.False((bool)splash.HasErrors);
            Assert.True(File.Exists(FileManager.Current.DatabaseFilePath));
        }

        [Fact]
        public void UsersLogInOutAndChangePasswords()
        {
            Reset(false);
            SettingsManager.Current.SetPassword(3, "3333");
            var seen = Run(() =>
            {
                var users = Create("Torroza.Forms.Users");
                var list = Field(users, "cbx_User");
                var password = Field(users, "textBox_Hasło");
                users.Show();
                foreach (var type in new[] { UserTypes.Serwisant, UserTypes.Administrator, UserTypes.Inkasent })
                {
                    list.SelectedIndex = (int)type - 1;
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

                list.SelectedIndex = 2;
                password.Text = SettingsManager.Current.GetPassword(3);
                Field(users, "btn_Log").PerformClick();
                Field(users, "comboBox1").SelectedIndex = 1;
                Field(users, "tbx_OldPassword").Text = "bad";
                Field(users, "tbx_NewPassword").Text = "4321";
                Field(users, "btn_ChangePswd").PerformClick();
                Assert.NotEqual("4321", SettingsManager.Current.GetPassword(3));
                Field(users, "tbx_OldPassword").Text = SettingsManager.Current.GetPassword(3);
                Field(users, "tbx_NewPassword").Text = "4321";
                Field(users, "btn_ChangePswd").PerformClick();
                Assert.Equal("4321", SettingsManager.Current.GetPassword(3));
                users.Close();
            }, Confirm);
            Assert.Contains(seen, s => s.EndsWith("Błędne hasło."));
            User.Current.LoggedUser = UserTypes.Stranger;
        }

        /// <summary>The handheld database of HandheldDatabaseTests (one route, two meters) as the program's database.</summary>
        private static void UseRouteDatabase()
        {
            var dir = Path.Combine(Path.GetTempPath(), "mobile-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            File.Copy(HandheldDatabaseTests.CreateDatabase(dir), FileManager.Current.DatabaseFilePath, true);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RoutesListTheHandheldDatabaseWithDevicesAndReads()
        {
            Reset(false);
            UseRouteDatabase();
            Run(() =>
            {
                var form = Create("Torroza.Routes.Forms.RoutesManagementForm");
                form.Show();
                var routes = Field(form, "List");
                Assert.Equal("Route 1: 2 Urządzenia, Odczytów: 1", (string)routes.Items[0]);
                routes.SelectedIndex = 0;
                Assert.Equal(2, (int)Field(form, "Details").Items.Count);
                Assert.Equal("CalviVo W1 (12345678) Odczytów: 1", (string)Field(form, "Details").Items[0]);
                form.Close();
            }, Confirm);
        }

        [Fact]
        public void ServiceAndInstallerModesChooseADeviceAndAProfile()
        {
            Reset(false);
            UseRouteDatabase();
            Run(() =>
            {
                var service = Create("Torroza.ServiceMode.DeviceSelectionForm");
                service.Show();
                Field(service, "List").SelectedIndex = 1;
                Assert.Equal("W2", (string)service.SelectedDevice["SerialNumber"]);
                service.Close();

                var installer = Create("Torroza.InstallationMode.DeviceProfilSelectionForm");
                installer.Show();
                Field(installer, "List").SelectedIndex = 0;
                Field(installer, "Action").PerformClick();
                Assert.Equal(AT.Models.Devices.Types.AtWmbus01, (AT.Models.Devices.Types)installer.SelectedProfile);
                installer.Close();
            }, Confirm);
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
                blocks[2].Checked = true;
                blocks[4].Checked = true;
                Assert.Equal("31", Field(calculator, "tbx_LiczbaBajtów").Text);
                ((object)calculator).GetType().GetMethod("menuItem_Oblicz_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(calculator, new object[] { null, EventArgs.Empty });
                calculator.Close();
            }, Confirm);
            Assert.Contains(seen, s => s.Contains("Ramek WMBus w miesiącu: 43200 (14 dBm), bajtów: 1339200"));
        }
    }
}
