/*
 * Describes a retransmitter for derived classes: device type, manufacturer code, a settable RA
 * field value, and an inclusive radio number range that defaults to 0 through 99999999 and that
 * subclasses may override.
 */
#region Using Directives
using AT.Communication.Protocols.Wmbus.Data;
using AT.Models.Devices;

#endregion

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data
{
    #region Using Directives
    #endregion

    public abstract class RetransmitterBase
    {
        #region Properties

        public abstract AT.Models.Devices.Types Type { get; }

        public abstract string ManufacturerCode { get; }

        public ushort RaField { get; set; }

        public virtual uint MinRadioNumber
        {
            get { return 0; }
        }

        public virtual uint MaxRadioNumber
        {
            get { return 99999999; }
        }

        #endregion
    }
}
