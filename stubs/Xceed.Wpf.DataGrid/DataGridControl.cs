// Stand-in for the Xceed WPF DataGrid (not served): the members Torroza calls, on WPF's own DataGrid;
// each Xceed column shows as a text column bound to its FieldName, its title as the header.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/datagrid", "Xceed.Wpf.DataGrid")]
namespace Xceed.Wpf.DataGrid
{
    public enum SortDirection { None, Ascending, Descending }

    public class DataGridBindingInfo
    {
        public PropertyPath Path { get; set; }
    }

    public class DataGridSelectionChangedEventArgs : EventArgs { }

    public abstract class ColumnBase : DependencyObject
    {
        public static readonly DependencyProperty VisiblePositionProperty = DependencyProperty.Register("VisiblePosition", typeof(int), typeof(ColumnBase), new PropertyMetadata(-1, (d, e) => ((ColumnBase)d).Sync()));
        public static readonly DependencyProperty SortDirectionProperty = DependencyProperty.Register("SortDirection", typeof(SortDirection), typeof(ColumnBase), new PropertyMetadata(SortDirection.None, (d, e) => ((ColumnBase)d).Sync()));
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(ColumnBase), new PropertyMetadata(true, (d, e) => ((ColumnBase)d).Sync()));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(ColumnBase), new PropertyMetadata(null, (d, e) => ((ColumnBase)d).Sync()));
        internal DataGridTextColumn Shown;
        internal System.Windows.Controls.DataGrid Owner;
        public int VisiblePosition { get => (int)GetValue(VisiblePositionProperty); set => SetValue(VisiblePositionProperty, value); }
        public SortDirection SortDirection { get => (SortDirection)GetValue(SortDirectionProperty); set => SetValue(SortDirectionProperty, value); }
        public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
        public object Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string FieldName { get; set; }
        public DataTemplate TitleTemplate { get; set; }
        public DataTemplate CellContentTemplate { get; set; }
        public double MinWidth { get; set; }
        public double Width { get; set; } = double.NaN;
        public DataGridBindingInfo DisplayMemberBindingInfo { get; set; }

        internal DataGridTextColumn Build(System.Windows.Controls.DataGrid owner)
        {
            Owner = owner;
            Shown = new DataGridTextColumn { Binding = new Binding { Path = DisplayMemberBindingInfo?.Path ?? new PropertyPath(FieldName) }, HeaderTemplate = TitleTemplate, SortMemberPath = FieldName };
            if (MinWidth > 0) Shown.MinWidth = MinWidth;
            if (!double.IsNaN(Width)) Shown.Width = Width;
            Sync();
            return Shown;
        }

        void Sync()
        {
            if (Shown == null) return;
            Shown.Header = Title;
            Shown.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
            Shown.SortDirection = SortDirection == SortDirection.None ? (System.ComponentModel.ListSortDirection?)null
                : SortDirection == SortDirection.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending;
            if (VisiblePosition >= 0 && Owner != null && VisiblePosition < Owner.Columns.Count && Shown.DisplayIndex != VisiblePosition)
                Shown.DisplayIndex = VisiblePosition;
        }

        internal void Shown_Moved()
        {
            if (Shown != null && Shown.DisplayIndex != VisiblePosition) VisiblePosition = Shown.DisplayIndex;
        }
    }

    public class Column : ColumnBase { }

    public class ColumnCollection : ObservableCollection<ColumnBase>
    {
        public ColumnBase this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public class DataGridControl : System.Windows.Controls.DataGrid
    {
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly", typeof(bool), typeof(DataGridControl), new PropertyMetadata(false, (d, e) => ((DataGridControl)d).IsReadOnly = (bool)e.NewValue));
        public bool ReadOnly { get => (bool)GetValue(ReadOnlyProperty); set => SetValue(ReadOnlyProperty, value); }
        public new ColumnCollection Columns { get; } = new ColumnCollection();
        public new event EventHandler<DataGridSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler ItemsSourceChangeCompleted;
        public new IList<object> SelectedItems => base.SelectedItems.Cast<object>().ToList();

        public DataGridControl()
        {
            AutoGenerateColumns = false;
            Columns.CollectionChanged += OnColumnsChanged;
            base.SelectionChanged += (s, e) => { if (e.OriginalSource == this) SelectionChanged?.Invoke(this, new DataGridSelectionChangedEventArgs()); };
            ColumnReordered += (s, e) => { foreach (var c in Columns) c.Shown_Moved(); };
            Sorting += (s, e) =>
            {
                var col = Columns.FirstOrDefault(c => c.Shown == e.Column);
                if (col != null) col.SortDirection = col.SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            };
        }

        public bool AutoCreateColumns { get => AutoGenerateColumns; set => AutoGenerateColumns = value; }

        void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset) { base.Columns.Clear(); foreach (var c in Columns) base.Columns.Add(c.Build(this)); return; }
            foreach (ColumnBase c in e.OldItems ?? new List<ColumnBase>()) base.Columns.Remove(c.Shown);
            foreach (ColumnBase c in e.NewItems ?? new List<ColumnBase>()) base.Columns.Add(c.Build(this));
        }

        protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ItemsSourceChangeCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
