/*
 * Collects filters for lists of reads from pairs of a checkbox and an editor (text box, combo box
 * or date picker) and turns the ticked pairs into FilterDescriptor entries inside a
 * ShowReadsOptions. Setting PanelType shows or hides whole filter groups and rebuilds the combo
 * box lists. The one-time Loaded handler fills those lists, defaults the date range to the last
 * three months and hooks the date-range clamping. Each opening hides alarm checkboxes whose alarm
 * types the settings do not offer. The apply button and SetDataFilter raise OnFilterApplied with
 * whether any filter is active, and GetShowReadsCommandParameters builds the descriptors whenever
 * it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using AT.Models;
using AT.Models.Devices;
using System.Windows.Controls.Primitives;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.Mvvm.Classes;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Models;
using FilterDescriptor = Torroza.Controls.Mvvm.Classes.FilterDescriptor;
using ComboBox = System.Windows.Controls.ComboBox;
using CheckBox = System.Windows.Controls.CheckBox;
using TextBox = System.Windows.Controls.TextBox;
using DatePicker = System.Windows.Controls.DatePicker;
using Torroza.Models.Reads;
using AT.Models.Reads;

namespace Torroza.Controls.FilteringControl
{
    public partial class FilteringPopup : Popup
    {
        /// <summary>
        /// Despite its name this is a delegate, not an EventArgs type; subscribers get a single
        /// bool that tells whether IsAnyFilterChecked found at least one active filter.
        /// </summary>
        public delegate void FiltiterAppliedEventArgs(bool isFilterChecked);

        #region Properties and Events

        public FilteringPopup()
        {
            InitializeComponent();
            Loaded += FilteringPopup_Loaded;
            Opened += FilteringPopup_Opened;
        }

        /// <summary>
        /// Runs on every opening, so changes to SettingsManager.Current.AvailableAlarms take effect
        /// the next time the popup opens.
        /// </summary>
        private void FilteringPopup_Opened(object sender, EventArgs e)
        {
            CbAlarm1.Visibility = SettingsManager.Current.AvailableAlarms.Contains(AT.Models.Events.Types.NoFlow) ? Visibility.Visible : Visibility.Collapsed;
            CbAlarm2.Visibility = SettingsManager.Current.AvailableAlarms.Contains(AT.Models.Events.Types.MeasurementWithoutChange) ? Visibility.Visible : Visibility.Collapsed;
            CbAlarm3.Visibility = SettingsManager.Current.AvailableAlarms.Contains(AT.Models.Events.Types.ReverseFlow) ? Visibility.Visible : Visibility.Collapsed;
            CbAlarm4.Visibility = SettingsManager.Current.AvailableAlarms.Contains(AT.Models.Events.Types.DeviceRemoved) ? Visibility.Visible : Visibility.Collapsed;

            // A hidden alarm checkbox is also unticked, because IsAnyFilterChecked and
            // GetShowReadsCommandParameters read IsChecked regardless of visibility, and a box the
            // user can no longer see would otherwise still filter.
            if (CbAlarm1.Visibility == Visibility.Collapsed) CbAlarm1.IsChecked = false;
            if (CbAlarm2.Visibility == Visibility.Collapsed) CbAlarm2.IsChecked = false;
            if (CbAlarm3.Visibility == Visibility.Collapsed) CbAlarm3.IsChecked = false;
            if (CbAlarm4.Visibility == Visibility.Collapsed) CbAlarm4.IsChecked = false;
        }

        private void FilteringPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes this setup run once, even if Loaded is raised again later;
            // otherwise the date handlers below would be attached twice and the dates reset to
            // their defaults.
            Loaded -= FilteringPopup_Loaded;
            // Called for its side effect as well: for the water meter panel it also makes the
            // device number checkbox and text box visible.
            FiltrDevNumberCheckBox.Content = GetCbContentByPanelType(PanelType);
            RefreshDictionaries();
            // Defaults are set before the date handlers are attached, so the explicit SetRangeDate
            // call at the end is what first applies the limits between the two pickers.
            SetInitialFilters();

            // Any change to either picker's enabled state or selected date re-runs the clamping,
            // so the start date can never end up after the end date while both are ticked.
            FromDatePicker.IsEnabledChanged += (s, ee) => SetRangeDate();
            ToDatePicker.IsEnabledChanged += (s, ee) => SetRangeDate();
            FromDatePicker.SelectedDateChanged += (s, ee) => SetRangeDate();
            ToDatePicker.SelectedDateChanged += (s, ee) => SetRangeDate();
            SetRangeDate();
        }

        /// <summary>
        /// Both date filters start ticked, from midnight three months before today up to today, so
        /// the first apply already narrows the reads by date.
        /// </summary>
        private void SetInitialFilters()
        {
            FromDateCheckBox.IsChecked = true;
            FromDatePicker.SelectedDate = DateTime.Now.Date.AddMonths(-3);
            ToDateCheckBox.IsChecked = true;
            ToDatePicker.SelectedDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Changing this property calls OnShowAlarmFiltersChanged, which shows or hides the alarm
        /// group. The PanelType setter drives the same group, so whichever of the two is set last
        /// decides its visibility.
        /// </summary>
        public static readonly DependencyProperty ShowAlarmFiltersProperty =
            DependencyProperty.Register("ShowAlarmFilters", typeof (bool), typeof (FilteringPopup),
                                        new PropertyMetadata(OnShowAlarmFiltersChanged));

        public bool ShowAlarmFilters
        {
            get { return (bool) GetValue(ShowAlarmFiltersProperty); }
            set { SetValue(ShowAlarmFiltersProperty, value); }
        }

        private Assets.Settings.PanelType _panelType;

        /// <summary>
        /// Each assignment toggles three filter groups and rebuilds every combo box source. The
        /// alarm group is shown only for WatermeterPanel, the accounting period only for
        /// HeatdivisorsPanel, and the active flag only for AlarmsPanel.
        /// </summary>
        public Assets.Settings.PanelType PanelType
        {
            get { return _panelType; }
            set
            {
                _panelType = value;

                ChangeAlarmFiltersVisibility(PanelType == Assets.Settings.PanelType.WatermeterPanel);
                ChangeAccountingPeriodFilterVisibility(PanelType == Assets.Settings.PanelType.HeatdivisorsPanel);
                ChangeIsActiveVisivility(PanelType == Assets.Settings.PanelType.AlarmsPanel);
                // RefreshDictionaries throws for panel types it has no case for, so the setter
                // fails after the field and visibilities have already changed.
                RefreshDictionaries();
            }
        }

        /// <summary>
        /// Only WatermeterPanel gets a localized label and visible device number controls; for any
        /// other type the visibility is left as set in markup and the label is the literal key
        /// text.
        /// </summary>
        private string GetCbContentByPanelType(Assets.Settings.PanelType panelType)
        {
            if (panelType == Assets.Settings.PanelType.WatermeterPanel)
            {
                FiltrDevNumberCheckBox.Visibility = Visibility.Visible;
                FiltrDevNumberTextBox.Visibility = Visibility.Visible;
                return LanguageManager.String("WatermeterNumber");
            }
            else
                return "MeterNumber";
        }

        /// <summary>
        /// Fills every combo box source for the current PanelType. The measured values chosen here
        /// decide both the measurement quantity list and, through SupportedDeviceTypes, the device
        /// types offered. The read type, billing period and yes/no lists are the same for every
        /// panel.
        /// </summary>
        private void RefreshDictionaries()
        {
            List<MeasuredValue> resultList = new List<MeasuredValue>();

            switch (PanelType)
            {
                case Assets.Settings.PanelType.WatermeterPanel:
                case Assets.Settings.PanelType.WatermeterMonthlyReport:
                    resultList.Add(MeasuredValue.ColdWaterVolume);
                    resultList.Add(MeasuredValue.HotWaterVolume);
                    break;
                case Assets.Settings.PanelType.GasmeterPanel:
                    resultList.Add(MeasuredValue.GasVolume);
                    break;
                case Assets.Settings.PanelType.HeatdivisorsPanel:
                    resultList.Add(MeasuredValue.HeatEnergyCosts);
                    break;
                case Assets.Settings.PanelType.HeatmeterPanel:
                    resultList.Add(MeasuredValue.HeatEnergyConsumption);
                    break;
                case Assets.Settings.PanelType.DiagnosticsPanel:
                case Assets.Settings.PanelType.AlarmsPanel:
                    {
                        // Diagnostics and alarms panels offer every MeasuredValue, so their device
                        // type list covers all supported devices.
                        Enum.GetValues(typeof (MeasuredValue)).Cast<MeasuredValue>().ToList().ForEach(resultList.Add);
                    }
                    break;
                default:
                    // Any panel type not listed above is rejected, so adding a panel type needs a
                    // case here or setting PanelType will throw.
                    throw new ArgumentOutOfRangeException("PanelType", new Exception("Nieprawidłowy typ parametru panelu"));
            }

            Dictionary<MeasuredValue, String> measuredQuantities = new Dictionary<MeasuredValue, string>();

            // Display text is the localized string for each enum member's name; Dictionary.Add
            // would throw if the same key were added twice.
            resultList.ForEach(elem => measuredQuantities.Add(elem, LanguageManager.Current.GetString(elem.ToString(), false)));

            FiltrMeasurementQuantityComboBox.ItemsSource = measuredQuantities;

            // With zero or one quantity there is nothing to choose, so both the checkbox and the
            // combo box are collapsed. Example: GasmeterPanel yields only GasVolume, count 1, so
            // the controls are hidden.
            if (measuredQuantities.Count < 2)
            {
                FiltrMeasurementQuantityComboBox.Visibility = Visibility.Collapsed;
                FiltrMeasurementQuantityCheckBox.Visibility = Visibility.Collapsed;
            }

            Dictionary<AT.Models.Devices.Types, String> deviceTypes = GenerateDeviceTypesFromMeasuredValues(resultList);

            FiltrDevTypeComboBox.ItemsSource = deviceTypes;

            Dictionary<Torroza.Models.Reads.ReadTypes, String> readTypes = new Dictionary<Torroza.Models.Reads.ReadTypes, string>();

            Enum.GetValues(typeof(Torroza.Models.Reads.ReadTypes)).Cast<Torroza.Models.Reads.ReadTypes>().ToList().ForEach(elem => readTypes.Add(elem, LanguageManager.String(elem.ToString())));

            ReadTypeComboBox.ItemsSource = readTypes;

            Dictionary<BillingPeriodType, string> periods = new Dictionary<BillingPeriodType, string>();

            Enum.GetValues(typeof(BillingPeriodType)).Cast<BillingPeriodType>().ToList().ForEach(elem => periods.Add(elem, LanguageManager.String(elem.ToString())));

            FiltrAccountingPeriodComboBox.ItemsSource = periods;

            // Keys 0 and 1 are turned into false and true by GetComboBoxDescriptor when the active
            // filter is applied.
            FiltrActiveComboBox.ItemsSource = new Dictionary<int, string>
                                               {
                                                    {0, LanguageManager.String("No")},
                                                    {1, LanguageManager.String("Yes")}
                                               };
        }

        /// <summary>
        /// Maps the supported device types for the given measured values to their localized names.
        /// It then sorts the pairs by display name with an ordinal comparison and re-adds them in
        /// that order, so the combo box lists them alphabetically by name.
        /// </summary>
        private Dictionary<AT.Models.Devices.Types, string> GenerateDeviceTypesFromMeasuredValues(List<MeasuredValue> measuredValues)
        {
            Dictionary<AT.Models.Devices.Types, string> result = new Dictionary<AT.Models.Devices.Types, string>();

            SupportedDeviceTypes.GetSupportedDeviceTypesInMeasuredValues(measuredValues).ForEach(elem => result.Add(elem, LanguageManager.String(elem.ToString())));

            List<KeyValuePair<AT.Models.Devices.Types, string>> temp = result.ToList();
            temp.Sort((firstPair, nextPair) =>
                {
                    // Ordinal comparison orders by character code, so for example every uppercase
                    // Latin letter sorts before any lowercase one, regardless of culture.
                    return String.Compare(firstPair.Value, nextPair.Value, StringComparison.Ordinal);
                });

            Dictionary<AT.Models.Devices.Types, string> sortedResult = new Dictionary<AT.Models.Devices.Types, string>();

            temp.ForEach(elem => sortedResult.Add(elem.Key, elem.Value));

            return sortedResult;
        }

        #endregion

        #region EventAndMethods

        /// <summary>
        /// Static callback required by the dependency property system; it only forwards the new
        /// bool to the instance that owns the property.
        /// </summary>
        private static void OnShowAlarmFiltersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var senderFilteringControl = d as FilteringPopup;
            if (senderFilteringControl != null)
                senderFilteringControl.ChangeAlarmFiltersVisibility((bool) e.NewValue);
        }

        /// <summary>
        /// Hiding the alarm group also unticks all of its checkboxes, so filters the user cannot
        /// see are never applied.
        /// </summary>
        private void ChangeAlarmFiltersVisibility(bool areAlarmsVisible)
        {
            if (areAlarmsVisible) AlarmsStackPanel.Visibility = Visibility.Visible;
            else
            {
                AlarmsStackPanel.Visibility = Visibility.Collapsed;

                SearchErrorsCheckBox.IsChecked = false;
                SearchAllErrorsCheckBox.IsChecked = false;
                SearchNoErrorCheckBox.IsChecked = false;

                CbAlarm1.IsChecked = false;
                CbAlarm2.IsChecked = false;
                CbAlarm3.IsChecked = false;
                CbAlarm4.IsChecked = false;

                FiltrOnlyAlarmStandingWaterMetersCheckBox.IsChecked = false;
            }
        }

        /// <summary>
        /// Shows or hides the active/inactive filter pair together; the checkbox keeps its
        /// IsChecked value when collapsed.
        /// </summary>
        private void ChangeIsActiveVisivility(bool isActiveVisible)
        {
                FiltrActiveCheckBox.Visibility = isActiveVisible ? Visibility.Visible: Visibility.Collapsed;
                FiltrActiveComboBox.Visibility = isActiveVisible ? Visibility.Visible: Visibility.Collapsed;
        }

        /// <summary>
        /// Shows or hides the billing period pair together; as with the active filter, a hidden but
        /// ticked box still counts as a filter.
        /// </summary>
        private void ChangeAccountingPeriodFilterVisibility(bool isAccountingPeriodVisible)
        {
            FiltrAccountingPeriodCheckBox.Visibility = isAccountingPeriodVisible ? Visibility.Visible : Visibility.Collapsed;
            FiltrAccountingPeriodComboBox.Visibility = isAccountingPeriodVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Ta metoda powoduje ponowne wymalowanie okienka popup z filtrami, za pomoca InvalidateVisual 
        /// </summary>
        private void popup_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.InvalidateVisual();
        }

        /// <summary>
        /// Typing a building name ticks its checkbox automatically, and clearing the text unticks
        /// it.
        /// </summary>
        private void FiltrBuildingNameTextChanged(object sender, TextChangedEventArgs e)
        {
            FiltrBuildingNameCheckBox.IsChecked = FiltrBuildingNameTextBox.Text != "";
        }

        private void SearchErrorsCheckBoxClick(object sender, RoutedEventArgs e)
        {
            // A null (indeterminate) state counts as unticked, both for enabling the panel and for
            // the reset below.
            wpnl_SearchErrors.IsEnabled = SearchErrorsCheckBox.IsChecked == true;

            if (SearchErrorsCheckBox.IsChecked == null || !SearchErrorsCheckBox.IsChecked.Value)
            {
                SearchSelectedErrorCheckBox.IsChecked = false;
                SearchAllErrorsCheckBox.IsChecked = false;
                SearchNoErrorCheckBox.IsChecked = false;

                // Every child of wpnl_SearchErrors is cast to CheckBox, so placing any other kind
                // of element in that panel makes this loop throw.
                foreach (CheckBox checkBox in wpnl_SearchErrors.Children) checkBox.IsChecked = false;
            }
        }

        /// <summary>
        /// The all-errors, selected-error and no-error choices are mutually exclusive. Choosing all
        /// errors unticks the other two and locks the individual error boxes.
        /// </summary>
        private void SearchAllErrorsCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            SearchSelectedErrorCheckBox.IsChecked = false;
            SearchNoErrorCheckBox.IsChecked = false;

            foreach (CheckBox checkBox in wpnl_SearchErrors.Children)
            {
                // Children whose Tag is "0" are left untouched; every other child is unticked and
                // disabled. Each child needs a non-null Tag, or ToString throws.
                if (checkBox.Tag.ToString() != "0")
                {
                    checkBox.IsChecked = false;
                    checkBox.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Unticks every child, including the one tagged "0", but leaves their enabled state as it
        /// is.
        /// </summary>
        private void SearchAllErrorsCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox checkBox in wpnl_SearchErrors.Children)
                checkBox.IsChecked = false;
        }

        /// <summary>
        /// Same lock-down as for all errors, since filtering for no errors rules out picking
        /// individual ones.
        /// </summary>
        private void SearchNoErrorCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            SearchSelectedErrorCheckBox.IsChecked = false;
            SearchAllErrorsCheckBox.IsChecked = false;

            foreach (CheckBox checkBox in wpnl_SearchErrors.Children)
            {
                if (checkBox.Tag.ToString() != "0")
                {
                    checkBox.IsChecked = false;
                    checkBox.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Subscribers receive the result of IsAnyFilterChecked, which can untick empty filters as
        /// a side effect, before the popup is closed.
        /// </summary>
        private void ShowDataButtonClick(object sender, RoutedEventArgs e)
        {
            if (OnFilterApplied != null)
                OnFilterApplied(IsAnyFilterChecked());

            Popup.IsOpen = false;
        }

        /// <summary>
        /// Walks the filters in a fixed order and returns true at the first one that is ticked and
        /// has a value. A ticked text, combo or date filter with no value is unticked along the
        /// way. Because it stops at the first hit, later empty filters are not unticked. Example: a
        /// building name "A" and an empty radio number both ticked return true at the building, and
        /// the radio box stays ticked.
        /// </summary>
        private bool IsAnyFilterChecked()
        {
            // In these nested ifs the else belongs to the inner if, so an empty value unticks the
            // box and evaluation moves on, while a filled value returns true.
            if (FiltrActiveCheckBox.IsChecked.HasValue && FiltrActiveCheckBox.IsChecked.Value)
                if (String.IsNullOrEmpty(FiltrActiveComboBox.Text))
                    FiltrActiveCheckBox.IsChecked = false;
                else
                    return true;

            if (FiltrBuildingNameCheckBox.IsChecked.HasValue && FiltrBuildingNameCheckBox.IsChecked.Value)
                if (String.IsNullOrEmpty(FiltrBuildingNameTextBox.Text))
                    FiltrBuildingNameCheckBox.IsChecked = false;
                else
                    return true;

            if (FiltrGroupNameCheckBox.IsChecked.HasValue && FiltrGroupNameCheckBox.IsChecked.Value)
                if (string.IsNullOrEmpty(FiltrGroupNameTextBox.Text))
                    FiltrGroupNameCheckBox.IsChecked = false;
                else
                    return true;

            // Flag-only filters count as active as soon as they are ticked, with no check on a
            // companion value.
            if (SearchErrorsCheckBox.IsChecked.HasValue && SearchErrorsCheckBox.IsChecked.Value)
                return true;

            if (FiltrDevTypeCheckBox.IsChecked.HasValue && FiltrDevTypeCheckBox.IsChecked.Value)
                return true;

            if (FromDateCheckBox.IsChecked.HasValue && FromDateCheckBox.IsChecked.Value)
                if (!FromDatePicker.SelectedDate.HasValue)
                    FromDateCheckBox.IsChecked = false;
                else
                    return true;

            if (ToDateCheckBox.IsChecked.HasValue && ToDateCheckBox.IsChecked.Value)
                if (!ToDatePicker.SelectedDate.HasValue)
                    ToDateCheckBox.IsChecked = false;
                else
                    return true;

            if (FiltrRadioNrCheckBox.IsChecked.HasValue && FiltrRadioNrCheckBox.IsChecked.Value)
                if (String.IsNullOrEmpty(FiltrRadioNrTextBox.Text))
                    FiltrRadioNrCheckBox.IsChecked = false;
                else
                    return true;

            if (FiltrDevNumberCheckBox.IsChecked.HasValue && FiltrDevNumberCheckBox.IsChecked.Value)
                if (String.IsNullOrEmpty(FiltrDevNumberTextBox.Text))
                    FiltrDevNumberCheckBox.IsChecked = false;
                else
                    return true;

            if (FiltrOnlyOneRecordCheckBox.IsChecked.HasValue && FiltrOnlyOneRecordCheckBox.IsChecked.Value)
                return true;

            if (FiltrOnlyAlarmStandingWaterMetersCheckBox.IsChecked.HasValue && FiltrOnlyAlarmStandingWaterMetersCheckBox.IsChecked.Value)
                return true;

            if (FiltrMeasurementQuantityCheckBox.IsChecked.HasValue && FiltrMeasurementQuantityCheckBox.IsChecked.Value)
                return true;

            if (FiltrAccountingPeriodCheckBox.IsChecked.HasValue && FiltrAccountingPeriodCheckBox.IsChecked.Value)
                return true;

            if (MeasurementPointNameCheckBox.IsChecked.HasValue && MeasurementPointNameCheckBox.IsChecked.Value)
                if (String.IsNullOrEmpty(MeasurementPointNameTextBox.Text))
                    MeasurementPointNameCheckBox.IsChecked = false;
                else
                    return true;

            if (ReadTypeCheckBox.IsChecked.HasValue && ReadTypeCheckBox.IsChecked.Value)
                return true;

            if (SearchAllErrorsCheckBox.IsChecked.HasValue && SearchAllErrorsCheckBox.IsChecked.Value)
                return true;

            if (SearchNoErrorCheckBox.IsChecked.HasValue && SearchNoErrorCheckBox.IsChecked.Value)
                return true;

            if (CbAlarm1.IsChecked.HasValue && CbAlarm1.IsChecked.Value)
                return true;

            if (CbAlarm2.IsChecked.HasValue && CbAlarm2.IsChecked.Value)
                return true;

            if (CbAlarm3.IsChecked.HasValue && CbAlarm3.IsChecked.Value)
                return true;

            if (CbAlarm4.IsChecked.HasValue && CbAlarm4.IsChecked.Value)
                return true;

            if (FiltrOnlyAlarmStandingWaterMetersCheckBox.IsChecked.HasValue && FiltrOnlyAlarmStandingWaterMetersCheckBox.IsChecked.Value)
                return true;

            return false;
        }

        /// <summary>
        /// Unticks every filter checkbox but keeps the typed texts, combo selections and dates, so
        /// re-ticking a box brings back its earlier value.
        /// </summary>
        private void DeleteFiltersButtonClick(object sender, RoutedEventArgs e)
        {
            ClearFilter();
        }

        public void ClearFilter()
        {
            FiltrRadioNrCheckBox.IsChecked = false;
            FiltrActiveCheckBox.IsChecked = false;

            CbAlarm1.IsChecked = false;
            CbAlarm2.IsChecked = false;
            CbAlarm3.IsChecked = false;
            CbAlarm4.IsChecked = false;

            FiltrOnlyAlarmStandingWaterMetersCheckBox.IsChecked = false;

            SearchAllErrorsCheckBox.IsChecked = false;
            SearchNoErrorCheckBox.IsChecked = false;

            FiltrBuildingNameCheckBox.IsChecked = false;
            // Setting IsChecked from code does not raise Click, so SearchErrorsCheckBoxClick does
            // not run and the enabled state of wpnl_SearchErrors stays as it was.
            SearchErrorsCheckBox.IsChecked = false;
            FiltrDevTypeCheckBox.IsChecked = false;
            FromDateCheckBox.IsChecked = false;
            ToDateCheckBox.IsChecked = false;
            FiltrRadioNrCheckBox.IsChecked = false;
            FiltrDevNumberCheckBox.IsChecked = false;
            FiltrOnlyOneRecordCheckBox.IsChecked = false;
            MeasurementPointNameCheckBox.IsChecked = false;
            ReadTypeCheckBox.IsChecked = false;
            FiltrMeasurementQuantityCheckBox.IsChecked = false;
            FiltrGroupNameCheckBox.IsChecked = false;
            FiltrAccountingPeriodCheckBox.IsChecked = false;
        }

        /// <summary>
        /// Picks the value type from the combo box's Name; PropertyName comes from its Tag and the
        /// operator is always equality. SelectedValue is cast to int for the named boxes, so they
        /// need a selection. The Checked handlers that call SelectFirstItemFromCombobox provide one
        /// when the list is not empty.
        /// </summary>
        FilterDescriptor GetComboBoxDescriptor(ComboBox comboBox)
        {
            FilterDescriptor descriptor = new FilterDescriptor();

            switch (comboBox.Name)
            {
                case "FiltrDevTypeComboBox":
                    descriptor.FilterType = FilterType.Int;
                    descriptor.Value = (int)comboBox.SelectedValue;
                    break;
                case "ReadTypeComboBox":
                    descriptor.FilterType = FilterType.Int;
                    descriptor.Value = (int)comboBox.SelectedValue;
                    break;
                case "FiltrMeasurementQuantityComboBox":
                    descriptor.FilterType = FilterType.Int;
                    descriptor.Value = (int)comboBox.SelectedValue;
                    break;
                case "FiltrAccountingPeriodComboBox":
                    descriptor.FilterType = FilterType.Int;
                    descriptor.Value = (int)comboBox.SelectedValue;
                    break;
                case "FiltrActiveComboBox":
                    descriptor.FilterType = FilterType.Boolean;
                    // Maps the yes/no keys to a bool; any other key leaves Value unset.
                    switch ((int)comboBox.SelectedValue)
                    {
                        case 0: descriptor.Value = false; break;
                        case 1: descriptor.Value = true; break;
                    }
                    break;
                // Any combo box not named above is treated as a string filter, with its
                // SelectedValue passed through unchanged.
                default:
                    descriptor.FilterType = FilterType.String;
                    descriptor.Value = comboBox.SelectedValue;
                    break;
            }

            descriptor.PropertyName = comboBox.Tag.ToString();
            descriptor.Operator = FilterOperator.IsEqualTo;
            return descriptor;
        }

        /// <summary>
        /// Returns null for empty text, and the callers skip null. The radio number is matched
        /// exactly as an Int filter, while every other text box matches by prefix with StartsWith.
        /// The text itself is stored as the value in both cases.
        /// </summary>
        FilterDescriptor GetTextBoxDescriptor(TextBox textBox)
        {
            if (String.IsNullOrEmpty(textBox.Text)) return null;

            FilterDescriptor descriptor = new FilterDescriptor();

            if (textBox.Name == "FiltrRadioNrTextBox")
            {
                descriptor.FilterType = FilterType.Int;
                descriptor.Operator = FilterOperator.IsEqualTo;
            }
            else
            {
                descriptor.FilterType = FilterType.String;
                descriptor.Operator = FilterOperator.StartsWith;
            }

            descriptor.PropertyName = textBox.Tag.ToString();
            descriptor.Value = textBox.Text;
            return descriptor;
        }

        /// <summary>
        /// Called only for ticked boxes, so Value is true. SearchNoErrorCheckBox becomes "property
        /// is not true" and every other box becomes "property is true", with the property named by
        /// the box's Tag.
        /// </summary>
        FilterDescriptor GetCheckBoxDescriptor(CheckBox checkBox)
        {
            FilterDescriptor descriptor = new FilterDescriptor();

            if (checkBox.Name == "SearchNoErrorCheckBox")
                descriptor.Operator = FilterOperator.IsNotEqualTo;
            else
                descriptor.Operator = FilterOperator.IsEqualTo;

            descriptor.FilterType = FilterType.Boolean;
            descriptor.PropertyName = checkBox.Tag.ToString();
            descriptor.Value = checkBox.IsChecked.HasValue && checkBox.IsChecked.Value;
            return descriptor;
        }

        /// <summary>
        /// Returns null when no date is picked. For the lower bound the chosen day's midnight is
        /// used as is. For the upper bound one day is added and one second taken away, so a chosen
        /// day at 00:00:00 becomes 23:59:59 on that same day and the whole day is included. With
        /// any other operator, Value stays unset.
        /// </summary>
        FilterDescriptor GetDatePickerDescriptor(DatePicker datePicker, FilterOperator op)
        {
            if (!datePicker.SelectedDate.HasValue) return null;

            FilterDescriptor descriptor = new FilterDescriptor();
            descriptor.FilterType = FilterType.DateTime;
            descriptor.PropertyName = datePicker.Tag.ToString();

            if (op == FilterOperator.IsGreaterThanOrEqualTo)
                descriptor.Value = datePicker.SelectedDate.Value;
            else if (op == FilterOperator.IsLessThanOrEqualTo)
                descriptor.Value = datePicker.SelectedDate.Value.AddDays(1).AddSeconds(-1);

            descriptor.Operator = op;

            return descriptor;
        }

        /// <summary>
        /// Ticking the device type filter pre-selects the first entry so GetComboBoxDescriptor has
        /// a value to cast.
        /// </summary>
        private void FiltrDevTypeCheckBoxOnChecked(object sender, RoutedEventArgs e)
        {
            SelectFirstItemFromCombobox(FiltrDevTypeComboBox);
        }

        private void FiltrMeasurementQuantityCheckBoxOnChecked(object sender, RoutedEventArgs e)
        {
            SelectFirstItemFromCombobox(FiltrMeasurementQuantityComboBox);
        }

        private void ReadTypeCheckBoxOnChecked(object sender, RoutedEventArgs e)
        {
            SelectFirstItemFromCombobox(ReadTypeComboBox);
        }

        /// <summary>
        /// Selects the first item only when nothing is selected yet, so an earlier choice survives
        /// unticking and re-ticking.
        /// </summary>
        private void SelectFirstItemFromCombobox(ComboBox combo)
        {
            if (combo.SelectedItem == null && combo.Items != null && combo.Items.Count > 0)
                combo.SelectedItem = combo.Items[0];
        }

        /// <summary>
        /// Returns options without any descriptors when IsAnyFilterChecked finds nothing. That call
        /// runs first and unticks empty text and date filters, so the checks below see the
        /// cleaned-up state. Descriptors are added in the order of the blocks here.
        /// </summary>
        public ShowReadsOptions GetShowReadsCommandParameters()
        {
            var resultParameters = new ShowReadsOptions();

            if (IsAnyFilterChecked())
            {
                // These two flags become option properties instead of descriptors.
                if (FiltrOnlyOneRecordCheckBox.IsChecked.HasValue && FiltrOnlyOneRecordCheckBox.IsChecked.Value)
                    resultParameters.ShowOnlyLastReadPerMeasurementPoint = true;

                if (FiltrOnlyAlarmStandingWaterMetersCheckBox.IsChecked.HasValue && FiltrOnlyAlarmStandingWaterMetersCheckBox.IsChecked.Value)
                    resultParameters.ShowAlarmStandingWaterMeters = true;

                if (FiltrRadioNrCheckBox.IsChecked.HasValue && FiltrRadioNrCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetTextBoxDescriptor(FiltrRadioNrTextBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (FiltrGroupNameCheckBox.IsChecked.HasValue && FiltrGroupNameCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetTextBoxDescriptor(FiltrGroupNameTextBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (FiltrDevNumberCheckBox.IsChecked.HasValue && FiltrDevNumberCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetTextBoxDescriptor(FiltrDevNumberTextBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (FiltrBuildingNameCheckBox.IsChecked.HasValue && FiltrBuildingNameCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetTextBoxDescriptor(FiltrBuildingNameTextBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (MeasurementPointNameCheckBox.IsChecked.HasValue && MeasurementPointNameCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetTextBoxDescriptor(MeasurementPointNameTextBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (FiltrActiveCheckBox.IsChecked.HasValue && FiltrActiveCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetComboBoxDescriptor(FiltrActiveComboBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (ReadTypeCheckBox.IsChecked.HasValue && ReadTypeCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetComboBoxDescriptor(ReadTypeComboBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (FiltrDevTypeCheckBox.IsChecked.HasValue && FiltrDevTypeCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetComboBoxDescriptor(FiltrDevTypeComboBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (FiltrMeasurementQuantityCheckBox.IsChecked.HasValue && FiltrMeasurementQuantityCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetComboBoxDescriptor(FiltrMeasurementQuantityComboBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (FiltrAccountingPeriodCheckBox.IsChecked.HasValue && FiltrAccountingPeriodCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetComboBoxDescriptor(FiltrAccountingPeriodComboBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (FromDateCheckBox.IsChecked.HasValue && FromDateCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetDatePickerDescriptor(FromDatePicker, FilterOperator.IsGreaterThanOrEqualTo);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (ToDateCheckBox.IsChecked.HasValue && ToDateCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetDatePickerDescriptor(ToDatePicker, FilterOperator.IsLessThanOrEqualTo);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (SearchNoErrorCheckBox.IsChecked.HasValue && SearchNoErrorCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetCheckBoxDescriptor(SearchNoErrorCheckBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                if (SearchAllErrorsCheckBox.IsChecked.HasValue && SearchAllErrorsCheckBox.IsChecked.Value)
                {
                    FilterDescriptor descriptor = GetCheckBoxDescriptor(SearchAllErrorsCheckBox);
                    if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                }

                else
                {
                    if (CbAlarm1.IsChecked.HasValue && CbAlarm1.IsChecked.Value)
                    {
                        FilterDescriptor descriptor = GetCheckBoxDescriptor(CbAlarm1);
                        if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                    }

                    if (CbAlarm2.IsChecked.HasValue && CbAlarm2.IsChecked.Value)
                    {
                        FilterDescriptor descriptor = GetCheckBoxDescriptor(CbAlarm2);
                        if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                    }

                    if (CbAlarm3.IsChecked.HasValue && CbAlarm3.IsChecked.Value)
                    {
                        FilterDescriptor descriptor = GetCheckBoxDescriptor(CbAlarm3);
                        if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                    }

                    if (CbAlarm4.IsChecked.HasValue && CbAlarm4.IsChecked.Value)
                    {
                        FilterDescriptor descriptor = GetCheckBoxDescriptor(CbAlarm4);
                        if (descriptor != null) resultParameters.FilterDescriptors.Add(descriptor);
                    }
                }
            }

            return resultParameters;
        }

        #endregion


        /// <summary>
        /// Raised by ShowDataButtonClick and SetDataFilter with the result of IsAnyFilterChecked;
        /// no handler at all is a valid case.
        /// </summary>
        public event FiltiterAppliedEventArgs OnFilterApplied;

        /// <summary>
        /// Lets outside code jump straight to one measurement point or radio number. Every filter
        /// is unticked first, which also drops the default date range, and then only the given
        /// values are ticked. Unlike the apply button, it raises OnFilterApplied without closing
        /// the popup.
        /// </summary>
        public void SetDataFilter(SetDataFilterArgs filteringArgs)
        {
            DeleteFiltersButtonClick(null, null);
            switch (filteringArgs.ElementType)
            {
                case FilteredElementType.MeasurementPointName:
                    MeasurementPointNameCheckBox.IsChecked = true;
                    MeasurementPointNameTextBox.Text = filteringArgs.ElementName;
                    break;
                case FilteredElementType.RadioNumber:
                    FiltrRadioNrCheckBox.IsChecked = true;
                    FiltrRadioNrTextBox.Text = filteringArgs.ElementName;
                    break;
                default:
                    // Thrown after the filters were already cleared, so an unsupported element
                    // type leaves the popup with no active filters.
                    throw new ArgumentOutOfRangeException("filteringArgs.ElementType");
            }

            if (filteringArgs.DeviceType.HasValue)
            {
                FiltrDevTypeCheckBox.IsChecked = true;
                // The device type is written through SelectedValue, so it has to match a key in
                // the current device type list to be selected.
                FiltrDevTypeComboBox.SelectedValue = filteringArgs.DeviceType;
            }

            if (filteringArgs.DateFrom.HasValue)
            {
                FromDateCheckBox.IsChecked = true;
                FromDatePicker.SelectedDate = filteringArgs.DateFrom;
            }

            if (filteringArgs.DateTo.HasValue)
            {
                ToDateCheckBox.IsChecked = true;
                ToDatePicker.SelectedDate = filteringArgs.DateTo;
            }

            if (OnFilterApplied != null)
                OnFilterApplied(IsAnyFilterChecked());
        }

        /// <summary>
        /// Tests only the last character of the incoming text and swallows the input by setting
        /// Handled when that character is not a digit.
        /// </summary>
        private void FiltrRadioNrTextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!char.IsDigit(e.Text, e.Text.Length-1))
                e.Handled = true;
        }

        /// <summary>
        /// Choosing selected errors clears the two exclusive options and unlocks the individual
        /// error boxes without ticking any of them.
        /// </summary>
        private void SearchSelectedErrorCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            SearchNoErrorCheckBox.IsChecked = false;
            SearchAllErrorsCheckBox.IsChecked = false;

            foreach (CheckBox checkBox in wpnl_SearchErrors.Children)
            {
                if (checkBox.Tag.ToString() != "0")
                {
                    checkBox.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Locks and unticks every individual error box again; the box tagged "0" is left alone as
        /// in the other handlers.
        /// </summary>
        private void SearchSelectedErrorCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox checkBox in wpnl_SearchErrors.Children)
            {
                if (checkBox.Tag.ToString() != "0")
                {
                    checkBox.IsChecked = false;
                    checkBox.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Keeps the two dates ordered while both boxes are ticked. Moving one picker past the
        /// other pulls that other picker along, and each calendar is limited to dates on its own
        /// side of the other. Setting SelectedDate here raises SelectedDateChanged and calls this
        /// method again, but the dates are then equal, so nothing changes further. Example: from
        /// day 10 and to day 5 moves the end to day 10.
        /// </summary>
        private void SetRangeDate()
        {
            if (FromDateCheckBox.IsChecked == true)
            {
                if (ToDateCheckBox.IsChecked == true)
                {
                    // Comparing nullable dates gives false if either one is null, so an empty
                    // picker is never moved.
                    if (ToDatePicker.SelectedDate < FromDatePicker.SelectedDate)
                        ToDatePicker.SelectedDate = FromDatePicker.SelectedDate;

                    ToDatePicker.DisplayDateStart = FromDatePicker.SelectedDate;
                }
            }
            else
            {
                // With the start date unticked, the end calendar is no longer limited.
                ToDatePicker.DisplayDateStart = null;
            }

            if (ToDateCheckBox.IsChecked == true)
            {
                if (FromDateCheckBox.IsChecked == true)
                {
                    if (FromDatePicker.SelectedDate > ToDatePicker.SelectedDate)
                        FromDatePicker.SelectedDate = ToDatePicker.SelectedDate;

                    FromDatePicker.DisplayDateEnd = ToDatePicker.SelectedDate;
                }
            }
            else
            {
                // With the end date unticked, the start calendar is no longer limited.
                FromDatePicker.DisplayDateEnd = null;
            }
        }

        private void FiltrAccountingPeriodCheckBoxOnChecked(object sender, RoutedEventArgs e)
        {
            SelectFirstItemFromCombobox(FiltrAccountingPeriodComboBox);
        }

        /// <summary>
        /// Pre-selects "No" or "Yes" so the int cast in GetComboBoxDescriptor always has a selected
        /// value.
        /// </summary>
        private void FiltrActiveCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            SelectFirstItemFromCombobox(FiltrActiveComboBox);
        }
    }
}
