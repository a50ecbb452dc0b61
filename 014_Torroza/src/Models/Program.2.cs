/*
 * Holds the application's version constants and a static Current instance. Only a subclass can
 * assign Current, since the class is abstract and the setter is protected. DirectoryPath is
 * recomputed on every access: it takes the executing assembly's CodeBase URI, turns it into a
 * local file path and drops the file name, leaving the folder.
 */
using System;
using System.IO;
using System.Reflection;

namespace Torroza.Models
{
    public abstract class Program
    {
        public static Program Current { get; protected set; }

        public abstract string AssemblyVersion { get; protected set; }
        public abstract string FullSemVer { get; protected set; }

        public const string AssemblyFileVersion = "1.0.0";
        public const string CurrentInkasentMobileVersion = "1.8.8";
        public const string CurrentInkasoidVersion = "1.50.1";
        public const string RequiredInkasentPc3DatabaseVersion = "2.0.3";

        public const string TestDeployHost1 = "203.0.113.10";
        public const string TestDeployHost2 = null;

        public static string DirectoryPath
        {
            get
            {
                Uri uri = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
                return Path.GetDirectoryName(uri.LocalPath);
            }
        }
    }
}
