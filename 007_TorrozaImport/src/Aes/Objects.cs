/*
 * Holds the AES key models read from one import run together with its error and warning lists.
 * Disposing releases the key collection and sets it to null.
 */
using Torroza.Import.Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Import.Aes
{
    public class Objects : IObjects, IDisposable
    {
        public ModelsCollection<AesModel> AesKeys { get; private set; }
        public List<Error> Errors { get; set; }
        public List<Error> Warnings { get; set; }

        /// <summary>
        /// A null list counts as empty, since both list setters accept null.
        /// </summary>
        public bool HasErrors => Errors != null && Errors.Any();
        public bool HasWarnings => Warnings != null && Warnings.Any();

        public Objects()
        {
            AesKeys = new ModelsCollection<AesModel>();
            Errors = new List<Error>();
            Warnings = new List<Error>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call finds AesKeys null and returns, so repeated calls do nothing.
            if (AesKeys == null)return;
            AesKeys.Dispose();
            AesKeys = null;
        }
    }
}
