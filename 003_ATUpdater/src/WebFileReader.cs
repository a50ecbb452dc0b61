/*
 * Downloads one file into memory on a BackgroundWorker and reports through events. Run starts the
 * worker; the work method reads the response in chunks, raising ProgressChanged with a
 * DownloadProgress after each, and packs either the bytes or the caught exception into a
 * WebFileReadEventArgs. On completion the reader raises Completed and then disposes itself, so
 * each instance serves a single read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using AT.Updater;

namespace AT.Updater {
  public class WebFileReader : IDisposable {
    private BackgroundWorker _worker;

    public delegate void ReadFileCompleteEventArgs(WebFileReader sender, WebFileReadEventArgs args);
    public delegate void ProgressChangedEventHandler(WebFileReader webFileReader, DownloadProgress downloadProgress);

    public Uri FileLocation { get; private set; }
    public Boolean IsRunning { get { return _worker != null; } }
    public Boolean IsDisposed { get; private set; }
    public Int32 Timeout { get; private set; }

    public event ReadFileCompleteEventArgs Completed;
    public event ProgressChangedEventHandler ProgressChanged;

    public WebFileReader(String fileLocation) : this(new Uri(fileLocation), 10000) { }

    //Default 10sec timeout
    public WebFileReader(Uri fileLocation, Int32 timeout = 10000) {
      FileLocation = fileLocation;
      Timeout = timeout;
    }

    /// <summary>
    /// Throws once disposed, which includes after any completed read, and while a read is in
    /// progress, since IsRunning stays true until the worker completes.
    /// </summary>
    public void Run() {
      if (IsDisposed) {
        throw new ObjectDisposedException(ToString());
      }

      if (IsRunning) {
        throw new Exception("Already running");
      }

      _worker = new BackgroundWorker();
      _worker.DoWork += _worker_DoWork;
      _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
      _worker.ProgressChanged += _worker_ProgressChanged;
      _worker.WorkerReportsProgress = true;

      _worker.RunWorkerAsync();
    }

    private void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e) {

      if (ProgressChanged != null) {
        ProgressChanged(this, e.UserState as DownloadProgress);
      }

    }

    /// <summary>
    /// The worker field is cleared before Completed fires, so handlers see IsRunning false; Dispose
    /// runs afterwards and clears the handlers, so a later Run throws ObjectDisposedException.
    /// </summary>
    private void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
      _worker.Dispose();
      _worker = null;

      if (Completed != null) {
        Completed(this, e.Result as WebFileReadEventArgs);
      }

      Dispose();

    }

    /// <summary>
    /// Every exception is caught into the result, so the completed handler always finds a
    /// WebFileReadEventArgs in e.Result rather than an error.
    /// </summary>
    private void _worker_DoWork(object sender, DoWorkEventArgs e) {
      //run async
      var webRequest = WebRequest.Create(FileLocation);
      webRequest.Timeout = Timeout;

      try {
        using (WebResponse webResponse = webRequest.GetResponse()) {
          Stream stream = webResponse.GetResponseStream();
          var content = ReadStream(stream, webResponse.ContentLength);
          e.Result = new WebFileReadEventArgs(content);
        }

      } catch (Exception ex) {
        e.Result = new WebFileReadEventArgs(ex);
      }
    }

    /// <summary>
    /// Collects chunks of up to 4096 bytes in a list, reports progress after each chunk, then
    /// copies them in order into one array sized by the bytes actually read, not by fileLength.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.IO.Stream.Read")]
    private byte[] ReadStream(Stream stream, long fileLength) {
      var buffers = new List<byte[]>();
      var buf = new byte[4096];

      var downloadProgress = new DownloadProgress {
                                                    BytesDownloaded = 0,
                                                    FileSize = fileLength
                                                  };

      _worker.ReportProgress(0, downloadProgress);

      long bytesRead = 0;
      Int32 count;

      while ((count = stream.Read(buf, 0, buf.Length)) > 0) {
        // Copies the shared buffer and truncates the copy to the bytes read, e.g. a final
        // 1000-byte read keeps 1000 bytes, since buf is overwritten on the next read.
        byte[] newBuffer = buf.ToArray();
        Array.Resize(ref newBuffer, count);

        buffers.Add(newBuffer);
        bytesRead += count;

        downloadProgress = new DownloadProgress { BytesDownloaded = bytesRead, FileSize = fileLength };
        _worker.ReportProgress(downloadProgress.Progress, downloadProgress);
      }

      var data = new byte[bytesRead];
      int index = 0;

      buffers.ForEach(e => {
                        e.CopyTo(data, index);
                        index += e.Length;
                      });

      return data;
    }
    /// <summary>
    /// A second call returns at once; dropping the handlers keeps events from reaching former
    /// subscribers.
    /// </summary>
    public void Dispose() {
      if (IsDisposed) {
        return;
      }

      IsDisposed = true;

      if (_worker != null) {
        _worker.Dispose();
      }
      Completed = null;
      ProgressChanged = null;
    }
  }
}
