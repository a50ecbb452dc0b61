/*
 * Converts the radio calibration pair between a four-byte parameter and Data.Calibration. Decoding
 * reads two signed 16-bit words, broadcasting at offset 0 and receiving at offset 2, and encoding
 * writes them back at the same offsets. The Frequency register given at construction is reported
 * as this register's dependency, so the two are handled together.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Radio calibration (register 0x2A): broadcasting and receiving corrections, signed 16 bits each. It is read and written together with the frequency it corrects.
    /// </summary>
    public class Calibration : WmbusRegister<Data.Calibration>
    {
        private readonly Frequency _frequency;

        internal Calibration(Frequency frequency)
        {
            // A null frequency is rejected here, because IsDependentOn would otherwise hand out a
            // null dependency.
            if (frequency == null)
            {
                throw new ArgumentNullException("frequency");
            }
            _frequency = frequency;
        }

        /// <summary>
        /// A new array is built on each call, so callers cannot change the stored dependency.
        /// </summary>
        public override IRegister[] IsDependentOn { get { return new IRegister[] { _frequency }; } }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        /// <summary>
        /// The 32-bit field is exactly the two 16-bit corrections placed side by side.
        /// </summary>
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.Calibration; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        public override Data.Calibration OnDecode(Parameter parameter)
        {
            var data = parameter.Data;
            return new Data.Calibration { Broadcasting = data.ToInt16(0, true), Receiving = data.ToInt16(2, true) };
        }

        protected override byte[] OnEncode(Data.Calibration value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            var data = new byte[4];
            BitConverterExtension.GetBytes(value.Broadcasting, true, data, 0);
            BitConverterExtension.GetBytes(value.Receiving, true, data, 2);
            // Loads the four bytes into Parameter so that Parameter.Data, which is returned,
            // carries them.
            Parameter.Decode(data);
            return Parameter.Data;
        }
    }
}
