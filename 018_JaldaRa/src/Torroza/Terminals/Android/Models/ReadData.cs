/*
 * Wraps a single read so that typed reads, such as the water meter read, can add their own values
 * on top of it.
 */
using Torroza.Models.Reads;
using System;
namespace Torroza.Terminals.Android.Models
{
    public class ReadData : IReadData
    {
        #region Read

        public IRead Read { get; set; }

        #endregion Read

        #region Konstruktor

        /// <summary>
        /// Inicjuje nową instancję klasy <see cref="ReadData"/>.
        /// </summary>
        /// <param name="read">Odczyt.</param>
        public ReadData(IRead read)
        {
            // Read is not null after construction, although the public setter can still replace it
            // later.
            if (read == null)
                throw new ArgumentNullException("read");
            Read = read;
        }
        #endregion Konstruktor
    }
}
