/*
 * View model for the window that adds or edits one collector. It edits the passed IReadsCollector
 * in place through LoginName and Description. Each setter writes the value through, validates it
 * (non-blank and at least 4 characters), and re-queries the save command. On save it hides the
 * view, marks the application busy, and on a background task calls either Add or Update depending
 * on IsNew. It then closes through the dispatcher on both success and failure. The window title
 * also switches on IsNew.
 */
using Autofac;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Models;
using Torroza.Models.Models.ReadsCollectors;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Torroza.Controls.ReadsCollectorsPanel.ViewModels
{
    /// <summary>
    /// Модель представления для редактирования сборщика
    /// </summary>
    public class ReadsCollectorEditViewModel : ValidateViewModelBase
    {
        #region Fields

        /// <summary>
        /// Обрабатываемый сборщик
        /// </summary>
        private IReadsCollector _readsCollector;

        /// <summary>
        /// Команда для сохранения
        /// </summary>
        private RelayCommand _saveCommand;

        /// <summary>
        /// Marshals the close and busy updates back from the save task; Cleanup sets it to null.
        /// </summary>
        private Dispatcher _dispatcher;
        #endregion Fields

        #region Events

        public event EventHandler CloseRequest;
        public event EventHandler HideRequest;

        #endregion Events

        #region Properties
        /// <summary>
        /// Логин
        /// </summary>
        public string LoginName
        {
            // Returns null when there is no collector, so bindings read null instead of throwing.
            get => _readsCollector?.Login;
            set
            {
                // With no collector, assignments are ignored entirely; the write happens before
                // validation, so an invalid value is still stored on the collector.
                if (_readsCollector != null && value != _readsCollector.Login)
                {
                    _readsCollector.Login = value;

                    if (string.IsNullOrWhiteSpace(LoginName))
                    {
                        AddError(nameof(LoginName), LanguageManager.Current.GetString("LoginNameCantBeEmpty"));
                    }
                    else if (LoginName.Length < 4)
                    {
                        // Example: "abc" is non-blank but only 3 characters long, so it gets the
                        // formatted at-least-4 message; "abcd" clears the error.
                        AddError(nameof(LoginName), string.Format(LanguageManager.Current.GetString("FieldMustHaveXOrMoreSigns"), 4));
                    }
                    else
                    {
                        RemoveError(nameof(LoginName));
                    }
                    RaisePropertyChanged(nameof(LoginName));
                    // Keeps the save button's enabled state in step with the value just written.
                    SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
            get => _readsCollector?.Description;
            set
            {
                if (_readsCollector != null && value != _readsCollector.Description)
                {
                    // Same write-then-validate order as LoginName, with the same blank check and
                    // 4-character minimum.
                    _readsCollector.Description = value;

                    if (string.IsNullOrWhiteSpace(Description))
                    {
                        AddError(nameof(Description), LanguageManager.Current.GetString("DescriptionCantBeEmpty"));
                    }
                    else if (Description.Length < 4)
                    {
                        AddError(nameof(Description), string.Format(LanguageManager.Current.GetString("FieldMustHaveXOrMoreSigns"), 4));
                    }
                    else
                    {
                        RemoveError(nameof(Description));
                    }
                    RaisePropertyChanged(nameof(Description));
                    SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }
        /// <summary>
        /// Титлбар окна
        /// </summary>
        public string WindowTitle => _readsCollector?.IsNew == true ? LanguageManager.Current.GetString("AddReadsCollector") : LanguageManager.Current.GetString("EditReadsCollector");

        /// <summary>
        /// Команда для сохранения
        /// </summary>
        public RelayCommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(OnSaveCommandExecuted, CanExecuteSaveCommand));

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        public ReadsCollectorEditViewModel(Dispatcher dispatcher, IReadsCollector readsCollector)
        {
            // The collector is edited in place, so anyone else holding this same instance sees
            // each change as it is typed, whether or not a save ever runs.
            _readsCollector = readsCollector;
            _dispatcher = dispatcher;
        }

        #endregion Constructors

        #region DelegateCommands

        /// <summary>
        /// Выполнение команды - сохранить
        /// </summary>
        private void OnSaveCommandExecuted()
        {
            HideRequest?.Invoke(this, EventArgs.Empty);
            BusyAgregator.IsBusyChanged(this, true);
            // Whether to add or update is decided inside the task, from IsNew at the moment the
            // task runs.
            Task.Factory.StartNew(() =>
            {
                // Each save uses its own lifetime scope, which is disposed when the task ends.
                using (var scope = Program.Container.BeginLifetimeScope())
                {
                    try
                    {
                        var service = scope.Resolve<IReadsCollectorsService>();
                        // New collectors go to Add and existing ones go to Update.
                        if (_readsCollector.IsNew)
                        {
                            service.Add(_readsCollector);
                        }
                        else
                        {
                            service.Update(_readsCollector);
                        }
                        _dispatcher?.Invoke(() =>
                        {
                            OnCloseRequest();
                            BusyAgregator.IsBusyChanged(this, false);
                        });

                    }
                    catch (Exception e)
                    {
                        // On error, the form is closed and the busy state is cleared before the
                        // message box is shown.
                        _dispatcher?.Invoke(() =>
                        {
                            OnCloseRequest();
                            BusyAgregator.IsBusyChanged(this, false);
                            MessageBox.Show(e.Message);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Проверка на доступность выполнения команды - сохранить
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteSaveCommand() => !string.IsNullOrWhiteSpace(LoginName) && LoginName.Length >= 4 && !string.IsNullOrWhiteSpace(Description) && Description.Length >= 4;

        #endregion DelegateCommands

        #region Other methods

        protected virtual void OnCloseRequest()
        {
            CloseRequest?.Invoke(this, EventArgs.Empty);
        }

        public override void Cleanup()
        {
            _dispatcher = null;
            // Also drops the collector reference, after which LoginName and Description read null
            // and their setters do nothing.
            _readsCollector = null;
            CloseRequest = null;
            HideRequest = null;
            base.Cleanup();
        }

        #endregion Other methods
    }
}
