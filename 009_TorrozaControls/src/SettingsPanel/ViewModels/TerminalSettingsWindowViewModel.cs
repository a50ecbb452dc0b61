/*
 * Shows the terminal types as a set of radio flags, starting from the saved Terminal setting, and
 * saves the chosen option as a Types value in SaveChanges. Whether each option can be chosen is
 * held in a CanSelect flag. InkasentMobile2 (stored as Remote) depends on the remote-terminal
 * access reported by ISonarServerService at construction. Android and SonarMobile1 are tested in
 * InitializeData by constructing their terminal classes. Windows Mobile depends on the
 * OnWindowsMobileTerminalCheck handler, which must be attached before InitializeData runs. The
 * help and log commands open no windows themselves; they raise OnOpenWindowCallExecuted with the
 * window type for the view to handle.
 */
using System;
using System.Reflection;

using Torroza.Assets.Logs;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.Mvvm;
using Torroza.Models;
using Torroza.Models.Models.SonarServer;
using Torroza.Terminals;

using GalaSoft.MvvmLight.Command;

using Autofac;

using Types = Torroza.Terminals.Types;

namespace Torroza.Controls.SettingsPanel.ViewModels
{
    public class TerminalSettingsWindowViewModel : ValidateViewModelBase
    {
        public delegate bool WindowsMobileCreationArgs(out bool isActiveSyncInstalled);

        public delegate void OpenWindowEventArgs(WindowsToOpenTypes type);

        private bool _isNoTerminalSelected;
        public bool IsNoTerminalSelected
        {
            get { return _isNoTerminalSelected; }
            set
            {
                _isNoTerminalSelected = value;
                // Setting one flag does not clear the others. All five are re-notified, and
                // GetSelectedTerminal resolves overlaps by a fixed priority.
                OnRadioSelectionChanged();
            }
        }

        private bool _isAndroidSelected;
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
        /// Android and Windows Mobile start as selectable, while SonarMobile1 starts unselectable
        /// until InitializeData tests it.
        /// </summary>
        private bool _canSelectAndroid = true;
        public bool CanSelectAndroid
        {
            get { return _canSelectAndroid; }
            set
            {
                _canSelectAndroid = value;
                // The fallback runs before the notification, so when the UI sees false the
                // selection has already moved to no terminal.
                OnCanSelectAndroidChanged();
                RaisePropertyChanged(nameof(CanSelectAndroid));
            }
        }

        private bool _isSonarMobile1Selected;
        public bool IsSonarMobile1Selected
        {
            get { return _isSonarMobile1Selected; }
            set
            {
                _isSonarMobile1Selected = value;
                OnRadioSelectionChanged();
            }
        }

        private bool _canSelectSonarMobile1;
        public bool CanSelectSonarMobile1
        {
            get { return _canSelectSonarMobile1; }
            set
            {
                _canSelectSonarMobile1 = value;
                OnCanSelectSonarMobile1Changed();
                RaisePropertyChanged(nameof(CanSelectSonarMobile1));
            }
        }

        private bool _isWindowsMobileSelected;
        public bool IsWindowsMobileSelected
        {
            get { return _isWindowsMobileSelected; }
            set
            {
                _isWindowsMobileSelected = value;
                OnRadioSelectionChanged();
            }
        }

        
        private bool _canSelectWindowsMobile = true;
        
        public bool CanSelectWindowsMobile
        {
            get { return _canSelectWindowsMobile; }
            set
            {
                _canSelectWindowsMobile = value;
                OnCanSelectWindowsMobileChanged();
                RaisePropertyChanged(nameof(CanSelectWindowsMobile));
            }
        }

        /// <summary>
        /// Set from the out value of the Windows Mobile check, as the inverse of whether ActiveSync
        /// is installed.
        /// </summary>
        private bool _showActiveSyncError;
        
