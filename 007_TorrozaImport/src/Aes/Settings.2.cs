/*
 * Holds per-file state for an AES key import: the path, the read lines, record numbers flagged
 * with warnings or errors, and an AES Objects result holder created in the constructor. ImportType
 * always reads InkasentAes.
 */
using System;
using System.Collections.Generic;

using Torroza.Import.Classes;

namespace Torroza.Import.Aes
{
    public class Settings : ISettings
    {
        public void Dispose()
        {
            // This only clears the reference; the Objects instance itself is not disposed here.
            Objects = null;
        }

        public List<Int32> RecordNumbersWithWarnings { get; set; }
        public List<Int32> RecordNumbersWithErrors { get; set; }
        public List<String> Lines { get; set; }
        public IObjects Objects { get; set; }
        public String FilePath { get; set; }
        public ImportTypes ImportType { get { return ImportTypes.InkasentAes; } set { /* do nothing */ } }

        public Settings(String filePath)
        {
            FilePath = filePath;
            RecordNumbersWithWarnings = new List<Int32>();
            RecordNumbersWithErrors = new List<Int32>();
            Lines = new List<String>();
            Objects = new Objects();
        }
    }
}
