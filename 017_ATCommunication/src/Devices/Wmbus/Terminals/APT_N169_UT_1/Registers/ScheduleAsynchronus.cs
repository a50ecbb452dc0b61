/*
 * Reads and writes the asynchronous-transmission schedule in register 0x22, a variable-length
 * binary field of length 10. ValidateOnEncode range-checks the schedule's hours, days of month,
 * months and days of week. OnEncode asks the schedule object for its bytes and runs them through
 * the shared Parameter, while OnDecode hands the parameter's byte array to a fresh schedule object
 * to parse. The register is readable, writable, not resettable and flagged as energy-profile data.
 */
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// The register's value type is the schedule data class of the same name in the Registers.Data
    /// namespace. The two names collide, so the generic argument is fully qualified.
    /// </summary>
    public class ScheduleAsynchronus : WmbusRegister<AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ScheduleAsynchronus>
    {
        #region Constructor + destructor

        /// <summary>
        ///  Harmonogram transmisji asynchronicznej
        /// </summary>
        internal ScheduleAsynchronus()
            : base()
        {

        }

        #endregion

        public override bool IsEnergyProfile
        {
            get
            {
                return true;
            }
        }

        internal override VIF_CODES VifCode
        {
            get { return Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_VARIABLE_LENGTH; }
        }

        /// <summary>
        /// Declares 10 as the register length for this variable-length field.
        /// </summary>
        public override byte Length
        {
            get
            {
                return 10;
            }
        }

        public override byte Number
        {
            get { return 0x22; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The length type is the binary-number form of variable-length data, matching the byte
        /// array that OnDecode and OnEncode exchange.
        /// </summary>
        internal override VariableLengthTypes? VariableLengthType
        {
            get { return VariableLengthTypes.LVAR_BINARY_NUMBER_0_15; }
        }

        /// <summary>
        /// Minimalna wartość godziny
        /// </summary>
        public byte MinHour
        {
            get { return 0; }
        }

        /// <summary>
        /// Maksymalna wartość godziny
        /// </summary>
        public byte MaxHour
        {
            get { return 23; }
        }

        /// <summary>
        /// Minimalna wartość dnia w miesiącu
        /// </summary>
        public byte MinDayOfMonth
        {
            get { return 1; }
        }

        /// <summary>
        /// Maksymalna wartość dnia w miesiącu
        /// </summary>
        public byte MaxDayOfMonth
        {
            get { return 31; }
        }

        /// <summary>
        /// Minimalna wartość miesiąca
        /// </summary>
        public byte MinMonth
        {
            get { return 1; }
        }

        /// <summary>
        /// Maksymalna wartość miesiąca
        /// </summary>
        public byte MaxMonth
        {
            get { return 12; }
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

        protected override void ValidateOnEncode(AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ScheduleAsynchronus value)
        {
            // The bounds come from the Min/Max properties above: hours 0–23, days of month 1–31
            // and months 1–12.
            ValidationUtils.ThrowIfIsOutOfRange(MinHour, MaxHour, value.Hours);
            ValidationUtils.ThrowIfIsOutOfRange(MinDayOfMonth, MaxDayOfMonth, value.DaysOfMonth);
            ValidationUtils.ThrowIfIsOutOfRange(MinMonth, MaxMonth, value.Months);
            // Days of week must lie between DayOfWeek.Sunday (0) and DayOfWeek.Saturday (6), the
            // full .NET enum range.
            ValidationUtils.ThrowIfIsOutOfRange(System.DayOfWeek.Sunday, System.DayOfWeek.Saturday, value.DaysOfWeek);
        }

        public override AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ScheduleAsynchronus OnDecode(Parameter parameter)
        {
            // DataValue is expected to hold the raw bytes as a byte array, which the data object's
            // own Decode then parses.
            var bytes = (byte[])parameter.DataValue;

            var res = new AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ScheduleAsynchronus();
            res.Decode(bytes);

            return res;
        }

        protected override byte[] OnEncode(AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data.ScheduleAsynchronus value)
        {
            // The data object produces its own byte layout, and Parameter.Encode then takes those
            // bytes. The method returns Parameter.DataValue cast to byte[] instead of
            // Parameter.Data, which the fixed-size registers return.
            var bytes = value.Encode();

            Parameter.Encode(bytes);

            return (byte[])Parameter.DataValue;
        }
    }
}
