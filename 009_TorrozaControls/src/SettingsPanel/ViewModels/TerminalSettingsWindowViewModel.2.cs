/*
 * A view model chooses the device terminal type: none, Android or Windows Mobile. The constructor
 * preselects the type from the stored Terminal setting. InitializeData then probes which types are
 * usable, and the host must subscribe OnWindowsMobileTerminalCheck before that call. When an
 * option becomes unavailable while selected, the choice falls back to none. SaveChanges writes the
 * selection back. The help and log commands only ask the host, through OnOpenWindowCallExecuted,
 * to open the matching window.
 */
using System;
using System.Reflection;

using GalaSoft.MvvmLight.Command;

using Torroza.Assets.Logs;
using Torroza.Assets.Settings;
using Torroza.Terminals;
using Torroza.Terminals.Android;
using Torroza.Controls.Classes;


namespace Torroza.Controls.SettingsPanel.ViewModels
{
    public class TerminalSettingsWindowViewModel : Mvvm.ValidateViewModelBase
    {
        #region Declarations
        public delegate void OpenWindowEventArgs(WindowsToOpenTypes type);
        /// <summary>
        /// A handler returns whether Windows Mobile can be selected and reports through the out
        /// parameter whether ActiveSync is installed.
        /// </summary>
        public delegate bool WindowsMobileCreationArgs(out bool isActiveSyncInstalled);

        /// <summary>
        /// Both options start enabled, so the stored choice set in the constructor is never reset
        /// there; they are narrowed only when InitializeData runs the availability test.
        /// </summary>
        private bool _canSelectAndroid = true;
        private bool _canSelectWindowsMobile = true;
        private bool _isNoTerminalSelected;
        private bool _isAndroidSelected;
        private bool _isWindowsMobileSelected;
        private bool _showActiveSyncError;

        private RelayCommand _openLogCommand;
        private RelayCommand _openHelpCommand;

        public event WindowsMobileCreationArgs OnWindowsMobileTerminalCheck;
        public event OpenWindowEventArgs OnOpenWindowCallExecuted;
        #endregion

        #region Properties
        public bool IsNoTerminalSelected
        {
            get { return _isNoTerminalSelected; }
            set
            {
                _isNoTerminalSelected = value;
                OnRadioSelectionChanged();
            }
        }
        public bool IsAndroidSelected
        {
            get { return _isAndroidSelected; }
            set
            {
                _isAndroidSelected = value;
                OnRadioSelectionChanged();
            }
        }
        /// <summary>
        /// The fallback in OnCanSelectAndroidChanged runs before the change notification, so
        /// bindings already see the corrected selection; the setter runs its logic even when the
        /// value is unchanged.
        /// </summary>
        public bool CanSelectAndroid
        {
            get { return _canSelectAndroid; }
            set
            {
                _canSelectAndroid = value;
                OnCanSelectAndroidChanged();
                RaisePropertyChanged("CanSelectAndroid");
            }
        }
        public bool IsWindowsMobileSelected
        {
            get { return _isWindowsMobileSelected; }
            set
            {
                _isWindowsMobileSelected = value;
                OnRadioSelectionChanged();
            }
        }
        public bool CanSelectWindowsMobile
        {
            get { return _canSelectWindowsMobile; }
            set
            {
                _canSelectWindowsMobile = value;
                OnCanSelectWindowsMobileChanged();
                RaisePropertyChanged("CanSelectWindowsMobile");
            }
        }
        /// <summary>
        /// Set from the Windows Mobile check: true when the handler reported ActiveSync as not
        /// installed.
        /// </summary>
        public bool ShowActiveSyncError
        {
            get { return _showActiveSyncError; }
            set
            {
                _showActiveSyncError = value;
                RaisePropertyChanged("ShowActiveSyncError");
            }
        }

        public RelayCommand OpenLogCommand
        {
            // Created on first access and cached, so bindings always get the same command
            // instance.
            get { return _openLogCommand ?? (_openLogCommand = new RelayCommand(OnOpenLogCommandExecuted)); }
        }
        public RelayCommand OpenHelpCommand
        {
            get { return _openHelpCommand ?? (_openHelpCommand = new RelayCommand(OnOpenHelpCommandExecuted)); }
        }
        #endregion

        #region Constructor
        public TerminalSettingsWindowViewModel()
        {
            // Example: a stored Android value sets IsAndroidSelected; a missing setting gives None
            // and selects the "no terminal" option.
            Terminals.Types selectedTerminal = GetInitialTerminalType();
            switch (selectedTerminal)
            {
                case Terminals.Types.WindowsMobile:
                    IsWindowsMobileSelected = true;
                    break;

                case Terminals.Types.Android:
                    IsAndroidSelected = true;
                    break;

                default:
                    IsNoTerminalSelected = true;
                    break;
            }
        }

