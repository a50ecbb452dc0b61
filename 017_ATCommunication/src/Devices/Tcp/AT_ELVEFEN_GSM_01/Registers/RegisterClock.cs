/*
 * Base for one-byte timer registers with an enum period of type T. Bit 7 is the enable flag and
 * bits 0–6 hold the period value.
 */
using System;
using AT.Communication.Registers;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о состоянии и частоте таймера.
    /// </summary>
    public abstract class RegisterClock<T> : Register<ClockSettings<T>> where T : struct
    {
        /// <inheritdoc />
        public override Byte Length
        {
            get { return 1; }
            set { return;}
        }       

        #region Private methods

        /// <inheritdoc />
        protected override ClockSettings<T> OnDecode(Byte[] data)
        {
            // For example, byte 0x85 gives Enabled true and Period equal to the enum member with
            // value 5.
            return new ClockSettings<T>
            {
                Period = (T)Enum.ToObject(typeof(T), (Byte)(data[0] & 0x7F)),
                Enabled = (data[0] & 0x80) == 0x80
            };
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(ClockSettings<T> value)
        {
            // Does the reverse: period 5 with Enabled true gives 0x85. A period above 127 would
            // overlap the enable bit.
            return new [] { (Byte)( (Byte)Convert.ToInt32(value.Period) | (value.Enabled ? 0x80 : 0))}; 
        }        
        #endregion
    }    
}
