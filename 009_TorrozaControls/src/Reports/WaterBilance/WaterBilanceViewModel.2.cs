/*
 * Collects the options for a water balance report on one measurement point, builds the report from
 * the local database off the UI thread and saves it as an xlsx or pdf file. The view binds Name,
 * the date fields and four read-type flags. AcceptCommand runs Validate, then loads the point and
 * its child points, picks reads near the two period ends and hands them to
 * Database.Reports.WaterBilance. Serve runs in a BackgroundWorker; its completion handler asks for
 * a file path, writes the chosen format and raises Close so the hosting window can end with a
 * dialog result. IsBusy stays true from acceptance until that handler finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Assets.Languages;
using GalaSoft.MvvmLight.Command;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using Torroza.Database.Reports;
using Torroza.Models.Reads;
using Microsoft.Win32;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace Torroza.Controls.Reports.WaterBilance
{
    public class WaterBilanceViewModel : ValidateViewModelBase
    {
        /// <summary>
        /// Point chosen by the caller. Only its Name and RadioNumber are used to find the matching
        /// database row, and its Name also goes into the report title and the file name.
        /// </summary>
        private Models.Routes.IMeasurementPoint _mainMeasurementPoint;

        private Database.Local.Model _database;
        private bool _isPeriodDate = false;
        private bool _isDate = false;
        private string _name;
        private bool _isManualInkasentReadTypes = false;
        private bool _isManualReciverReadTypes = false;
        private bool _isInstantReadTypes = false;
        private bool _isLoggedReadTypes = false;

        /// <summary>
        /// Raised with true once a save path was chosen and the write was attempted, whether it
        /// succeeded or not; the window sets its DialogResult from it.
        /// </summary>
        public event CloseHandler Close;
        private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Clears an empty-name error left by Validate, so the field loses its error mark
                // as soon as it is edited.
                RemoveError("Name");
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Day used when IsDate is true; FromDate and ToDate bound the period otherwise. Only the
        /// date part of each value is read when the report is built.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public bool IsPeriodDate
        {
            get { return _isPeriodDate; }
            set
            {
                _isPeriodDate = value;
                RaisePropertyChanged("IsPeriodDate");
            }
        }

        public bool IsDate
        {
            get { return _isDate; }
            set
            {
                _isDate = value;
                RaisePropertyChanged("IsDate");
            }
        }

        #region Типы показаний

        public bool IsManualInkasentReadTypes
        {
            get { return _isManualInkasentReadTypes; }
            set
            {
                _isManualInkasentReadTypes = value;
                OnReadKindChange();
            }
        }

        public bool IsManualReciverReadTypes
        {
            get { return _isManualReciverReadTypes; }
            set
            {
                _isManualReciverReadTypes = value;
                OnReadKindChange();
            }
        }

        public bool IsInstantReadTypes
        {
            get { return _isInstantReadTypes; }
            set
            {
                _isInstantReadTypes = value;
                OnReadKindChange();
            }
        }

        public bool IsLoggedReadTypes
        {
            get { return _isLoggedReadTypes; }
            set
            {
                _isLoggedReadTypes = value;
                OnReadKindChange();
            }
        }

        /// <summary>
        /// Validate flags all four read-type properties together when none is ticked. A change to
        /// any one therefore clears the errors on all four and notifies each, so every checkbox
        /// drops its error state at once.
        /// </summary>
        private void OnReadKindChange()
        {
            RemoveError("IsManualInkasentReadTypes");
            RemoveError("IsManualReciverReadTypes");
            RemoveError("IsInstantReadTypes");
            RemoveError("IsLoggedReadTypes");

            RaisePropertyChanged("IsManualInkasentReadTypes");
            RaisePropertyChanged("IsManualReciverReadTypes");
            RaisePropertyChanged("IsInstantReadTypes");
            RaisePropertyChanged("IsLoggedReadTypes");
        }

        #endregion Типы показаний

        /// <summary>
        /// Throws on a null point or database. Defaults are logged reads only, a single day of
        /// today, a fallback range of the last month, and a name made from the localized title and
        /// the point name. These go through the setters, so change notifications and error clearing
        /// also run.
        /// </summary>
        public WaterBilanceViewModel(Models.Routes.IMeasurementPoint mainMeasurementPoint, Model database)
        {
            if (mainMeasurementPoint == null)
                throw new ArgumentNullException("mainMeasurementPoint");

            if (database == null)
                throw new ArgumentNullException("database");

            _mainMeasurementPoint = mainMeasurementPoint;
            _database = database;

            IsLoggedReadTypes = true;

            StartDate = DateTime.Now;
            ToDate = DateTime.Now;
            FromDate = DateTime.Now.AddMonths(-1);
            IsDate = true;
            Name = string.Format("{0} ({1})", LanguageManager.String("MeasurementPointBalance"), mainMeasurementPoint.Name);
        }

        private RelayCommand _acceptCommand;

        public RelayCommand AcceptCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return _acceptCommand ?? (_acceptCommand = new RelayCommand(OnAcceptCommand));
            }
        }

        private void OnAcceptCommand()
        {
            if (Validate())
            {
                try
                {
                    IsBusy = true;

                    // IsDate picks StartDate for both ends, otherwise FromDate and ToDate are
                    // used. The start is moved to midnight and the end to 23:59:59 of its day.
                    var dateFrom = IsDate ? new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0) : new DateTime(FromDate.Year, FromDate.Month, FromDate.Day, 0, 0, 0);
                    var dateTo = IsDate ? new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 23, 59, 59) : new DateTime(ToDate.Year, ToDate.Month, ToDate.Day, 23, 59, 59);


                    // First throws when no row matches both name and radio number. The outer catch
                    // then only resets IsBusy, so nothing is reported to the user.
                    var mainMP = _database.MeasurementPoint.First(e => e.Name == _mainMeasurementPoint.Name &&
                           e.RadioNumber == _mainMeasurementPoint.RadioNumber);

                    // The route is the main point plus every point whose MeasurementPoint_Id
                    // refers to it.
                    var reportRoute = _database.MeasurementPoint.Where(e => e.MeasurementPoint_Id == mainMP.Id || e.Id == mainMP.Id).ToList();

                    var t = (dateTo - dateFrom);

                    // Reads are taken only within 10% of the period on either side of each end.
                    // For a single day, t is 23:59:59, so the margin is 8639.9 s. The first window
                    // then runs from 21:36:00.1 the day before to 02:23:59.9, and the last from
                    // 21:35:59.1 to 02:23:58.9 the next day.
                    var firstReadDateFrom = dateFrom.Add((TimeSpan.FromTicks(t.Ticks * 10 / 100)).Negate());
                    var firstReadDateTo = dateFrom.Add(TimeSpan.FromTicks(t.Ticks * 10 / 100));
                    var lastReadDateFrom = dateTo.Add((TimeSpan.FromTicks(t.Ticks * 10 / 100)).Negate());
                    var lastReadDateTo = dateTo.Add(TimeSpan.FromTicks(t.Ticks * 10 / 100));

                    // A read inside either window is kept; reads that fall between the two windows
                    // are not loaded.
                    var reads = reportRoute.SelectMany(s =>
                    {
                        return s.Read.Where(e =>
                            e.MeasurementDate >= firstReadDateFrom && e.MeasurementDate <= firstReadDateTo ||
                            e.MeasurementDate >= lastReadDateFrom && e.MeasurementDate <= lastReadDateTo
                        );
                    }).ToList();

                    // Flags map to read types in a fixed order: Instant, Logged, ManualInkasent,
                    // ManualReceiver. Validate rejects the case where none is set.
                    List<ReadTypes> readTypes = new List<ReadTypes>();

                    if (IsInstantReadTypes == true)
                    {
                        readTypes.Add(ReadTypes.Instant);
                    }

                    if (IsLoggedReadTypes == true)
                    {
                        readTypes.Add(ReadTypes.Logged);
                    }

                    if (IsManualInkasentReadTypes == true)
                    {
                        readTypes.Add(ReadTypes.ManualInkasent);
                    }

                    if (IsManualReciverReadTypes == true)
                    {
                        readTypes.Add(ReadTypes.ManualReceiver);
                    }

                    // Built here on the UI thread; Serve fills its result files later, in DoWork.
                    var report = new Database.Reports.WaterBilance(Name, reportRoute, reads, readTypes, dateFrom, dateTo, true, true);

                    BackgroundWorker worker = new BackgroundWorker();
                    // Runs on a pool thread. The report arrives through RunWorkerAsync's argument,
                    // and an exception from Serve surfaces as ee.Error in the completion handler.
                    worker.DoWork += delegate (object ss, DoWorkEventArgs ee)
                    {
                        if (ee.Argument is Database.Reports.WaterBilance)
                        {
                            (ee.Argument as Database.Reports.WaterBilance).Serve();
                        }
                    };

                    // BackgroundWorker raises this on the UI thread when it was started from it,
                    // so dialogs and IsBusy can be touched here.
                    worker.RunWorkerCompleted += delegate (object ss, RunWorkerCompletedEventArgs ee)
                    {
                        if (ee.Error != null)
                        {
                            MessageBox.Show(ee.Error.Message);
                            IsBusy = false;
                            return;
                        }

                        // Default name is the localized title, the point name, then the current
                        // year, month, day, hour and minute, joined by underscores without zero
                        // padding, so 9:05 becomes 9_5.
                        string fn = string.Format("{0}__{1}__{2}_{3}_{4}_{5}_{6}", LanguageManager.String("MeasurementPointBalance"), _mainMeasurementPoint.Name, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);

                        var dlg = new SaveFileDialog
                        {
                            FileName = fn,
                            Filter = "Xlsx (*.xlsx)|*.xlsx|Pdf (*.pdf)|*.pdf",
                            DefaultExt = "xlsx",
                            AddExtension = true
                        };

                        var dlgResalt = dlg.ShowDialog();

                        // Cancelling the dialog leaves the window open and only clears IsBusy.
                        if (dlgResalt == true)
                        {
                            string extension = Path.GetExtension(dlg.FileName);
                            try
                            {
                                // An extension containing pdf, matched case-sensitively, selects
                                // the pdf bytes; any other extension gets the xlsx bytes.
                                if (extension.Contains("pdf"))
                                {
                                    File.WriteAllBytes(dlg.FileName, report.PdfResultFile);
                                }
                                else
                                {
                                    File.WriteAllBytes(dlg.FileName, report.XlsxResultFile);
                                }
                            }
                            catch (Exception)
                            {
                                MessageBox.Show(LanguageManager.String("FileError"));
                            }
                            finally
                            {
                                // Runs after both a successful write and a failed one, so the
                                // window closes with a true result either way.
                                OnClose(true);
                            }
                        }

                        IsBusy = false;
                    };

                    worker.RunWorkerAsync(report);
                }
                catch
                {
                    // Failures before the worker starts, such as a point that is not found, only
                    // clear the busy flag.
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Adds errors without clearing earlier ones, since the Name and read-type setters remove
        /// them. Returns the inverse of HasErrors, so any error still recorded makes it false.
        /// </summary>
        public override bool Validate()
        {
            if (string.IsNullOrEmpty(Name))
            {
                AddError("Name", LanguageManager.String("MessageNullValueValidation"));
                RaisePropertyChanged("Name");
            }

            // The same error goes on all four properties so that whichever checkbox the user looks
            // at is marked.
            if (IsManualInkasentReadTypes == false && IsManualReciverReadTypes == false && IsInstantReadTypes == false && IsLoggedReadTypes == false)
            {
                AddError("IsManualInkasentReadTypes", LanguageManager.String("MessageNullValueValidation"));
                AddError("IsManualReciverReadTypes", LanguageManager.String("MessageNullValueValidation"));
                AddError("IsInstantReadTypes", LanguageManager.String("MessageNullValueValidation"));
                AddError("IsLoggedReadTypes", LanguageManager.String("MessageNullValueValidation"));

                RaisePropertyChanged("IsManualInkasentReadTypes");
                RaisePropertyChanged("IsManualReciverReadTypes");
                RaisePropertyChanged("IsInstantReadTypes");
                RaisePropertyChanged("IsLoggedReadTypes");
            }

            return !HasErrors;
        }

        /// <summary>
        /// Raises Close only when a handler is attached.
        /// </summary>
        protected virtual void OnClose(bool dialogResult)
        {
            if (Close != null)
            {
                Close(dialogResult);
            }
        }

        public delegate void CloseHandler(bool dialogResult);
    }
}
