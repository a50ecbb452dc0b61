/*
 * Collects the settings for a water balance report of one main measurement point, checks them, and
 * builds the report in the background before offering to save it. The constructor sets defaults,
 * and the four read-type flags feed both validation and the list of read types passed to the
 * report. The accept command turns the chosen day or period into whole-day bounds, loads the point
 * and its child points from the local database, and keeps only the reads near either bound. When
 * the background work ends, a save dialog writes the PDF or XLSX result and raises Close so the
 * owning window can set its dialog result.
 */
namespace Torroza.Controls.Reports.WaterBilance
{
    using Torroza.Assets.Languages;
    using Torroza.Controls.Mvvm;
    using Torroza.Database.Local;
    using Torroza.Models.Routes;
    using GalaSoft.MvvmLight.Command;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Torroza.Models.Reads;
    using System.Linq;
    using System.Windows;
    using Torroza.Database.Reports;

    public class WaterBilanceViewModel :
        ValidateViewModelBase
    {
        /// <summary>
        /// Signature of the Close event; the argument is the dialog result the owning window should
        /// take.
        /// </summary>
        public delegate void CloseHandler(Boolean dialogResult);

        /// <summary>
        /// Point chosen by the caller; its Name and RadioNumber are matched against local database
        /// rows when the report is built.
        /// </summary>
        private Torroza.Models.Routes.IMeasurementPoint _mainMeasurementPoint;
        private Database.Local.Model _database;
        private Boolean _isPeriodDate;
        private Boolean _isDate;
        private String _name;
        private Boolean _isManualInkasentReadTypes;
        private Boolean _isManualReciverReadTypes;
        private Boolean _isInstantReadTypes;
        private Boolean _isLoggedReadTypes;
        /// <summary>
        /// Backs IsBusy, which is set while the report is built and cleared when the work finishes
        /// or fails.
        /// </summary>
        private Boolean _isBusy;

        private GalaSoft.MvvmLight.Command.RelayCommand _acceptCommand;

        public event CloseHandler Close;

        /// <summary>
        /// True if view model is busy, false otherwise.
        /// </summary>
        public Boolean IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                // Editing the name drops any Name error left by Validate before the change is
                // announced, so the field looks valid until the next validation.
                this.RemoveError("Name");
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// StartDate is used when IsDate is true, and FromDate and ToDate bound the period
        /// otherwise; only their date parts count, because OnAcceptCommand rebuilds them as whole
        /// days.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Only IsDate is read when choosing between the single day and the period.
        /// </summary>
        public Boolean IsPeriodDate
        {
            get
            {
                return _isPeriodDate;
            }
            set
            {
                _isPeriodDate = value;
                RaisePropertyChanged("IsPeriodDate");
            }
        }

        public Boolean IsDate
        {
            get
            {
                return _isDate;
            }
            set
            {
                _isDate = value;
                RaisePropertyChanged("IsDate");
            }
        }

        /// <summary>
        /// IsManualInkasent.
        /// </summary>
        public Boolean IsManualInkasentReadTypes
        {
            get
            {
                return _isManualInkasentReadTypes;
            }
            set
            {
                _isManualInkasentReadTypes = value;
                OnReadKindChange();
            }
        }

        /// <summary>
        /// IsManualReciver.
        /// </summary>
        public Boolean IsManualReciverReadTypes
        {
            get
            {
                return _isManualReciverReadTypes;
            }
            set
            {
                _isManualReciverReadTypes = value;
                OnReadKindChange();
            }
        }

        /// <summary>
        /// IsInstant.
        /// </summary>
        public Boolean IsInstantReadTypes
        {
            get
            {
                return _isInstantReadTypes;
            }
            set
            {
                _isInstantReadTypes = value;
                OnReadKindChange();
            }
        }

        /// <summary>
        /// IsLogged.
        /// </summary>
        public Boolean IsLoggedReadTypes
        {
            get
            {
                return _isLoggedReadTypes;
            }
            set
            {
                _isLoggedReadTypes = value;
                OnReadKindChange();
            }
        }

        /// <summary>
        /// Validate flags all four read types when none is ticked, so ticking any one of them
        /// clears the errors on all four and announces all four so that every checkbox refreshes.
        /// </summary>
        private void OnReadKindChange()
        {
            RemoveError("IsManualInkasentReadTypes");
            RemoveError("IsManualReciverReadTypes");
            RemoveError("IsInstantReadTypes");
            RemoveError("IsLoggedReadTypes");
            this.RaisePropertyChanged("IsManualInkasentReadTypes");
            this.RaisePropertyChanged("IsManualReciverReadTypes");
            this.RaisePropertyChanged("IsInstantReadTypes");
            this.RaisePropertyChanged("IsLoggedReadTypes");
        }

        public WaterBilanceViewModel(IMeasurementPoint mainMeasurementPoint, Database.Local.Model database)
        {
            if (mainMeasurementPoint == null)
            {
                throw new ArgumentNullException(paramName: nameof(mainMeasurementPoint));
            }
            if (database == null)
            {
                throw new ArgumentNullException(paramName: nameof(database));
            }

            _mainMeasurementPoint = mainMeasurementPoint;
            _database = database;
            // Defaults are logged reads, a single day of today, a period covering the last month,
            // and a name made of the localized balance title and the point name.
            this.IsLoggedReadTypes = true;
            this.StartDate = DateTime.Now;
            this.ToDate = DateTime.Now;
            this.FromDate = DateTime.Now.AddMonths(-1);
            this.IsDate = true;
            this.Name = $"{LanguageManager.String("MeasurementPointBalance")} ({mainMeasurementPoint.Name})";
        }

        public RelayCommand AcceptCommand
        {
            // Created on first access with no can-execute check, so the input is checked by
            // Validate when the command runs.
            get { return _acceptCommand ?? (_acceptCommand = new RelayCommand(OnAcceptCommand)); }
        }

        private void OnAcceptCommand()
        {
            // Invalid input does nothing more and leaves IsBusy untouched; Validate has already
            // marked the failing fields.
            if (this.Validate())
            {
                try
                {
                    this.IsBusy = true;
                    // For a single day both bounds fall on StartDate, from 00:00:00 to 23:59:59;
                    // for a period they run from FromDate at 00:00:00 to ToDate at 23:59:59.
                    DateTime startDate = this.IsDate ? new DateTime(
                        this.StartDate.Year, this.StartDate.Month, this.StartDate.Day, 0, 0, 0) : new DateTime(
                        this.FromDate.Year, this.FromDate.Month, this.FromDate.Day, 0, 0, 0);
                    DateTime endDate = this.IsDate ? new DateTime(
                        this.StartDate.Year, this.StartDate.Month, this.StartDate.Day, 23, 59, 59) : new DateTime(
                        this.ToDate.Year, this.ToDate.Month, this.ToDate.Day, 23, 59, 59);

                    // First throws if no local row matches both the name and the radio number, and
                    // the catch below then only clears IsBusy.
                    var p = _database.MeasurementPoint.First(e => e.Name == _mainMeasurementPoint.Name && e.RadioNumber == _mainMeasurementPoint.RadioNumber);
                    // The route is the main row plus every row whose MeasurementPoint_Id refers to
                    // it.
                    List<Database.Local.MeasurementPoint> route = _database.MeasurementPoint.Where(e => e.MeasurementPoint_Id == p.Id || e.Id == p.Id).ToList();
                    TimeSpan range = endDate - startDate;
                    // Each bound gets a margin of 10% of the range on either side. For one day the
                    // range is 23:59:59, so the margin is about 2h24m: first reads run from about
                    // 21:36 the day before to about 02:24, and last reads run from about 21:36 to
                    // about 02:24 the next day.
                    DateTime firstReadDateFrom = startDate.Add(TimeSpan.FromTicks(range.Ticks * 10 / 100).Negate());
                    DateTime firstReadDateTo = startDate.Add(TimeSpan.FromTicks(range.Ticks * 10 / 100));
                    DateTime lastReadDateFrom = endDate.Add(TimeSpan.FromTicks(range.Ticks * 10 / 100).Negate());
                    DateTime lastReadDateTo = endDate.Add(TimeSpan.FromTicks(range.Ticks * 10 / 100));

                    // Reads of every route point that fall outside both windows are dropped here,
                    // before the report receives them.
                    var reads = route.SelectMany(s => s.Read.Where(e =>
                    ((e.MeasurementDate >= firstReadDateFrom && e.MeasurementDate <= firstReadDateTo) ||
                    (e.MeasurementDate >= lastReadDateFrom && e.MeasurementDate <= lastReadDateTo)))).ToList();

                    var mainMeasurementPoints = route.Where(e => e.MainMeter).ToArray();

                    // Each ticked flag adds its read type, and Validate ensures that at least one
                    // flag is ticked.
                    var readTypes = new List<ReadTypes>();
                    if (IsInstantReadTypes)
                        readTypes.Add(ReadTypes.Instant);
                    if (IsLoggedReadTypes)
                        readTypes.Add(ReadTypes.Logged);
                    if (this.IsManualInkasentReadTypes)
                        readTypes.Add(ReadTypes.ManualInkasent);
                    if (this.IsManualReciverReadTypes)
                        readTypes.Add(ReadTypes.ManualReciver);

                    // The report gets the name, the route, the filtered reads, the chosen types
                    // and the whole-day bounds; its PDF and XLSX results are read only after Serve
                    // has run.
                    var report = new Torroza.Database.Reports.WaterBilance(this.Name, route, reads, readTypes,
                            startDate, endDate, true, true);

                    var bw = new BackgroundWorker();
                    // Serve runs on a worker thread, and the report reaches it through the
                    // worker's argument.
                    bw.DoWork += (ss, ee) => (ee.Argument as WaterBilance)?.Serve();
                    // BackgroundWorker raises this on the synchronization context that started it,
                    // which here is the WPF dispatcher, so the message boxes and the dialog run on
                    // the UI thread.
                    bw.RunWorkerCompleted += (ss, ee) =>
                    {
                        if (ee.Error != null)
                        {
                            // A failure in Serve is shown as its message and ends the command with
                            // the window left open.
                            MessageBox.Show(ee.Error.Message);
                            this.IsBusy = false;
                            return;
                        }

                        // The suggested file name is the localized title and the point name,
                        // followed by the current year, month, day, hour and minute, joined by
                        // underscores.
                        String fileName = String.Format("{0}__{1}__{2}_{3}_{4}_{5}_{6}",
                            LanguageManager.String("MeasurementPointBalance"), _mainMeasurementPoint.Name,
                            DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);
                        var dialog = new Microsoft.Win32.SaveFileDialog()
                        {
                            FileName = fileName,
                            Filter = "Xlsx (*.xlsx)|*.xlsx|Pdf (*.pdf)|*.pdf",
                            DefaultExt = "xlsx",
                            AddExtension = true,
                        };
                        // Cancelling the dialog skips both writing and Close, so the window stays
                        // open and the report can be run again with other settings.
                        if (dialog.ShowDialog() == true)
                        {
                            String ext = System.IO.Path.GetExtension(dialog.FileName);
                            try
                            {
                                // Any extension containing pdf writes the PDF bytes, and every
                                // other choice writes the XLSX bytes.
                                if (ext.Contains("pdf"))
                                {
                                    System.IO.File.WriteAllBytes(dialog.FileName, report.PdfResultFile);
                                }
                                else
                                {
                                    System.IO.File.WriteAllBytes(dialog.FileName, report.XlsxResultFile);
                                }
                            }
                            catch (Exception)
                            {
                                // A write error is reported with a localized message, and the
                                // finally block still raises Close.
                                MessageBox.Show(LanguageManager.String("FileError"));
                            }
                            finally
                            {
                                OnClose(true);
                            }
                        }

                        this.IsBusy = false;
                    };

                    bw.RunWorkerAsync(report);
                }
                catch
                {
                    // Errors raised before the worker starts, such as a missing measurement point,
                    // only end the busy state.
                    this.IsBusy = false;
                }
            }
        }

        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            (e.Argument as WaterBilance)?.Serve();
        }

