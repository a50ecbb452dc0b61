/*
 * Builds a monthly water-meter report panel with one row per device and a column for each month.
 * GetCollection runs the filtered, sorted read query and folds consecutive reads of the same
 * device into a single row that keeps the latest read of each month and that row's alarms. After
 * the rows are built, GetTotalMonths sets FirstMonth, LastMonth and TotalMonths from MeasuredDate
 * filters or from the data, and each row's per-month array is sized from those fields. Every
 * column-header command runs the base handler, then raises CanResetToAlias and CanResetToDefault
 * and saves the header settings. Export reads all rows from the grid's paged view by switching
 * paging off for a moment.
 */
using Torroza.Assets.Settings;
using Torroza.Controls.Mvvm.Classes;
using Torroza.Controls.PagedCollectionView;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Database.Helpers;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Classes;
using Torroza.Models.Routes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using AT.Models.Events;
using Xceed.Wpf.DataGrid;
using Torroza.Assets.Languages;
using System.ComponentModel.DataAnnotations;

namespace Torroza.Controls.ReadsPanels.ViewModels
{
    /// <summary>
    /// Представляет модель представления основной панели процедуры отчета о счетчиках воды по месяцам.
    /// </summary>
    public sealed class WatermeterMonthsReportViewModel : PanelViewModelBase
    {
        #region Поля

        /// <summary>
        /// Указывает общее количество месяцев для заполнения основной панели.
        /// </summary>
        public int TotalMonths = 0;

        /// <summary>
        /// Указывает первый месяц в основном запросе панели.
        /// </summary>
        public DateTime FirstMonth;

        /// <summary>
        /// Указывает последний месяц в основном запросе панели.
        /// </summary>
        public DateTime LastMonth;
        #endregion
        #region Свойства

        /// <summary>
        /// Диспетчер заголовков колонок.
        /// </summary>
        public override IColumnHeaderManager ColumnHeaderManager { get; }

        /// <summary>
        /// Получает тип панели.
        /// </summary>
        public override PanelType PanelType => PanelType.WatermeterMonthlyReport;

        /// <summary>
        /// Получает запрос основной панели.
        /// </summary>
        public override System.Linq.IQueryable<IViewRead> OnQuery => Database?.GetViewWaterMeterReads();

        /// <summary>
        /// Получает или задает данные экспорта основной панели.
        /// </summary>
        public ExportData ExportData { get; set; }
        #endregion
        #region Конструктор

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="WatermeterMonthsReportViewModel"/>.
        /// </summary>
        /// <param name="frameworkElement">Элемент пользовательского интерфейса основной панели.</param>
        public WatermeterMonthsReportViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
        {
            // The manager is looked up by PanelType, which is WatermeterMonthlyReport for this
            // panel.
            ColumnHeaderManager = ColumnHeaderManagerCollection.Current.GetManager(PanelType);
            // GetReads points at SetDataToExport, so rows are collected when an export runs, not
            // when the view model is created.
            ExportData = new ExportData()
            {
                ExportType = Files.Export.Classes.ExportTypes.MonthlyWatermeterReadsReport,
                GetReads = SetDataToExport
            };
        }
        #endregion
        #region Методы

        /// <summary>
        /// Устанавливает данные для экспорта.
        /// </summary>
        /// <returns>Данные экспорта основной панели.</returns>
        private IEnumerable SetDataToExport()
        {
            // Returns null unless the panel holds an element named "DataGrid" whose ItemsSource is
            // a PagedCollectionView.
            if (FrameworkElement.FindName("DataGrid") is DataGridControl grid && grid.ItemsSource is PagedCollectionView.PagedCollectionView view)
            {
                // Page size and index are saved first so the user's current page can be restored
                // after the full list is read.
                int actualPageSize = view.PageSize;
                int actualPageIndex = view.PageIndex;
                // The rows are enumerated with PageSize 0 and copied by ToArray before the saved
                // size and page are put back, so the snapshot is finished before paging changes
                // again.
                view.PageSize = 0;
                var all = view.OfType<IViewRead>().ToArray();
                view.PageSize = actualPageSize;
                view.MoveToPage(actualPageIndex);
                return all;
            }
            return null;
        }

