/*
 * Declares an auto-reset period field numbered 0x18; all other behaviour is inherited from
 * AutoResetPeriodBase.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class AutoResetMeasurementWithoutChange : AutoResetPeriodBase
    {
        public override byte Number
        {
            get
            {
                return 0x18;
            }
        }
    }
}
