using System;

namespace AT.Prototypes
{
    /// <summary>
    /// An exception that occurred while attempting to retrieve data from a data source.
    /// </summary>
    public class DataSourceException : Exception
    {
        #region Constructors
        /// <summary>
        /// Creates a new DataSourceException.
        /// </summary>
        public DataSourceException(string message, Exception exception) : base(message, exception) { }
        #endregion
    }
}