        /// <summary>
        /// Определяет самую раннюю и самую последнюю дату и общее количество месяцев, необходимых 
        /// для создания основной панели отчета.
        /// </summary>
        private void GetTotalMonths()
        {
            // With no database nothing is assigned, and FirstMonth, LastMonth and TotalMonths keep
            // their earlier values; TotalMonths starts at 0.
            if (Database != null)
            {
                bool fdFound = false;
                // The start month comes from a ">=" MeasuredDate filter that has a date value.
                // Without one it comes from the earliest MeasuredDate in the data, and if that
                // fails it is January of the current year. Each choice is cut down to the first
                // day of its month.
                var fdBegin = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "MeasuredDate" && e.Operator == FilterOperator.IsGreaterThanOrEqualTo);
                if (fdBegin != null && fdBegin.GetDateTimeValue() != null)
                {
                    if (fdBegin.GetDateTimeValue() is DateTime fdBeginValue)
                    {
                        FirstMonth = new DateTime(fdBeginValue.Year, fdBeginValue.Month, 1);
                        fdFound = true;
                    }
                }
                else
                {
                    // Min is taken over the whole unfiltered water-meter view, not over the
                    // filtered rows.
                    var r = Database.GetViewWaterMeterReads();
                    if (r.Any())
                    {
                        var mdBegin = r.Min(e => e.MeasuredDate);
                        // DateTime.MinValue is treated as "no date", so the January fallback is
                        // used.
                        if (mdBegin != DateTime.MinValue)
                        {
                            FirstMonth = new DateTime(mdBegin.Year, mdBegin.Month, 1);
                            fdFound = true;
                        }
                    }
                }

                if (!fdFound)
                {
                    FirstMonth = new DateTime(DateTime.Today.Year, 1, 1);
                }

                // Default end month is the current month; the branches below may replace it.
                LastMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

                bool ldFound = false;
                // Unlike the start branch, a "<=" filter that exists but gives no DateTime skips
                // the data lookup and falls back to the current month.
                var fdEnd = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "MeasuredDate" && e.Operator == FilterOperator.IsLessThanOrEqualTo);
                if (fdEnd != null)
                {
                    if (fdEnd.GetDateTimeValue() is DateTime fdEndValue)
                    {
                        LastMonth = new DateTime(fdEndValue.Year, fdEndValue.Month, 1);
                        ldFound = true;
                    }
                }
                else
                {
                    var r = Database.GetViewWaterMeterReads();
                    if (r.Any())
                    {
                        var mdEnd = r.Max(e => e.MeasuredDate);
                        if (mdEnd != DateTime.MinValue)
                        {
                            LastMonth = new DateTime(mdEnd.Year, mdEnd.Month, 1);
                            ldFound = true;
                        }
                    }
                }
                if (!ldFound)
                {
                    LastMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                }

