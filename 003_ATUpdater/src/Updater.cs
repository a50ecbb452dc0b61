/*
 * Checks a web location for a newer version of the running application and hands the actual update
 * to a separate updater executable. Construction starts the asynchronous download and parse of the
 * version list; Loaded fires when it completes, after which NeedsUpdate and IsStable reflect the
 * result. Update then launches AT.Updater.exe from the entry assembly's folder with the current
 * executable, process id and download address, and ends this process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using AT.Updater;

namespace AT.Updater {
  public class Updater : IDisposable {
    private const String AutoUpdaterExecutableFileName = "AT.Updater.exe";

    private SoftwareInfo _softwareInfo;
    private readonly String _softwareWebPath;
    private SoftwareInfoEventArgs _loadSoftwareInfoEventArgs;

    public Boolean IsDisposed { get; private set; }
    public Boolean IsLoaded { get { return _softwareInfo != null; } }
    public Boolean LoadError { get { return _loadSoftwareInfoEventArgs.SoftwareInfo == null; } }
    public Boolean NeedsUpdate { get { return _softwareInfo != null && _softwareInfo.NeedsUpdate; } }

    public Boolean IsStable {
      get {
        return _softwareInfo != null && _softwareInfo.IsStableVersion;
      }
    }

    public delegate void UpdaterEventArgs(Updater updater);
    public event UpdaterEventArgs Loaded;

    public Updater(String softwareWebPath) {
      if (!OSInfo.IsWindowsXpOrHigher()) {
        throw new Exception("Invalid OS Version. Must be Windows Xp or higher");
      }

      if (String.IsNullOrEmpty(softwareWebPath)) {
        throw new ArgumentNullException("softwareWebPath");
      }

      _softwareWebPath = softwareWebPath;

      var reader = new SoftwareInfoReader();
      reader.LoadCompleted += ReaderLoadCompleted;
      reader.Load(_softwareWebPath);
    }

    /// <summary>
    /// A version list naming a different application throws here, inside the read's completion
    /// callback, and Loaded is then not raised.
    /// </summary>
    private void ReaderLoadCompleted(SoftwareInfoReader sender, SoftwareInfoEventArgs args) {
      _loadSoftwareInfoEventArgs = args;
      _softwareInfo = args.SoftwareInfo;

      if (_softwareInfo != null && _softwareInfo.WrongApplicationName) {
        throw new Exception("Invalid update file or wrong aplication name!");
      }

      if (Loaded != null) {
        Loaded(this);
      }
    }

    /// <summary>
    /// Requires a loaded list that calls for an update. When IsWindowsXp holds and the user is not
    /// an administrator, the updater is started with the "runas" verb to request elevation. The
    /// current process kills itself right after a successful start; if starting fails, the
    /// Win32Exception is rethrown as UnauthorizedAccessException.
    /// </summary>
    public void Update() {
      if (IsDisposed) {
        throw new ObjectDisposedException("Updater already disposed");
      }

      if (!IsLoaded) {
        throw new Exception("Data not loaded.");
      }

      if (!NeedsUpdate) {
        throw new Exception("Software doesn`t need update.");
      }

      var args = GetArgs();

      var startupInfo = new ProcessStartInfo(GetUpdateExecutableInfo().FullName, args);

      if (OSInfo.IsWindowsXp() && !OSInfo.IsUserAdministrator()) {
        startupInfo.Verb = "runas";
      }

      try {
        Process.Start(startupInfo);
        Process.GetCurrentProcess().Kill();
      } catch (Win32Exception e) {
        throw new UnauthorizedAccessException("Can`t starty " + AutoUpdaterExecutableFileName, e);
      }
    }

    private String GetArgs() {
      String executablePath = GetAssemblyFilePath();

      if (GetAssemblyDirectoryInfo() == null) {
        throw new NullReferenceException("Directory is null");
      }

      Int32 processId = Process.GetCurrentProcess().Id;

      String updateFilePath = String.Format("{0}/{1}", _softwareWebPath.TrimEnd('\\', '/'),
                                            _softwareInfo.VersionToUpdate.Path.TrimStart('\\', '/'));

      return new StartupData(executablePath, processId, updateFilePath).GetArgs();
    }

    private FileInfo GetUpdateExecutableInfo() {
      var executableFile = new FileInfo(Path.Combine(GetAssemblyDirectoryInfo().FullName, AutoUpdaterExecutableFileName));

      if (!executableFile.Exists) {
        throw new FileNotFoundException(AutoUpdaterExecutableFileName + " not found in " + executableFile.FullName);
      }

      return executableFile;
    }

    /// <summary>
    /// CodeBase is a URI, so its path is unescaped, turning sequences like %20 back into spaces.
    /// </summary>
    public static String GetAssemblyFilePath() {
      var uriBuilder = new UriBuilder(Assembly.GetEntryAssembly().CodeBase);
      return Uri.UnescapeDataString(uriBuilder.Path);
    }

    public static DirectoryInfo GetAssemblyDirectoryInfo() {
      return new FileInfo(GetAssemblyFilePath()).Directory;
    }

    /// <summary>
    /// Only marks the instance and drops Loaded handlers; a load already running still completes.
    /// </summary>
    public void Dispose() {
      if (IsDisposed) {
        return;
      }

      IsDisposed = true;
      Loaded = null;
    }
  }
}
