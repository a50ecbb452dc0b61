/*
 * Updates measurement-point encryption keys in the current models set, taking them from a web
 * service or from a CSV file chosen in a modal keys window. Execute opens that window and
 * subscribes to its load and import requests. A load request creates an AesServiceConnector, and
 * the data it loads is applied on a BackgroundWorker. An import request runs a CSV import, and the
 * objects it parses are applied on a second BackgroundWorker pass. Both paths share
 * _databaseWorker, _currentlyOpenedWindow and the window's busy flag, and each shows the worker's
 * error or a count of keys and updated points.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Torroza.PeltaTro;
using Torroza.Assets.Languages;
using Torroza.Assets.Logs;
using Torroza.Controls.AesKeysImport.Views;
using Torroza.Controls.AesKeysImport.ViewModels;
using Torroza.Import.Classes;
using Torroza.Import.Imports;
using Torroza.Import.Tasks.AesTasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Torroza.ViewModels.Commands
{
    /// <summary>
    /// Komenda do pobrania kluczy szyfrowania z serwisu lub z pliku CSV
    /// </summary>
    public class AesKeysImportCommand : ICommand, IDisposable
    {
        /// <summary>
        /// Owner of the message boxes; Dispose clears it.
        /// </summary>
        private Window _owner;
        /// <summary>
        /// Shared by the CSV and web-service paths; each path creates a new worker before starting
        /// it.
        /// </summary>
        private BackgroundWorker _databaseWorker;
        private readonly MainWindowViewModel _viewModel;
        /// <summary>
        /// The running CSV import. After it completes, the code reads it again for its checking
        /// task, error lines, duplicates and file path.
        /// </summary>
        private ImportBase _csvWorker;
        /// <summary>
        /// Set on the worker thread by DatabaseWorker_DoImportWork and read by its completion
        /// handler for the key count.
        /// </summary>
        private Import.Aes.Objects _objects;
        /// <summary>
        /// Null when no keys window is open; the handlers check it before they touch the window.
        /// </summary>
        private AesKeysWindow _currentlyOpenedWindow;
        private AesServiceConnector _connector;
        /// <summary>
        /// Written on the worker thread and read afterwards in DatabaseWorker_OnRunImportCompleted.
        /// </summary>
        private int _measurementPointsUpdated;

        public AesKeysImportCommand(Window owner, MainWindowViewModel viewModel)
        {
            this._owner = owner;
            _viewModel = viewModel;
        }

        #region Implementacja ICommand

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Each call makes a new window with its own subscriptions. ShowDialog blocks until the
            // window closes, and the load and import requests arrive as events while it is open.
            _currentlyOpenedWindow = new AesKeysWindow();
            _currentlyOpenedWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _currentlyOpenedWindow.Closed += CurrentlyOpenedWindowClosed;
            _currentlyOpenedWindow.LoadDataRequestExecuted += LoadDataRequestExecuted;
            _currentlyOpenedWindow.ImportDataRequestExecuted += ImportDataRequestExecuted;
            _currentlyOpenedWindow.ShowDialog();
        }

        #endregion

        public void Dispose()
        {
            // Only the connector created last, if any, is disposed.
            _connector?.Dispose();
            _owner = null;
        }

        private void CurrentlyOpenedWindowClosed(object sender, EventArgs e)
        {
            // Detaches the close and load handlers and clears the reference, so later connector or
            // worker callbacks find a null window.
            _currentlyOpenedWindow.Closed -= CurrentlyOpenedWindowClosed;
            _currentlyOpenedWindow.LoadDataRequestExecuted -= LoadDataRequestExecuted;
            _currentlyOpenedWindow = null;
        }

        private void LoadDataRequestExecuted(string userName, string password, DateTimeOffset actualizationDate)
        {
            // Each load request gets a new connector. Its events drive the busy state, the error
            // reporting and the database update.
            _connector = new AesServiceConnector();
            _connector.PropertyChanged += Connector_PropertyChanged;
            _connector.OnConnectorError += Connector_OnConnectorError;
            _connector.OnWebserviceDataLoaded += Connector_OnWebserviceDataLoaded;
            _connector.Connect(userName, password, actualizationDate);
        }

        private void ImportDataRequestExecuted(string filename)
        {
            // Marks the window busy before the import runs.
            _currentlyOpenedWindow?.IsBusyChanged(true);

            _csvWorker = new ImportPc2FromCsv(ImportTypes.TorrozaAes, filename);
            // For C:\data\keys.csv this gives C:\data\keys-ERRORS.csv. A file left from an earlier
            // run is deleted, so no stale list remains when this run has no errors.
            var errorsPath = Path.ChangeExtension(filename, null) + "-ERRORS.csv";
            if (File.Exists(errorsPath))
            {
                File.Delete(errorsPath);
            }
            _csvWorker.Completed += CsvWorker_Completed;
            _csvWorker.CancelCompleted += CsvWorkerCancelCompleted;
            _csvWorker.ProgressChanged += CsvWorkerProgressChanged;
            _csvWorker.Run();
        }

        private void CsvWorker_Completed(object sender, IObjects objects)
        {
            // Handlers are detached first, so this import instance raises no further events into
            // the command.
            _csvWorker.Completed -= CsvWorker_Completed;
            _csvWorker.CancelCompleted -= CsvWorkerCancelCompleted;
            _csvWorker.ProgressChanged -= CsvWorkerProgressChanged;

            // When the first task is a CheckingFileTask that reports errors, the errors are shown
            // one per line and no database work starts.
            var checkingTask = _csvWorker.Tasks[0] as CheckingFileTask;
            if (checkingTask != null)
                if (checkingTask.HasErrors)
                {
                    _currentlyOpenedWindow?.IsBusyChanged(false);
                    MessageBox.Show(_owner, string.Join(Environment.NewLine, checkingTask.Errors),
                        LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

            // The parsed objects are applied on a background thread. The window stays busy until
            // DatabaseWorker_OnRunImportCompleted clears the flag.
            _databaseWorker = new BackgroundWorker();
            _databaseWorker.DoWork += DatabaseWorker_DoImportWork;
            _databaseWorker.RunWorkerCompleted += DatabaseWorker_OnRunImportCompleted;
            _databaseWorker.RunWorkerAsync(objects);
            _currentlyOpenedWindow?.IsBusyChanged(true);
        }

        private void DatabaseWorker_OnRunImportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _currentlyOpenedWindow?.IsBusyChanged(false);
            // A worker exception is logged and shown, and the window stays open.
            if (e.Error != null)
            {
                Log.Current.Write(e.Error);
                MessageBox.Show(_owner, e.Error.Message,
                    LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The rejected lines are collected by the AesImportTask inside the CSV import, not by
            // the database worker.
            var errors = ((_csvWorker as ImportPc2FromCsv).CsvImportTask as AesImportTask).ErrorLines;
            if(errors.Any())
            {
                try
                {
                    // Uses the same path rule as the deletion before the import. Each line is
                    // encoded with GetBytes and followed by a newline.
                    var path = Path.ChangeExtension((_csvWorker as ImportPc2FromCsv).CsvImportTask.Settings.FilePath, null) + "-ERRORS.csv";
                    var myFs = File.Create(path);
                    foreach (var line in errors)
                    {
                        var bytes = GetBytes(line + Environment.NewLine);
                        myFs.Write(bytes, 0, bytes.Length);
                    }
                    myFs.Close();
                    MessageBox.Show(_owner, string.Format(LanguageManager.Current.GetString("AesImportFromCsvErrors"), errors.Count, path),
                        LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch (Exception exception)
                {
                    // A failure to write the error file goes only to the console, and the summary
                    // below is still shown.
                    Console.WriteLine(exception);
                }
            }
            // The key count is taken after DatabaseWorker_DoImportWork has removed the duplicates.
            MessageBox.Show(_owner, string.Format(LanguageManager.Current.GetString("AesKeysActualizationCompleted"),
                _objects.AesKeys.Count(), _measurementPointsUpdated));

            // The window closes only when no line was rejected; otherwise it stays open after the
            // messages.
            if (_currentlyOpenedWindow != null && !errors.Any())
            {
                _currentlyOpenedWindow.Close();
            }
        }

        private void DatabaseWorker_DoImportWork(object sender, DoWorkEventArgs e)
        {
            _databaseWorker.DoWork -= DatabaseWorker_DoWork;
            _databaseWorker.RunWorkerCompleted -= DatabaseWorker_OnRunWorkerCompleted;

            // The argument is the IObjects passed in from CsvWorker_Completed, cast to the AES
            // objects type.
            _objects = (Import.Aes.Objects)e.Argument;

            // Duplicates reported by the import task are removed, so they are neither applied nor
            // counted in the summary.
            foreach (var duplicate in ((_csvWorker as ImportPc2FromCsv).CsvImportTask as AesImportTask).Duplicates)
            {
                _objects.AesKeys.Remove(duplicate);
            }

            _measurementPointsUpdated = 0;
            foreach (var aes in _objects.AesKeys)
            {
                // A true result counts as one updated measurement point.
                if (_viewModel.CurrentModelsSet.FindAndUpdateMeasurementPoint((int)aes.DeviceType, aes.RadioNumber, aes.AesKey))
                {
                    _measurementPointsUpdated++;
                }
                else if ((int)aes.DeviceType == (int)AT.Models.Devices.Types.WaterPulseSQ ||
                         (int)aes.DeviceType == (int)AT.Models.Devices.Types.WaterPulseQT)
                {
                    // For the two water pulse types a miss is retried with the other type, so a
                    // key listed as WaterPulseSQ is tried as WaterPulseQT and the reverse. The
                    // swapped type stays on the object.
                    aes.DeviceType = (int)aes.DeviceType == (int)AT.Models.Devices.Types.WaterPulseSQ
                        ? AT.Models.Devices.Types.WaterPulseQT
                        : AT.Models.Devices.Types.WaterPulseSQ;
                    if (_viewModel.CurrentModelsSet.FindAndUpdateMeasurementPoint((int)aes.DeviceType,
                        aes.RadioNumber, aes.AesKey))
                    {
                        _measurementPointsUpdated++;
                    }
                }
            }
        }

        private void CsvWorkerCancelCompleted(object sender, EventArgs e)
        {
            _csvWorker.Completed -= CsvWorker_Completed;
            _csvWorker.CancelCompleted -= CsvWorkerCancelCompleted;
            _csvWorker.ProgressChanged -= CsvWorkerProgressChanged;

            // On cancel the window leaves the busy state, CancelCompleted is raised for outside
            // listeners, and the import is disposed.
            _currentlyOpenedWindow?.IsBusyChanged(false);
            CancelCompleted?.Invoke(this, new EventArgs());
            _csvWorker.Dispose();
        }

        private void CsvWorkerProgressChanged(object sender, string currentTaskName, int currentTaskProgress)
        {
            // Progress is dropped once the window reference has been cleared.
            if (_currentlyOpenedWindow != null)
                _currentlyOpenedWindow.ViewModel.Progress = currentTaskProgress;
        }

        public event EventHandler CancelCompleted;

        private void Connector_OnConnectorError(string error)
        {
            // On error the connector is detached and disposed; the next load request creates a new
            // one.
            _connector.PropertyChanged -= Connector_PropertyChanged;
            _connector.OnConnectorError -= Connector_OnConnectorError;
            _connector.OnWebserviceDataLoaded -= Connector_OnWebserviceDataLoaded;
            _connector.Dispose();

            // While the window is open the error is shown over it. Without a window, a non-empty
            // message is only logged.
            if (_currentlyOpenedWindow != null)
            {
                _currentlyOpenedWindow.IsBusyChanged(false);
                MessageBox.Show(_currentlyOpenedWindow,
                    LanguageManager.Current.GetString("WebserviceConnectionError") + $":{error}",
                    LanguageManager.Current.GetString("Error"),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (!string.IsNullOrEmpty(error))
            {
                Log.Current.Write(new ApplicationException(error));
            }
        }

        private void Connector_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsBusy changes are forwarded to the window.
            if (e.PropertyName == "IsBusy" && _currentlyOpenedWindow != null && _connector != null)
            {
                _currentlyOpenedWindow.IsBusyChanged(_connector.IsBusy);
            }
        }

        private void Connector_OnWebserviceDataLoaded(AesKeyWithDeviceData[] aesKeys)
        {
            // Data that arrives after the window has closed is ignored, and the connector is then
            // neither detached nor disposed.
            if (_currentlyOpenedWindow != null)
            {
                // Login data is saved only after the service has returned data.
                _currentlyOpenedWindow.SaveLoginDataAfterSuccessfullConnection();
                _connector.PropertyChanged -= Connector_PropertyChanged;
                _connector.OnConnectorError -= Connector_OnConnectorError;
                _connector.OnWebserviceDataLoaded -= Connector_OnWebserviceDataLoaded;
                _connector.Dispose();
                UpdateDatabaseDevices(aesKeys);
            }
        }

        private void UpdateDatabaseDevices(IEnumerable<AesKeyWithDeviceData> aesKeys)
        {
            if (aesKeys == null)
                throw new ArgumentNullException(nameof(aesKeys));
            // The keys are copied into a list because DatabaseWorker_DoWork casts its argument to
            // List<AesKeyWithDeviceData>.
            var aesKeyList = aesKeys.ToList();

            _databaseWorker = new BackgroundWorker();
            _databaseWorker.DoWork += DatabaseWorker_DoWork;
            _databaseWorker.RunWorkerCompleted += DatabaseWorker_OnRunWorkerCompleted;
            _databaseWorker.RunWorkerAsync(aesKeyList);

            _currentlyOpenedWindow?.IsBusyChanged(true);
        }

        private void DatabaseWorker_OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            // Shows either the worker's exception or the downloaded and updated counts, then
            // clears the busy flag and releases the worker. Unlike the CSV path, it never closes
            // the window.
            if (runWorkerCompletedEventArgs.Error != null)
            {
                Log.Current.Write(runWorkerCompletedEventArgs.Error);
                MessageBox.Show(_owner, runWorkerCompletedEventArgs.Error.Message,
                    LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                var result = (WorkerResult) runWorkerCompletedEventArgs.Result;
                MessageBox.Show(_owner, string.Format(LanguageManager.Current.GetString("AesKeysActualizationCompleted"),
                    result.TotalAesKeyDowloaded, result.TotalAesKeyUpdated));
            }

            _currentlyOpenedWindow?.IsBusyChanged(false);
            _databaseWorker.DoWork -= DatabaseWorker_DoWork;
            _databaseWorker.RunWorkerCompleted -= DatabaseWorker_OnRunWorkerCompleted;
            _databaseWorker.Dispose();
        }

        private void DatabaseWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var aesKeyList = (List<AesKeyWithDeviceData>) e.Argument;
            var measurementPointsUpdated = 0;

            aesKeyList.ForEach(elem =>
            {
                int serialNumber;
                // Keys with no device type, or with a serial number such as "A12" that is not an
                // integer, are skipped but still counted as downloaded.
                if (elem.DeviceType_Id.HasValue && int.TryParse(elem.SerialNumber, out serialNumber))
                {
                    if (_viewModel.CurrentModelsSet.FindAndUpdateMeasurementPoint(elem.DeviceType_Id.Value, serialNumber,
                        elem.Value))
                    {
                        measurementPointsUpdated++;
                    }
                }
            });

            // TotalAesKeyDowloaded counts every key received; TotalAesKeyUpdated counts only the
            // keys that updated a point.
            e.Result = new WorkerResult
            {
                TotalAesKeyDowloaded = aesKeyList.Count,
                TotalAesKeyUpdated = measurementPointsUpdated
            };
        }
        
        /// <summary>
        /// Encodes with the single-byte Windows-1250 code page into a buffer of two bytes per
        /// character. The unused tail stays zero and the filter drops it, along with any other zero
        /// byte. For "ab" the buffer is 4 bytes and the result is the first 2.
        /// </summary>
        byte[] GetBytes(string value)
        {
            var dataInBytes = new byte[value.Length * 2];
            Encoding.GetEncoding("Windows-1250").GetBytes(value, 0, value.Length, dataInBytes, 0);
            return dataInBytes.Where(b => b != 0).ToArray();
        }
    }
}
