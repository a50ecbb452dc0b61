/*
 * Holds a download's byte counts, derives a truncated whole percent, and formats megabytes, e.g.
 * 1572864 of 3145728 bytes as "1.5/3.0 MB (50%)".
 */
using System;

namespace AT.Updater {
  public class DownloadProgress {
    private static readonly decimal MegaBytesDivider = 1048576M;

    public long FileSize { get; set; }
    public long BytesDownloaded { get; set; }

    public Int32 Progress {
      get { return (int)((decimal)BytesDownloaded / FileSize * 100M); }
    }

    public override string ToString() {
      return String.Format("{0:F1}/{1:F1} MB ({2}%)", BytesDownloaded / MegaBytesDivider, FileSize / MegaBytesDivider, Progress);
    }
  }
}
