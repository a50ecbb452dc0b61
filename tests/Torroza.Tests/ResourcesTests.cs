/*
 * Checks that every WPF pack URI written in the program's source points at a resource its assembly
 * really contains. The test scans the .cs and .xaml files of the source folders and pulls each
 * "/Torroza…;component/…" reference out of the text. It then looks that path up among the keys of
 * the named assembly's compiled .g.resources.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace Torroza.Tests
{
    public class ResourcesTests
    {
        /// <summary>
        /// Each pack URI that the built parts' code names (resource dictionaries, images) is a WPF resource of the
        /// assembly it names, as WPF looks it up in the assembly's .g.resources.
        /// </summary>
        [Fact]
        public void EveryPackUriTheCodeNamesIsAResourceOfItsAssembly()
        {
            // The test's own source path, given by CallerFilePath, is two folders below the
            // repository root, which is where the scanned folders are found.
            var root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourcePath()), "..", ".."));
            // The scan covers top-level folders whose names start with "0", leaving out the one
            // ending in 025_Torroza, and skips files whose paths contain ".2." or "/obj/".
            var sources = Directory.GetDirectories(root, "0*").Where(d => !d.EndsWith("025_Torroza"))
                .SelectMany(d => Directory.GetFiles(d, "*.*", SearchOption.AllDirectories))
                .Where(f => (f.EndsWith(".cs") || f.EndsWith(".xaml")) && !f.Contains(".2.") && !f.Contains("/obj/"));
            // String literals joined with + are merged first, so a URI split as "…;comp" +
            // "onent/…" is still matched; group 1 is the assembly name and group 2 the path up to
            // the closing quote.
            var uris = sources.SelectMany(f => Regex.Matches(Regex.Replace(File.ReadAllText(f), "\"\\s*\\+\\s*\"", ""),
                    "/(Torroza[\\w.]*);component/([^\"]+)").Cast<Match>()).ToList();
            Assert.NotEmpty(uris);
            // Keys in .g.resources are lower case and hold compiled XAML as .baml, so
            // "Themes/Main.xaml" is looked up as "themes/main.baml".
            var missing = uris.Where(m => !Resources(m.Groups[1].Value).Contains(
                    m.Groups[2].Value.ToLowerInvariant().Replace(".xaml", ".baml")))
                .Select(m => m.Value).Distinct().ToList();
            Assert.Empty(missing);
        }

        private static string[] Resources(string assembly)
        {
            // The assembly is loaded by the name in the URI, and its WPF resources are the
            // manifest stream named after it with ".g.resources".
            using (var stream = Assembly.Load(assembly).GetManifestResourceStream(assembly + ".g.resources"))
            using (var reader = new ResourceReader(stream))
                return reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToArray();
        }

        private static string SourcePath([CallerFilePath] string path = null) => path;
    }
}
