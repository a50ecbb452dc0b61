/*
 * Shows a modal message owned by the application's main window, with an optional collapsible list
 * of detail lines and a button to save both to a text file. The constructor overloads accept a
 * list of strings, a single newline-separated string, or exceptions. All of them end up in the
 * main constructor taking a List<string>. The static Show builds that dialog and blocks until it
 * closes. IsWarning can then swap the default icon for a warning image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.IO;

namespace Torroza.Controls.Import.Views
{
    /// <summary>
    /// Interaction logic for ErrorWindow.xaml
    /// </summary>
    public partial class ErrorWindow : Window
    {
        /// <summary>
        /// Touches iconError, which exists only after InitializeComponent, so call it on a
        /// constructed window; false keeps the icon defined in the XAML.
        /// </summary>
        public void IsWarning(bool isWarning)
        {
            if(isWarning)
            {
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                // Relative component URI loading the image from the Torroza.Assets assembly;
                // IgnoreColorProfile skips the embedded color profile when decoding.
                bitmapImage.UriSource = new Uri("/Torroza.Assets;component/Graphics/Migration/warning128.png", UriKind.Relative);
                bitmapImage.EndInit();
                this.iconError.Source = bitmapImage;
            }
        }

        /// <summary>
        /// The dialog result is not returned, so callers cannot tell how the window was closed.
        /// </summary>
        public static void Show(string message, List<string> exceptionList, string title, string expanderHeaderName, bool showErrors)
        {

            var window = new ErrorWindow(message, exceptionList, title, expanderHeaderName, showErrors);
            window.ShowDialog();
        }

		public ErrorWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        public ErrorWindow(string message, List<string> exceptionList, string title, string expanderHeaderName, bool showErrors, bool isSaveButtonVisible = true)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;

            Title = title;
            messageTextBox.Text = message;

            // A null list throws here. A non-empty one drops null entries and removes CR and LF
            // from each item, so "a\r\nb" shows as "ab". An empty list hides the whole expander.
            if(exceptionList.Count > 0)
            {
                exceptionExpander.Header = expanderHeaderName;
                ItemsControl.ItemsSource = exceptionList.Where(e => e != null).Select(e => e.Replace("\r", "").Replace("\n", "")).ToList();
            }
            else
            {
                exceptionExpander.Visibility = Visibility.Collapsed;
            }

            exceptionExpander.IsExpanded = false;
            // The save button is shown unless a caller passes false.
            SaveButton.Visibility = isSaveButtonVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public ErrorWindow(string message, IEnumerable<Exception> exceptionList, string title, string expanderHeaderName, bool showErrors)
            : this(message, exceptionList.Select(e => e.ToString()).ToList(), title, expanderHeaderName, showErrors)
        {

        }

        public ErrorWindow(string message, IEnumerable<Exception> exceptionList, string title, string expanderHeaderName)
            : this(message, exceptionList, title, expanderHeaderName, false)
        {
        }

        public ErrorWindow(string message, List<string> exceptionList, string title, string expanderHeaderName)
            : this(message, exceptionList, title, expanderHeaderName, false, true)
        {
        }

        public ErrorWindow(string message, string exceptionList, string title, string expanderHeaderName)
            : this(message, exceptionList.Split('\n').ToList(), title, expanderHeaderName, false, true)
        {
        }

        public ErrorWindow(string message, string exceptionList, string title, string expanderHeaderName, bool showErrors)
            : this(message, exceptionList.Split('\n').ToList(), title, expanderHeaderName, showErrors, true)
        {
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        /// <summary>
        /// Writes the message, a blank line, the expander header with a colon, then one item per
        /// line. The suggested file name is the window title. With the expander hidden the header
        /// may be null, and the heading line is then just ":".
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            var sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "Text Files | *.txt";
            sfd.DefaultExt = "txt";
            sfd.FileName = this.Title;
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (var sw = new StreamWriter(sfd.OpenFile()))
                {
                    sw.WriteLine(messageTextBox.Text);
                    sw.WriteLine();
                    sw.WriteLine(exceptionExpander.Header?.ToString() + ":");
                    // The main constructor stores a List<string> from ToList, so this cast
                    // succeeds whenever items were set.
                    var itemsource = (ItemsControl.ItemsSource as List<string>);
                    if (itemsource != null)
                    {
                        foreach (var item in itemsource)
                        {
                            sw.WriteLine(item);
                        }
                    }
                }
            }
        }
    }
}
