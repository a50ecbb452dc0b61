/*
 * Auto-reset period field whose length, permissions and byte coding come from AutoResetPeriodBase;
 * only its field number is set here.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    public class AutoResetDeviceRemoved : AutoResetPeriodBase
    {
        public override byte Number
        {
            get { return (byte)FieldsNumbers.AutoResetDeviceRemoved; }
        }
    }
}
