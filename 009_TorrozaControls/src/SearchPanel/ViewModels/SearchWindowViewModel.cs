/*
 * Drives a search dialog in which the user narrows a set of measurement points by measured
 * quantity and device type, then picks one point from the resulting radio-number list. The
 * constructor copies the points sorted by radio number. LoadData must run before any filter is
 * chosen, because it builds the translated, alphabetized filter dictionaries and the per-type and
 * per-quantity groupings that GenerateRadioNumbersList reads. Setting either filter runs its
 * change handler, which drops selections that no longer fit, discards the cached radio-number list
 * and raises notifications so the lazy getters recompute. The selected radio number is validated
 * on every assignment, and an error is recorded while it is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Devices;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using Torroza.Models.Routes;
using Types = AT.Models.Devices.Types;

namespace Torroza.Controls.SearchPanel.ViewModels
{
    /// <summary>
    /// Модель представления для окна SearchWindow
    /// </summary>
    public class SearchWindowViewModel : ValidateViewModelBase
    {
        #region MembersPrivate
        /// <summary>
        /// Built by InitializeDictionaries. Each group keeps its points in radio-number order, and
        /// GenerateRadioNumbersList looks up the selected type here.
        /// </summary>
        private List<IGrouping<Types, IMeasurementPoint>> _pointsToSearchGrouppedByDeviceType;
        /// <summary>
        /// Same grouping keyed by measured value, used when only a quantity is selected.
        /// </summary>
        private List<IGrouping<MeasuredValue, IMeasurementPoint>> _pointsToSearchGrouppedByMeasuredQuantity;
        /// <summary>
        /// Points sorted by radio number in the constructor. This list is returned as-is as the
        /// radio-number list when no filter is selected, and Cleanup sets it to null.
        /// </summary>
        private List<IMeasurementPoint> _pointsToSearch;
        private Dictionary<MeasuredValue, string> _measuredQuantities;
        private MeasuredValue? _selectedMeasuredQuantity;
        /// <summary>
        /// Every device type present in the points, mapped to its translated name. DeviceTypes
        /// returns it unfiltered while no quantity is selected, and otherwise uses it as the source
        /// of names.
        /// </summary>
        private Dictionary<Types, string> _allDeviceTypes;
        private Types? _selectedDeviceType;
        /// <summary>
        /// Cached result of GenerateRadioNumbersList; null means stale. The selection handlers set
        /// it to null before raising RadioNumbers so the getter rebuilds it.
        /// </summary>
        private List<IMeasurementPoint> _radioNumbers;
        private IMeasurementPoint _selectedRadioNumber;

        /// <summary>
        /// Each command is created on first access of its property and reused afterwards.
        /// </summary>
        private RelayCommand _deleteSelectedMeasuredQuantity;
        private RelayCommand _deleteSelectedDeviceType;
        #endregion

        #region Properties

        /// <summary>
        /// Словарь с измеряемыми величинами
        /// </summary>
        public Dictionary<MeasuredValue, string> MeasuredQuantities
        {
            get
            {
                return _measuredQuantities;

            }
            set
            {
                _measuredQuantities = value;
                RaisePropertyChanged("MeasuredQuantities");
            }
        }

        /// <summary>
        /// Выбранная измеряемая величина
        /// </summary>
        public MeasuredValue? SelectedMeasuredQuantity
        {
            get
            {
                return _selectedMeasuredQuantity;
            }
            set
            {
                _selectedMeasuredQuantity = value;
                // The handler runs after the field is stored but before this property's
                // notification, so it sees the new value and may reset the device type and radio
                // number first.
                OnSelectedMeasuredQuantitychanged();
                RaisePropertyChanged("SelectedMeasuredQuantity");
            }
        }

        /// <summary>
        /// Словарь с типами устройств
        /// </summary>
        public Dictionary<Types, string> DeviceTypes
        {
            get
            {
                // Recomputed on every read. With no quantity selected, every type is offered, and
                // the result is null until LoadData has run.
                if (!SelectedMeasuredQuantity.HasValue)
                {
                    return _allDeviceTypes;
                }
                var resultDictionary = new Dictionary<Types, string>();
                // Candidates come from the Helper.DeviceTypeMeasuredValue pairs whose value is the
                // selected quantity, so the result follows that collection's order rather than the
                // alphabetical order of _allDeviceTypes.
                Helper.DeviceTypeMeasuredValue
                    .Where(e => e.Value == SelectedMeasuredQuantity.Value)
                    .Select(e => e.Key)
                    .ToList()
                    .ForEach(dt =>
                             {
                                 // A type is offered only if at least one point has both this type
                                 // and the selected quantity, and the type has a translated name.
                                 // Example: if types A and B map to quantity Q but only A points
                                 // measure Q, only A is returned.
                                 if (_pointsToSearch.Any(e => e.MeasuredValue == SelectedMeasuredQuantity.Value
                                                         && e.Type == dt))
                                 {
                                     if (_allDeviceTypes.ContainsKey(dt))
                                     {
                                         resultDictionary.Add(dt, _allDeviceTypes[dt]);
                                     }
                                 }
                             });
                return resultDictionary;
            }
        }

        /// <summary>
        /// Выбранный тип устройства
        /// </summary>
        public Types? SelectedDeviceType
        {
            get
            {
                return _selectedDeviceType;
            }
            set
            {
                _selectedDeviceType = value;
                // Runs before the notification and rebuilds the radio list for the new type.
                OnSelectedDeviceTypeChanged();
                RaisePropertyChanged("SelectedDeviceType");
            }
        }

        /// <summary>
        /// Радио номера
        /// </summary>
        public List<IMeasurementPoint> RadioNumbers
        {
            get
            {
                // Lazy rebuild. The cache stays null when there are no points or after Cleanup,
                // and if GenerateRadioNumbersList returns null because no group matches, the next
                // read tries again.
                if (_radioNumbers == null && _pointsToSearch != null && _pointsToSearch.Count > 0)
                {
                    _radioNumbers = GenerateRadioNumbersList();
                }
                return _radioNumbers;
            }
        }

        /// <summary>
        /// Выбранный Радио номер
        /// </summary>
        public IMeasurementPoint SelectedRadioNumber
        {
            get
            {
                return _selectedRadioNumber;
            }
            set
            {
                _selectedRadioNumber = value;
                // Validated on every assignment, including the reassignments made by the type and
                // quantity handlers, so the error state tracks the current value.
                OnSelectedRadioNumberValidate();
                RaisePropertyChanged("SelectedRadioNumber");
            }
        }


        /// <summary>
        /// Команда которая должна удалять выбранную измеряемую величину
        /// </summary>
        public RelayCommand DeleteSelectedMeasuredQuantity
        {
            get
            {
                // Executing the command assigns null through the property setter so the change
                // handler runs.
                return _deleteSelectedMeasuredQuantity ?? (_deleteSelectedMeasuredQuantity = new RelayCommand(OnDeleteSelectedMeasuredQuantityExecuted));
            }
        }

        /// <summary>
        /// Команда которая должна удалять выбранный тип устройства
        /// </summary>
        public RelayCommand DeleteSelectedDeviceType
        {
            get
            {
                return _deleteSelectedDeviceType ?? (_deleteSelectedDeviceType = new RelayCommand(OnDeleteSelectedDeviceTypeExecuted));
            }
        }

        /// <summary>
        /// Текст показывающийся при ожидании
        /// </summary>
        public string BusyMessage
        {
            get
            {
                // Looked up on each read in the current language.
                return LanguageManager.String("PleaseWait");
            }
        }
        #endregion
        #region pointsToSearch
        /// <summary>
        /// Конструктор который создает модель сзаполненными словарями с доступными критериями поиска(видами устройств и измеряемым величинами).
        /// </summary>
        /// <param name="pointsToSearch">Точки на которых будет искаться радио номер</param>
        public SearchWindowViewModel(Model pointsToSearch)
        {
            if (pointsToSearch == null)
            {
                // Only the model itself is checked for null; its points are not.
                throw new ArgumentNullException("pointsToSearch");
            }
            // Ordering by radio number here means every grouping and filtered list derived from
            // this list keeps that order.
            _pointsToSearch =
                    pointsToSearch
                        .MeasurementPoint
                        .OrderBy(e => e.RadioNumber)
                        .ToList()
                        .Select(e => e as IMeasurementPoint)
                        .ToList();
        }

        #endregion

        #region Event
        /// <summary>
        /// Событие для отображения/скрытия BusyIndicator-а которое возникает при открытии/закрытии
        /// </summary>
        public event BusyIndicatorArgs OnShowProgressChanged;

        /// <summary>
        /// Receives true when loading starts and false when it ends.
        /// </summary>
        public delegate void BusyIndicatorArgs(bool isBusy);


        #endregion
        #region Public Methods

        /// <summary>
        /// Метод в котором происходит инициализация списков
        /// </summary>
        public void LoadData()
        {
            // Handlers see true before the dictionaries are built and false after; with no handler
            // attached, only the loading runs.
            OnShowProgressChanged?.Invoke(true);

            InitializeDictionaries();

            OnShowProgressChanged?.Invoke(false);
        }

        public override void Cleanup()
        {
            // Fields are cleared directly rather than through the setters, so no change handlers,
            // validation or notifications run during teardown.
            _selectedMeasuredQuantity = null;
            _measuredQuantities = null;
            _selectedDeviceType = null;
            _radioNumbers = null;
            _selectedRadioNumber = null;
            _pointsToSearch = null;

            base.Cleanup();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Метод в котором происходит инициализация Словарей с измеряемыми величинами и видами устройств
        /// </summary>
        private void InitializeDictionaries()
        {
            // Перевод измеряемых величин
            var translatedMeasuredQuantities = new Dictionary<MeasuredValue, string>();

            // Отсортированные измеряемые величины
            var sortedMeasuredValues = new Dictionary<MeasuredValue, string>();

            // Перебираем все измеряемые величины
            _pointsToSearch.Select(e => e.MeasuredValue)
                .Distinct()
                .ToList()
                .ForEach(elem =>
                         {
                             // Переводим
                             translatedMeasuredQuantities.Add(elem, LanguageManager.Current.GetString(elem.ToString()));
                         });

            // Сортируем
            translatedMeasuredQuantities.OrderBy(e => e.Value).ToList().ForEach(item =>
                   {
                       // Pairs are added in ascending order of translated text. Add cannot meet a
                       // duplicate key because the source values were made distinct.
                       sortedMeasuredValues.Add(item.Key, item.Value);
                   });

            // Присваиваем
            MeasuredQuantities = sortedMeasuredValues;

            

            _allDeviceTypes = new Dictionary<Types, string>();
            // Перевод видов устройств
            var translatedTypes = new Dictionary<Types, string>();
            // Отсортированные виды устройств
            var sortedTypes = new Dictionary<Types, string>();

            // Перебираем все виды устройств
            _pointsToSearch.Select(e => e.Type).Distinct().ToList().ForEach(elem =>
                                                                            {
                                                                                // Переводим
                                                                                translatedTypes.Add(
                                                                                        elem,
                                                                                        LanguageManager.Current.
                                                                                                GetString(
                                                                                                        elem.
                                                                                                                ToString
                                                                                                                       ())
                                                                                        );
                                                                            });
            // Сортируем
            translatedTypes.OrderBy(e => e.Value).ToList().ForEach(item =>
                   {
                       // Same alphabetical rebuild for device types; keys are unique because of
                       // the Distinct above.
                       sortedTypes.Add(item.Key, item.Value);
                   });

            // Присваиваем
            _allDeviceTypes = sortedTypes;
            // _allDeviceTypes is assigned through the field, so the notification for DeviceTypes
            // is raised by hand here, whereas MeasuredQuantities notifies from its own setter.
            RaisePropertyChanged("DeviceTypes");

            // Группируем на случай, когда на разных типах устройств одинаковые Радио номера
            _pointsToSearchGrouppedByDeviceType = _pointsToSearch
                    .OrderBy(e => e.RadioNumber)
                    .GroupBy(e => e.Type)
                    .ToList();

            // Группируем на случай, когда на разных измеряемых величинах одинаковые Радио номера
            _pointsToSearchGrouppedByMeasuredQuantity = _pointsToSearch
                    .OrderBy(e => e.RadioNumber)
                    .GroupBy(e => e.MeasuredValue)
                    .ToList();
        }
        /// <summary>
        /// Метод который генерирует список РадиоНомеров в зависимости от выбранных пользователем параметров сортировки.
        /// </summary>
        /// <returns>Вернет список РадиоНомеров</returns>
        private List<IMeasurementPoint> GenerateRadioNumbersList()
        {
            // Случай когда выбран Тип устройства и выбрана измеряемая величина.
            if (SelectedDeviceType != null)
            {
                // Both filters set: take the selected type's group, then keep only points of the
                // selected quantity. Example: type A with points R1(Q), R2(P) and R3(Q), and
                // quantity Q, gives R1 and R3.
                if (SelectedMeasuredQuantity != null)
                {
                    // The groupings exist only after LoadData. If no group matches, null is
                    // returned instead of an empty list.
                    var group = _pointsToSearchGrouppedByDeviceType.FirstOrDefault(e => e.Key == SelectedDeviceType.Value);
                    return @group == null ? null : @group.Where(e => e.MeasuredValue == SelectedMeasuredQuantity.Value).ToList();
                }
            }


            // Reached when only a type is selected, because the branch above returns whenever both
            // are set.
            if (SelectedDeviceType != null)
            {
                var group = _pointsToSearchGrouppedByDeviceType.FirstOrDefault(e => e.Key == SelectedDeviceType.Value);
                    return @group == null ? null : @group.ToList();
            }

            // Reached when only a quantity is selected.
            if (SelectedMeasuredQuantity != null)
            {
                var group = _pointsToSearchGrouppedByMeasuredQuantity.FirstOrDefault(e => e.Key == SelectedMeasuredQuantity.Value);
                    return @group == null ? null : @group.ToList();
            }
            // With no filter, the shared sorted list itself is returned, not a copy.
            return _pointsToSearch;
        }
        #endregion


        #region CommandHandlers

        /// <summary>
        /// Логика команды "Удалить выбранную величину"
        /// </summary>
        private void OnDeleteSelectedMeasuredQuantityExecuted()
        {
            // Goes through the setter, so OnSelectedMeasuredQuantitychanged runs and widens both
            // the device types and the radio list.
            SelectedMeasuredQuantity = null;
        }

        /// <summary>
        /// Логика команды "Удалить выбранный тип устройства"
        /// </summary>
        private void OnDeleteSelectedDeviceTypeExecuted()
        {
            // Goes through the setter, so OnSelectedDeviceTypeChanged keeps the current radio
            // number and rebuilds a wider list.
            SelectedDeviceType = null;
        }

        /// <summary>
        /// Обработчик изменений выбранного типа устройства
        /// </summary>
        private void OnSelectedDeviceTypeChanged()
        {
            // The radio number to restore after the rebuild. It is kept when the type is cleared
            // or when it matches the new type; otherwise it becomes null.
            IMeasurementPoint previousSelectedRadioNumber = null;
            if (SelectedDeviceType != null)
            {
                if (SelectedRadioNumber != null && SelectedRadioNumber.Type == SelectedDeviceType)
                {
                    previousSelectedRadioNumber = SelectedRadioNumber;
                }
            }
            else
            {
                previousSelectedRadioNumber = SelectedRadioNumber;
            }
            // The cache is dropped before notifying so the RadioNumbers getter regenerates it for
            // the new type.
            _radioNumbers = null;
            RaisePropertyChanged("RadioNumbers");
            // Reassigned through the setter so validation reruns. A null result adds the
            // SelectRadioNumber error.
            SelectedRadioNumber = previousSelectedRadioNumber;
        }

        /// <summary>
        /// Обработчик изменений выбранной измеряемой величины
        /// </summary>
        private void OnSelectedMeasuredQuantitychanged()
        {
            // Clearing the quantity re-offers all device types and rebuilds the radio list.
            if (SelectedMeasuredQuantity == null)
            {
                RaisePropertyChanged("DeviceTypes");
                _radioNumbers = null;
                RaisePropertyChanged("RadioNumbers");
                // With no quantity selected, neither the radio number nor the device type can
                // conflict with it, so both are kept.
                return;
            }

            // Если выбранный радио номер не соответствует выбранной измеряемой величине, то сбрасываем выбранный Радио номер.
            if (SelectedRadioNumber != null)
            {
                // Assigning null goes through the setter, which records the missing-selection
                // error.
                if (SelectedRadioNumber.MeasuredValue != SelectedMeasuredQuantity.Value)
                    SelectedRadioNumber = null;
            }

            if (SelectedDeviceType != null)
            {
                // Если выбранный тип устройства не подходит к выбранной измеряемой величине или таких точек нет, то очищаем тип устройства
                var allowedDeviceTypes = Helper.DeviceTypeMeasuredValue
                        .Where(e => e.Value == SelectedMeasuredQuantity.Value)
                        .Select(s => s.Key)
                        .ToList();

                // The type is dropped if Helper does not map it to the quantity, or if no point
                // has both. Assigning null runs OnSelectedDeviceTypeChanged, which already
                // rebuilds the list once.
                if (!allowedDeviceTypes.Contains(SelectedDeviceType.Value) || !_pointsToSearch.Any(e => e.Type == SelectedDeviceType.Value && e.MeasuredValue == SelectedMeasuredQuantity.Value))
                {
                    SelectedDeviceType = null;
                }
            }
            // Raised after any type reset so the filtered DeviceTypes getter reads the final
            // quantity. The radio cache is dropped again for the same reason.
            RaisePropertyChanged("DeviceTypes");
            _radioNumbers = null;
            RaisePropertyChanged("RadioNumbers");
        }

        /// <summary>
        /// Метод обработки выбранных Радио номеров
        /// </summary>
        private void OnSelectedRadioNumberValidate()
        {
            // Cleared first, so a non-null value leaves no error from this method.
            RemoveError("SelectedRadioNumber");
            if (SelectedRadioNumber == null)
            {
                AddError("SelectedRadioNumber", LanguageManager.String("SelectRadioNumber"));
            }
        }
        #endregion
    }
}
