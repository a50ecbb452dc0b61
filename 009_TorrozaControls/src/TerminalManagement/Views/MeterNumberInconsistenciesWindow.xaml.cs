/*
 * A warning dialog that works from the route view models it was given. Correct closes the dialog
 * with a positive result. Get report asks for a file path, builds a CSV report from the same
 * routes and writes it to disk. If building or writing fails, the error is logged and shown in a
 * message box, and the dialog stays open.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Controls.TerminalManagement.Classes;
using Torroza.Controls.TerminalManagement.ViewModels;
using Torroza.Controls.WindowBase;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Torroza.Controls.TerminalManagement.Views
{
    public partial class MeterNumberInconsistenciesWindow : WindowBase.WindowBase
    {
        private readonly IEnumerable<RouteViewModel> _routes;

        public MeterNumberInconsistenciesWindow(IEnumerable<RouteViewModel> routes)
        {
            // A null route collection fails here at construction rather than later when the report
            // is built.
            _routes = routes ?? throw new ArgumentNullException(nameof(routes));
            InitializeComponent();
            Title = LanguageManager.Current.GetString("Warning");
        }

        private void CorrectButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and returns true to the
            // caller.
            DialogResult = true;
        }

        private void GetReportButton_OnClick(object sender, RoutedEventArgs e)
        {
            var csvBuilder = new DeviceMeterNumberInconsistenciesReport();
            var saveFileDialog = new SaveFileDialog { Filter = "CSV File | *.csv", DefaultExt = ".csv" };
            // ShowDialog returns a nullable bool, so a cancelled dialog (false) and a null result
            // both skip the export.
            if (true == saveFileDialog.ShowDialog())
            {
                try
                {
                    var str = csvBuilder.Create(_routes);
                    // The text is written in the Windows-1250 code page rather than the default
                    // UTF-8.
                    var encoding = Encoding.GetEncoding("Windows-1250");
                    System.IO.File.WriteAllText(saveFileDialog.FileName, str, encoding);
                }
                catch (Exception exception)
                {
                    // The log entry is tagged with the class and method name, for example
                    // "MeterNumberInconsistenciesWindow; GetReportButton_OnClick".
                    Log.Current.Write(GetType().Name + "; " + MethodBase.GetCurrentMethod().Name, exception);
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"),
                        LanguageManager.Current.GetString("FileError"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
