/*
 * An exception tied to a numbered source record and, optionally, the record's identity. ToString
 * renders it as "#line (Id:n) - message" or "#line - message", always taking the text from the
 * inner exception.
 */
using System;
using System.Globalization;

namespace Torroza.Import.Classes
{
    public class MigrateException: Exception
    {
        #region Properties

        public int LineNumber { private set; get; }

        public int? Identity { private set; get; }

        #endregion

        #region Constructors

        /// <summary>
        /// The message is also wrapped in a new inner exception, so ToString can read
        /// InnerException.Message for this overload too.
        /// </summary>
        public MigrateException(int recordNumber, string message, int? identity = default (int?)) : base(message, new Exception(message))
        {
            LineNumber = recordNumber;
            Identity = identity;
        }

        /// <summary>
        /// Here the base message is only the record number in invariant digits; the original
        /// exception becomes the inner one whose message ToString reports.
        /// </summary>
        public MigrateException(int recordNumber, Exception oryginalException, int? identity = default (int?)) : base(recordNumber.ToString(CultureInfo.InvariantCulture), oryginalException)
        {
            LineNumber = recordNumber;
            Identity = identity;
        }

        #endregion

        public override string ToString()
        {
            if (Identity != null)
            {
                return String.Format("#{0} (Id:{1}) - {2}", LineNumber, Identity, this.InnerException.Message);
            }
            return String.Format("#{0} - {1}", LineNumber, this.InnerException.Message);
        }

    }
}
