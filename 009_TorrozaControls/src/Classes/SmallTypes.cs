using System.Windows;
using GalaSoft.MvvmLight;

namespace Torroza.Controls.Classes
{
    public enum FilteredElementType { RadioNumber, MeasurementPointName }

    public enum WindowsToOpenTypes { HelpWindow, ErrorLogWindow }

    /// <summary>A named list entry with a check box.</summary>
    public class CheckListItem<T> : ObservableObject
    {
        bool _checked, _isEnabled = true;
        public CheckListItem(string name) { Name = name; }
        public string Name { get; }
        public T Id { get; set; }
        public object Tag { get; set; }
        public bool Checked { get => _checked; set => Set(ref _checked, value); }
        public bool IsEnabled { get => _isEnabled; set => Set(ref _isEnabled, value); }
    }

    /// <summary>An event trigger that runs its actions only while Condition holds.</summary>
    public class ConditionalEventTrigger : FrameworkContentElement
    {
        public static readonly DependencyProperty ConditionProperty = DependencyProperty.Register("Condition", typeof(bool), typeof(ConditionalEventTrigger));
        public RoutedEvent RoutedEvent { get; set; }
        public bool Condition { get => (bool)GetValue(ConditionProperty); set => SetValue(ConditionProperty, value); }
        public System.Collections.Generic.List<TriggerAction> Actions { get; } = new System.Collections.Generic.List<TriggerAction>();
    }
}