        public bool ShowActiveSyncError
        {
            get { return _showActiveSyncError; }
            set
            {
                _showActiveSyncError = value;
                RaisePropertyChanged(nameof(ShowActiveSyncError));
            }
        }
        
        private bool _isInkasentMobile2Selected;
        public bool IsInkasentMobile2Selected
        {
            get { return _isInkasentMobile2Selected; }
            set
            {
                _isInkasentMobile2Selected = value;
                OnRadioSelectionChanged();
            }
        }

        private bool _canSelectInkasentMobile2;
        public bool CanSelectInkasentMobile2
        {
            get { return _canSelectInkasentMobile2; }
            set
            {
                _canSelectInkasentMobile2 = value;
                OnCanSelectWindowsMobileChanged();
                RaisePropertyChanged(nameof(CanSelectInkasentMobile2));
            }
        }

        private RelayCommand _openLogCommand;

        public RelayCommand OpenLogCommand
        {
            // Both commands are created on first access and reused afterwards.
            get { return _openLogCommand ?? (_openLogCommand = new RelayCommand(OnOpenLogCommandExecuted)); }
        }

        private RelayCommand _openHelpCommand;

        public RelayCommand OpenHelpCommand
        {
            get { return _openHelpCommand ?? (_openHelpCommand = new RelayCommand(OnOpenHelpCommandExecuted)); }
        }

        /// <summary>
        /// The handler returns whether Windows Mobile is available and reports through its out
        /// parameter whether ActiveSync is installed.
        /// </summary>
        public event WindowsMobileCreationArgs OnWindowsMobileTerminalCheck;
        public event OpenWindowEventArgs OnOpenWindowCallExecuted;

        public TerminalSettingsWindowViewModel()
        {
            // Assigned to the field before the switch so the Remote case can consult it; this
            // bypasses the setter and its fallback.
            _canSelectInkasentMobile2 = CheckIM2Licence();
            switch (GetInitialTerminalType())
            {
                case Types.Android:
                    IsAndroidSelected = true;
                    break;
                case Types.WindowsMobile6:
                    IsWindowsMobileSelected = true;
                    break;
                case Types.SonarMobile1:
                    IsSonarMobile1Selected = true;
                    break;
                // A saved Remote choice without current access shows as no terminal, and
                // SaveChanges would then store NoTerminal.
                case Types.Remote:
                    if (_canSelectInkasentMobile2)
                    {
                        IsInkasentMobile2Selected = true;
                    }
                    else
                    {
                        IsNoTerminalSelected = true;
                    }
                    break;
                // Covers NoTerminal and any value not listed above.
                default:
                    IsNoTerminalSelected = true;
                    break;
            }
        }

        private bool CheckIM2Licence()
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var sonarServerService = scope.Resolve<ISonarServerService>();