                // Example: FirstMonth is 1 November of year Y and LastMonth is 1 February of Y+1,
                // so TotalMonths = 12 + (2 − 11 + 1) = 4, covering November through February.
                TotalMonths = MonthsBetweeTwoDates(FirstMonth, LastMonth);
            }
        }

        /// <summary>
        /// Возвращает количество месяцев между двумя заданными датами.
        /// </summary>
        /// <param name="first">Первая дата.</param>
        /// <param name="last">Последняя дата.</param>
        /// <returns>Количество месяцев между двумя заданными датами.</returns>
        private int MonthsBetweeTwoDates(DateTime first, DateTime last)
        {
            // The count includes both ends and ignores days: the same month gives 1. If last comes
            // before first, the result is zero or negative.
            int yearDifference = ((last.Year - first.Year) * 12);
            int monthDifference = last.Month - first.Month + 1;
            return yearDifference + monthDifference;
        }

        /// <summary>
        /// Сохраняет настройки заголовков колонок
        /// </summary>
        private void SaveSettings()
        {
            ColumnSettingHelper.SaveColumnHeaderSettings();
        }

        /// <summary>
        /// Отправляет уведомления основной панели на изменение свойств и сохраняет настройки заголовков.
        /// </summary>
        private void RaiseResetsAndSave()
        {
            // Both flags are raised after every header change, so bound controls re-check whether
            // the reset actions are available; the settings are saved afterwards.
            RaisePropertyChanged(() => CanResetToAlias);
            RaisePropertyChanged(() => CanResetToDefault);
            SaveSettings();
        }
        #endregion
        #region Переопределяемые методы

        /// <summary>
        /// Извлекает из базы данных количество точек измерения, имеющих снимки.
        /// </summary>
        public override int GetTotalReadsCount()
        {
            if (Database != null)
            {
                // Counts measurement points that have at least one read, not read rows, because
                // the report shows one row per device.
                return Database.MeasurementPoint.Count(mp => mp.Read.Any());
            }
            return 0;
        }

        /// <summary>
        /// Возвращает <see cref="PagedCollectionView.PagedCollectionView"/>, который является основным свойством источника данных для <see cref="DataGridControl"/>.
        /// </summary>
        protected override PagedCollectionView.PagedCollectionView GetCollection()
        {
            // Blocks the calling thread for 500 ms before the query is built.
            Thread.Sleep(500);
            // Filters on these properties are left out of the query. Building and group are
            // matched by prefix in memory against the computed address below, and the alarm flags
            // are not applied in this method.
            string[] alarmFilters = { "HasAnyAlarms", "HasAlarmReverseFlow", "HasAlarmDeviceRemoved", "HasAlarmMagneticField", "HasAlarmNoFlow", "BuildingAddressNode", "Group" };

            var fdBuilding = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "BuildingAddressNode" && e.Operator == FilterOperator.StartsWith);
            var fdGroup = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "Group" && e.Operator == FilterOperator.StartsWith);

            // A water-meter number filter is used only when its value is non-empty. It is taken
            // out of the query filters and matched by prefix in the loop instead.
            var fdWm = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "WatermeterNumber" && e.Value != null && !string.IsNullOrEmpty(e.Value.ToString()));

            var filters = FilterDescriptors.Where(e => !alarmFilters.Contains(e.PropertyName) && e != fdWm);
            PageDescriptor<IViewRead> pageDescriptor = new PageDescriptor<IViewRead>(1, 1000, null, new List<FilterDescriptor>(filters));
            // The loop depends on this order: all reads of one device (DeviceTypeId plus
            // RadioNumber) come in a row, newest first.
            var sortedQuery = Query.OrderBy(e => e.DeviceTypeId).ThenBy(e => e.RadioNumber).ThenByDescending(e => e.MeasuredDate);
            var query = pageDescriptor.GetQueryWithFilterOnly(sortedQuery);
            // OfType drops any query rows that are not ViewWaterMeterRead.
            var entities = query.ToList().OfType<Database.Local.Views.ViewWaterMeterRead>().ToList();
            // Alarms are grouped by read id so each device row can pick up the alarms of its kept
            // (newest) read.
            var alarms = Database.GetViewAlarms().ToList().GroupBy(e => e.Read_Id).ToDictionary(e => e.Key, e => e.ToArray());
            // Location names are localized once for all enum values, and Unknown is shown as "-".
            var locations = (Enum.GetValues(typeof(LocationTypes)) as IEnumerable<LocationTypes>).ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));
            locations[LocationTypes.Unknown] = "-";

            // A blank starting row and a sentinel month ensure the first entity starts a new
            // device group unless its device type and radio number equal the blank row's default
            // values.
            Database.Local.Views.ViewWaterMeterRead last = new Database.Local.Views.ViewWaterMeterRead();
            DateTime firstMonthStart = new DateTime(1900, 1, 1);
            // The loop runs over a copy because rows are removed from entities while it runs.
            foreach (var entity in entities.ToList())
            {
                // With a number filter active, rows with no number, or with a number that does not
                // start with the filter text, are dropped.
                if (fdWm != null)
                {
                    if (string.IsNullOrEmpty(entity.WatermeterNumber))
                    {
                        entities.Remove(entity);
                        continue;
                    }
                    else if (!entity.WatermeterNumber.StartsWith(fdWm.Value.ToString()))
                    {
                        entities.Remove(entity);
                        continue;
                    }
                }

                entity.DeviceTypeName = GetDeviceModelName(entity.DeviceType, entity.DeviceModel);
                entity.MeasuredValueName = LanguageManager.Current.GetString(entity.MeasuredValue.ToString());
                entity.Location = locations[entity.LocationType];
                entity.MeasurementPointNameToSort = StringNaturalizer.Naturalize(entity.MeasurementPointName);

                var address = CreateAddress(entity.AddressNode);
                entity.Group = address.Group.Name;
                entity.GroupToSort = StringNaturalizer.Naturalize(entity.Group);

                if (fdGroup != null && !entity.Group.StartsWith(fdGroup.Value.ToString()))
                {
                    entities.Remove(entity);
                    continue;
                }

                entity.Building = address.Building?.Name;
                entity.BuildingAddressNode = address.Building;
                // The building filter applies only when the row resolves to a building; rows with
                // no building stay even if the filter is set.
                if (fdBuilding != null && address.Building != null)
                {
                    if (!address.Building.Name.StartsWith(fdBuilding.Value.ToString()))
                    {
                        entities.Remove(entity);
                        continue;
                    }
                }

                entity.Staircase = address.Staircase?.Name;
                entity.Local = address.Local?.Name;
                entity.AddressToSort = StringNaturalizer.Naturalize(entity.Building + " " + entity.Staircase + " " + entity.Local);

                entity.WatermeterNumberToSort = StringNaturalizer.Naturalize(entity.WatermeterNumber);

                // For a later read of the current device, a volume is recorded only when its month
                // differs from the last recorded month. Because reads come newest first, that
                // volume is the latest read of its month. Example: reads on days 20 and 5 of one
                // month and day 28 of the month before give entries for the day-20 and day-28
                // reads; the day-5 read is skipped. The read is then removed from the list.
                if (entity.DeviceTypeId == last.DeviceTypeId && entity.RadioNumber == last.RadioNumber)
                {
                    if (entity.MeasuredDate.Year != firstMonthStart.Year || entity.MeasuredDate.Month != firstMonthStart.Month)
                    {
                        last.LastMonthReadsList.Add(new LastReadInMonth(entity.MeasuredDate, entity.Volume));
                        firstMonthStart = new DateTime(entity.MeasuredDate.Year, entity.MeasuredDate.Month, 1);
                    }
                    entities.Remove(entity);
                    continue;
                }

                // A new device: this newest read becomes the kept row, starts its month list, and
                // gets the alarms of this read only.
                last = entity;
                last.LastMonthReadsList = new List<LastReadInMonth> { new LastReadInMonth(entity.MeasuredDate, entity.Volume) };
                last.AlarmDetails = new List<ViewAlarm>();
                firstMonthStart = new DateTime(entity.MeasuredDate.Year, entity.MeasuredDate.Month, 1);
                if (alarms.TryGetValue(entity.Id, out ViewAlarm[] _alarms))
                {
                    _alarms.ToList().ForEach(e => last.AlarmDetails.Add(e));
                }
            }

            // Months are computed only now, and the array size below depends on them.
            GetTotalMonths();
            List<DateTime> allMonths = new List<DateTime>();
            for (int dt = 0; dt < TotalMonths; dt++)
            {
                allMonths.Add(FirstMonth.AddMonths(dt));
            }

            entities.OfType<Database.Local.Views.ViewWaterMeterRead>().ToList().ForEach(e =>
            {
                // Index = TotalMonths − MonthsBetweeTwoDates(FirstMonth, date), so the newest
                // month lands at 0. With 4 months starting in November, a February read goes to 4
                // − 4 = 0 and a November read to 4 − 1 = 3.
                e.LastMonthReads = new decimal?[TotalMonths];
                e.LastMonthReadsList.ForEach(v =>
                {
                    e.LastMonthReads[TotalMonths - MonthsBetweeTwoDates(FirstMonth, v.Date)] = v.Volume;
                });

                List<AT.Models.Events.Types> filteredAlarmTypes = new List<AT.Models.Events.Types>
                {
                    AT.Models.Events.Types.DeviceRemoved, AT.Models.Events.Types.MagneticField, AT.Models.Events.Types.ReverseFlow, AT.Models.Events.Types.BackFlow
                };

                // Only the four listed alarm types are kept, ordered by type, then by first and
                // last occurrence.
                e.AlarmDetails = e.AlarmDetails.Where(a => filteredAlarmTypes.Contains(a.AlarmType)).OrderBy(a => a.AlarmType).ThenBy(a => a.FirstOccurrence).ThenBy(a => a.LastOccurrence).ToList();
                // Builds text per alarm type: the localized type name, the localized
                // "OccurrenceDate" label, then the distinct last-occurrence times in general
                // format. Types are separated by ". ".
                e.Alarms = string.Join(". ", e.AlarmDetails.GroupBy(a => a.AlarmType).Select(a => LanguageManager.Current.GetString(a.Key) + ", " + LanguageManager.Current.GetString("OccurrenceDate") + ": " + string.Join(", ", a.Select(d => string.Format("{0:g}", d.LastOccurrence)).Distinct())));
                // Standing-meter alarms add "WS", with a comma only if other alarm text is already
                // there.
                if (e.HasAlarmsStandingMeters)
                {
                    e.Alarms += string.IsNullOrEmpty(e.Alarms) ? "WS" : ", WS";
                }

                // Each month in the range with no read gets a null-volume entry, appended after
                // the recorded entries.
                allMonths.ForEach(f =>
                {
                    if (!e.LastMonthReadsList.Any(a => a.Date.Year == f.Year && a.Date.Month == f.Month))
                    {
                        e.LastMonthReadsList.Add(new LastReadInMonth(f, null));
                    }
                });
            });

            // A page size of 0 becomes 50, and −1 below means all rows on one page.
            if(PageSizeToSet == 0)
            {
                PageSizeToSet = 50;
            } 
            
            if(PageSizeToSet == -1)
            {
                PageSizeToSet = entities.Count;
            }

            return new PagedCollectionView.PagedCollectionView(entities)
            {
                PageSize = PageSizeToSet
            };
        }

        /// <summary>
        /// Вызывается, когда выполняется команда "<see cref="AcceptColumnHeaderCommand"/>".
        /// </summary>
        /// <param name="parameter">Параметр, который используется при выполнении команды "<see cref="AcceptColumnHeaderCommand"/>".</param>
        protected override void AcceptColumnHeaderCommandExecuting(object parameter)
        {
            // Each header override calls the base handler first, so the notifications and the
            // saved settings reflect the updated headers.
            base.AcceptColumnHeaderCommandExecuting(parameter);
            RaiseResetsAndSave();
        }

        /// <summary>
        /// Вызывается, когда выполняется команда "<see cref="ResetToAliasCommand"/>".
        /// </summary>
        /// <param name="parameter">Параметр, который используется при выполнении команды "<see cref="ResetToAliasCommand"/>".</param>
        protected override void ResetColumnHeaderCommandExecuting(object parameter)
        {
            base.ResetColumnHeaderCommandExecuting(parameter);
            RaiseResetsAndSave();
        }

        /// <summary>
        /// Вызывается, когда выполняется команда "<see cref="ResetToDefaultCommand"/>".
        /// </summary>
        protected override void ResetAllToDefaultCommandExecuting()
        {
            base.ResetAllToDefaultCommandExecuting();
            RaiseResetsAndSave();
        }

        /// <summary>
        /// Вызывается, когда выполняется команда "<see cref="ResetToAliasCommand"/>".
        /// </summary>
        protected override void ResetAllToAliasedCommandExecuting()
        {
            base.ResetAllToAliasedCommandExecuting();
            RaiseResetsAndSave();
        }
        #endregion
    }
}
