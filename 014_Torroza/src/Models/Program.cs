/*
 * Holds shared application state for the models layer: a static Current instance and a static
 * Autofac container, both set by derived classes through protected setters. It also holds version
 * and deployment constants and finds the folder that contains the running assembly.
 */
using System;
using System.IO;
using System.Reflection;
using Autofac;
using Torroza.Models.Maps;
using Torroza.Models.Models.ReadsCollectors;
using Torroza.Models.Models.SonarServer;

namespace Torroza.Models
{
    using System.Reflection;

    public abstract class Program
    {
        public const string AssemblyFileVersion = "1.0.0";

        public const string CurrentInkasentMobile4Version = "4.3.1";

        public const string CurrentInkasentMobileVersion = "1.8.8";

        public const string RequiredInkasentPc3DatabaseVersion = "2.0.5";

        public const string TestDeployHost1 = "203.0.113.114";

        public const string TestDeployHost2 = null;

	    public abstract string AssemblyVersion { get; protected set; }

	    public abstract string FullSemVer { get; protected set; }

	    public static IContainer Container { get; protected set; }

	    public static string DirectoryPath
	    {
		    get
		    {
			    // CodeBase is a file URI, so LocalPath turns it into a file-system path before its
			    // directory is taken.
			    var uri = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
			    return Path.GetDirectoryName(uri.LocalPath);
			}
	    }

		public static Program Current { get; protected set; }
	}
}
