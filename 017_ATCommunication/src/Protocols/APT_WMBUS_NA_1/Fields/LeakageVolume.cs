/*
 * Volume field whose coding comes from VolumeFieldBase; only its field number is defined here.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class LeakageVolume : VolumeFieldBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.LeakageVolume; }
        }
    }

}
