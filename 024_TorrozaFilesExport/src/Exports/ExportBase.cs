/*
 * Base for the CSV exports. A subclass builds its row objects in GetDataRows. Run starts
 * WorkerDoWork on a BackgroundWorker, which writes GetHeader, then GetLine for each row, then
 * GetFooter to FilePath in the given Encoding. The header and footer calls get the same row list
 * the lines came from, so a subclass can size them from the rows or use state it set up in
 * GetDataRows. Completed passes on the worker's completion, cancellation or error, and Number,
 * Date and CreateAddress help the subclasses fill their rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using Torroza.Database.Local;
using Torroza.Models.Routes;
using Torroza.Database.Local.Views;
using Torroza.Files.Export.Classes;
using Torroza.Files.Export.Converters;
using Torroza.Files.Export.Exports.TemplateBased;
using Torroza.Files.Export.Exports.TemplateBased.Settings.FormatSettings;

namespace Torroza.Files.Export.Exports
{
    /// <summary>
    /// Writes the rows of GetDataRows to FilePath on a BackgroundWorker: the header, one line per row, the footer.
    /// </summary>
    public abstract class ExportBase : IDisposable
    {
        public delegate void CompletedEventHandler(object sender, RunWorkerCompletedEventArgs e);

        /// <summary>
        /// Raised from RunWorkerCompleted with this export as sender; e.Cancelled and e.Error tell
        /// a cancelled or failed run from a finished one, since an exception thrown in WorkerDoWork
        /// arrives there as e.Error.
        /// </summary>
        public event CompletedEventHandler Completed;

        protected string FilePath;
        protected Encoding Encoding;
        protected Model Database;
        protected string Header;
        protected IEnumerable<IViewRead> Reads;
        protected BackgroundWorker Worker;

        public string WarningMessage { get; protected set; }

        /// <summary>
        /// The worker is made once here and reused by every Run, so the same export can be run
        /// again after a run has completed.
        /// </summary>
        protected ExportBase(string filePath, Encoding encoding, Model database, IEnumerable<IViewRead> reads)
        {
            FilePath = filePath;
            Encoding = encoding;
            Database = database;
            Reads = reads;
            Worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            Worker.DoWork += WorkerDoWork;
            Worker.RunWorkerCompleted += (s, e) => Completed?.Invoke(this, e);
        }

        /// <summary>
        /// Header is only stored: the base never writes it, and each subclass's GetHeader decides
        /// whether it replaces that subclass's own header.
        /// </summary>
        protected ExportBase(string filePath, Encoding encoding, Model database, string header, IEnumerable<IViewRead> reads)
            : this(filePath, encoding, database, reads)
        {
            Header = header;
        }

        protected abstract List<object> GetDataRows();

        protected abstract string GetHeader(IEnumerable<object> objects);

        protected abstract string GetLine(object obj);

        protected abstract string GetFooter(IEnumerable<object> objects);

        public void Run()
        {
            // A call while a run is still going is ignored, because RunWorkerAsync would throw if
            // the worker were busy.
            if (!Worker.IsBusy)
                Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Only a request: the writing loop checks it after each line, so the file keeps the lines
        /// already written and gets no footer.
        /// </summary>
        public void Cancel() => Worker.CancelAsync();

        protected virtual void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Rows are built on the worker thread before the file is opened, so an exception while
            // building them leaves an existing file untouched.
            var rows = GetDataRows();
            // append is false, so an existing file at FilePath is overwritten, not extended.
            using (var sw = new StreamWriter(FilePath, false, Encoding))
            {
                var header = GetHeader(rows);
                // A null header or footer writes no line at all, while an empty string would write
                // an empty line.
                if (header != null)
                    sw.WriteLine(header);

                foreach (var row in rows)
                {
                    sw.WriteLine(GetLine(row));
                    // Checked only after a line is written, so a cancel writes at most one more
                    // row; returning inside the using block still closes the writer.
                    if (Worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                var footer = GetFooter(rows);
                if (footer != null)
                    sw.WriteLine(footer);
            }
        }

        /// <summary>
        /// A value as the template's format writes it, or with the program's volume decimal places without a template.
        /// </summary>
        protected static string Number(decimal? value, ExportTemplateFormatSettings format)
            => format != null ? format.DecimalPart.GetString(value) : (string)new VolumeToStringConverter().Convert(value, typeof(string), null, CultureInfo.CurrentCulture);

        /// <summary>
        /// Null gives an empty field; with a template format its DatetimeFormat is applied in the
        /// invariant culture, otherwise the converter formats in the current culture.
        /// </summary>
        protected static string Date(DateTime? value, ExportTemplateFormatSettings format)
            => value == null ? string.Empty : format != null ? value.Value.ToString(format.DatetimeFormat, CultureInfo.InvariantCulture)
                : (string)new DateTimeToStringConverter().Convert(value.Value, typeof(string), null, CultureInfo.CurrentCulture);

        /// <summary>
        /// The group, building, staircase and local above (and at) the node.
        /// </summary>
        protected static Address CreateAddress(IAddressNode node)
        {
            var address = new Address();
            // Walks up through Parent, putting each node in the slot for its type and passing over
            // other types. If two nodes share a type, the higher one wins because it is assigned
            // last. Example: local L under staircase S under building B under group G fills all
            // four slots; starting at S leaves Local null.
            for (; node != null; node = node.Parent)
            {
                switch (node.Type)
                {
                    case AddressNodeTypes.Group: address.Group = node; break;
                    case AddressNodeTypes.Building: address.Building = node; break;
                    case AddressNodeTypes.Staircase: address.Staircase = node; break;
                    case AddressNodeTypes.Local: address.Local = node; break;
                }
            }
            return address;
        }

        public void Dispose()
        {
            // Worker is null afterwards, so Run and Cancel must not be called on a disposed
            // export; clearing Completed drops the references to its subscribers.
            Worker?.Dispose();
            Worker = null;
            Completed = null;
        }
    }
}
