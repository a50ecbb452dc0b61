/*
 * Declares an auto-reset period field numbered 0x19; all other behaviour is inherited from
 * AutoResetPeriodBase.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class AutoResetLeakage : AutoResetPeriodBase
    {
        public override byte Number
        {
            get
            {
                return 0x19;
            }
        }
    }
}
