/*
 * Read-only byte register 0x02 holding the hardware version. It is flagged for instant reads and
 * exposed as a single numeric parameter.
 */
using System;
using AT.Models.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Аппаратная версия.
    /// </summary>
    public class HardwareVersionNumber : RegisterByte
    {        
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x02; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return true; }
        }

        /// <inheritdoc />
        internal override Boolean HasInstantReadParameters
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override ParameterBase[] GetParameters()
        {
            // Wraps the current byte Value in one Numeric of type HardwareVersion, with null as
            // the third argument.
            return new ParameterBase[] { new Numeric(Types.HardwareVersion, Value, null)};
        }

        #endregion
    }    
}
