/*
 * Base for models that wrap a typed DataRow. The row must not be null, and it is fixed at
 * construction because Row has a private setter.
 */
namespace Torroza.Terminals.WindowsMobile.Models
{
    using System;
    using System.Data;

    public abstract class DataRowModelBase<T> where T : DataRow
    {
        #region Properties

        public T Row { get; private set; }

        #endregion

        #region Protected Constructors

        protected DataRowModelBase(T row)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            Row = row;
        }

        #endregion
    }
}
