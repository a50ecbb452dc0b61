/*
 * Starts an asynchronous read of SoftwareInfo.xml under a given folder or web path and re-raises
 * the result as LoadCompleted with the parsed data, disposing the underlying WebFileReader first.
 */
using System;

namespace AT.Updater {
  internal class SoftwareInfoReader {
    private const string SoftwareInfoFileName = "SoftwareInfo.xml";

    public event SoftwareInfoEventHandler LoadCompleted;

    public void Load(string softwareFolderPath) {
      if (String.IsNullOrEmpty(softwareFolderPath)) {
        throw new ArgumentNullException("softwareFolderPath");
      }

      // A trailing backslash is trimmed before joining, so "x\" and "x" both give
      // "x\SoftwareInfo.xml".
      var reader = new WebFileReader(String.Format("{0}\\{1}", softwareFolderPath.TrimEnd('\\'),
                                                   SoftwareInfoFileName));

      reader.Completed += OnLoadSoftwareInfoCompleted;
      reader.Run();
    }

    private void OnLoadSoftwareInfoCompleted(WebFileReader sender, WebFileReadEventArgs args) {
      sender.Dispose();

      var customEventArgs = new SoftwareInfoEventArgs(args);

      if (LoadCompleted != null) {
        LoadCompleted(this, customEventArgs);
      }
    }

    public delegate void SoftwareInfoEventHandler(SoftwareInfoReader sender, SoftwareInfoEventArgs args);
  }
}
