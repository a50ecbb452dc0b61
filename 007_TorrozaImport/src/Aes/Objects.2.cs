/*
 * Holds the results of an AES key import: a collection of parsed key rows plus error and warning
 * lists. All three start empty, so HasErrors and HasWarnings read false until entries are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torroza.Import.Classes;
using Torroza.Import.Models;

using Torroza.Models;
using Torroza.Models.Routes;
using Torroza.Models.Reads;

namespace Torroza.Import.Aes
{
    public class Objects : IObjects
    {
        public ModelsCollection<AesModel> AesKeys { get; private set; }
        public List<Error> Errors { get; set; }
        public List<Error> Warnings { get; set; }

        public Boolean HasErrors { get { return Errors != null && Errors.Any(); } }
        public Boolean HasWarnings { get { return Warnings != null && Warnings.Any(); } }

        public Objects()
        {
            AesKeys = new ModelsCollection<AesModel>();
            Errors = new List<Error>();
            Warnings = new List<Error>();
        }

        public void Dispose()
        {
            // Dispose releases only the key collection; the lists stay. Nulling AesKeys makes a
            // second Dispose call return here.
            if (AesKeys == null)
                return;
            AesKeys.Dispose();
            AesKeys = null;
        }
    }
}
