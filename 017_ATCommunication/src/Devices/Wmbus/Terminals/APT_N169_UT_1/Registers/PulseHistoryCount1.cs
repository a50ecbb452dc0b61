/*
 * Reads the pulse count recorded in the last complete measurement from register 0x43, a read-only
 * 32-bit integer at storage 8, subunit 0. OnDecode converts the parameter's DataValue to int, and
 * OnEncode writes through the shared Parameter.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Liczba impulsów rejestrowana podczas ostatniego pełnego pomiaru
    /// </summary>
    public class PulseHistoryCount1 : WmbusRegisterInt32
    {
        /// <summary>
        /// NoUnit is declared alongside the one-litre volume VIF, so the value carries no unit of
        /// its own.
        /// </summary>
        internal override Units Unit
        {
            get { return Units.NoUnit; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_32_BIT_INTEGER; }
        }

        internal override VIF_CODES VifCode
        {
            get { return Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_VOLUME_1L; }
        }

        internal override ulong Storage
        {
            get { return 8; }
        }

        internal override ushort Subunit
        {
            get { return 0; }
        }


        /// <summary>
        /// The full Int32 range is allowed, negatives included, unlike the 0-based range of the
        /// NumberOfPulses registers.
        /// </summary>
        public override int MinValue
        {
            get { return Int32.MinValue; }
        }

        public override int MaxValue
        {
            get { return Int32.MaxValue; }
        }

        public override byte Number
        {
            get { return 0x43; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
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

        internal PulseHistoryCount1()
            : base()
        {

        }

        public override int OnDecode(Parameter parameter)
        {
            return (int)parameter.DataValue;
        }

        /// <summary>
        /// Parameter.Encode must run first, because the bytes returned are read back afterwards
        /// from the shared Parameter's Data.
        /// </summary>
        protected override byte[] OnEncode(int value)
        {
            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
