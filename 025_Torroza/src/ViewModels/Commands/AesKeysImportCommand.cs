/*
 * Opens a modal AES keys window and handles its two requests: loading keys from a web service with
 * a user name, password and date, or importing them from a CSV file. Both paths end on a
 * BackgroundWorker that passes each key to FindAndUpdateMeasurementPoint on the current models set
 * and counts the calls that return true. A message box then reports the key count and the update
 * count. The window, connector, CSV importer and database worker sit in fields shared by all
 * handlers, and each new request replaces them. The window's busy state is switched on while a
 * request runs and off on completion, error or cancel.
 */
using Torroza.PeltaTro;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Controls.AesKeysImport.Models;
using Torroza.Controls.AesKeysImport.ViewModels;
using Torroza.Controls.AesKeysImport.Views;
using Torroza.Database.Local;
using Torroza.Import.Aes;
using Torroza.Import.Classes;
using Torroza.Import.Imports;
using Torroza.Import.Tasks.AesTasks;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class AesKeysImportCommand : ICommand, IDisposable
    {
        /// <summary>
        /// Owner for the result and error message boxes of the CSV and database-worker paths;
        /// Dispose clears it.
        /// </summary>
        private Window _owner;
        /// <summary>
        /// Shared by both paths; each request assigns a new worker to this field.
        /// </summary>
        private BackgroundWorker _databaseWorker;
        private readonly MainWindowViewModel _viewModel;
        /// <summary>
        /// Importer of the last CSV request. Its first task carries the file-check errors, and its
        /// CsvImportTask carries the rejected lines and the duplicates.
        /// </summary>
        private ImportBase _csvWorker;
        /// <summary>
        /// Set on the worker thread and read by the completion handler to report how many keys were
        /// left once duplicates were removed.
        /// </summary>
        private Objects _objects;
        /// <summary>
        /// Null whenever no window is open. Every handler checks it because worker and connector
        /// events can arrive after the window has closed.
        /// </summary>
        private AesKeysWindow _currentlyOpenedWindow;
        private AesServiceConnector _connector;
        /// <summary>
        /// Written on the worker thread in DatabaseWorker_DoImportWork and read in its completion
        /// handler on the UI thread.
        /// </summary>
        private int _measurementPointsUpdated;

        public AesKeysImportCommand(Window owner, MainWindowViewModel viewModel)
        {
            _owner = owner;
            _viewModel = viewModel;
        }

        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// Raised after a CSV import has been cancelled and its handlers have been detached.
        /// </summary>
        public event EventHandler CancelCompleted;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The window gets no Owner and is centred on the screen. ShowDialog blocks, and the
            // request handlers below run while the dialog is open.
            _currentlyOpenedWindow = new AesKeysWindow { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            _currentlyOpenedWindow.Closed += CurrentlyOpenedWindowClosed;
            _currentlyOpenedWindow.LoadDataRequestExecuted += LoadDataRequestExecuted;
            _currentlyOpenedWindow.ImportDataRequestExecuted += ImportDataRequestExecuted;
            _currentlyOpenedWindow.ShowDialog();
        }

        public void Dispose()
        {
            // A connector exists only after a web-service load has been requested.
            if (_connector != null)
            {
                _connector.Dispose();
            }

            _owner = null;
        }

        private void CurrentlyOpenedWindowClosed(object sender, EventArgs e)
        {
            // Clearing the field makes late worker and connector events skip their window updates.
            _currentlyOpenedWindow.Closed -= CurrentlyOpenedWindowClosed;
            _currentlyOpenedWindow.LoadDataRequestExecuted -= LoadDataRequestExecuted;
            _currentlyOpenedWindow = null;
        }

        private void LoadDataRequestExecuted(string userName, string password, DateTimeOffset actualizationDate)
        {
            // A new connector is created for each load request. Its handlers are attached before
            // Connect so that the events raised by it reach this command.
            _connector = new AesServiceConnector();
            _connector.PropertyChanged += Connector_PropertyChanged;
            _connector.OnConnectorError += Connector_OnConnectorError;
            _connector.OnWebserviceDataLoaded += Connector_OnWebserviceDataLoaded;
            _connector.Connect(userName, password, actualizationDate);
        }

        private void ImportDataRequestExecuted(string filename)
        {
            if (_currentlyOpenedWindow != null)
            {
                _currentlyOpenedWindow.IsBusyChanged(true);
            }

            _csvWorker = new ImportFromCsv(ImportTypes.AesKeysCsv, filename);
            // The error report goes next to the source file: for data\keys.csv it is
            // data\keys-ERRORS.csv. An existing one is deleted so that a report from an earlier
            // run does not remain beside this one.
            var aesErrorsFilename = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + "-ERRORS.csv");
            if (File.Exists(aesErrorsFilename))
            {
                File.Delete(aesErrorsFilename);
            }

            _csvWorker.Completed += CsvWorker_Completed;
            _csvWorker.CancelCompleted += CsvWorkerCancelCompleted;
            _csvWorker.ProgressChanged += CsvWorkerProgressChanged;
            _csvWorker.Run();
        }

        private void CsvWorker_Completed(object sender, IObjects objects)
        {
            _csvWorker.Completed -= CsvWorker_Completed;
            _csvWorker.CancelCompleted -= CsvWorkerCancelCompleted;
            _csvWorker.ProgressChanged -= CsvWorkerProgressChanged;
            // A failed file check lists its errors in a message box, and no database update runs.
            if (_csvWorker.Tasks[0] is CheckingFileTask && ((CheckingFileTask)_csvWorker.Tasks[0]).HasErrors)
            {
                if (_currentlyOpenedWindow != null)
                {
                    _currentlyOpenedWindow.IsBusyChanged(false);
                }

                MessageBox.Show(_owner, string.Join(Environment.NewLine, ((CheckingFileTask)_csvWorker.Tasks[0]).Errors),
                    LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                // The imported objects are the worker's argument, and DatabaseWorker_DoImportWork
                // casts them to Objects.
                _databaseWorker = new BackgroundWorker();
                _databaseWorker.DoWork += DatabaseWorker_DoImportWork;
                _databaseWorker.RunWorkerCompleted += DatabaseWorker_OnRunImportCompleted;
                _databaseWorker.RunWorkerAsync(objects);
                if (_currentlyOpenedWindow != null)
                {
                    _currentlyOpenedWindow.IsBusyChanged(true);
                }
            }
        }

        private void DatabaseWorker_OnRunImportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_currentlyOpenedWindow != null)
            {
                _currentlyOpenedWindow.IsBusyChanged(false);
            }

            // On a worker exception the error is logged and shown, and neither the error file nor
            // the totals are produced.
            if (e.Error != null)
            {
                Log.Current.Write(e.Error);
                MessageBox.Show(_owner, e.Error.Message,
                    LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // Lines rejected by the CSV import. When there are any, they are written to the
            // -ERRORS.csv file and the window stays open.
            var errors = ((AesImportTask)((ImportFromCsv)_csvWorker).CsvImportTask).ErrorLines;
            if (errors.Any())
            {
                try
                {
                    var sourceFilePath = ((ImportFromCsv)_csvWorker).CsvImportTask.Settings.FilePath;
                    var errorsFilePath = Path.Combine(Path.GetDirectoryName(sourceFilePath), Path.GetFileNameWithoutExtension(sourceFilePath) + "-ERRORS.csv");
                    // File.Create overwrites any existing report. Each line is encoded by GetBytes
                    // together with its newline.
                    var fs = File.Create(errorsFilePath);
                    foreach (var i in errors)
                    {
                        byte[] bts = GetBytes(i + Environment.NewLine);
                        fs.Write(bts, 0, bts.Length);
                    }

                    fs.Close();

                    MessageBox.Show(_owner,
                        string.Format(LanguageManager.Current.GetString("AesImportFromCsvErrors"), errors.Count, errorsFilePath),
                        LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                catch (Exception ex)
                {
                    // A failure while writing the report goes only to the console, and the totals
                    // message below is still shown.
                    Console.WriteLine(ex);
                }
            }

            // The first number is the key count after duplicates were removed, the second the
            // number of measurement points updated.
            MessageBox.Show(_owner,
                string.Format(LanguageManager.Current.GetString("AesKeysActualizationCompleted"), _objects.AesKeys.Count(),
                    _measurementPointsUpdated));
            if (_currentlyOpenedWindow != null && !errors.Any())
            {
                _currentlyOpenedWindow.Close();
            }
        }

        private void DatabaseWorker_DoImportWork(object sender, DoWorkEventArgs e)
        {
            _databaseWorker.DoWork -= DatabaseWorker_DoWork;
            _databaseWorker.RunWorkerCompleted -= DatabaseWorker_OnRunWorkerCompleted;

            // Runs on the worker thread; the argument is the object set passed from
            // CsvWorker_Completed.
            _objects = (Objects)e.Argument;
            //výluky
            foreach (var p in ((AesImportTask)((ImportFromCsv)_csvWorker).CsvImportTask).Duplicates)
            {
                // Entries marked as duplicates by the import task are removed, so they are neither
                // applied nor counted.
                _objects.AesKeys.Remove(p);
            }

            _measurementPointsUpdated = 0;
            // ToList iterates over a copy of the keys. Each key for which
            // FindAndUpdateMeasurementPoint returns true adds one: for example, 8 keys with 5
            // matches give 5.
            _objects.AesKeys.ToList().ForEach((prvek) =>
            {
                if (_viewModel.CurrentModelsSet.FindAndUpdateMeasurementPoint((int)prvek.DeviceType, prvek.RadioNumber, prvek.AesKey))
                {
                    _measurementPointsUpdated++;
                }
            });
        }

        private void CsvWorkerCancelCompleted(object sender, EventArgs e)
        {
            _csvWorker.Completed -= CsvWorker_Completed;
            _csvWorker.CancelCompleted -= CsvWorkerCancelCompleted;
            _csvWorker.ProgressChanged -= CsvWorkerProgressChanged;
            if (_currentlyOpenedWindow != null)
            {
                _currentlyOpenedWindow.IsBusyChanged(false);
            }

            // Listeners are notified after the busy state is cleared, and the importer is disposed
            // last.
            if (CancelCompleted != null)
            {
                CancelCompleted.Invoke(this, new EventArgs());
            }

            _csvWorker.Dispose();
        }

        /// <summary>
        /// The window may be closed meanwhile. This handler is only detached on completion or cancel,
        /// not when the window closes.
        /// </summary>
        private void CsvWorkerProgressChanged(object sender, string currentTaskName, int currentTaskProgress)
        {
            if (_currentlyOpenedWindow != null)
            {
                _currentlyOpenedWindow.ViewModel.Progress = currentTaskProgress;
            }
        }

        private void Connector_OnConnectorError(string error)
        {
            // All handlers are detached and the connector disposed before reporting, so later
            // events from it no longer reach this command.
            _connector.PropertyChanged -= Connector_PropertyChanged;
            _connector.OnConnectorError -= Connector_OnConnectorError;
            _connector.OnWebserviceDataLoaded -= Connector_OnWebserviceDataLoaded;
            _connector.Dispose();
            if (_currentlyOpenedWindow != null)
            {
                _currentlyOpenedWindow.IsBusyChanged(false);
                // With the window open the error is shown over it; otherwise a non-empty error is
                // only written to the log.
                MessageBox.Show(_currentlyOpenedWindow,
                    string.Format("{0}:{1}", LanguageManager.Current.GetString("WebserviceConnectionError"), error),
                    LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                if (!string.IsNullOrEmpty(error))
                {
                    Log.Current.Write(new Exception(error));
                }
            }
        }

        private void Connector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsBusy changes are forwarded, so the window's busy state follows the
            // connector's flag.
            if (e.PropertyName == "IsBusy")
            {
                if (_currentlyOpenedWindow != null && _connector != null)
                {
                    _currentlyOpenedWindow.IsBusyChanged(_connector.IsBusy);
                }
            }
        }

        private void Connector_OnWebserviceDataLoaded(AesKeyWithDeviceData[] aesKeys)
        {
            // The keys are applied only while the window is open; if it has closed, this handler
            // does nothing.
            if (_currentlyOpenedWindow != null)
            {
                // Login data is saved only after the data has loaded.
                _currentlyOpenedWindow.SaveLoginDataAfterSuccessfullConnection();
                _connector.PropertyChanged -= Connector_PropertyChanged;
                _connector.OnConnectorError -= Connector_OnConnectorError;
                _connector.OnWebserviceDataLoaded -= Connector_OnWebserviceDataLoaded;
                _connector.Dispose();
                UpdateDatabaseDevices(aesKeys);
            }
        }

        private void UpdateDatabaseDevices(System.Collections.Generic.IEnumerable<AesKeyWithDeviceData> aesKeys)
        {
            // A null key set from the connector ends here with ArgumentNullException.
            if (aesKeys == null)
            {
                throw new ArgumentNullException("aesKeys");
            }

            // Copied into a List because DatabaseWorker_DoWork casts its argument to
            // List<AesKeyWithDeviceData>.
            var parameters = aesKeys.ToList();
            _databaseWorker = new BackgroundWorker();
            _databaseWorker.DoWork += DatabaseWorker_DoWork;
            _databaseWorker.RunWorkerCompleted += DatabaseWorker_OnRunWorkerCompleted;
            _databaseWorker.RunWorkerAsync(parameters);

            if (_currentlyOpenedWindow != null)
            {
                _currentlyOpenedWindow.IsBusyChanged(true);
            }
        }

        private void DatabaseWorker_OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            if (runWorkerCompletedEventArgs.Error != null)
            {
                Log.Current.Write(runWorkerCompletedEventArgs.Error);
                MessageBox.Show(_owner, runWorkerCompletedEventArgs.Error.Message,
                    LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                // The WorkerResult built in DatabaseWorker_DoWork holds the downloaded count and
                // the updated count.
                var workerResult = (WorkerResult)runWorkerCompletedEventArgs.Result;
                MessageBox.Show(_owner,
                    string.Format(LanguageManager.Current.GetString("AesKeysActualizationCompleted"),
                        workerResult.TotalAesKeyDowloaded, workerResult.TotalAesKeyUpdated));
            }
            if (_currentlyOpenedWindow != null)
            {
                _currentlyOpenedWindow.IsBusyChanged(false);
            }

            // Handlers are detached and the worker is disposed once its result has been shown.
            _databaseWorker.DoWork -= DatabaseWorker_DoWork;
            _databaseWorker.RunWorkerCompleted -= DatabaseWorker_OnRunWorkerCompleted;
            _databaseWorker.Dispose();
        }

        private void DatabaseWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var aesKeys = (System.Collections.Generic.List<AesKeyWithDeviceData>)e.Argument;
            var measurementPointsUpdated = 0;
            aesKeys.ForEach(elem =>
            {
                int serialNumber;
                // Keys without a device type or with a serial number that is not an integer are
                // skipped but still counted as downloaded. For example, 10 keys with 2 unparsable
                // serials and 5 matches report 10 and 5.
                if (elem.DeviceType_Id.HasValue && int.TryParse(elem.SerialNumber, out serialNumber))
                {
                    if (_viewModel.CurrentModelsSet.FindAndUpdateMeasurementPoint(elem.DeviceType_Id.Value, serialNumber, elem.Value))
                    {
                        measurementPointsUpdated++;
                    }
                }
            });
            e.Result = new WorkerResult
            {
                TotalAesKeyDowloaded = aesKeys.Count,
                TotalAesKeyUpdated = measurementPointsUpdated
            };
        }

        private byte[] GetBytes(string value)
        {
            // Two bytes are reserved per character, and code page 1250 writes one byte per
            // character, so the unused zero bytes are filtered out. For example, "ab" reserves 4
            // bytes, gets 2 written and returns 2.
            byte[] bts = new byte[value.Length * 2];
            Encoding.GetEncoding(1250).GetBytes(value, 0, value.Length, bts, 0);
            return bts.Where(b => b != 0).ToArray();
        }
    }
}
