/*
 * Modal dialog that shows a message together with an optional collapsible list of error lines, and
 * can save both to a text file. Every overload funnels into the constructor that takes a
 * List<string>. That constructor cleans the entries and hides the expander when there are none.
 * SaveButton_Click reads back the same message box, header and item list that the constructor
 * filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Torroza.Assets.Languages;

namespace Torroza.Controls.Import.Views
{
    public partial class ErrorWindow : Window
    {
        string message;
        /// <summary>
        /// Only true swaps the icon for a packaged warning image; false leaves the icon set in
        /// XAML. IgnoreColorProfile and UriSource are set between BeginInit and EndInit because
        /// BitmapImage takes its properties only inside that block.
        /// </summary>
        public void IsWarning(bool isWarning)
        {
            if (isWarning)
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                image.UriSource = new Uri("/Inkasent.Assets;component/Graphics/Migration/warning128.png", UriKind.Relative);
                image.EndInit();
                iconError.Source = image;
            }
        }

        /// <summary>
        /// Blocks until the dialog closes. The Save button stays visible because the default value
        /// is used.
        /// </summary>
        public static void Show(string _message, List<string> _exceptionList, string _title, string _expanderHeaderName, bool ShowErrors)
        {
            var window = new ErrorWindow(_message, _exceptionList, _title, _expanderHeaderName, ShowErrors);
            window.ShowDialog();
        }

        public ErrorWindow(string _message)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }


        public ErrorWindow(string _message, List<string> _exceptionList, string _title, string _expanderHeaderName, bool ShowErrors, bool IsSaveButtonVisible = true)
        {
            InitializeComponent();
            // Owning the main window keeps this dialog in front of it.
            Owner = Application.Current.MainWindow;

            Title = _title;
            messageTextBox.Text = _message;
            message = _message;

            if (_exceptionList.Count > 0)
            {                

                exceptionExpander.Header = _expanderHeaderName;
                // Null entries are dropped and CR and LF characters are removed, so each entry
                // shows on one line; an entry of "a", CR, LF, "b" becomes "ab". ToList keeps
                // ItemsSource a List<string>, which SaveButton_Click relies on.
                ItemsControl.ItemsSource = _exceptionList.Where(e => e != null).Select(e => e.Replace("\r", "").Replace("\n", "")).ToList();
            }
            else
            {
                // With no entries the expander is hidden and ItemsSource is not assigned here, so
                // Save writes no entry lines.
                exceptionExpander.Visibility = Visibility.Collapsed;
            }
            exceptionExpander.IsExpanded = false;

            SaveButton.Visibility = IsSaveButtonVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public ErrorWindow(string _message, IEnumerable<Exception> _exceptionList, string _title, string _expanderHeaderName, bool ShowErrors)
            : this(_message, _exceptionList.Select(e => e.ToString()).ToList(), _title, _expanderHeaderName, ShowErrors)
        {
        }

        public ErrorWindow(string _message, IEnumerable<Exception> _exceptionList, string _title, string _expanderHeaderName)
            : this(_message, _exceptionList, _title, _expanderHeaderName, false)
        {
        }

        public ErrorWindow(string _message, List<string> _exceptionList, string _title, string _expanderHeaderName)
            : this(_message, _exceptionList, _title, _expanderHeaderName, false)
        {
        }

        /// <summary>
        /// Splitting on LF turns one text block into entries. Any CR left before each LF is
        /// stripped later by the main constructor.
        /// </summary>
        public ErrorWindow(string _message, string _exceptionList, string _title, string _expanderHeaderName)
            : this(_message, _exceptionList.Split('\n').ToList(), _title, _expanderHeaderName, false)
        {
        }

        public ErrorWindow(string _message, string _exceptionList, string _title, string _expanderHeaderName, bool ShowErrors)
            : this(_message, _exceptionList.Split('\n').ToList(), _title, _expanderHeaderName, ShowErrors)
        {
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult can be set only on a window opened with ShowDialog, as Show does.
            DialogResult = true;
            this.Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The window title becomes the suggested file name.
            var dlg = new System.Windows.Forms.SaveFileDialog()
            {
                Filter = "Text Files | *.txt",
                DefaultExt = "txt",
                FileName = Title,
            };

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Writes the message, a blank line, the expander header followed by a colon, then
                // one line per entry. The as cast yields null when ItemsSource is not a
                // List<string>, and the entries are then skipped.
                using (var stream = new StreamWriter(dlg.OpenFile()))
                {
                    stream.WriteLine(messageTextBox.Text);
                    stream.WriteLine();

                    stream.WriteLine(exceptionExpander.Header + ":");

                    var exceptions = ItemsControl.ItemsSource as List<string>;

                    if (exceptions != null)
                    {
                        foreach (var exception in exceptions)
                            stream.WriteLine(exception);
                    }
                }
            }
        }
    }
}
