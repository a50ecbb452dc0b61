/*
 * Exception tied to a record number and an optional identity. Its text form puts both in front of
 * the inner exception's message, so each constructor makes sure an inner exception is present.
 */
using System;
using System.Globalization;

namespace Torroza.Import.Classes
{
    public class MigrateException : Exception
    {
        public int LineNumber { get; private set; }

        public int? Identity { get; private set; }

        /// <summary>
        /// Wraps the message in an ApplicationException and uses it as the inner exception, so
        /// ToString can always read InnerException.Message.
        /// </summary>
        public MigrateException(int recordNumber, string message, int? identity = null)
            : base(message, new ApplicationException(message))
        {
            this.LineNumber = recordNumber;
            this.Identity = identity;
        }

        /// <summary>
        /// Uses the record number, formatted with the invariant culture, as this exception's own
        /// message and keeps the given exception as the inner one whose message ToString shows.
        /// </summary>
        public MigrateException(int recordNumber, Exception oryginalException, int? identity = null)
            : base(recordNumber.ToString(CultureInfo.InvariantCulture), oryginalException)
        {
            this.LineNumber = recordNumber;
            this.Identity = identity;
        }

        /// <summary>
        /// Example: record 12 with identity 5 and inner message "bad" gives "#12 (Id:5) - bad";
        /// with no identity it gives "#12 - bad".
        /// </summary>
        public override string ToString()
        {
            return this.Identity.HasValue
                ? string.Format("#{0} (Id:{1}) - {2}", this.LineNumber, this.Identity, this.InnerException.Message)
                : string.Format("#{0} - {1}", this.LineNumber, this.InnerException.Message);
        }
    }
}
