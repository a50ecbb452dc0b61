/*
 * Event date-time field whose format lives in EventDateTimeFieldBase; this class supplies only the
 * field number.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class BeginningOfLastOccurrence : EventDateTimeFieldBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.BeginningOfLastOccurrence; }
        }
    }
}
