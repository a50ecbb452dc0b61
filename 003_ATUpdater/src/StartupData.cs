/*
 * Carries the update request passed from the application to the updater executable on its command
 * line. The application side builds it from values and calls GetArgs to get the quoted argument
 * string; the updater side rebuilds it from its args array, which validates the switch, the target
 * executable, the process id and the download address. Only the "/u" switch is known.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AT.Updater {
  public class StartupData {
    private const string InstallerExtension = ".zip";

    public StartupCommands Command { get; private set; }
    public Int32 ProcessId { get; private set; }
    public String ExecutablePath { get; private set; }
    public String FileToDownload { get; private set; }

    /// <summary>
    /// Parses an argument array whose first item is the command switch; an unknown switch or a
    /// wrong count throws.
    /// </summary>
    public StartupData(String[] args) {
      if (args == null) {
        throw new ArgumentNullException("args");
      }

      if (args.Length == 0) {
        throw new Exception("Invalid args count! Command args missing!");
      }

      Command = GetCommandFromSwitch(args[0]);

      switch (Command) {

        case StartupCommands.UpdateApplication:
          DecodeArgsForUpdateCommand(args);
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Used by the launching application; checks that the executable exists and that a download
    /// address is given, but not the address's format.
    /// </summary>
    public StartupData(String executablePath, Int32 processIdToShutdown, String fileToDownload) {
      if (String.IsNullOrEmpty(executablePath)) {
        throw new ArgumentNullException("executablePath");
      }

      if (!File.Exists(executablePath)) {
        throw new FileNotFoundException(executablePath);
      }

      if (String.IsNullOrEmpty(fileToDownload)) {
        throw new ArgumentNullException("fileToDownload");
      }

      Command = StartupCommands.UpdateApplication;
      ExecutablePath = executablePath;
      ProcessId = processIdToShutdown;
      FileToDownload = fileToDownload;
    }

    public String GetArgs() {
      String[] args;

      switch (Command) {
        case StartupCommands.UpdateApplication:
          args = new[] { GetCommandSwitch(Command), ExecutablePath, ProcessId.ToString(CultureInfo.InvariantCulture), FileToDownload };
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }

      return args.Aggregate((s, n) => s + " \"" + n + "\"");
    }

    private String GetCommandSwitch(StartupCommands command) {
      switch (command) {
        case StartupCommands.UpdateApplication:
          return "/u";

        default:
          throw new ArgumentOutOfRangeException("command");
      }
    }

    private StartupCommands GetCommandFromSwitch(String arg) {
      switch (arg) {
        case "/u":
          return StartupCommands.UpdateApplication;

        default:
          throw new ArgumentOutOfRangeException("arg");
      }
    }

    /// <summary>
    /// Expects exactly switch, executable path, process id and download address. The executable
    /// must exist, the id must parse as Int32, and the address must be an absolute http or https
    /// URI whose last segment ends in ".zip".
    /// </summary>
    private void DecodeArgsForUpdateCommand(String[] args) {
      if (args.Length != 4) {
        throw new Exception("Invalid args count! Should be 4 for update command");
      }

      ExecutablePath = args[1];

      var fileInfoExecutable = new FileInfo(ExecutablePath);

      if (!fileInfoExecutable.Exists) {
        throw new Exception("Invalid ExecutablePath file doesn`t exist!");
      }

      try {
        ProcessId = Int32.Parse(args[2]);
      } catch {
        throw new Exception("Invalid second argument. Should be ProcessId as int");
      }

      FileToDownload = args[3];
      var uri = new Uri(FileToDownload);

      // The extension test is case-sensitive, so a file ending in ".ZIP" is rejected.
      var fileInfoFileToDownload = new FileInfo(uri.Segments.Last());

      if (fileInfoFileToDownload.Extension != InstallerExtension) {
        throw new Exception("Invalid FileToDownload extension. Should be .zip");
      }

      if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) {
        throw new Exception("Invalid FileToDownload address. Http or https address expected!");
      }
    }

    public DirectoryInfo GetExecutableDirectoryInfo() {
      if (ExecutablePath == null) {
        throw new NullReferenceException("ExecutablePath is null");
      }

      return new FileInfo(ExecutablePath).Directory;
    }
  }
}
