namespace Torroza.Terminals
{
    using System;
    using System.Data;

    /// <summary>
    /// Base for the terminals' models that keep the DataRow they were built from or that they write to.
    /// </summary>
    public abstract class DataRowModelBase<T> where T : DataRow
    {
        public T Row { get; private set; }

        protected DataRowModelBase(T row)
        {
            // A model always has a row; Row cannot be replaced later.
            if (row == null)
                throw new ArgumentNullException("row");

            Row = row;
        }
    }
}
