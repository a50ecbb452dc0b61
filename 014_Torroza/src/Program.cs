/*
 * Holds version strings and test deploy hosts as compile-time constants, and finds the folder of
 * the running assembly.
 */
namespace Torroza {
    // グローバルなメインクラス
    public class Program {

        public const string AssemblyVersion = "3.6.2.0";
        public const string AssemblyFileVersion = "1.0.0";

        public const string CurrentInkasentMobileVersion = "1.8.7";
        public const string CurrentInkasoidVersion = "1.50_beta_4";
        public const string RequiredInkasentPc3DatabaseVersion = "2.0.2";

        public const string TestDeployHost1 = "10.3.0.114";
        /// <summary>
        /// Null, so any use must allow for no second test host.
        /// </summary>
        public const string TestDeployHost2 = null;

        public static string DirectoryPath {
            get {
                System.Uri uri = new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                return System.IO.Path.GetDirectoryName(uri.LocalPath);
            }
        }
    }
}
