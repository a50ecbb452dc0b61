/*
 * Builds a month-by-month water meter report. A background worker loads the filtered water meter
 * reads and merges each device's rows into one row that holds a volume per calendar month and its
 * alarms. The rows then go to the grid as a paged collection. The month range comes from the
 * measured-date filters or, failing those, from the data. It is kept in TotalMonths, FirstMonth
 * and LastMonth, so GetTotalMonths must run before each row's month array is sized. Export reads
 * back whatever collection the grid is showing, optionally widened to every page.
 */
using AT.Models.Events;
using ControlLibrary.Drawing;
using Torroza.Assets.Languages;
using Torroza.Assets.Reads;
using Torroza.Assets.Settings;
using Torroza.Controls.Checkbox;
using Torroza.Controls.Converters;
using Torroza.Controls.LogView;
using Torroza.Controls.Mvvm;
using Torroza.Controls.Mvvm.Classes;
using Torroza.Controls.PagedCollectionView;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Database.Helpers;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Classes;
using Torroza.Import.TerminalsCommunication;
using Torroza.Models.Routes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Torroza.Controls.ReadsPanels.ViewModels
{
    class WatermeterMonthsReportViewModel : PanelViewModelBase
    {
        public ExportData ExportData { get; set; }
        
        public override Assets.Settings.PanelType PanelType => Assets.Settings.PanelType.ReadsReport;

        /// <summary>
        /// Set only by GetTotalMonths. TotalMonths is the inclusive count of months from FirstMonth
        /// to LastMonth, both of which are first-of-month dates.
        /// </summary>
        public int TotalMonths;
        public DateTime FirstMonth;
        public DateTime LastMonth;

        public WatermeterMonthsReportViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
        {
            // The export pulls its rows through SetDataToExport at export time, so it reflects the
            // grid's current filters and paging.
            ExportData = new ExportData()
            {
                ExportType = Files.Export.Classes.ExportTypes.WatermeterReadEvolution,
                GetReads = new Func<IEnumerable>(SetDataToExport)
            };
        }

        /// <summary>
        /// Returns null when no element named "DataGrid" is found or its items source is not a
        /// PagedCollectionView.
        /// </summary>
        private IEnumerable SetDataToExport()
        {
            object _o = FrameworkElement.FindName("DataGrid");
            if (_o == null) return null;

            Xceed.Wpf.DataGrid.DataGridControl list = (Xceed.Wpf.DataGrid.DataGridControl)(_o as Xceed.Wpf.DataGrid.DataGridControl);

            //Set page size to exports all
            PagedCollectionView.PagedCollectionView pageCollectionView = list.ItemsSource as PagedCollectionView.PagedCollectionView;
            if (pageCollectionView == null) return null;

            // The current page size and index are saved so the grid can return to the page the
            // user was on after an export of all rows.
            int tempPageSize = pageCollectionView.PageSize;
            int tempPageIndex = pageCollectionView.PageIndex;

            MessageBoxResult message = MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString("ExportAllReads"), LanguageManager.Current.GetString("Question"), MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (message == MessageBoxResult.Yes)
            {
                pageCollectionView.PageSize = 0;
            }

            // The rows are copied into an array before paging is restored, so the result does not
            // change when PageSize is reset.
            IViewRead[] result = pageCollectionView.OfType<IViewRead>().ToArray();
            //reset page size to normal
            if (message == MessageBoxResult.Yes)
            {
                pageCollectionView.PageSize = tempPageSize;
                // Restoring only happens on Yes, because the page size is left untouched
                // otherwise.
                pageCollectionView.MoveToPage(tempPageIndex);
            }

            return result;
        }

        protected override IQueryable<IViewRead> OnQuery
        {
            get
            {
                if (Database == null) return null;

                return Database.GetViewWaterMeterReads();
            }
        }

        /// <summary>
        /// Counts measurement points that have at least one read, not the reads themselves; returns
        /// 0 with no database.
        /// </summary>
        public override int GetTotalReadsCount()
        {
            if (Database == null) return 0;
            return ((Entities)Database).MeasurementPoint.Count(mp => mp.Read.Any());
        }

        /// <summary>
        /// Without a database the three month fields keep their previous values.
        /// </summary>
        private void GetTotalMonths()
        {
            if (Database != null)
            {
                bool fromDateFilter = false;
                // The lower bound comes from a MeasuredDate filter using greater-or-equal;
                // otherwise it comes from the earliest read in the unfiltered view.
                var from = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "MeasuredDate" && e.Operator == FilterOperator.IsGreaterThanOrEqualTo);
                if (from != null && from.GetDateTimeValue() != null)
                {
                    if (from.GetDateTimeValue() != null)
                    {
                        FirstMonth = new DateTime(from.GetDateTimeValue().Value.Year, from.GetDateTimeValue().Value.Month, 1);
                        fromDateFilter = true;
                    }
                }
                else
                {
                    var query = Database.GetViewWaterMeterReads();
                    if (query.Any())
                    {
                        var minDate = query.Min(e => e.MeasuredDate);
                        // A minimum equal to DateTime.MinValue is treated as no usable date, so
                        // the code falls back to January of the current year.
                        if (minDate != DateTime.MinValue)
                        {
                            FirstMonth = new DateTime(minDate.Year, minDate.Month, 1);
                            fromDateFilter = true;
                        }
                    }
                }

                if (!fromDateFilter)
                {
                    FirstMonth = new DateTime(DateTime.Today.Year, 1, 1);
                }

                LastMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                bool toDateFilter = false;
                var to = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "MeasuredDate" && e.Operator == FilterOperator.IsLessThanOrEqualTo);
                // If a less-or-equal filter exists but carries no date, neither the data nor the
                // filter is used, and LastMonth stays at the current month.
                if (to != null)
                {
                    if (to.GetDateTimeValue() != null)
                    {
                        LastMonth = new DateTime(to.GetDateTimeValue().Value.Year, to.GetDateTimeValue().Value.Month, 1);
                        toDateFilter = true;
                    }
                }
                else
                {
                    var query = Database.GetViewWaterMeterReads();
                    if (query.Any())
                    {
                        var maxDate = query.Max(e => e.MeasuredDate);
                        if (maxDate != DateTime.MinValue)
                        {
                            LastMonth = new DateTime(maxDate.Year, maxDate.Month, 1);
                            toDateFilter = true;
                        }
                    }
                }

                if (!toDateFilter)
                {
                    LastMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                }

                // For example, a FirstMonth of November 2022 and a LastMonth of February 2023 give
                // a TotalMonths of 4.
                TotalMonths = MonthsBetweeTwoDates(FirstMonth, LastMonth);
            }
        }

        /// <summary>
        /// Counts months inclusively: for November 2022 to February 2023 it computes 1*12 + (2 - 11
        /// + 1) = 4. Equal months give 1.
        /// </summary>
        private int MonthsBetweeTwoDates(DateTime first, DateTime last)
        {
            int yearsBetween = (last.Year - first.Year) * 12;
            int monthsBetween = last.Month - first.Month + 1;
            return yearsBetween + monthsBetween;
        }

        protected override void OnDeleteReadCommandExecuted()
        {
        }

        #region BackGround
        protected override void WorkerRun(object sender, System.ComponentModel.DoWorkEventArgs workArgs)
        {
            Thread.Sleep(500);

            //Filters Names
            string[] alarmFilters = { "HasAnyAlarms", "HasAlarmReverseFlow", "HasAlarmDeviceRemoved", "HasAlarmMagneticField", "HasAlarmNoFlow", "BuildingAddressNode" , "Group"};
            // These filters, listed in alarmFilters, are kept out of the database query. Building
            // and group are instead matched in memory against the resolved address names.
            FilterDescriptor addressFilter = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "BuildingAddressNode" && e.Operator == FilterOperator.StartsWith);
            FilterDescriptor groupFilter = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "Group" && e.Operator == FilterOperator.StartsWith);
            // Only a non-empty watermeter number filter counts. It is also excluded from the query
            // and is applied in the loop as a prefix match.
            FilterDescriptor wmFilter = FilterDescriptors.FirstOrDefault(e => e.PropertyName == "WatermeterNumber" && e.Value != null && !string.IsNullOrEmpty(e.Value.ToString()));


            //Initialize query real, without the Wm filter
            IEnumerable<FilterDescriptor> filter = FilterDescriptors.Where(e => !alarmFilters.Contains(e.PropertyName) && e != wmFilter);
            PageDescriptor<IViewRead> pd = new PageDescriptor<IViewRead>(1, 1000, null, new List<FilterDescriptor>(filter));
            // The ordering is required by the loop: all rows of one device are adjacent, and each
            // device's newest reads come first.
            IQueryable<IViewRead> query = pd.GetQueryWithFilterOnly(Query.OrderBy(e => e.DeviceTypeId).ThenBy(e => e.RadioNumber).ThenByDescending(e => e.MeasuredDate));


            //Load Lists 
            var list = query.ToList().OfType<ViewWaterMeterRead>().ToList();
            

            //Load temp Storage Table
            var alarms = Database.GetViewAlarms().ToList().GroupBy(e => e.Read_Id).ToDictionary(e => e.Key, e => e.ToArray());
            
            //Calculate Location Types names
            var locations = ((LocationTypes[])Enum.GetValues(typeof(LocationTypes))).ToDictionary(e => e, e => LanguageManager.Current.GetString(e.ToString()));
            // Rows with an unknown location show a dash instead of a translated name.
            locations[LocationTypes.Unknown] = "-";

            //Loop variables
            ViewWaterMeterRead measurementPointRead = new ViewWaterMeterRead();
            DateTime LastDate = new DateTime(1900,1,1);
            // The loop iterates over a copy, so rows can be removed from list without breaking the
            // enumeration.
            foreach (var e in list.ToList())
            {
                if (wmFilter != null)
                {
                    // Rows without a number are dropped whenever the watermeter filter is active.
                    if (string.IsNullOrEmpty(e.WatermeterNumber))
                    {
                        list.Remove(e);
                        continue;
                    }
                    if (!e.WatermeterNumber.StartsWith(wmFilter.Value.ToString()))
                    {
                        list.Remove(e);
                        continue;
                    }
                }

                e.DeviceTypeName = GetDeviceModelName(e.DeviceType, e.DeviceModel);
                e.MeasuredValueName = LanguageManager.Current.GetString(e.MeasuredValue.ToString());
                e.Location = locations[e.LocationType];
                e.MeasurementPointNameToSort = StringNaturalizer.Naturalize(e.MeasurementPointName);

                Address address = CreateAddress(e.AddressNode);
                e.Group = address.Group.Name;
                e.GroupToSort = StringNaturalizer.Naturalize(e.Group);
                // The group filter is a prefix match on the resolved group name.
                if (groupFilter != null && !e.Group.StartsWith(groupFilter.Value.ToString()))
                {
                    list.Remove(e);
                    continue;
                }

                e.Building = address.Building?.Name;
                e.BuildingAddressNode = address.Building;

                //Especial Filter
                if (addressFilter != null && address.Building != null && !address.Building.Name.StartsWith(addressFilter.Value.ToString()))
                {
                    // Rows whose address has no building pass the address filter, because the
                    // condition needs a building name to compare.
                    list.Remove(e);
                    continue;
                }

                e.Staircase = address.Staircase?.Name;
                e.Local = address.Local?.Name;
                e.AddressToSort = StringNaturalizer.Naturalize(String.Format("{0} {1} {2}", e.Building, e.Staircase, e.Local));
                e.WatermeterNumberToSort = StringNaturalizer.Naturalize(e.WatermeterNumber);
                // A row from the same device and radio number as the current head row is merged
                // into that row rather than kept.
                if (e.DeviceTypeId == measurementPointRead.DeviceTypeId && e.RadioNumber == measurementPointRead.RadioNumber)
                {
                    // Because dates descend, the first row seen in each month is that month's
                    // latest read. Later rows of the same month are skipped.
                    if (e.MeasuredDate.Year != LastDate.Year || e.MeasuredDate.Month!=LastDate.Month)
                    {
                        measurementPointRead.LastMonthReadsList.Add(new LastReadInMonth(e.MeasuredDate, e.Volume));
                        LastDate = new DateTime(e.MeasuredDate.Year, e.MeasuredDate.Month, 1);
                    }
                    // Merged rows are always removed, whether or not they added a month.
                    list.Remove(e);
                }
                else
                {
                    // The first row of each device becomes the head row that the report shows. Its
                    // own read opens the month list.
                    measurementPointRead = e;
                    measurementPointRead.LastMonthReadsList = new List<LastReadInMonth> { new LastReadInMonth(e.MeasuredDate, e.Volume) };
                    measurementPointRead.AlarmDetails = new List<ViewAlarm>();
                    LastDate = new DateTime(e.MeasuredDate.Year, e.MeasuredDate.Month, 1);

                    //Table storage reading
                    ViewAlarm[] value;                    
                    // Alarms are keyed by read id and are looked up only for the head row, so they
                    // come from that row's read alone.
                    if (alarms.TryGetValue(e.Id, out value))
                    {
                        value.AsEnumerable().ToList().ForEach(a => measurementPointRead.AlarmDetails.Add(a));
                    }
                }
            }

            // The month range is computed after the loop; the month arrays below depend on it.
            GetTotalMonths();
            List<DateTime> allMonths = new List<DateTime>();
            for (int i = 0; i < TotalMonths; i++)
            {
                allMonths.Add(FirstMonth.AddMonths(i));
            }

            list.OfType<ViewWaterMeterRead>().ToList().ForEach(e =>
            {
                // Index 0 holds LastMonth and the last index holds FirstMonth.
                e.LastMonthReads = new decimal?[TotalMonths];
                e.LastMonthReadsList.ForEach(v =>
                {
                    // For example, with January to March, TotalMonths is 3: a March read goes to 3
                    // - 3 = 0 and a January read to 3 - 1 = 2.
                    e.LastMonthReads[TotalMonths - MonthsBetweeTwoDates(FirstMonth, v.Date)] = v.Volume;
                });

                List<Types> filteredAlarmTypes = new List<Types> { Types.LEAK, Types.DEVICEREMOVED, Types.MAGNETICFIELD, Types.NOFLOW };
                // Only leak, device-removed, magnetic-field and no-flow alarms are kept, sorted by
                // type and then by occurrence dates.
                e.AlarmDetails = e.AlarmDetails.Where(a => filteredAlarmTypes.Contains(a.AlarmType)).OrderBy(a => a.AlarmType).ThenBy(a=>a.FirstOccurrence).ThenBy(a=>a.LastOccurrence).ToList();
                // Each alarm type becomes "type, OccurrenceDate: dates", with the distinct last
                // occurrences in general date-time format, and the types are joined by ". ".
                e.Alarms = string.Join(". ", e.AlarmDetails.GroupBy(a => a.AlarmType).Select(a => string.Format("{0}, {1}: {2}", LanguageManager.Current.GetString(a.Key), LanguageManager.Current.GetString("OccurrenceDate"), string.Join(", ", a.Select(d=> string.Format("{0:g}", d.LastOccurrence)).Distinct()))));
                if (e.HasAlarmsStandingMeters)
                {
                    // The standing-meter flag is added as "WS", preceded by a comma only when
                    // other alarms are already listed. Afterwards, every month in the range that
                    // has no read is added to the month list with a null volume, at the end of the
                    // list.
                    e.Alarms += (!string.IsNullOrEmpty(e.Alarms) ? ", " : "") + "WS";
                }
                //Completa lo que falta
                allMonths.ForEach(f => { if (!e.LastMonthReadsList.Any(a => a.Date.Year == f.Year && a.Date.Month == f.Month)) e.LastMonthReadsList.Add(new LastReadInMonth(f, null)); });
            });


            // A page size of 0 falls back to 50 rows, and -1 shows every merged row on a single
            // page.
            if (PageSizeToSet == 0) PageSizeToSet = 50;
            if (PageSizeToSet == -1) PageSizeToSet = list.Count;

            workArgs.Result = new PagedCollectionView.PagedCollectionView(list) { PageSize = PageSizeToSet };
        }
        #endregion
    }
}
