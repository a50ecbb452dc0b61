/*
 * Read-data item that only links back to its Read; Dispose clears that link.
 */
using Torroza.Models.Reads;
using System;

namespace Torroza.Import.Models
{
    class ReadData: IReadData
    {
        #region Relationshipes

        public IRead Read { get; set; }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Read = null;
        }

        #endregion
    }
}
