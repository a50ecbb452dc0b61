using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Field number 9. Coding comes from EventDateTimeFieldBase.
    /// </summary>
    public class EndOfLastOccurrence : EventDateTimeFieldBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.EndOfLastOccurrence; }
        }
    }
}
