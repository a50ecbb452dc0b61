/*
 * Keeps named settings as strings in memory and writes them back as name=value lines to the file
 * given at construction. Derived classes such as SettingsManager read through Get with a default
 * and write through Set; nothing reaches the file until Save. A lock on the dictionary lets Get,
 * Set and Save run from different threads.
 */
using System.Collections.Generic;
using System.IO;

namespace Torroza.Controls.Settings
{
    /// <summary>Settings kept as name=value lines in a file.</summary>
    public class Settings
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly string _fileName;

        public Settings(string fileName)
        {
            _fileName = fileName;
            if (File.Exists(fileName))
                foreach (var line in File.ReadAllLines(fileName))
                {
                    // The line is split at the first '=', so "a=b=c" stores "b=c" under "a". A
                    // line with no '=' or no name is skipped, and a repeated name keeps its last
                    // value.
                    int i = line.IndexOf('=');
                    if (i > 0)
                        _values[line.Substring(0, i)] = line.Substring(i + 1);
                }
        }

        protected string Get(string name, string defaultValue)
        {
            string value;
            lock (_values)
                return _values.TryGetValue(name, out value) ? value : defaultValue;
        }

        protected void Set(string name, object value)
        {
            lock (_values)
                _values[name] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", value);
        }

        public void Save()
        {
            var lines = new List<string>();
            lock (_values)
            {
                foreach (var pair in _values)
                    lines.Add(pair.Key + "=" + pair.Value);
                // The whole file is rewritten with one line per name, so lines that were skipped
                // when loading are lost.
                File.WriteAllLines(_fileName, lines.ToArray());
            }
        }
    }
}