        /// <summary>
        /// Marks Name when it is empty and marks all four read types when none is ticked, raising
        /// change notices so the bound controls show the errors; returns true only when HasErrors
        /// is false.
        /// </summary>
        public override bool Validate()
        {
            if (String.IsNullOrEmpty(this.Name))
            {
                this.AddError("Name", LanguageManager.String("MessageNullValueValidation"));
                RaisePropertyChanged("Name");
            }

            if (!this.IsManualInkasentReadTypes && !this.IsManualReciverReadTypes && !this.IsInstantReadTypes && !this.IsLoggedReadTypes)
            {
                this.AddError("IsManualInkasentReadTypes", LanguageManager.String("MessageNullValueValidation"));
                this.AddError("IsManualReciverReadTypes", LanguageManager.String("MessageNullValueValidation"));
                this.AddError("IsInstantReadTypes", LanguageManager.String("MessageNullValueValidation"));
                this.AddError("IsLoggedReadTypes", LanguageManager.String("MessageNullValueValidation"));
                RaisePropertyChanged("IsManualInkasentReadTypes");
                RaisePropertyChanged("IsManualReciverReadTypes");
                RaisePropertyChanged("IsInstantReadTypes");
                RaisePropertyChanged("IsLoggedReadTypes");
            }

            return !HasErrors;
        }

        /// <summary>
        /// Raises Close if any handler is attached; the owning window sets its DialogResult from
        /// this value.
        /// </summary>
        protected virtual void OnClose(Boolean dialogResult)
        {
            Close?.Invoke(dialogResult);
        }
    }
}
