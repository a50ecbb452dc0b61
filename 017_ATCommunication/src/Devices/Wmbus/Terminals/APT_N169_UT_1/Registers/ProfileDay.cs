/*
 * Reads and writes register 0x40, one byte that packs a day of month and a ProfileHour flag
 * together. ValidateOnEncode range-checks both fields, and OnEncode packs Day into bits 0–6 and
 * Hour into bit 7 before passing the byte through the shared Parameter. OnDecode undoes the
 * packing from the first data byte, and GetParameters exposes the two fields as separate numeric
 * parameters.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Wybór dnia profilu licznika
    /// </summary>
    public class ProfileDay : WmbusRegister<AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ProfileDay>
    {
        #region Constructor + destructor

        /// <summary>
        /// Wybór dnia profilu
        /// </summary>
        internal ProfileDay()
            : base()
        {

        }

        #endregion

        #region Public methods

        /// <summary>
        /// Maksymalna wartość dnia miesiąca
        /// </summary>
        public byte MaxDay
        {
            // Day 28 is present in every month, and it sits well inside the 7 bits (0–127) that
            // OnEncode leaves for Day.
            get { return 28; }
        }
        /// <summary>
        /// Minimalna wartość dnia miesiąca
        /// </summary>
        public byte MinDay
        {
            get { return 1; }
        }

        #endregion

        #region Internal properties and methods

        internal override VIF_CODES VifCode
        {
            get { return Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        /// <summary>
        /// Adres rejestru
        /// </summary>
        public override byte Number
        {
            get { return 0x40; }
        }

        /// <summary>
        /// Czy rejestr jest tylko do odczytu
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        protected override void ValidateOnEncode(AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ProfileDay value)
        {
            // Day must lie in MinDay..MaxDay, that is 1..28, before it is packed.
            ValidationUtils.ThrowIfIsOutOfRange(MinDay, MaxDay, value.Day);
            // Only _00_00 through _23_59 pass, because the hour is stored in a single bit.
            ValidationUtils.ThrowIfIsOutOfRange(ProfileHour._00_00, ProfileHour._23_59, value.Hour);
        }

        /// <summary>
        /// Dekodowanie wartości z rejestru
        /// </summary>
        public override AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ProfileDay OnDecode(Parameter parameter)
        {
            // Only the first data byte is read. An empty Data array throws
            // IndexOutOfRangeException.
            var temp = parameter.Data[0];

            // Example: byte 0x8F gives Day = 0x8F & 0x7F = 15 and Hour = 0x8F >> 7 = 1, the
            // ProfileHour whose numeric value is 1.
            return new AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ProfileDay()
            {
                Day = (byte)(temp & 0x7F),
                Hour = (ProfileHour)(temp >> 7)
            };
        }

        /// <summary>
        /// Kodowanie wartości do rejestru
        /// </summary>
        protected override byte[] OnEncode(AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ProfileDay value)
        {
            // Day 15 with an Hour of numeric value 1 gives 15 | 128 = 143 (0x8F), the inverse of
            // OnDecode. The byte cast keeps only bit 7 of the shifted Hour, so only Hour values 0
            // and 1 survive.
            byte temp = (byte)(value.Day | ((byte)value.Hour << 7));

            var dataOut = new byte[] { temp };

            // The packed byte goes through Parameter.Decode. The method then returns
            // Parameter.Data rather than dataOut, so the result is whatever the shared Parameter
            // holds after that call.
            Parameter.Decode(dataOut);

            return Parameter.Data;
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Day is reported as ActivationDay, and Hour, cast to its byte value, is reported as
        /// ProfileDay.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(Types.ActivationDay, Value.Day),
                new Numeric(Types.ProfileDay, (byte)Value.Hour)
            };
        }

        #endregion

    }
}
