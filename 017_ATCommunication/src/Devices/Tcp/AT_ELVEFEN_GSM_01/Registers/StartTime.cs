/*
 * Writable register 0x61 holding the module's activity start time as a TimeSpan. It is fixed at 3
 * bytes and coded with the BCD time helpers.
 */
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Предоставляет информацию о начальном времени активностии модуля.
    /// </summary>
    public class StartTime : Register<TimeSpan>
    {        
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x61; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override Byte Length
        {
            get { return 3; }
            // Assignments are ignored, so the register stays 3 bytes long.
            set { return;}
        }

        #endregion       
        #region Private methods

        /// <inheritdoc />
        protected override TimeSpan OnDecode(Byte[] data)
        {
            // BcdToTimeSpan reads the 3 bytes starting at offset 0.
            return data.BcdToTimeSpan(0);
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(TimeSpan value)
        {
            // TimeSpanToBcdBytes produces the matching 3-byte BCD form.
            return value.TimeSpanToBcdBytes();
        }
        #endregion
    }    
}
