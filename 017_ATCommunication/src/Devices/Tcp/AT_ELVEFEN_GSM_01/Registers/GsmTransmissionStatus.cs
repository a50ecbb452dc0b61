/*
 * Read-only one-byte register 0x34 describing forced transmission. Bit 0 and bit 1 become two
 * flags and the high nibble becomes a TriggerEvent. Bits 2 and 3 are ignored on decode and written
 * as zero on encode.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Registers;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Состояние принудительной передачи.
    /// </summary>
    public class GsmTransmissionStatus: Register<Data.GsmTransmissionStatus> 
    {
        #region Public and private fields, properties, constructor
        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x34; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return true; }
        }
        
        /// <inheritdoc />
        public override Byte Length
        {
            get { return 1; }
            // The setter is a no-op, so Length stays 1.
            set { return; }
        }

        #endregion

        #region Private methods

        /// <inheritdoc />
        protected override Data.GsmTransmissionStatus OnDecode(Byte[] data)
        {
            var received = data[0];

            // For example, 0x31 gives IsForced true, IsForcedByAlarm false and TriggerEvent value
            // 3.
            return new Data.GsmTransmissionStatus
            {
                IsForced = (received & 0x1) == 0x1,
                IsForcedByAlarm = (received & 0x2) == 0x2,
                TriggerEvent = (TriggerEvent)((received & 0xF0) >> 4)
            };
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(Data.GsmTransmissionStatus value)
        {
            var status = (Byte)0;

            if (value.IsForced)
                status |= 1;
            
            if (value.IsForcedByAlarm)
                status |= 2;

            // The mask keeps only the low four bits of the event before shifting, so the value
            // cannot spill past bit 7.
            status |= (Byte)(((Byte)value.TriggerEvent & 0x0F) << 4);

            return new[] { status };
        }

        #endregion
    }    
}
