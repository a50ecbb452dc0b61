// Stand-in for the Xceed WPF Toolkit (not served): BusyIndicator and DecimalUpDown as Torroza uses them,
// built on WPF's own controls.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
namespace Xceed.Wpf.Toolkit
{
    /// <summary>The toolkit's message box, shown as WPF's own.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon) => System.Windows.MessageBox.Show(owner, text, caption, button, icon);
    }

    /// <summary>Shows its content, and over it a message panel while IsBusy.</summary>
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false, (d, e) => ((BusyIndicator)d).Update()));
        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register("BusyContent", typeof(object), typeof(BusyIndicator), new PropertyMetadata("Please wait...", (d, e) => ((BusyIndicator)d).Update()));
        public static readonly DependencyProperty BusyContentTemplateProperty = DependencyProperty.Register("BusyContentTemplate", typeof(DataTemplate), typeof(BusyIndicator), new PropertyMetadata(null, (d, e) => ((BusyIndicator)d).Update()));
        public static readonly DependencyProperty OverlayStyleProperty = DependencyProperty.Register("OverlayStyle", typeof(Style), typeof(BusyIndicator), new PropertyMetadata(null, (d, e) => ((BusyIndicator)d).Update()));
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public object BusyContent { get => GetValue(BusyContentProperty); set => SetValue(BusyContentProperty, value); }
        public DataTemplate BusyContentTemplate { get => (DataTemplate)GetValue(BusyContentTemplateProperty); set => SetValue(BusyContentTemplateProperty, value); }
        public Style OverlayStyle { get => (Style)GetValue(OverlayStyleProperty); set => SetValue(OverlayStyleProperty, value); }

        readonly Grid _root = new Grid();
        readonly ContentPresenter _host = new ContentPresenter();
        readonly Grid _overlay = new Grid { Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)) };
        readonly ContentPresenter _message = new ContentPresenter { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        public BusyIndicator()
        {
            _root.Children.Add(_host);
            _root.Children.Add(_overlay);
            _root.Children.Add(new Border { Child = _message, Background = Brushes.White, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Padding = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
            Template = new ControlTemplate(typeof(BusyIndicator)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };
            Loaded += (s, e) => Update();
            Update();
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            if (newContent == _root) return;
            _host.Content = newContent;
            Content = _root;
        }

        void Update()
        {
            _overlay.Style = OverlayStyle;
            _message.Content = BusyContent;
            _message.ContentTemplate = BusyContentTemplate;
            var v = IsBusy ? Visibility.Visible : Visibility.Collapsed;
            _overlay.Visibility = v;
            ((FrameworkElement)_message.Parent).Visibility = v;
            _host.IsEnabled = !IsBusy;
        }
    }

    /// <summary>A text box for a decimal value, stepped by Increment with the Up and Down keys.</summary>
    public class DecimalUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal?), typeof(DecimalUpDown), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DecimalUpDown)d).Show()));
        public decimal? Value { get => (decimal?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        /// <summary>
        /// Minimum, Maximum, Increment and FormatString are plain properties here, so they take
        /// fixed values but can't be bound or styled, unlike the Xceed toolkit, where they are
        /// dependency properties.
        /// </summary>
        public decimal? Minimum { get; set; }
        public decimal? Maximum { get; set; }
        public decimal Increment { get; set; } = 1;
        public string FormatString { get; set; }

        void Show() { var t = Value?.ToString(FormatString, CultureInfo.CurrentCulture) ?? ""; if (Text != t) Text = t; }

        decimal? Clamp(decimal? v) => v == null ? v : Math.Min(Maximum ?? decimal.MaxValue, Math.Max(Minimum ?? decimal.MinValue, v.Value));

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (string.IsNullOrWhiteSpace(Text)) Value = null;
            else if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var v)) Value = Clamp(v);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Values step only with the arrow keys. This stub has no spinner buttons and no
            // mouse-wheel stepping, which the toolkit's DecimalUpDown has.
            if (e.Key == Key.Up || e.Key == Key.Down) { Value = Clamp((Value ?? 0) + (e.Key == Key.Up ? Increment : -Increment)); e.Handled = true; }
            base.OnPreviewKeyDown(e);
        }
    }
}
