/*
 * Warning-level form of MigrateException with the same record number, identity and text form. Only
 * its type tells it apart from an error.
 */
using System;

namespace Torroza.Import.Classes
{
    public class MigrateWarning : MigrateException
    {
        public MigrateWarning(int recordNumber, string message, int? identity = null)
            : base(recordNumber, message, identity)
        { }

        public MigrateWarning(int recordNumber, Exception oryginalException, int? identity = null)
            : base(recordNumber, oryginalException, identity)
        {
        }
    }
}