                return sonarServerService.RemoteTerminalAccessGranted;
            }
        }

        /// <summary>
        /// The constructor runs no availability tests, so the view must call this after hooking
        /// OnWindowsMobileTerminalCheck.
        /// </summary>
        public void InitializeData()
        {
            TestTerminalAvillability();
        }

        private Types GetInitialTerminalType()
        {
            var initTerminal = SettingsManager.LoadSetting(Torroza.Assets.Settings.Types.Terminal);
            // A missing setting yields the enum value 0, whichever member that is.
            Types retVal = 0;
            // Unboxing cast: a stored value of another type throws InvalidCastException.
            if (initTerminal != null) retVal = (Types)initTerminal;
            return retVal;
        }

        private void TestTerminalAvillability()
        {
            // For windows xp android not avillable
            if (Environment.OSVersion.Version.Major > 5)
            {
                // The terminal is created and disposed at once; only whether construction throws
                // matters, and any exception is logged and disables the option.
                try
                {
                    using (new Torroza.Terminals.Android.Terminal(false)) { }
                    CanSelectAndroid = true;
                }
                catch (Exception ex)
                {
                    Log.Current.Write(GetType().Name + "; " + MethodBase.GetCurrentMethod().Name, ex);
                    CanSelectAndroid = false;
                }

                try
                {
                    // The cast picks the constructor overload that takes a Func<bool>.
                    using (new Torroza.Terminals.SonarMobile1.Terminal((Func<bool>)null, false)) { }
                    CanSelectSonarMobile1 = true;
                }
                catch (Exception ex)
                {
                    Log.Current.Write(GetType().Name + "; " + MethodBase.GetCurrentMethod().Name, ex);
                    CanSelectSonarMobile1 = false;
                }
            }
            else
            {
                // On Windows major version 5 or lower, both options are disabled without trying to
                // create the terminals.
                CanSelectAndroid = false;
                CanSelectSonarMobile1 = false;
            }


            if (OnWindowsMobileTerminalCheck != null)
            {
                bool activeSync;
                // With several handlers attached, C# returns the return value and out value of the
                // last one invoked.
                CanSelectWindowsMobile = OnWindowsMobileTerminalCheck(out activeSync);
                ShowActiveSyncError = !activeSync;
            }
            else
            {
                // A missing handler disables the option and logs the problem instead of throwing.
                CanSelectWindowsMobile = false;
                Log.Current.Write(new ApplicationException("Cannot check WindowsMobileTerminal avillability in - OnWindowsMobileTerminalCheck event not hooked"));
            }
        }

        private Types GetSelectedTerminal()
        {
            // Priority order: Windows Mobile, Android, SonarMobile1, InkasentMobile2. Example:
            // Android and SonarMobile1 both true yields Android.
            if (IsWindowsMobileSelected) return Types.WindowsMobile6;
            if (IsAndroidSelected) return Types.Android;
            if (IsSonarMobile1Selected) return Types.SonarMobile1;
            if (IsInkasentMobile2Selected) return Types.Remote;
            // IsNoTerminalSelected is not consulted; NoTerminal is the result whenever none of the
            // four flags is set.
            return Types.NoTerminal;
        }

        public void SaveChanges()
        {
            SettingsManager.SaveSetting(Torroza.Assets.Settings.Types.Terminal, GetSelectedTerminal());
        }

        private void OnCanSelectWindowsMobileChanged()
        {
            // The fallback applies only when the lost option is the current selection; both
            // assignments go through setters, which re-notify every flag.
            if (!CanSelectWindowsMobile && IsWindowsMobileSelected)
            {
                IsWindowsMobileSelected = false;
                IsNoTerminalSelected = true;
            }
        }

        private void OnCanSelectAndroidChanged()
        {
            if (!CanSelectAndroid && IsAndroidSelected)
            {
                IsAndroidSelected = false;
                IsNoTerminalSelected = true;
            }
        }

        private void OnCanSelectSonarMobile1Changed()
        {
            if (!CanSelectSonarMobile1 && IsSonarMobile1Selected)
            {
                IsSonarMobile1Selected = false;
                IsNoTerminalSelected = true;
            }
        }

        /// <summary>
        /// Each radio flag may change when one changes, so all five are notified together.
        /// </summary>
        private void OnRadioSelectionChanged()
        {
            RaisePropertyChanged(nameof(IsNoTerminalSelected));
            RaisePropertyChanged(nameof(IsAndroidSelected));
            RaisePropertyChanged(nameof(IsSonarMobile1Selected));
            RaisePropertyChanged(nameof(IsWindowsMobileSelected));
            RaisePropertyChanged(nameof(IsInkasentMobile2Selected));
        }

        private void OnOpenHelpCommandExecuted()
        {
            // Only the window type is passed on; the subscriber decides how to open the window.
            OnOpenWindowCallExecuted?.Invoke(WindowsToOpenTypes.HelpWindow);
        }

        private void OnOpenLogCommandExecuted()
        {
            OnOpenWindowCallExecuted?.Invoke(WindowsToOpenTypes.ErrorLogWindow);
        }
    }
}
