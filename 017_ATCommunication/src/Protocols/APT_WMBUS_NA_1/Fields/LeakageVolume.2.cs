/*
 * Declares a volume field numbered 0x0D, with all other behaviour taken from VolumeFieldBase.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class LeakageVolume : VolumeFieldBase
    {
        public override byte Number
        {
            get
            {
                return 0x0D;
            }
        }
    }
}
