/*
 * Starts the application: it hooks a global exception logger, initializes file storage and the
 * language tables, enforces the trial limits, shows a splash screen and then runs the main form. A
 * failed trial check or a file manager error ends Main early. When the splash screen reports
 * errors, the main form is skipped, but the converter manager is still disposed. _currentControl
 * links the main form to the exception handler so the handler can show its message on the UI
 * thread.
 */
namespace Torroza
{
    using System;
    using System.Windows.Forms;
    using Torroza.Core.Languages;
    using Torroza.Core.Managers;
    using Torroza.Forms;

    /// <summary>
    /// Program
    /// </summary>
    internal static class Program
    {
        #region Pola i właściwości

        /// <summary>
        /// Set only once the main form exists. Until then the exception handler shows its message
        /// directly.
        /// </summary>
        private static Control _currentControl;

        #endregion Pola i właściwości

        #region Metody

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        private static void Main()
        {
            // Registered before any initialization, so exceptions during start-up are logged too.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Torroza.Controls.Helpers.Program.SetSecurityFlag(1);

            FileManager.Current.Initialize();
            // Constructed before any message box, because the trial and error messages below come
            // from Language.GetString.
            new Language();

            //Sprawdzanie trialu
            if (VersionManager.IsTrialVersion)
            {
                // Pierwsze uruchomienie na urządzeniu
                if (!VersionManager.Current.CheckRegisterTrial())
                {
                    // First run on the device: each error flag ends start-up with its own message,
                    // and the flags are checked in this order.
                    TrialScreen formTrial = new TrialScreen();
                    formTrial.ShowDialog();
                    if (formTrial.HasErrorsInternetConnection)
                    {
                        MessageBox.Show(Language.GetString(1088), Language.GetString(1089));
                        return;
                    }
                    else if (formTrial.HasErrorsDeviceDateTime)
                    {
                        MessageBox.Show(Language.GetString(1090), Language.GetString(1089));
                        return;
                    }
                    else if (formTrial.HasErrorsTrialEnd)
                    {
                        MessageBox.Show(Language.GetString(1091), Language.GetString(1089));
                        return;
                    }

                    formTrial.Dispose();
                }
                // kolejne uruchomienia
                else
                {
                    // Later runs: the usage is updated only after the limit check passes.
                    if (!VersionManager.Current.CheckLimitTrial())
                    {
                        MessageBox.Show(Language.GetString(1092), Language.GetString(1093));
                        return;
                    }
                    else
                        VersionManager.Current.UpdateLimitTrial();
                }
            }

            // Exits without a message when file initialization reported an error.
            if (FileManager.Current.HasError)
            {
                return;
            }

            SplashScreen formSpashScreen = new SplashScreen();
            formSpashScreen.ShowDialog();
            formSpashScreen.Dispose();

            if (!formSpashScreen.HasErrors)
            {
                _currentControl = new MainForm();
                // Application.Run blocks until the main form closes.
                Application.Run(_currentControl as Form);
            }

            // Reached after the main form closes, or when the splash screen reported errors.
            ConverterManager.Current.Dispose();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            LogManager.Current.ErrorLoger.Write((Exception)e.ExceptionObject);

            if (_currentControl != null)
            {
                // Invoke runs the message box on the main form's UI thread, since the exception
                // may have been raised on another thread.
                _currentControl.Invoke(new Action(() => MessageBox.Show(Language.GetString(822))));
            }
            else
            {
                MessageBox.Show(Language.GetString(822));
            }
        }

        #endregion Metody
    }
}
