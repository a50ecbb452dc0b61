/*
 * Exposes a read-only 16-bit count of operating days, in the range 0 to 0x7FFF. Decoding scales
 * the raw value by the VIB multiplier. GetParameters reports the decoded Value as a working-time
 * period in days. HasInstantReadParameters is true, so this value is offered with instant reads.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using System;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{

    public class  WorkingDays : WmbusRegisterUInt16
    {
        #region Constructors

        internal  WorkingDays()
        {
        }

        #endregion

        #region Overrides

        internal override Units Unit
        {
            get { return Units.TimeDays; }
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.OperatingTime; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_OPERATING_TIME_DAYS; }
        }

        public override byte Number
        {
            get { return 48; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override ushort MinValue
        {
            get { return 0; }
        }

        public override ushort MaxValue
        {
            get { return 0x7FFF; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        /// <summary>
        /// Turns the day count into a TimeSpan. For example, 365 becomes TimeSpan.FromDays(365).
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Period(AT.Models.Parameters.Types.WORKING_TIME, TimeSpan.FromDays(Value), null),
            };
        }

        #endregion

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Reads the first two bytes as an unsigned 16-bit value, multiplies by the VIB multiplier
        /// and truncates back to ushort.
        /// </summary>
        public override ushort OnDecode(Parameter parameter)
        {

            return (ushort)((BitConverterExtension.ToUInt16(parameter.Data, 0, true) * parameter.VIB.Multiplier));
        }

        protected override byte[] OnEncode(ushort value)
        {
            // Divides by the multiplier and then converts to bytes, the reverse of OnDecode.
            var data = BitConverterExtension.GetBytes((ushort)((value) / (Parameter.VIB.Multiplier)), true);
            Parameter.Decode(data);
            return Parameter.Data;
        }
    }
}
