/*
 * Read-only byte register 0x01 holding the software version. It is flagged for instant reads and
 * exposed as a single numeric parameter.
 */
using System;
using AT.Models.Parameters;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Программная версия.
    /// </summary>
    public class SoftwareVersionNumber : RegisterByte
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x01; }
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
            // Wraps the current byte Value in one Numeric of type SoftwareVersion, with null as
            // the third argument.
            return new ParameterBase[] { new Numeric(Types.SoftwareVersion, Value, null) };
        }

        #endregion
    }    
}
