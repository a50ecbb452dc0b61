/*
 * View model for a window that sets a new password for one collector, identified only by its topic
 * id. Each password setter validates its own value, records or clears an error, and then
 * re-queries the save command. Saving is enabled only when no errors remain and both entries
 * match. On save it asks the view to hide, marks the application busy, and calls the service on a
 * background task. It then returns to the UI thread through the dispatcher to close and clear the
 * busy state, also showing the error message on failure.
 */
using Autofac;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Models;
using Torroza.Models.Models.ReadsCollectors;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Torroza.Controls.ReadsCollectorsPanel.ViewModels
{
    /// <summary>
    /// Модель представления для смены пароля сборщика
    /// </summary>
    public class ChangePasswordViewModel : ValidateViewModelBase
    {
        #region Fields

        /// <summary>
        /// Команда для сохранения
        /// </summary>
        private RelayCommand _saveCommand;
        /// <summary>
        /// Идентификатор сборщика
        /// </summary>
        private readonly Guid _topicId;
        /// <summary>
        /// Пароль
        /// </summary>
        private string _password1;
        /// <summary>
        /// Пароль - повторное ввода
        /// </summary>
        private string _password2;

        /// <summary>
        /// Used to marshal the close and busy-state updates back from the background save task;
        /// Cleanup sets it to null.
        /// </summary>
        private Dispatcher _dispatcher;
        #endregion Fields

        #region Events

        /// <summary>
        /// Raised once the save finishes, whether it succeeded or failed, so the view can close.
        /// </summary>
        public event EventHandler CloseRequest;
        /// <summary>
        /// Raised first when saving starts, before the background work begins, so the view can hide
        /// while the application is busy.
        /// </summary>
        public event EventHandler HideRequest;

        #endregion Events

        #region Properties

        /// <summary>
        /// Пароль
        /// </summary>
        public string Password1
        {
            get => _password1;
            set
            {
                // Assigning the same value skips validation and all notifications.
                if (value != _password1)
                {
                    _password1 = value;
                    // Проверка на длину, цифры и регистр букв
                    if (string.IsNullOrWhiteSpace(Password1) || Password1.Length < 8 || !Password1.Any(c => char.IsDigit(c)) || !Password1.Any(c => char.IsUpper(c)) || !Password1.Any(c => char.IsLower(c)))
                    {
                        // Reached when the value is blank, shorter than 8 characters, or lacks a
                        // digit, an uppercase letter or a lowercase letter; for example "abcdefg1"
                        // fails because it has no uppercase letter, while "Abcdefg1" passes.
                        AddError(nameof(Password1), LanguageManager.Current.GetString("PasswordNotCorrect"));
                    }
                    else
                    {
                        RemoveError(nameof(Password1));
                    }

                    RaisePropertyChanged(nameof(Password1));
                    // CanExecuteSaveCommand reads HasErrors and both passwords, so without this
                    // the save button would keep its old enabled state.
                    SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Пароль - повторное ввода
        /// </summary>
        public string Password2
        {
            get => _password2;
            set
            {
                if (value != _password2)
                {
                    _password2 = value;

                    // Проверка на длину, цифры и регистр букв
                    if (string.IsNullOrWhiteSpace(Password2) || Password2.Length < 8 || !Password2.Any(c => char.IsDigit(c)) || !Password2.Any(c => char.IsUpper(c)) || !Password2.Any(c => char.IsLower(c)))
                    {
                        // The second entry is checked against the same rules independently;
                        // whether it matches Password1 is checked only when the save command is
                        // queried.
                        AddError(nameof(Password2), LanguageManager.Current.GetString("PasswordNotCorrect"));
                    }
                    else
                    {
                        RemoveError(nameof(Password2));
                    }
                    RaisePropertyChanged(nameof(Password2));
                    SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Титлбар окна
        /// </summary>
        public string WindowTitle => LanguageManager.Current.GetString("ChangingPassword");

        /// <summary>
        /// Команда для сохранения
        /// </summary>
        public RelayCommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(OnSaveCommandExecuted, CanExecuteSaveCommand));

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        public ChangePasswordViewModel(Dispatcher dispatcher, Guid topicId)
        {
            _topicId = topicId;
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
            // The service call runs on a thread-pool thread so the UI stays responsive; Password1
            // is read when the task runs, not when the command fires.
            Task.Factory.StartNew(() =>
            {
                // Each save gets its own lifetime scope, disposed when the task finishes, so the
                // resolved service lives only for this one call.
                using (var scope = Program.Container.BeginLifetimeScope())
                {
                    try
                    {
                        var service = scope.Resolve<IReadsCollectorsService>();
                        service.ChangePassword(_topicId, Password1);
                        // Null-conditional call: if Cleanup has already cleared the dispatcher,
                        // the close request and the busy reset are both skipped.
                        _dispatcher?.Invoke(() =>
                        {
                            OnCloseRequest();
                            BusyAgregator.IsBusyChanged(this, false);
                        });
                    }
                    catch (Exception e)
                    {
                        // The failure path also closes the window and clears the busy state, then
                        // shows the exception message to the user.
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
        private bool CanExecuteSaveCommand() => !HasErrors && !string.IsNullOrWhiteSpace(Password1) && Password1 == Password2;

        #endregion DelegateCommands

        #region Other methods

        protected virtual void OnCloseRequest()
        {
            CloseRequest?.Invoke(this, EventArgs.Empty);
        }
        public override void Cleanup()
        {
            // With the dispatcher cleared, a save that is still running skips its UI callbacks;
            // clearing the events releases their subscribers.
            _dispatcher = null;
            CloseRequest = null;
            HideRequest = null;
            base.Cleanup();
        }

        #endregion Other methods
    }
}
