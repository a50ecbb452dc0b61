namespace Torroza.Controls.SettingsPanel.Views
{
    using Assets.Languages;
    using Assets.Logs;
    using Assets.Settings;
    using Torroza.Controls.SettingsPanel.ViewModels;
    using Torroza.Controls.WindowBase;
    using System;
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// Okno służące do przechowywania ustwień związanych z terminalem
    /// </summary>
    public partial class TerminalSettingsWindow : WindowBase
    {
        public TerminalSettingsWindowViewModel ViewModel
        {
            // This window keeps the view model on its own DataContext, unlike the alarm windows
            // that use LayoutGrid.
            get { return (TerminalSettingsWindowViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }

        #region Events
        /// <summary>
        /// Event wywoływany w momencie otrzymania żądania sprawdzenia dostępności terminala WindowsMobile
        /// </summary>
        public event TerminalSettingsWindowViewModel.WindowsMobileCreationArgs OnWindowsMobileTerminalCheck;

        /// <summary>
        /// Event wywoływany w momencie otrzymania żądania otwarcia wskazanego okna
        /// </summary>
        public event TerminalSettingsWindowViewModel.OpenWindowEventArgs OnOpenWindowCallExecuted;
        #endregion

        #region constructor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public TerminalSettingsWindow()
        {
            this.InitializeComponent();
            // Setting Owner here is what lets CenterOwner in the XAML centre the dialog on the
            // main window.
            this.Owner = Application.Current.MainWindow;
            this.Title = LanguageManager.String("TerminalSettings");
            // This must run after InitializeComponent, because it changes AndroidButton and
            // GridAndroidErrorLog.
            this.CheckAndroidTerminal();

            this.ViewModel = new TerminalSettingsWindowViewModel();
            // Both handlers are attached before Loaded fires, so InitializeData can already raise
            // these events.
            this.ViewModel.OnWindowsMobileTerminalCheck += this.ViewModel_OnWindowsMobileTerminalCheck;
            this.ViewModel.OnOpenWindowCallExecuted += this.ViewModel_OnOpenWindowCallExecuted;

            this.Loaded += this.TerminalSettingsWindow_Loaded;
        }
        #endregion

        #region Event handlers

        #region TerminalSettingsWindow_Loaded

        /// <summary>
        /// Obsługa załadowania okna
        /// </summary>
        /// <param name="sender">objęt wywołujący żądanie</param>
        /// <param name="e">Dane uzupełniające</param>
        private void TerminalSettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes sure the data is initialised only once, even if Loaded
            // fires again.
            this.Loaded -= this.TerminalSettingsWindow_Loaded;
            this.ViewModel.InitializeData();
        }
        #endregion

        #region CheckAndroidTerminal

        /// <summary>
        /// Checks the android terminal.
        /// </summary>
        private void CheckAndroidTerminal()
        {
            // Major version 5 covers Windows XP and Server 2003; there the Android option gets a
            // suffix and its error log is hidden.
            if (Environment.OSVersion.Version.Major == 5)
            {
                this.AndroidButton.Content = string.Format("{0} ({1})",
                    AndroidButton.Content, Assets.Languages.LanguageProvider.GetString("NotAvailableInWinXP"));
                this.GridAndroidErrorLog.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region ViewModel_OnOpenWindowCallExecuted

        /// <summary>
        /// Obsługa żądania otwarcia okna
        /// </summary>
        /// <param name="type">Typ okna jaki powinien zostać otwarty</param>
        private void ViewModel_OnOpenWindowCallExecuted(Classes.WindowsToOpenTypes type)
        {
            if (OnOpenWindowCallExecuted != null)
            {
                OnOpenWindowCallExecuted(type);
            }
        }
        #endregion

        #region ViewModel_OnWindowsMobileTerminalCheck

        /// <summary>
        /// Obsługa żądania sprawdzenia dostępności terminala WindowsMobile
        /// </summary>
        /// <param name="isActiveSyncInstalled">Parametr przechowający informację o dostępności ActiveSync</param>
        /// <returns>Informacja czy terminal jest dostępny i czy może zostać utworzony</returns>
        private bool ViewModel_OnWindowsMobileTerminalCheck(out bool isActiveSyncInstalled)
        {
            // The out parameter must be assigned on every path, so it defaults to true in case
            // nobody is subscribed.
            isActiveSyncInstalled = true;

            if (OnWindowsMobileTerminalCheck != null)
            {
                return OnWindowsMobileTerminalCheck(out isActiveSyncInstalled);
            }

            // With no subscriber the check is logged as an error and the terminal is reported as
            // unavailable.
            Log.Current.Write(string.Format("{0}; {1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name), new Exception("Cannot check WindowsMobileTerminal avillability in - OnWindowsMobileTerminalCheck event not hooked"));

            return false;
        }
        #endregion

        #region BtnOkClick

        /// <summary>
        /// Obsługa kliknięcia przycisku Ok i próba zapisania danych i zamknięcia okna
        /// </summary>
        /// <param name="sender">Obiekt wywołujący żądane</param>
        /// <param name="e">Dane uzupełniające</param>
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel.Validate())
            {
                // Changes are saved only after validation passes; otherwise the window stays open
                // with nothing saved.
                this.ViewModel.SaveChanges();

                this.DialogResult = true;
                // Setting DialogResult already closes a modal dialog, so the following Close only
                // matters for a non-modal one.
                this.Close();
            }
        }
        #endregion

        #region BtnCancelClick

        /// <summary>
        /// Obsługa kliknięcia przycisku Anuluj i zamknięcia okna
        /// </summary>
        /// <param name="sender">Obiekt wywołujący żądane</param>
        /// <param name="e">Dane uzupełniające</param>
        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        #endregion

        #endregion
    }
}
