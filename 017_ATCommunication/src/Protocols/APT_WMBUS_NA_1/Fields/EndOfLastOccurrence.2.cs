/*
 * Declares an event timestamp field numbered 0x08; everything but the number comes from
 * EventDateTimeFieldBase.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class EndOfLastOccurrence : EventDateTimeFieldBase
    {
        public override byte Number
        {
            get
            {
                return 0x08;
            }
        }
    }
}
