/*
 * Loads the embedded Strings.txt table into a static dictionary the first time a Language is
 * constructed, then looks texts up by id. The lock and the count check make later constructions
 * return at once, so the table is read once per process. Until then, every lookup returns the id
 * itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Torroza.Core.Languages
{
    /// <summary>
    /// The string table: "id=text" lines of Strings.txt, \n for a new line; an id without a line shows itself.
    /// </summary>
    public class Language
    {
        private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>();

        public Language()
        {
            lock (Strings)
            {
                if (Strings.Count > 0)
                    return;
                using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Torroza.Core.Languages.Strings.txt")))
                    for (string line; (line = reader.ReadLine()) != null; )
                    {
                        int i = line.IndexOf('=');
                        if (i > 0)
                            Strings[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\r\n");
                    }
            }
        }

        public static string GetString(int id)
        {
            // The number's text is the id; for example, 12 looks up "12".
            return GetString(id.ToString());
        }

        public static string GetString(string id)
        {
            string text;
            // A missing id returns the id itself, so text without a translation shows its key.
            return Strings.TryGetValue(id, out text) ? text : id;
        }
    }
}
