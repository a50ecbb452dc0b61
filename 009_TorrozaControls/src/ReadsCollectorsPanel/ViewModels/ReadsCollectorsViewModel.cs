/*
 * View model for the collectors list panel. It loads every collector from the service into a
 * sortable collection, both on construction and on refresh. The add and edit actions open an edit
 * window and reload the whole list when that window closes. The password action opens a separate
 * window. Delete calls the service directly with the selected collector's TopicId and then removes
 * that item from the list. Every change of selection re-queries the commands, since edit, delete
 * and password change all require a selection.
 */
using Autofac;
using GalaSoft.MvvmLight.Command;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.NaturalSort;
using Torroza.Controls.Mvvm;
using Torroza.Controls.ReadsCollectorsPanel.Views;
using Torroza.Models;
using Torroza.Models.Models.ReadsCollectors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;

namespace Torroza.Controls.ReadsCollectorsPanel.ViewModels
{
    /// <summary>
    /// Модель представления для Сборщиков
    /// </summary>
    public class ReadsCollectorsViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Выбранный элемент
        /// </summary>
        private IReadsCollector _selected;

        /// <summary>
        /// Команда обновления
        /// </summary>
        private RelayCommand _refreshCommand;
        /// <summary>
        /// Команда добавления
        /// </summary>
        private RelayCommand _addCommand;

        /// <summary>
        /// Команда редактирования сборщика
        /// </summary>
        private RelayCommand _updateCommand;

        /// <summary>
        /// Удалить
        /// </summary>
        private RelayCommand _deleteCommand;

        /// <summary>
        /// Сменить пароль
        /// </summary>
        private RelayCommand _changePasswordCommand;

        /// <summary>
        /// Диспетчер для синхронизации потоков
        /// </summary>
        private Dispatcher _dispatcher;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Коллекция
        /// </summary>
        public SortableObservableCollection<IReadsCollector> Collection => _collection;
        /// <summary>
        /// Backing field, declared after its property; Dispose sets it to null, after which
        /// Collection returns null.
        /// </summary>
        private SortableObservableCollection<IReadsCollector> _collection = new SortableObservableCollection<IReadsCollector>();

        /// <summary>
        /// Выбранный элемет
        /// </summary>
        public IReadsCollector Selected
        {
            get => _selected;
            set
            {
                // There is no equality check, so every assignment, even of the same item, raises
                // the notification and re-queries the commands.
                _selected = value;
                RaisePropertyChanged(nameof(Selected));
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Команда обновления
        /// </summary>
        public RelayCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new RelayCommand(OnRefreshCommandExecuted, CanExecuteRefreshCommand));

        /// <summary>
        /// Команда добавления
        /// </summary>
        public RelayCommand AddCommand => _addCommand ?? (_addCommand = new RelayCommand(OnAddCommandExecuted, CanExecuteAddCommand));

        /// <summary>
        /// Команда редактирования сборщика
        /// </summary>
        public RelayCommand UpdateCommand => _updateCommand ?? (_updateCommand = new RelayCommand(OnUpdateCommandExecuted, CanExecuteUpdateCommand));

        /// <summary>
        /// Команда удаления
        /// </summary>
        public RelayCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new RelayCommand(OnDeleteCommandExecuted, CanExecuteDeleteCommand));

        /// <summary>
        /// Команда смены пароля
        /// </summary>
        public RelayCommand ChangePasswordCommand => _changePasswordCommand ?? (_changePasswordCommand = new RelayCommand(OnChangePasswordCommandExecuted, CanExecuteChangePasswordCommand));


        #endregion Properties

        #region Constructors
        public ReadsCollectorsViewModel(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
            // The list is loaded synchronously in the constructor, so construction waits for the
            // service call on the caller's thread.
            OnRefreshCommandExecuted();
        }

        #endregion Constructors

        #region DelegateCommands

        /// <summary>
        /// Проверка на доступность выполнения команды - обновить
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteRefreshCommand() => true;

