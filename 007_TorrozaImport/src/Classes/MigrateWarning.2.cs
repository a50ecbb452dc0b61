/*
 * A MigrateException subtype with the same constructors and formatting, so callers can tell
 * warnings from errors by type alone.
 */
using System;

namespace Torroza.Import.Classes
{
    public class MigrateWarning: MigrateException
    {
        #region Constructors

        public MigrateWarning(int recordNumber, string message, int? identity = default(int?)) : base(recordNumber, message, identity)
        {
        }

        public MigrateWarning(int recordNumber, Exception oryginalException, int? identity = default (int?)) : base(recordNumber, oryginalException, identity)
        {
        }

        #endregion
    }
}
