/*
 * Writable register 0x60 holding the device clock as 7 BCD bytes. The bytes are treated as UTC and
 * returned as local time, and writes are converted back to UTC first. It is flagged for instant
 * reads and exposes the date as a parameter.
 */
using System;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о текущем времени и дате устройства. 
    /// </summary>
    public class Rtc : Register<DateTimeOffset>
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x60; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override Byte Length
        {
            get { return 7; }
            set { return; }
        }

        #endregion        

        #region Private methods

        /// <inheritdoc />
        protected override DateTimeOffset OnDecode(Byte[] data)
        {
            if (data == null)
                throw new System.ArgumentNullException("data");
            
            // Offset zero marks the decoded time as UTC, and ToLocalTime then shifts it to this
            // machine's zone.
            var devDt = new DateTimeOffset(data.BcdToDateTime(0), TimeSpan.Zero);
            return devDt.ToLocalTime();
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(DateTimeOffset value)
        {
            // Converts to UTC before packing, so an offset value round-trips to the same instant.
            return value.ToUniversalTime().DateTime.DateTimeToBcdBytes();
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public override ParameterBase[] GetParameters()
        {
            // Value.DateTime is the clock time of the local-time value, with no offset attached.
            return new ParameterBase[] { new AT.Models.Parameters.DateTime(Types.DeviceDate, Value.DateTime, null) };
        }

        #endregion

        #region Internal propertyies
        /// <inheritdoc />
        internal override Boolean HasInstantReadParameters
        {
            get { return true; }
        }

        #endregion
    }    
}
