/*
 * Declares an auto-reset period field numbered 0x1A; all other behaviour is inherited from
 * AutoResetPeriodBase.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class AutoResetDeviceRemoved : AutoResetPeriodBase
    {
        public override byte Number
        {
            get
            {
                return 0x1A;
            }
        }
    }
}
