/*
 * Decodes a read-only manufacturer-specific byte into two positions, current and previous.
 * Encoding throws NotSupportedException.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

using System;
using Parameter = AT.Communication.Protocols.Wmbus.Parameters.Parameter;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class TipPosition : WmbusRegister<Data.TipPosition>
    {
        internal TipPosition() { }

        #region Overrides of RegisterBuildInTypeBase<Terminal, TipPosition, TipPosition>

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_8_BIT_INTEGER; } }
        public override byte Number { get { return 27; } }
        public override bool IsReadOnly { get { return true; } }

        #endregion

        #region Overrides of Register

        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        #endregion

        #region Overrides of RegisterBase<Terminal,TipPosition>

        /// <summary>
        /// Only the first data byte is used: bits 3 to 5 give Current and bits 0 to 2 give
        /// Previous, while bits 6 and 7 are ignored. Example: 0x1A gives (0x1A &amp; 0x38) &gt;&gt;
        /// 3 = 3 for Current and 0x1A &amp; 0x07 = 2 for Previous.
        /// </summary>
        public override Data.TipPosition OnDecode(Parameter parameter)
        {
            var rawData = parameter.Data[0];
            var value = new Data.TipPosition
            {
                Current = (Positions)((byte)((rawData & 0x38) >> 3)),
                Previous = (Positions)((byte)((rawData & 0x7)))
            };

            return value;
        }

        protected override byte[] OnEncode(Data.TipPosition value)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

}
