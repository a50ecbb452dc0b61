/*
 * Reads the pulse count of the complete measurement before the one in register 0x43, from register
 * 0x44, a read-only 32-bit integer at storage 8, subunit 1. Decoding and encoding go through the
 * shared Parameter exactly as in PulseHistoryCount1.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Liczba impulsów rejestrowana podczas pełnego pomiaru poprzedzającego pomiar podany w C043
    /// </summary>
    public class PulseHistoryCount2 : WmbusRegisterInt32
    {
        /// <summary>
        /// NoUnit also sits with the one-litre volume VIF here, so the count has no unit attached.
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

        /// <summary>
        /// Storage 8 matches PulseHistoryCount1. Subunit 1 instead of 0, together with the register
        /// number, tells the two apart.
        /// </summary>
        internal override ushort Subunit
        {
            get { return 1; }
        }

        public override byte Number
        {
            get { return 0x44; }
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

        internal PulseHistoryCount2()
            : base()
        {

        }

        public override int OnDecode(Parameter parameter)
        {
            return (int)parameter.DataValue;
        }

        /// <summary>
        /// Order matters: Encode fills the shared Parameter, and its Data is what gets returned.
        /// </summary>
        protected override byte[] OnEncode(int value)
        {
            Parameter.Encode(value);
            return Parameter.Data;
        }
    }
}