        /// <summary>
        /// Выполнение команды - обновить
        /// </summary>
        private void OnRefreshCommandExecuted()
        {
            // A short-lived scope is used for the read only; it is disposed once the list has been
            // filled.
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<IReadsCollectorsService>();
                // Clearing before adding makes refresh a full reload rather than a merge; if Get
                // or the enumeration of its result throws, the list stays empty or only partly
                // filled.
                Collection.Clear();
                foreach (var collector in service.Get())
                {
                    Collection.Add(collector);
                }
            }
        }


        /// <summary>
        /// Проверка на доступность выполнения команды - Добавить
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteAddCommand() => true;

        /// <summary>
        /// Выполнение команды - Добавить
        /// </summary>
        private void OnAddCommandExecuted()
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<IReadsCollectorsService>();

                // The collector from service.Create() is handed to the edit window; nothing is
                // written to the service at this point.
                var window = new ReadsCollectorEditWindow(service.Create());
                // Reloading on Closed picks up whatever the window saved, and it also runs when
                // the window closes without saving.
                window.Closed += (sender, args) =>
                {
                    OnRefreshCommandExecuted();
                };
                window.Show();

            }

        }

        /// <summary>
        /// Проверка на доступность выполнения команды - обновить
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteUpdateCommand() => Selected != null;

        /// <summary>
        /// Выполнение команды - Обновить
        /// </summary>
        private void OnUpdateCommandExecuted()
        {
            // The guard is repeated because Execute can be invoked without CanExecute being
            // consulted first.
            if (Selected != null)
            {
                // The listed object itself, not a copy, is passed to the window; the reload on
                // Closed then replaces the list with fresh data from the service.
                var window = new ReadsCollectorEditWindow(Selected);
                window.Closed += (sender, args) =>
                {
                    OnRefreshCommandExecuted();
                };
                window.Show();
            }
        }

        /// <summary>
        /// Проверка на доступность выполнения команды - удаления
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteDeleteCommand() => Selected != null;

        /// <summary>
        /// Выполнение команды - Удаления
        /// </summary>
        private void OnDeleteCommandExecuted()
        { 
            // Deletion asks for no confirmation here and runs synchronously on the calling thread.
            if (Selected != null)
            {
                using (var scope = Program.Container.BeginLifetimeScope())
                {
                    try
                    {
                        var service = scope.Resolve<IReadsCollectorsService>();

                        // The service delete runs before the local removal, so if it throws, the
                        // item stays in the list and only the message box appears.
                        service.Delete(Selected.TopicId);
                        // Removes just this item instead of doing a full reload.
                        Collection.Remove(Selected);
                        
                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show(e.Message);
                    }
                }

                // Clears the busy flag after both success and failure.
                BusyAgregator.IsBusyChanged(this, false);
            }
        }

        /// <summary>
        /// Проверка на доступность выполнения команды - Смены пароля
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteChangePasswordCommand() => Selected != null;

        /// <summary>
        /// Выполнение команды - Смены пароля
        /// </summary>
        private void OnChangePasswordCommandExecuted()
        {
            if (Selected != null)
            {
                // The window receives only the TopicId; unlike add and edit, no Closed handler is
                // attached, so the list is not reloaded afterwards.
                var window = new ChangePasswordWindow(Selected.TopicId);


                window.Show();
            }
        }

        /// <summary>
        /// Событие - выбор изменен
        /// </summary>
        private void OnSelectionChanged()
        {
            // Re-queries CanExecute so bound buttons enable or disable as soon as the selection
            // changes.
            AddCommand.RaiseCanExecuteChanged();
            UpdateCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            ChangePasswordCommand.RaiseCanExecuteChanged();
        }

        #endregion DelegateCommands

        #region Other methods

        protected override void Dispose(bool disposing)
        {
            // Drops the collection and dispatcher references before the base disposal runs.
            _collection = null;
            _dispatcher = null;
            base.Dispose(disposing);
        }

        #endregion Other methods
    }
}
