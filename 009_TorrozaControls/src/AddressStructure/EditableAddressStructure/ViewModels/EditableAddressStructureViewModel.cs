/*
 * Keeps an editable tree of address nodes (groups, buildings, staircases, locals) and measurement
 * points in step with a local database. Every command is created on first access, and most of its
 * can-execute checks depend on the type of `Selected`. Adding a node shows a modal dialog, saves
 * the node with `SaveAsNew`, and then registers a view model in `AllNodes`, `AllNodesDictionary`
 * and the parent's `Childrens`. Edits and deletes run on a `BackgroundWorker` held in the shared
 * `_backgroundWorker` field, with `BusyAgregator` switched on before the work and off in the
 * completion handler. After a delete the whole tree is reloaded through `SetDatabase` and the
 * expanded nodes are expanded again. Requests to view readings, and the results of edits and
 * deletes, are passed to the host through events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.HierarchicalData;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Controls.AddressStructure.CheckableAddressStructure;
using Torroza.Controls.AddressStructure.EditableAddressStructure.Views;
using Torroza.Controls.Reports.WaterBilance;
using Torroza.Database.Local;
using Torroza.Models.Routes;
using GalaSoft.MvvmLight.Command;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    /// <summary>
    /// Основная ViewModel
    /// </summary>
    public sealed class EditableAddressStructureViewModel : AddressStructureViewModelBase
    {
        #region Поля
        /// <summary>
        /// Показать данные измерений
        /// </summary>
        private RelayCommand _showMeasurementReadingsCommand;

        /// <summary>
        /// Показать данные диагностики
        /// </summary>
        private RelayCommand _showDiagnositicReadingsCommand;
        
        /// <summary>
        /// Показать данные тревог
        /// </summary>
        private RelayCommand _showAlarmReadingsCommand;
        
        /// <summary>
        /// Добавление группы
        /// </summary>
        private RelayCommand _addGroupCommand;

        /// <summary>
        /// Добавление здания
        /// </summary>
        private RelayCommand _addBuildingCommand;

        /// <summary>
        /// Добавление квартиры
        /// </summary>
        private RelayCommand _addLocalCommand;
        
        /// <summary>
        /// Добавление лестничной клетки
        /// </summary>
        private RelayCommand _addStaircaseCommand;
        
        /// <summary>
        /// Добавление точки учета
        /// </summary>
        private RelayCommand _addMeasurementPointCommand;
        
        /// <summary>
        /// Подчененные приборы
        /// </summary>
        private RelayCommand _showChildMetersCommand;

        /// <summary>
        /// Сохраненный параметр
        /// </summary>
        private AT.Models.Devices.MeasuredValue? _savedMeasuredValue;

        /// <summary>
        /// Сохраненный параметр
        /// </summary>
        private LocationTypes? _savedLocation;

        /// <summary>
        /// Сохраненный параметр
        /// </summary>
        private AT.Models.Devices.Types? _savedDeviceType;

        /// <summary>
        /// Сохраненный параметр
        /// </summary>
        private Enum _savedDeviceModel;
        
        /// <summary>
        /// Редактирование параметров
        /// </summary>
        private RelayCommand<object> _editCommand;

        /// <summary>
        /// Замена прибора
        /// </summary>
        private RelayCommand _deviceExchangeCommand;

        /// <summary>
        /// Сальдо по прибору
        /// </summary>
        private RelayCommand _measurementPointBalanceCommand;

        /// <summary>
        /// Команда удаление
        /// </summary>
        private RelayCommand _deleteCommand;
        
        /// <summary>
        /// Поток обработки операций с узлами
        /// </summary>
        private BackgroundWorker _backgroundWorker;

        /// <summary>
        /// Holds the address nodes removed by the most recent delete worker.
        /// `_backgroundWorkerDelete_DoWork` sets it and
        /// `_backgroundWorkerDelete_RunWorkerCompleted` reads it to raise `AddressNodesRemove` and
        /// then clears it. It stays null when the delete removed only measurement points or failed
        /// before the address-node step.
        /// </summary>
        private IAddressNode[] _wasDeleteaddressNode;

        #endregion

        #region События

        /// <summary>
        /// Открыть просмотр данных измерений
        /// </summary>
        public event ShowReadingHandler ShowMeasurementReading;
        
        /// <summary>
        /// Открыть просмотр данных диагностики
        /// </summary>
        public event ShowReadingHandler ShowDiagnositicReading;
        
        
        /// <summary>
        /// Открыть просмотр данных тревог
        /// </summary>
        public event ShowReadingHandler ShowAlarmReading;

        /// <summary>
        /// удаление точки учета
        /// </summary>
        public event AddressNodesModifyHandler AddressNodesRemove;

        /// <summary>
        /// Изменить точки учета
        /// </summary>
        public event AddressNodesModifyHandler AddressNodesModify;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Инициализация внешняя перезагрузка не активна
        /// </summary>
        public EditableAddressStructureViewModel()
            : this(false)
        {
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="externalReloadCollectionHandled">Флаг внешняя перезагрузка активна</param>
        public EditableAddressStructureViewModel(bool? externalReloadCollectionHandled)
            : base(externalReloadCollectionHandled)
        {
        }

        #endregion
        
        #region Команды

        /// <summary>
        /// Показать данные измерений
        /// </summary>
        public RelayCommand ShowMeasurementReadingsCommand
        {
            get
            {
                // The getter caches the command, so every caller gets the same instance.
                // `RaiseAllCanExecuteChanged` relies on this: raising CanExecuteChanged only
                // reaches controls bound to this cached instance. The show-readings commands have
                // no CanExecute predicate, so they are always enabled, and their handlers check
                // the selection themselves.
                return _showMeasurementReadingsCommand ?? (_showMeasurementReadingsCommand = new RelayCommand(OnShowMeasurementReadings));
            }
        }

        /// <summary>
        /// Показать данные диагностики
        /// </summary>
        public RelayCommand ShowDiagnositicReadingsCommand
        {
            get
            {
                return _showDiagnositicReadingsCommand ?? (_showDiagnositicReadingsCommand = new RelayCommand(OnShowDiagnositicReadings));
            }
        }
        
        /// <summary>
        /// Показать данные тревог
        /// </summary>
        public RelayCommand ShowAlarmReadingsCommand
        {
            get
            {
                return _showAlarmReadingsCommand ?? (_showAlarmReadingsCommand = new RelayCommand(OnShowAlarmReadings));
            }
        }
        
        /// <summary>
        /// Добавление группы
        /// </summary>
        public RelayCommand AddGroupCommand
        {
            get
            {
                // A group can be added only when nothing is selected, because `AddAddressNode`
                // puts a parentless group into `RootNodes`.
                return _addGroupCommand ?? (_addGroupCommand = new RelayCommand(OnAddGroup, CanAddGroup));
            }
        }

        /// <summary>
        /// Добавление здания
        /// </summary>
        public RelayCommand AddBuildingCommand
        {
            get
            {
                // Enabled whenever an address node of any type is selected. The parent's type is
                // not checked against the type of the new node.
                return _addBuildingCommand ?? (_addBuildingCommand = new RelayCommand(OnAddBuilding, CanAddBuilding));
            }
        }

        /// <summary>
        /// Добавление квартиры
        /// </summary>
        public RelayCommand AddLocalCommand
        {
            get
            {
                return _addLocalCommand ?? (_addLocalCommand = new RelayCommand(OnAddLocal, CanAddLocal));
            }
        }
        
        /// <summary>
        /// Добавление лестничной клетки
        /// </summary>
        public RelayCommand AddStaircaseCommand
        {
            get
            {
                return _addStaircaseCommand ?? (_addStaircaseCommand = new RelayCommand(OnAddStaircase, CanAddStaircase));
            }
        }
        
        /// <summary>
        /// Добавление точки учета
        /// </summary>
        public RelayCommand AddMeasurementPointCommand
        {
            get
            {
                return _addMeasurementPointCommand ?? (_addMeasurementPointCommand = new RelayCommand(OnAddMeasurementPoint, CanAddMeasurementPoint));
            }
        }
        
        /// <summary>
        /// Показать подчиненные приборы
        /// </summary>
        public RelayCommand ShowChildMetersCommand
        {
            get
            {
                // Enabled only for a selected measurement point that is a water meter (see
                // `CanShowChildMeters`).
                return _showChildMetersCommand ?? (_showChildMetersCommand = new RelayCommand(ShowChildMetersCommandExec, CanShowChildMeters));
            }
        }
        
        /// <summary>
        /// Редактирование параметров
        /// </summary>
        public RelayCommand<object> EditCommand
        {
            get
            {
                // The command takes a parameter, but `CanEdit` ignores it and looks only at
                // whether something is selected.
                return _editCommand ?? (_editCommand = new RelayCommand<object>(OnEdit, CanEdit));
            }
        }
        
        /// <summary>
        /// Замена прибора
        /// </summary>
        public RelayCommand DeviceExchangeCommand
        {
            get
            {
                return _deviceExchangeCommand ?? (_deviceExchangeCommand = new RelayCommand(OnDeviceExchange, CanDeviceExchange));
            }
        }

        /// <summary>
        /// Сальдо по прибору
        /// </summary>
        public RelayCommand MeasurementPointBalanceCommand
        {
            get
            {
                // Balance is enabled only for a selected measurement point view model that is a
                // water meter and whose `Node.MainMeter` is set. Every cast in the lambda reads
                // `Selected` again.
                return _measurementPointBalanceCommand ?? (_measurementPointBalanceCommand = new RelayCommand(OnMeasurementPointBalance, () => Selected is MeasurementPointNodeViewModel && ((MeasurementPointNodeViewModel)Selected).IsWatermeter && ((MeasurementPointNodeViewModel)Selected).Node.MainMeter));
            }
        }
        
        /// <summary>
        /// Команда удаление
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = new RelayCommand(OnDelete, CanDelete));
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Проверить адресный узел на существование
        /// </summary>
        /// <param name="addressNode">Проверяемый адресный узел</param>
        /// <param name="parent">Родительский адресный узел</param>
        /// <returns><c>true</c> если адресного узла данного типа и имени еще не существует</returns>
        public bool ValidateEditAddresNodeName(IAddressNode addressNode, IAddressNode parent)
        {
            if (addressNode == null)
                throw new ArgumentNullException("addressNode");
            // At root level (parent null), the siblings are the entities of the address-node view
            // models in `RootNodes`. Otherwise they are the parent's `Childrens`, filtered to
            // instances of `AddressNode`.
            var childrens = parent == null ? RootNodes.OfType<AddressNodeViewModel>().Select(s => s.Node).ToArray() : parent.Childrens.OfType<AddressNode>().ToArray();
            // Returns false when any sibling has the same `Name` and `Type`. For example, if the
            // parent already holds a building named "5", a new building "5" fails the check, but a
            // staircase "5" passes because its type differs.
            return !childrens.Any(e => e != null && e.Name == addressNode.Name && e.Type == addressNode.Type);
        }

        /// <summary>
        /// Открыть просмотр данных измерений
        /// </summary>
        private void OnShowMeasurementReadings()
        {
            // The event fires only when there is a subscriber and the selection is a measurement
            // point; in every other case the command does nothing.
            if (ShowMeasurementReading != null && Selected is MeasurementPointNodeViewModel)
                ShowMeasurementReading(((Selected as MeasurementPointNodeViewModel).Node));
        }

        /// <summary>
        /// Открыть просмотр данных диагностики
        /// </summary>
        private void OnShowDiagnositicReadings()
        {
            if (ShowDiagnositicReading != null && Selected is MeasurementPointNodeViewModel)
                ShowDiagnositicReading(((Selected as MeasurementPointNodeViewModel).Node));
        }
        
        /// <summary>
        /// Открыть просмотр данных тревог
        /// </summary>
        private void OnShowAlarmReadings()
        {
            if (ShowAlarmReading != null && Selected is MeasurementPointNodeViewModel)
                ShowAlarmReading(((Selected as MeasurementPointNodeViewModel).Node));
        }

        #region Добавление группы

        /// <summary>
        /// Добавление группы
        /// </summary>
        private void OnAddGroup()
        {
            // Adding a group, building, local or staircase differs only in the type passed to
            // `AddAddressNode`.
            AddAddressNode(AddressNodeTypes.Group);
        }

        /// <summary>
        /// Возможно ли добавление группы
        /// </summary>
        /// <returns>Добавление возможно</returns>
        private bool CanAddGroup()
        {
            // True only when there is no selection.
            return Selected == null;
        }

        #endregion

        #region Добавление здания

        /// <summary>
        /// Добавление здания
        /// </summary>
        private void OnAddBuilding()
        {
            AddAddressNode(AddressNodeTypes.Building);
        }

        /// <summary>
        /// Возможно ли добавление здания
        /// </summary>
        /// <returns>Добавление возможно</returns>
        private bool CanAddBuilding()
        {
            // A measurement-point selection returns false here, so these child types can be added
            // only under an address node.
            return Selected is AddressNodeViewModel;
        }

        #endregion

        #region Добавление квартиры

        /// <summary>
        /// Добавление квартиры
        /// </summary>
        private void OnAddLocal()
        {
            AddAddressNode(AddressNodeTypes.Local);
        }

        /// <summary>
        /// Возможно ли добавление квартиры
        /// </summary>
        /// <returns>Добавление возможно</returns>
        private bool CanAddLocal()
        {
            return Selected is AddressNodeViewModel;
        }
        
        #endregion

        #region Добавление лестничной клетки

        /// <summary>
        /// Добавление лестничной клетки
        /// </summary>
        private void OnAddStaircase()
        {
            AddAddressNode(AddressNodeTypes.Staircase);
        }

        /// <summary>
        /// Возможно ли добавление лестничной клетки
        /// </summary>
        /// <returns>Добавление возможно</returns>
        private bool CanAddStaircase()
        {
            return Selected is AddressNodeViewModel;
        }
        
        #endregion

        #region Добавление адресного узла

        /// <summary>
        /// Добавление адреса
        /// </summary>
        /// <param name="addressNodeType">Тип адресного узла</param>
        private void AddAddressNode(AddressNodeTypes addressNodeType)
        {
            // The result is null when nothing is selected, which is the only state `CanAddGroup`
            // allows. For the other node types their CanExecute checks guarantee an address node
            // here.
            AddressNodeViewModel parentAddressNode = Selected as AddressNodeViewModel;

            var addressNode = new AddressNodeNew
            {
                Type = addressNodeType,
            };
            // The validator lambda captures the parent, so the duplicate-name check in
            // `ValidateEditAddresNodeName` compares against the future siblings of the new node.
            var window = new AddressNodeEditWindow(addressNode, s => ValidateEditAddresNodeName(s, (parentAddressNode != null) ? parentAddressNode.Node : null), true);
            window.ShowDialog();
            
            // Only a DialogResult of true continues. A null or false result leaves both the
            // database and the tree untouched.
            if (window.DialogResult.HasValue)
            {
                if (window.DialogResult.Value)
                {
                    try
                    {
                        // The parent link is set before `SaveAsNew`, so the stored entity is
                        // created already attached to its parent.
                        if (parentAddressNode?.Node != null)
                            addressNode.Parent = parentAddressNode.Node;
                        // `SaveAsNew` returns the saved entity, and the view model is built from
                        // that entity rather than from the dialog copy.
                        var addedNode = addressNode.SaveAsNew(Database);
                        var addedAddressNodeModel = new AddressNodeViewModel(this, addedNode);
                        // The new view model must be in both `AllNodes` and `AllNodesDictionary`:
                        // other methods look nodes up by `Key` in the dictionary and scan
                        // `AllNodes` for validation and filtering.
                        AllNodes.Add(addedAddressNodeModel);
                        AllNodesDictionary.Add(addedAddressNodeModel.Key, addedAddressNodeModel);
                        if (parentAddressNode != null)
                        {
                            // Links in both directions and expands the parent so that the new
                            // child is visible.
                            parentAddressNode.Childrens.Add(addedAddressNodeModel);
                            addedAddressNodeModel.Parent = parentAddressNode;
                            parentAddressNode.IsExpanded = true;
                        }
                        else if (addressNodeType == AddressNodeTypes.Group)
                            RootNodes.Add(addedAddressNodeModel);
                        // Clears the old selection first so that only the new node is selected;
                        // `RootNodes.Sort()` then reorders the top level after a possible new
                        // group.
                        if(Selected != null)
                            Selected.IsSelected = false;
                        addedAddressNodeModel.IsSelected = true;
                        RootNodes.Sort();
                    }
                    catch (Exception ex)
                    {
                        // Any exception from saving or inserting is logged under the class and
                        // method name and shown in a localized error box. Parts already done
                        // before the failure are left as they are.
                        Log.Current.Write(GetType().Name + @"; " + MethodBase.GetCurrentMethod().Name, ex);
                        MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("AddressPointCreateError"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        #endregion

        #region Показать подчиненные приборы

        /// <summary>
        /// Показать подчиненные приборы
        /// </summary>
        private void ShowChildMetersCommandExec()
        {
            // The command's CanExecute already requires a measurement point, but the selection is
            // re-checked here and the method returns on anything else.
            var selected = (Selected as MeasurementPointNodeViewModel);
            if (selected == null)
                return;
            // `mainMeasurementPoints` is the whole chain of points above the selected one, used
            // below to exclude them from the candidates.
            var mainMeasurementPoints = GetMainMeasurementPoints(selected.Node);
            // A candidate must differ from `selected`. Its measured value must match, or else both
            // must be a cold- or hot-water volume (`&&` binds before `||`, so cold and hot mix
            // freely). It must have no main point or already belong to `selected`, and it must not
            // be above `selected` in the chain. Example: if A is B's main point and B is selected,
            // A is excluded, which prevents the loop A→B→A.
            var checkableMeasurementPoints = AllNodes.OfType<MeasurementPointNodeViewModel>().Where(e => e != selected && (new[] { AT.Models.Devices.MeasuredValue.ColdWaterVolume, AT.Models.Devices.MeasuredValue.HotWaterVolume }.Contains(selected.Node.MeasuredValue) && new[] { AT.Models.Devices.MeasuredValue.ColdWaterVolume, AT.Models.Devices.MeasuredValue.HotWaterVolume }.Contains(e.Node.MeasuredValue) || e.Node.MeasuredValue == selected.Node.MeasuredValue) && (e.Node.MainMeasurementPoint == null || e.Node.MainMeasurementPoint == selected.Node) && !mainMeasurementPoints.Contains(e.Node)).Select(s => s.Node).ToArray();
            // The current direct subordinates are passed to the picker along with the candidates
            // and all address nodes.
            var submeasurementPoints = GetSubMeasurementPoint(selected);
            var addressNodes = AllNodes.OfType<AddressNodeViewModel>().Select(s => s.Node).ToArray();

            // Returns before the busy flag is set, so the no-candidates case needs no cleanup.
            if (!checkableMeasurementPoints.Any())
            {
                MessageBox.Show(LanguageManager.String("NoMeasurementPoints"), LanguageManager.String("Warning"));
                return;
            }
            var mPointsPicker = new MeasurePointsPickerWindow(checkableMeasurementPoints, submeasurementPoints, addressNodes)
            {
                Title = $"{LanguageManager.String("SubMesurementPointsMeter")}: {LanguageManager.String(selected.Node.Type.ToString())} {selected.Node.RadioNumber}",
            };
            var result = mPointsPicker.ShowDialog();
            // The busy flag is raised after the dialog closes, whatever the outcome. Each branch
            // below clears it in its own completion handler.
            BusyAgregator.IsBusyChanged(this, true);    
            if (result.HasValue && result.Value)
            {
                // A null result from the picker is treated as an empty selection. The worker then
                // detaches every current subordinate, because none of them is in the checked set.
                var checkedMeasurePoints = mPointsPicker.GetCheckedMeasurePoints() ?? new IMeasurementPoint[0];
                
                var dw = new BackgroundWorker();
                dw.DoWork += assignMainMeasurementPoint_DoWork;
                // The completion handler refreshes the selected node from its entity and then
                // disposes the picker and the worker. It runs after
                // `assignMainMeasurementPoint_DoWork` has saved.
                dw.RunWorkerCompleted += (ss, ee) =>
                {
                    selected.RefreshProperties(selected.Entity);
                    mPointsPicker.Dispose();
                    dw.Dispose();
                    BusyAgregator.IsBusyChanged(this, false);
                };
                dw.RunWorkerAsync(checkedMeasurePoints);
            }
            else
            {
                var dw = new BackgroundWorker();
                dw.DoWork += (sss, eee) =>
                {
                    // On cancel, the worker only sleeps for 700 ms, so the busy indicator stays on
                    // for that long before the picker is disposed.
                    System.Threading.Thread.Sleep(700);
                };
                dw.RunWorkerCompleted += (ssss, eeee) =>
                {
                    mPointsPicker.Dispose();
                    dw.Dispose();
                    BusyAgregator.IsBusyChanged(this, false);
                };
                dw.RunWorkerAsync(null);
            }
        }

        /// <summary>
        /// Назначить главную точку учета
        /// </summary>
        /// <param name="sender">Поток</param>
        /// <param name="e">Параметры</param>
        private void assignMainMeasurementPoint_DoWork(object sender, DoWorkEventArgs e)
        {
            // `Selected` is read again here on the worker thread rather than captured from the
            // caller. If it is no longer a measurement point, or the argument is not an
            // `IMeasurementPoint` array, nothing changes.
            var checkableMeasurementPoints = e.Argument as IMeasurementPoint[];
            var selected = (Selected as MeasurementPointNodeViewModel);
            if (selected == null || checkableMeasurementPoints == null)
                return;
            foreach (var mp in checkableMeasurementPoints)
            {
                // Step order: point each chosen point at `selected`, call
                // `Database.AssignMainMeasurementPoint`, clear the main link on former
                // subordinates that were not chosen, then `SaveChanges`. Example: subordinates {B,
                // C} and checked {C, D} give C and D main = selected, and B main = null.
                if (mp.MainMeasurementPoint != selected.Node)
                    mp.MainMeasurementPoint = selected.Node;
            }

            Database.AssignMainMeasurementPoint(checkableMeasurementPoints, selected.Node);
            foreach (var item in GetSubMeasurementPoint(selected).Where(point => !checkableMeasurementPoints.Contains(point)).ToArray())
            {
                item.MainMeasurementPoint = null;
            }
            Database.SaveChanges();
        }

        /// <summary>
        /// Получить подчиненные точки учета
        /// </summary>
        /// <param name="measurementPointNodeViewModel">Модель точки учета</param>
        /// <returns>Подчиненные точки учета</returns>
        private IMeasurementPoint[] GetSubMeasurementPoint(MeasurementPointNodeViewModel measurementPointNodeViewModel)
        {
            // Returns only the direct subordinates, meaning points whose `MainMeasurementPoint` is
            // this node; deeper levels are not included.
            return AllNodes.OfType<MeasurementPointNodeViewModel>().Where(e => e != measurementPointNodeViewModel && e.Node.MainMeasurementPoint != null && e.Node.MainMeasurementPoint == measurementPointNodeViewModel.Node).Select(s => s.Node).ToArray();
        }

        /// <summary>
        /// Получить главные точки учета
        /// </summary>
        /// <param name="mp">Точка учета</param>
        /// <returns>Главные точки учета</returns>
        private IMeasurementPoint[] GetMainMeasurementPoints(IMeasurementPoint mp)
        {
            // Walks upward through the main-point links. For C whose main is B, and B whose main
            // is A, the result is [B, A]. A null point, or one without a main point, gives an
            // empty array.
            if (mp == null || mp.MainMeasurementPoint == null)
                return new IMeasurementPoint[0];
            var mpList = new List<IMeasurementPoint> { mp.MainMeasurementPoint };
            mpList.AddRange(GetMainMeasurementPoints(mp.MainMeasurementPoint));
            return mpList.ToArray();
        }

        /// <summary>
        /// Возможно ли выполнять показ подчиненных
        /// </summary>
        /// <returns></returns>
        private bool CanShowChildMeters()
        {
            // The same water-meter test that `MeasurementPointBalanceCommand` uses, but without
            // the `MainMeter` condition.
            return Selected is MeasurementPointNodeViewModel && ((MeasurementPointNodeViewModel)Selected).IsWatermeter;
        }

        #endregion

        #region Адресная точка учета

        /// <summary>
        /// Проверить устройство на существование
        /// </summary>
        /// <param name="type">Тип устройства</param>
        /// <param name="radioNumber">Серийный номер</param>
        /// <returns><c>true</c> если устройства данного типа и серийного номера еще не существует</returns>
        private bool ValidateDeviceIsNotExist(AT.Models.Devices.Types type, uint radioNumber)
        {
            // A device counts as existing when any loaded measurement point has the same `Type`
            // and `RadioNumber`. The check covers only nodes in `AllNodes`, not the database.
            return !AllNodes.OfType<MeasurementPointNodeViewModel>().Any(a => a.Node != null && a.Node.Type == type && a.Node.RadioNumber == radioNumber);
        }

        /// <summary>
        /// Добавление адресной точки учета
        /// </summary>
        private void OnAddMeasurementPoint()
        {
            var newMeasurementPoint = new MeasurementPointNew();
            // Starts from the values of the last point added, so a run of similar devices needs
            // less input. Nothing is preset before the first successful add.
            if (_savedMeasuredValue.HasValue)
                newMeasurementPoint.MeasuredValue = _savedMeasuredValue.Value;
            if (_savedLocation.HasValue)
                newMeasurementPoint.Location = _savedLocation.Value;
            if (_savedDeviceType.HasValue)
            {
                // `Model` is restored only together with `Type`, because the saved model is tied
                // to the saved device type.
                newMeasurementPoint.Type = _savedDeviceType.Value;
                newMeasurementPoint.Model = _savedDeviceModel;
            }
                
            // The editor receives `ValidateDeviceIsNotExist` to reject a type and radio number
            // that are already present.
            var window = new MeasurementPointEditWindow(newMeasurementPoint, ValidateDeviceIsNotExist, true);
            window.ShowDialog();

            if (window.DialogResult.HasValue)
            {
                if (window.DialogResult.Value)
                {
                    try
                    {
                        // `CanAddMeasurementPoint` requires an address node, so in normal use the
                        // parent is found here.
                        var parentAddressNode = Selected as AddressNodeViewModel;
                        if (parentAddressNode?.Node != null)
                            newMeasurementPoint.AddressNode = parentAddressNode.Node;
                        // Without a database, the unsaved object itself is used, and it is still
                        // placed in the tree below.
                        var addedMeasurementPoint = Database != null ? newMeasurementPoint.SaveAsNew(Database) : newMeasurementPoint;
                        // The view model and the saved defaults are updated only when there is a
                        // parent. For example, after adding a point whose `Type` is X, the next
                        // new point opens with X and the same model, location and measured value.
                        if (parentAddressNode != null && parentAddressNode.Node != null)
                        {
                            var addedMeasurementPointViewModel = new MeasurementPointNodeViewModel(this, addedMeasurementPoint);
                            AllNodes.Add(addedMeasurementPointViewModel);
                            AllNodesDictionary.Add(addedMeasurementPointViewModel.Key, addedMeasurementPointViewModel);
                            parentAddressNode.Childrens.Add(addedMeasurementPointViewModel);
                            addedMeasurementPointViewModel.Parent = parentAddressNode;
                            parentAddressNode.IsExpanded = true;
                            if (Selected != null)
                                Selected.IsSelected = false;
                            addedMeasurementPointViewModel.IsSelected = true;
                            _savedMeasuredValue = addedMeasurementPoint.MeasuredValue;
                            _savedLocation = addedMeasurementPoint.Location;
                            _savedDeviceType = addedMeasurementPoint.Type;
                            _savedDeviceModel = addedMeasurementPoint.Model;
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure, the point is removed from the database before the error is
                        // logged and shown.
                        Database.RemoveMeasurementPoint(newMeasurementPoint);
                        Log.Current.Write(GetType().Name + @"; " + MethodBase.GetCurrentMethod().Name, ex);
                        MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("AddressPointAddError"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Возможно ли добавление адресной точки учета
        /// </summary>
        /// <returns>Добавление возможно</returns>
        private bool CanAddMeasurementPoint()
        {
            return Selected is AddressNodeViewModel;
        }

        #endregion

        #region Редактирование параметров

        /// <summary>
        /// Редактирование параметров
        /// </summary>
        /// <param name="parameter"></param>
        private void OnEdit(object parameter)
        {
            // A non-null parameter leads to an edit only when it is a `MeasurementPoint` and the
            // selection is a measurement point. The node edited is always `Selected`, never the
            // parameter itself.
            if (parameter != null)
            {
                if (parameter is MeasurementPoint && Selected is MeasurementPointNodeViewModel)
                    OnEditMeasurementPoint(Selected as MeasurementPointNodeViewModel);
            }
            else
            {
                // Without a parameter, the type of the selection picks the editor; any other
                // selection type does nothing.
                if (Selected is MeasurementPointNodeViewModel)
                    OnEditMeasurementPoint(Selected as MeasurementPointNodeViewModel);
                else if (Selected is AddressNodeViewModel)
                    OnEditAddressNode(Selected as AddressNodeViewModel);
            }
        }

        /// <summary>
        /// Возможно ли редактирование параметров
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns>Редактирование возможно</returns>
        private bool CanEdit(object parameter)
        {
            // Editing is allowed whenever anything is selected; `OnEdit` then decides which
            // editor, if any, opens.
            return Selected != null;
        }

        #endregion

        #region Замена прибора

        /// <summary>
        /// Замена прибора
        /// </summary>
        private void OnDeviceExchange()
        {
            if (Selected is MeasurementPointNodeViewModel)
            {
                var selected = (Selected as MeasurementPointNodeViewModel);
                // The exchange works on a copy built from the current node, so cancelling the
                // dialog leaves the node unchanged.
                var newMeasurementPoint = new MeasurementPointNew(selected.Node);
                var window = new DeviceExchangeWindow(newMeasurementPoint, ValidateDeviceIsNotExist);
                // `ShowDialog` returns a nullable bool, so `== true` skips both cancel (false) and
                // null.
                if (window.ShowDialog() == true)
                {
                    try
                    {
                        // With no database, an accepted exchange is neither saved nor reflected in
                        // the tree.
                        if(Database != null)
                            selected.RefreshProperties(newMeasurementPoint.SaveDeviceExchange(Database, selected.Node));
                    }
                    catch (Exception ex)
                    {
                        Log.Current.Write(GetType().Name + @"; " + MethodBase.GetCurrentMethod().Name, ex);
                        MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("DeviceExchangeError"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Возможно ли произвести замену прибора
        /// </summary>
        /// <returns></returns>
        private bool CanDeviceExchange()
        {
            // The CanExecute check is a plain type test. Unlike the balance command, it does not
            // require a water meter.
            return Selected is MeasurementPointNodeViewModel; 
        }

        #endregion

        #region Сальдо по прибору

        /// <summary>
        /// Сальдо по прибору
        /// </summary>
        private void OnMeasurementPointBalance()
        {
            var selected = Selected as MeasurementPointNodeViewModel;
            // The balance window receives both the meter entity and the database.
            if (selected?.Node != null)
            {
                var window = new WaterBilanceWindow(selected.Node, Database);
                window.ShowDialog();
            }
        }

        #endregion

        #region Удаление

        /// <summary>
        /// Команда удаление
        /// </summary>
        private void OnDelete()
        {
            // `name` stays empty when nothing usable is selected, and the confirmation box then
            // shows no subject.
            string name = string.Empty;

            if (Selected is AddressNodeViewModel)
            {
                IAddressNode node = (Selected as AddressNodeViewModel).Node;
                if (node != null)
                {
                    // Maps the node type to a localized label; any type not listed gives an empty
                    // label. Example: a building named "12" gives "<Building>: 12 " with a
                    // trailing space.
                    name = node.Type == AddressNodeTypes.Building ? LanguageManager.String("Building") :
                        node.Type == AddressNodeTypes.Group ? LanguageManager.String("Group") :
                        node.Type == AddressNodeTypes.Local ? LanguageManager.String("Local") :
                        node.Type == AddressNodeTypes.Staircase ? LanguageManager.String("Staircase") :
                        string.Empty;
                    name = name + @": " + node.Name + " ";
                }
            }
            else
            {
                // Any selection that is not an address node is treated as a possible measurement
                // point; `?.` yields null for other types.
                IMeasurementPoint mesurPoint = (Selected as MeasurementPointNodeViewModel)?.Node;

                if (mesurPoint != null)
                {
                    name = LanguageManager.String("MeasurementPoint") + @": " + mesurPoint.Name;
                }
            }

            // Cancel is the default button, so only an explicit OK deletes anything.
            if (MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("DeleteQuestion") + ": \n" + name + @" ?", LanguageManager.String("DeleteHeaderQuestion"),
            MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                // `Selected` is checked again after the modal box before the background delete
                // starts.
                if (Selected != null)
                    DeleteSelected();
            }
        }

        /// <summary>
        /// Возможно ли удаление
        /// </summary>
        /// <returns></returns>
        private bool CanDelete()
        {
            // Deletion is offered for any selected node, address node or measurement point alike.
            return Selected != null;
        }
        #endregion

        /// <summary>
        /// Выполнить обновление коллекции детей
        /// </summary>
        public void SortChildrenCollection()
        {
            // Calls the base implementation directly because this class overrides
            // `OnReloadedCollection` with an empty body. It then refreshes the edit and delete
            // commands and sorts the children of every node.
            base.OnReloadedCollection();
            EditCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            foreach (var item in AllNodes)
            {
                item.ChildrenCollection.Sort();
            }
        }

        /// <summary>
        /// Сменить родительский узел
        /// </summary>
        /// <param name="parent">Родительский узел в который произведено перемещение</param>
        /// <param name="child">Перемещаемый узел</param>
        public void ChangeParent(TreeNodeBase parent, TreeNodeBase child)
        {
            // A null node, or a target whose entity is not an address node, ends the move without
            // any change.
            if(parent == null || child == null)
                return;
            var parentEntity = parent.Entity as IAddressNode;
            if(parentEntity == null)
                return;

            if (child.Entity is IAddressNode)
            {
                var childAddressNode = child.Entity as IAddressNode;
                // Address-node types are compared by their enum order: the move goes ahead only
                // when the child's type orders strictly after the parent's. Equal types, such as a
                // building onto a building, are refused silently.
                if (childAddressNode.Type <= parentEntity.Type)
                    return;
                // A sibling with the same name and type under the target blocks the move with a
                // message, matching the rule in `ValidateEditAddresNodeName`.
                if (parent.Childrens.OfType<AddressNodeViewModel>().Any(s => s.Node != null && s.Node.Name == childAddressNode.Name && s.Node.Type == childAddressNode.Type))
                {
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("MovingItemExistsAllready"), LanguageManager.String("MovingError"));
                    return;
                }
                // The database returns the moved entity, and the view model refreshes from it.
                // Without a database, only the tree is changed.
                if (Database != null)
                    child.RefreshProperties(Database.MoveAddressNode(childAddressNode, parentEntity));
            }
            else if (child.Entity is IMeasurementPoint)
            {
                var childMeasurementPoint = child.Entity as IMeasurementPoint;
                if (Database != null)
                {
                    // A measurement point is moved by saving a copy whose `AddressNode` is the new
                    // parent through `ModifyMeasurementPoint`.
                    var measurementPointNew = new MeasurementPointNew(childMeasurementPoint)
                    {
                        AddressNode = parentEntity
                    };
                    child.RefreshProperties(Database.ModifyMeasurementPoint(measurementPointNew));
                }
            }

            // The child is detached from its old parent's `Childrens`, or from `RootNodes` when it
            // was top-level, before being attached to the target. This keeps it from appearing
            // twice.
            if (child.Parent != null && child.Parent.Childrens.Contains(child))
                child.Parent.Childrens.Remove(child);
            else if (RootNodes.Contains(child))
                RootNodes.Remove(child);
            child.Parent = parent;
            parent.Childrens.Add(child);
            parent.IsExpanded = true;
        }
        #endregion

        #region Переопределенные элементы

        /// <summary>
        /// Обработчик загружающий событий
        /// </summary>
        public override void OnReloadingCollection()
        {
            
        }

        /// <summary>
        /// Обработчик загруженных событий
        /// </summary>
        public override void OnReloadedCollection()
        {
            
        }

        /// <summary>
        /// Обновление возможности вызова всех комманд
        /// </summary>
        protected override void RaiseAllCanExecuteChanged()
        {
            // Called when the selection changes. Every listed command re-queries its predicate;
            // each of these, apart from the show-readings commands, depends on `Selected`.
            AddGroupCommand.RaiseCanExecuteChanged();
            AddBuildingCommand.RaiseCanExecuteChanged();
            AddLocalCommand.RaiseCanExecuteChanged();
            AddStaircaseCommand.RaiseCanExecuteChanged();
            AddMeasurementPointCommand.RaiseCanExecuteChanged();
            ShowMeasurementReadingsCommand.RaiseCanExecuteChanged();
            ShowDiagnositicReadingsCommand.RaiseCanExecuteChanged();
            ShowAlarmReadingsCommand.RaiseCanExecuteChanged();
            EditCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            MeasurementPointBalanceCommand.RaiseCanExecuteChanged();
            ShowChildMetersCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Освобождает ресурсы, используемые данным объектом.
        /// </summary>
        /// <param name="disposing"><c>true</c>, если ресурсы должны быть освобождены;<c>false</c> иначе.</param>
        protected override void Dispose(bool disposing)
        {
            // Nulling the cached commands makes any later getter call build a new instance.
            // Setting the event fields to null drops every subscriber before the base disposes.
            _deleteCommand = null;
            _editCommand = null;
            _showMeasurementReadingsCommand = null;
            _showDiagnositicReadingsCommand = null;
            _showAlarmReadingsCommand = null;
            _addGroupCommand = null;
            _addBuildingCommand = null;
            _addLocalCommand = null;
            _addStaircaseCommand = null;
            _addMeasurementPointCommand = null;
            _measurementPointBalanceCommand = null;
            _showChildMetersCommand = null;
            AddressNodesRemove = null;
            ShowMeasurementReading = null;
            ShowDiagnositicReading = null;
            ShowAlarmReading = null;
            AddressNodesModify = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Получить все нужные узлы
        /// </summary>
        /// <returns>Нужные для показа узлы</returns>
        protected override IEnumerable<TreeNodeBase> GetAllRequiredNodes()
        {
            // Returns an empty set when there is no database or no measurement-point set.
            if (Database == null || Database.MeasurementPoint == null)
                return new TreeNodeBase[0];
            var requiredNodes = new List<TreeNodeBase>();

            // Builds a flat list, measurement points first and then address nodes. No parent links
            // are set here.
            foreach (var item in Database.MeasurementPoint)
            {
                requiredNodes.Add(new MeasurementPointNodeViewModel(this, item));
            }
            foreach (var item in Database.AddressNode)
            {
                requiredNodes.Add(new AddressNodeViewModel(this, item));
            }
            return requiredNodes;
        }

        /// <summary>
        /// Получить все вторичные узлы
        /// </summary>
        /// <returns>Нужные для показа узлы</returns>
        protected override IEnumerable<TreeNodeBase> GetAllOptionalNodes()
        {
            // This tree shows no optional nodes.
            return new TreeNodeBase[0];
        }

        /// <summary>
        /// Деструктор
        /// </summary>
        ~EditableAddressStructureViewModel()
        {
            // The finalizer passes false, so the override runs in its finalizer mode.
            Dispose(false);
        } 
        #endregion

        #region Методы
        #region Удаление

        /// <summary>
        /// Выполнить удаление выбранного элемента
        /// </summary>
        private void DeleteSelected()
        {
            // The busy flag goes up before the worker starts and is cleared in
            // `_backgroundWorkerDelete_RunWorkerCompleted`.
            BusyAgregator.IsBusyChanged(this, true);
            // The list to delete holds every descendant plus the selected node itself.
            var nodes = Selected.GetAllChildren().ToList();
            nodes.Add(Selected);
            _backgroundWorker = new BackgroundWorker();
            // The handlers are named methods rather than lambdas so that the completion handler
            // can detach them from this worker.
            _backgroundWorker.RunWorkerCompleted += _backgroundWorkerDelete_RunWorkerCompleted;
            _backgroundWorker.DoWork += _backgroundWorkerDelete_DoWork;
            _backgroundWorker.RunWorkerAsync(nodes);
        }
        #endregion
        #region OnEditAddressNode
        /// <summary>
        /// Редактирование группы, здания, квартиры или лестницы
        /// </summary>
        /// <param name="addressNodeViewModel">Адресный узел</param>
        private void OnEditAddressNode(AddressNodeViewModel addressNodeViewModel)
        {
            // Passing a null view model throws `ArgumentNullException`.
            if (addressNodeViewModel == null)
                throw new ArgumentNullException("addressNodeViewModel");

            // Editing works on a copy, so the live node stays unchanged until the worker writes
            // back the accepted values.
            var addressNodeNew = new AddressNodeNew(addressNodeViewModel.Node);
            // The validator compares against the siblings under `addressNodeNew.Parent`.
            var window = new AddressNodeEditWindow(addressNodeNew, s => ValidateEditAddresNodeName(s, addressNodeNew.Parent), false);
            if (window.ShowDialog() == true)
            {
                BusyAgregator.IsBusyChanged(this, true);
                RunWorkerCompletedEventHandler runWorkerCompletedEventHandler = (sender, e) =>
                {
                    // `Cancelled` is true when the worker caught an exception and set `e.Cancel`.
                    // `e.Error` is then null, so only the localized `EditError` text is shown.
                    if (e.Cancelled)
                    {
                        BusyAgregator.IsBusyChanged(this, false);
                        MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("EditError") + @": " + ((e.Error != null) ? e.Error.Message : string.Empty));
                        return;
                    }
                    else
                    {
                        // On success, the view model refreshes from its node. The expanded keys,
                        // plus the edited node's own key, are then expanded again.
                        addressNodeViewModel.RefreshProperties(addressNodeViewModel.Node);
                        var expanded = IsExpandedObjects.Select(s => s.Key).ToList();
                        expanded.Add(addressNodeViewModel.Key);
                        AllNodesDictionary.Where(a => expanded.Contains(a.Key)).ToList().ForEach(ee => ee.Value.IsExpanded = true);
                    }
                    // Reached only on success, because the cancelled branch returns first.
                    // Subscribers receive the edited node.
                    OnAddressNodesModify(new[] { addressNodeViewModel.Node });
                    BusyAgregator.IsBusyChanged(this, false);
                };

                DoWorkEventHandler doWorkEventHandler = (sender, e) =>
                {
                    try
                    {
                        // Only `Name`, `Comment` and `Owner` are copied from the dialog copy onto
                        // the live node before `ModifyAddressNode` saves it.
                        addressNodeViewModel.Node.Name = addressNodeNew.Name;
                        addressNodeViewModel.Node.Comment = addressNodeNew.Comment;
                        addressNodeViewModel.Node.Owner = addressNodeNew.Owner;

                        Database.ModifyAddressNode(addressNodeViewModel.Node);
                    }
                    catch (Exception)
                    {
                        e.Cancel = true;
                    }
                    // The worker disposes itself and clears the shared field at the end of
                    // `DoWork`, before its completion handler runs.
                    if (_backgroundWorker == null)
                        return;
                    _backgroundWorker.Dispose();
                    _backgroundWorker = null;
                };
                _backgroundWorker = new BackgroundWorker();
                _backgroundWorker.RunWorkerCompleted += runWorkerCompletedEventHandler;
                _backgroundWorker.DoWork += doWorkEventHandler;
                // The copy is passed as the argument, but the work lambda uses the captured
                // variables instead.
                _backgroundWorker.RunWorkerAsync(addressNodeNew);
            }
        }
        #endregion
        #region OnEditMeasurementPoint
        /// <summary>
        /// Редактирование адресной точки учета
        /// </summary>
        /// <param name="measurementPointNodeViewModel">Модель адресной точки учета</param>
        private void OnEditMeasurementPoint(MeasurementPointNodeViewModel measurementPointNodeViewModel)
        {
            // Passing a null view model throws `ArgumentNullException`.
            if (measurementPointNodeViewModel == null)
                throw new ArgumentNullException("measurementPointNodeViewModel");

            var measurementPointNodeNew = new MeasurementPointNew(measurementPointNodeViewModel.Node);
            // Unlike adding a point, this editor gets no duplicate-device validator.
            var window = new MeasurementPointEditWindow(measurementPointNodeNew);
            if (window.ShowDialog() == true)
            {
                BusyAgregator.IsBusyChanged(this, true);
                _backgroundWorker = new BackgroundWorker();
                _backgroundWorker.RunWorkerCompleted += (sender, e) =>
                {
                    if (e.Cancelled)
                    {
                        BusyAgregator.IsBusyChanged(this, false);
                        MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("EditError") + @": " + ((e.Error != null) ? e.Error.Message : string.Empty));
                        return;
                    }
                    else
                        measurementPointNodeViewModel.RefreshProperties(measurementPointNodeNew);
                    BusyAgregator.IsBusyChanged(this, false);
                };

                _backgroundWorker.DoWork += (sender, e) =>
                {
                    try
                    {
                        // A save failure is caught and turned into `Cancel`, which the completion
                        // handler reports with the `EditError` text.
                        measurementPointNodeNew.Save(Database);
                    }
                    catch (Exception)
                    {
                        e.Cancel = true;
                    }
                    // As in the address-node edit, the worker disposes itself and clears
                    // `_backgroundWorker` from inside `DoWork`.
                    if (_backgroundWorker == null)
                        return;
                    _backgroundWorker.Dispose();
                    _backgroundWorker = null;
                };
                _backgroundWorker.RunWorkerAsync(measurementPointNodeNew);
            }
        }
        #endregion


        #region Фоновые события
        /// <summary>
        /// Обработчик удаления
        /// </summary>
        /// <param name="sender">Поток</param>
        /// <param name="e">Параметры</param>
        private void _backgroundWorkerDelete_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // If the argument is not an `IEnumerable<NodeBase>`, nothing is deleted and the
                // worker completes normally.
                var nodeParam = e.Argument as IEnumerable<NodeBase>;
                if (nodeParam != null)
                {
                    // An existing array is reused; any other sequence is copied once so that it is
                    // not enumerated twice.
                    var forDelete = nodeParam as NodeBase[] ?? nodeParam.ToArray();
                    if (!forDelete.Any())
                        return;
                    // The mixed list is split by view-model type into address-node entities and
                    // measurement-point entities.
                    var addressNodesForDelete = forDelete.OfType<AddressNodeViewModel>().Select(s => s.Node).ToList();
                    var measurePointForDelete = forDelete.OfType<MeasurementPointNodeViewModel>().Select(s => s.Node).ToList();

                    // While the delete runs, `Database_Progress` mirrors the database's progress
                    // into `ProgressStatus`. The totals are set before either removal starts.
                    Database.Progress += Database_Progress;
                    Database.ProgressObject.Reset(3);
                    Database.ProgressObject.MeasurementPointTotal = measurePointForDelete.Count;
                    Database.ProgressObject.AddressNodeTotal = addressNodesForDelete.Count;
                    Message = LanguageManager.String("Deleting");
                    // Measurement points are removed before address nodes; each step runs only
                    // when its list is not empty.
                    if (measurePointForDelete.Any())
                        Database.RemoveMeasurementPoints(measurePointForDelete);
                    if (addressNodesForDelete.Any())
                    {
                        Database.RemoveAddressNodes(addressNodesForDelete);
                        // Recorded only after `RemoveAddressNodes` returns, so a failure there
                        // leaves the field unset.
                        _wasDeleteaddressNode = addressNodesForDelete.ToArray();
                    }
                        
                    // After the removals, the handler is detached and the progress text and status
                    // are cleared.
                    Database.Progress -= Database_Progress;
                    ProgressStatus = null;
                    Message = null;
                }
            }
            catch (Exception exc)
            {
                // A failure is logged, the run is marked cancelled, and the exception is stored as
                // the result. The completion handler then shows `DeletingError`.
                Log.Current.Write(GetType().Name + @"; " + MethodBase.GetCurrentMethod().Name, exc);
                e.Cancel = true;
                e.Result = exc;
            }
        }

        /// <summary>
        /// Событие выполнения операци
        /// </summary>
        /// <param name="sender">Модель базы данных</param>
        /// <param name="progress">Прогресс</param>
        private void Database_Progress(Model sender, Progress progress)
        {
            // Raised during the database removals. It copies the status and keeps the busy flag
            // on.
            ProgressStatus = progress.ProgressStatus;
            BusyAgregator.IsBusyChanged(this, true);
        }

        /// <summary>
        /// Обработка удаления завершена
        /// </summary>
        /// <param name="sender">Поток</param>
        /// <param name="e">Результат операции</param>
        private void _backgroundWorkerDelete_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                // On failure, the tree is not changed here, but the reload below still runs when
                // the worker field is set.
                BusyAgregator.IsBusyChanged(this, false);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("DeletingError"));
            }
            else
            {
                // On success, the selected subtree is removed from the tree before the busy flag
                // is cleared.
                RemoveNodeBase(Selected);
                BusyAgregator.IsBusyChanged(this, false);
            }
            // `AddressNodesRemove` is raised whenever address nodes were recorded, whether or not
            // the run was cancelled.
            if (_wasDeleteaddressNode != null && _wasDeleteaddressNode.Any())
                AddressNodesRemove?.Invoke(_wasDeleteaddressNode);
            _wasDeleteaddressNode = null;
            // When the field is already null, the detach, the clearing of the selection and the
            // reload below are all skipped.
            if (_backgroundWorker == null)
                return;
            // Detaching both handlers before disposal means this worker never fires the delete
            // handlers again.
            _backgroundWorker.RunWorkerCompleted -= _backgroundWorkerDelete_RunWorkerCompleted;
            _backgroundWorker.DoWork -= _backgroundWorkerDelete_DoWork;
            _backgroundWorker.Dispose();
            _backgroundWorker = null;
            Selected = null;
            // The expanded keys are captured before `SetDatabase` rebuilds the nodes. Nodes that
            // still exist with those keys are then expanded again.
            var expanded = IsExpandedObjects.Select(s => s.Key).ToList();
            SetDatabase(Database, false);
            AllNodesDictionary.Where(a => expanded.Contains(a.Key)).ToList().ForEach(ee => ee.Value.IsExpanded = true);
        }
        #endregion
        #endregion

        #region Обработчик событий

        /// <summary>
        /// Событие окна измнения
        /// </summary>
        /// <param name="addressnodes">Массив адресных точек учета</param>
        private void OnAddressNodesModify(IEnumerable<IAddressNode> addressnodes)
        {
            // Does nothing when there are no subscribers.
            AddressNodesModify?.Invoke(addressnodes);
        }
        #endregion
    }
}