        /// <summary>
        /// Call only after OnWindowsMobileTerminalCheck is subscribed; otherwise Windows Mobile is
        /// disabled and an error is logged.
        /// </summary>
        public void InitializeData()
        {
            TestTerminalAvillability();
        }
        #endregion


        #region Methods
        private Terminals.Types GetInitialTerminalType()
        {
            // A null result means nothing was saved yet; a non-null value must unbox as
            // Terminals.Types or its underlying integer type, or the cast throws
            // InvalidCastException.
            var resultObject = SettingsManager.LoadSetting(Assets.Settings.Types.Terminal);
            var resultValue = Terminals.Types.None;

            if (resultObject != null)
            {
                resultValue = (Terminals.Types)resultObject;
            }

            return resultValue;
        }

        private void TestTerminalAvillability()
        {
            // On earlier systems Android is disabled without trying to create a terminal.
            if (Environment.OSVersion.Version.Major > 5) // Windows Vista or later
            {
                try
                {
                    // Any exception from constructing or disposing the terminal counts as
                    // unavailable; it is logged with this class and method name.
                    using (var tempAndroidTerminal = new Terminal(false)) { /* here we only test if all nessecery references are here */ };
                    CanSelectAndroid = true;
                }
                catch (Exception exception)
                {
                    Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), exception);
                    CanSelectAndroid = false;
                }
            }
            else
            {
                CanSelectAndroid = false;
            }

            if (OnWindowsMobileTerminalCheck != null)
            {
                bool isInstalled;
                // Example: a handler returning false with isInstalled false disables Windows
                // Mobile, moves a Windows Mobile selection to "no terminal" and shows the
                // ActiveSync error.
                CanSelectWindowsMobile = OnWindowsMobileTerminalCheck(out isInstalled);
                ShowActiveSyncError = !isInstalled;
            }
            else
            {
                // ShowActiveSyncError is left unchanged here.
                CanSelectWindowsMobile = false;
                Log.Current.Write(new Exception("Cannot check WindowsMobileTerminal avillability in - OnWindowsMobileTerminalCheck event not hooked"));
            }
        }

        /// <summary>
        /// Windows Mobile takes precedence over Android if both flags are set; if neither is set,
        /// the result is None regardless of IsNoTerminalSelected.
        /// </summary>
        private Terminals.Types GetSelectedTerminal()
        {
            if (IsWindowsMobileSelected)
            {
                return Terminals.Types.WindowsMobile;
            }
            if (IsAndroidSelected)
            {
                return Terminals.Types.Android;
            }
            return Terminals.Types.None;
        }

        public void SaveChanges()
        {
            // Saves whatever GetSelectedTerminal resolves, including None.
            SettingsManager.SaveSetting(Assets.Settings.Types.Terminal, GetSelectedTerminal());
        }
        #endregion

        #region Events
        /// <summary>
        /// Reached from the CanSelectWindowsMobile setter; it does nothing unless the option turns
        /// unavailable while it is selected.
        /// </summary>
        private void OnCanSelectWindowsMobileChanged()
        {
            if (!CanSelectWindowsMobile && IsWindowsMobileSelected)
            {
                // Clear the Windows Mobile flag as well, since GetSelectedTerminal checks that flag
                // first.
                IsWindowsMobileSelected = false;
                IsNoTerminalSelected = true;
            }
        }

        private void OnCanSelectAndroidChanged()
        {
            if (!CanSelectAndroid && IsAndroidSelected)
            {
                // Same for Android: clear IsAndroidSelected so GetSelectedTerminal cannot return
                // Android.
                IsAndroidSelected = false;
                IsNoTerminalSelected = true;
            }
        }

        /// <summary>
        /// All three flags are announced together, because one change can alter which radio button
        /// should appear checked.
        /// </summary>
        private void OnRadioSelectionChanged()
        {
            RaisePropertyChanged("IsNoTerminalSelected");
            RaisePropertyChanged("IsAndroidSelected");
            RaisePropertyChanged("IsWindowsMobileSelected");
        }

        /// <summary>
        /// Without a subscriber the command does nothing.
        /// </summary>
        private void OnOpenHelpCommandExecuted()
        {
            if (OnOpenWindowCallExecuted != null)
            {
                OnOpenWindowCallExecuted(WindowsToOpenTypes.HelpWindow);
            }
        }

        /// <summary>
        /// Likewise a no-op when no handler is attached.
        /// </summary>
        private void OnOpenLogCommandExecuted()
        {
            if (OnOpenWindowCallExecuted != null)
            {
                OnOpenWindowCallExecuted(WindowsToOpenTypes.ErrorLogWindow);
            }
        }
        #endregion
    }
}
