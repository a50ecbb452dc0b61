/*
 * Terminal settings dialog that links its view model to whoever opened the window. It re-raises
 * the view model's open-window and Windows Mobile check events through its own public events. The
 * constructor sets owner and title, adjusts the Android controls on Windows XP-era systems,
 * creates the view model, and wires its events. Data loading waits until the window is loaded. OK
 * saves only after validation succeeds.
 */
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Controls.WindowBase;
using Torroza.Controls.Classes;
using Torroza.Controls.SettingsPanel.ViewModels;

namespace Torroza.Controls.SettingsPanel.Views
{
    /// <summary>
    /// Interaction logic for TerminalSettingsWindow.xaml
    /// </summary>
    public partial class TerminalSettingsWindow : WindowBase.WindowBase
    {
        #region Properties

        public TerminalSettingsWindowViewModel ViewModel
        {
            get { return (TerminalSettingsWindowViewModel)DataContext; }
            set { DataContext = value; }
        }

        #endregion

        /// <summary>
        /// Call to this event comes from ViewModel
        /// Parameter set in this event is used to determine if WindowsMobileTerminal is avillable
        /// </summary>
        public event TerminalSettingsWindowViewModel.WindowsMobileCreationArgs OnWindowsMobileTerminalCheck;
        /// <summary>
        /// Re-raised from the view model's event of the same name, so callers subscribe to the
        /// window rather than to its view model.
        /// </summary>
        public event TerminalSettingsWindowViewModel.OpenWindowEventArgs OnOpenWindowCallExecuted;

        public TerminalSettingsWindow()
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;

            Title = LanguageManager.String("TerminalSettings");

            // Touches only controls, so it can run before the view model exists.
            CheckAndroidTerminal();

            ViewModel = new TerminalSettingsWindowViewModel();
            ViewModel.OnWindowsMobileTerminalCheck += ViewModel_OnWindowsMobileTerminalCheck;
            ViewModel.OnOpenWindowCallExecuted += ViewModel_OnOpenWindowCallExecuted;
            Loaded += TerminalSettingsWindow_Loaded;
        }

        private void TerminalSettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so InitializeData runs only once even if Loaded fires
            // again.
            Loaded -= TerminalSettingsWindow_Loaded;

            // Deferring to Loaded means any handler the caller attaches to this window's events
            // between construction and showing is already in place when InitializeData runs.
            ViewModel.InitializeData();
        }

        private void CheckAndroidTerminal()
        {
            // Major version 5 is the Windows 2000/XP/Server 2003 family. On it, the Android button
            // gets a not-available note and its error log grid is hidden.
            if (System.Environment.OSVersion.Version.Major == 5)
            {
                AndroidButton.Content = $"{AndroidButton.Content} ({LanguageProvider.GetString("NotAvailableInWinXP")})";
                GridAndroidErrorLog.Visibility = Visibility.Collapsed;
            }
        }

        #region EventHandlers

        /// <summary>
        /// Passes the request straight on, and does nothing when no one has subscribed.
        /// </summary>
        private void ViewModel_OnOpenWindowCallExecuted(WindowsToOpenTypes type)
        {
            OnOpenWindowCallExecuted?.Invoke(type);
        }

        /// <summary>
        /// Check helper for WindowsMobile terminal - Passess check to subscriber of this event
        /// </summary>
        /// <returns></returns>
        private bool ViewModel_OnWindowsMobileTerminalCheck(out bool isActiveSyncInstalled)
        {
            // Defaults the out value to true. A subscriber overwrites it, so true stays only in
            // the unsubscribed case, which also returns false.
            isActiveSyncInstalled = true;
            if (OnWindowsMobileTerminalCheck != null)
                return OnWindowsMobileTerminalCheck(out isActiveSyncInstalled);

            // With no subscriber the check cannot be answered, so it is logged and the terminal is
            // reported as unavailable.
            Log.Current.Write($"{GetType().Name}; {System.Reflection.MethodBase.GetCurrentMethod().Name}", 
                              new System.ApplicationException(
                                  $"Cannot check WindowsMobileTerminal avillability in - " +
                                  $"{nameof(OnWindowsMobileTerminalCheck)} event not hooked"));
            return false;
        }

        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            // When validation fails nothing is saved and the dialog stays open.
            if (ViewModel.Validate())
            {
                ViewModel.SaveChanges();
                DialogResult = true;
                Close();
            }
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #endregion
    }
}
