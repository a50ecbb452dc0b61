/*
 * Shared contracts of the reads panels: a request naming a measurement point, a read kind and an
 * optional device type and date range; display options; what a panel and its export command
 * expose; and the storage of grid column layout. ColumnHeaderManagerCollection.Current keeps one
 * title manager per panel type, built from the stored titles on first request, and Save writes
 * them all back. ColumnSettingHelper ties a grid to it: LoadColumnSettings sets each column's
 * title and visibility from the settings and ticks the matching menu items, and SaveColumnSettings
 * stores the names of the hidden columns. Two visual-tree searches find descendants of a given
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torroza.Assets.Settings;
using Torroza.Controls.Mvvm.Classes;
using Torroza.Models.Routes;
using Xceed.Wpf.DataGrid;

namespace Torroza.Controls.ReadsPanels.Classes
{
    public enum ReadKind { Measurements, Alarms, Diagnostics }

    /// <summary>A request to show the reads of one measurement point in the panel of its kind.</summary>
    public class ShowReadsRequest
    {
        public IMeasurementPoint MeasurementPoint { get; set; }
        public ReadKind ReadKind { get; set; }
        public AT.Models.Devices.Types? DeviceType { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
    }

    public class ShowReadsOptions
    {
        public List<FilterDescriptor> FilterDescriptors { get; set; }
        public bool ShowOnlyLastReadPerMeasurementPoint { get; set; }
        public bool ShowAlarmStandingWaterMeters { get; set; }
    }

    public interface IReadPanel
    {
        event DependencyPropertyChangedEventHandler IsVisibleChanged;
        bool IsVisible { get; }
        object DataContext { get; }
        PanelType PanelType { get; }
        IExportCommand ExportCommand { get; }
        void RefreshPanelOnNextLoad(bool reloadPanel = true);
    }

    public interface IExportCommand
    {
        void Execute(object parameter);
        bool CanExecute(object parameter);
        void RaiseCanExecuteChanged();
    }

    public interface IColumnHeaderManager
    {
        ColumnHeader this[string columnName] { get; set; }
        System.Collections.ObjectModel.ReadOnlyCollection<ColumnHeader> Headers { get; }
        bool ColumnsChanged { get; }
        bool ColumnsHaveAliases { get; }
        void ResetAllTitlesToDefault();
        void ResetAllTitlesToAliased();
    }

    /// <summary>One column-title manager per panel, its titles kept in the settings.</summary>
    public class ColumnHeaderManagerCollection
    {
        public static ColumnHeaderManagerCollection Current { get; } = new ColumnHeaderManagerCollection();
        readonly Dictionary<PanelType, ColumnHeaderManager> _managers = new Dictionary<PanelType, ColumnHeaderManager>();

        public IColumnHeaderManager GetManager(PanelType panelType)
        {
            // Managers are built once and cached, so the stored titles are read once per panel
            // type; later changes live in the manager until Save.
            if (!_managers.TryGetValue(panelType, out var manager))
            {
                _managers[panelType] = manager = new ColumnHeaderManager();
                foreach (var title in SettingsManager.Current.GetColumnHeaderTitles(panelType))
                    manager.AddColumn(ColumnHeader.FromString(title));
            }
            return manager;
        }

        public void Save()
        {
            // Writes every manager created so far; panel types never requested keep what the
            // settings already hold.
            foreach (var pair in _managers)
                SettingsManager.Current.SetColumnHeaderTitles(pair.Key, pair.Value.Headers.Select(h => h.ToString()).ToList());
        }
    }

    /// <summary>Stores and restores a reads grid's hidden columns and column titles in the settings.</summary>
    public static class ColumnSettingHelper
    {
        public static void SaveColumnHeaderSettings() => ColumnHeaderManagerCollection.Current.Save();

        public static void SaveColumnSettings(DataGridControl grid, PanelType panelType)
        {
            // Only hidden columns are stored, by field name, so a column absent from the list
            // shows by default.
            SettingsManager.Current.SetColumnVisibilityForGridSettings(panelType, grid.Columns.Where(c => !c.Visible).Select(c => c.FieldName).ToList());
        }

        public static void LoadColumnSettings(DataGridControl grid, PanelType panelType, Dictionary<string, MenuItem> menuItems)
        {
            var hidden = SettingsManager.Current.GetColumnVisibilityForGridSettings(panelType);
            // Cast back to the concrete manager, the type GetManager creates, to reach AddColumn
            // with a field name.
            var titles = (ColumnHeaderManager)ColumnHeaderManagerCollection.Current.GetManager(panelType);
            foreach (var column in grid.Columns)
            {
                // A column the stored titles lack gets the language text of its key; the column shows its header.
                if (titles[column.FieldName] == null) titles.AddColumn(column.FieldName);
                column.Title = titles[column.FieldName];
                Show(column, !hidden.Contains(column.FieldName), menuItems);
            }
        }

        /// <summary>
        /// Shows every column again and ticks its menu item; the stored hidden list stays as it is
        /// until SaveColumnSettings runs.
        /// </summary>
        public static void ResetColumns(DataGridControl grid, Dictionary<string, MenuItem> menuItems)
        {
            foreach (var column in grid.Columns)
                Show(column, true, menuItems);
        }

        static void Show(ColumnBase column, bool visible, Dictionary<string, MenuItem> menuItems)
        {
            column.Visible = visible;
            // Menu items are keyed by field name plus "MenuItem": column "Volume" pairs with key
            // "VolumeMenuItem"; a column with no field name or no matching item changes no menu.
            if (menuItems != null && column.FieldName != null && menuItems.TryGetValue(column.FieldName + "MenuItem", out var item))
                item.IsChecked = visible;
        }
    }

    public static class VisualTreeHelpers
    {
        /// <summary>
        /// Depth-first: each child is tested, then its whole subtree, before the next sibling; the
        /// first match wins and null means none was found.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? FindChild<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Lazily yields every descendant of type T in depth-first order, including descendants of
        /// a match; a null parent yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found) yield return found;
                foreach (var descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }
    }
}
