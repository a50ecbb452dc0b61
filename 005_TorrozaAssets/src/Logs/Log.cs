/*
 * Appends formatted exception reports to an error log file in a folder under the user's local
 * application data directory, and opens that file on request. A shared instance is created on
 * first use of Current. Its constructor builds the separators and makes sure the folder exists.
 * Write builds a header from localized labels, the module name and the current time, then adds the
 * exception's details and each nested inner exception in turn, and appends it all in one call.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Torroza.Assets.Languages;

namespace Torroza.Assets.Logs
{
    public class Log
    {
        private const string ErrorLogFileName = "errors.log";
        private readonly string _exceptionSeparator;
        private readonly string _innerExceptionSeparator;
        private static Log _current;
        private readonly string _logFilePath;

        public static Log Current {
            // The shared instance is built on the first read of Current, and every later read
            // returns that same object.
            get { return _current ?? (_current = new Log()); }
        }

        public Log()
        {
            // Yields three lines, each made of 30 '=' characters followed by a newline, which mark
            // the start of each logged report.
            _exceptionSeparator = string.Format("{0}{1}{0}{1}{0}{1}", new string('=', 30), Environment.NewLine);
            _innerExceptionSeparator = new string('=', 30);
            // The folder is created here because File.AppendAllText creates a missing file but not
            // a missing directory.
            string localAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Inkasent PC4");
            if(!Directory.Exists(localAppData))
                Directory.CreateDirectory(localAppData);
            _logFilePath = Path.Combine(localAppData, ErrorLogFileName);
        }

        public void OpenLog()
        {
            // Hands the path to the shell, which opens the log with the program associated with
            // its extension.
            System.Diagnostics.Process.Start(_logFilePath);
        }

        public void Write(Exception ex)
        {
            Write(null, ex);
        }

        private string AddInnerException(Exception ex)
        {
            // Walks the inner-exception chain recursively. For a chain A→B→C, Write formats A and
            // passes B here. This writes B, then recurses on C, and C ends the recursion because
            // it has no inner exception.
            return ex.InnerException != null ? $"{_innerExceptionSeparator}{Environment.NewLine}InnerException:{Environment.NewLine}{GetExceptionFormat(ex)}{Environment.NewLine}{AddInnerException(ex.InnerException)}" : $"{_innerExceptionSeparator}{Environment.NewLine}InnerException:{Environment.NewLine}{GetExceptionFormat(ex)}";
        }

        public void Write(string systemModule, Exception ex)
        {
            string exceptionMessage = $"{_exceptionSeparator}" +
                                      $"{LanguageManager.Current.GetString("ExceptionSource", false)}: {systemModule}{Environment.NewLine}" +
                                      $"{LanguageManager.Current.GetString("ExceptionDate", false)}: {DateTime.Now}{Environment.NewLine}";
            // AppendAllText creates the file on first write and adds to the end of it afterwards.
            File.AppendAllText(_logFilePath, ex.InnerException != null 
                ? $"{exceptionMessage}{GetExceptionFormat(ex)}{Environment.NewLine}{AddInnerException(ex.InnerException)}{Environment.NewLine}"
                : $"{exceptionMessage}{GetExceptionFormat(ex)}{Environment.NewLine}");
        }

        private string GetExceptionFormat(Exception ex)
        {
            return $"Message: {ex.Message}{Environment.NewLine}Source: {ex.Source}{Environment.NewLine}HelpLink: {ex.HelpLink}{Environment.NewLine}Data: {GetExceptionData(ex.Data)}{Environment.NewLine}StackTrace: {GetStackTrace(ex.StackTrace)}{Environment.NewLine}TargetSite: {ex.TargetSite}{Environment.NewLine}DLL'a{Environment.NewLine}{GetDllsData()}";
        }

        private string GetDllsData()
        {
            string retVal = "";
            // CodeBase is a file URI; LocalPath turns it into a plain path.
            var startPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            if (startPath != null)
            {
                // The extension match is case-sensitive, so a file ending in ".DLL" is not listed.
                foreach (var file in Directory.GetFileSystemEntries(startPath)
                    .Where(e => e.EndsWith(".dll") || e.EndsWith(".exe"))
                    .OrderBy(e => e))
                {
                    // Each line is tab-separated: last write time, last access time, then the full
                    // path.
                    retVal += $"{File.GetLastWriteTime(file)}\t{File.GetLastAccessTime(file)}\t{file}{Environment.NewLine}";
                }
            }
            return retVal;
        }

        private object GetStackTrace(string stackTrace)
        {
            return stackTrace;
        }

        private string GetExceptionData(IDictionary dictionary)
        {
            if (dictionary == null)
                return "";
            return dictionary.ToString();
        }

        public void DisplayLog()
        {
            if (_logFilePath != null)
            {
                // When no error has been logged yet, a localized information box over the main
                // window is shown instead.
                if (File.Exists(_logFilePath))
                    System.Diagnostics.Process.Start(_logFilePath ?? "");
                else
                    MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString("NoLogFile", false),
                        LanguageManager.Current.GetString("Information", false), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
