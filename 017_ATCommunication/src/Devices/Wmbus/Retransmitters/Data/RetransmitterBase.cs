/*
 * Abstract retransmitter identified by RaField. Subclasses supply Type and ManufacturerCode and
 * may narrow the allowed radio number range, which defaults to 0 through 99999999.
 */
using AT.Models.Devices;
using AT.Models.Devices.Interfaces;
using System;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data
{
    /// <summary>
    /// Retransmiter
    /// </summary>
    public abstract class RetransmitterBase
    {
        #region Properties

        /// <summary>
        /// Numer urządzania
        /// </summary>
        public ushort RaField { get; set; }

        public abstract Types Type { get; }

        public abstract string ManufacturerCode { get; }

        public virtual uint MinRadioNumber
        {
            get
            {
                return 0;
            }
        }

        public virtual uint MaxRadioNumber
        {
            get
            {
                return 99999999;
            }
        }

        #endregion
    }
}
