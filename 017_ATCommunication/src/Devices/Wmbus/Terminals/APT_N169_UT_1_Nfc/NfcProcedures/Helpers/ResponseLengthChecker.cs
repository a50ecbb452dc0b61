/*
 * Tracks which registers fit into one response frame, using a single
 * RegistersOccupiedLengthChecker with a 253-byte limit, 16 as its second argument and a cost of
 * length plus one byte per register. Accepted registers build up in Registers until Reset is
 * called.
 */
using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Helpers
{
    internal class ResponseLengthChecker
    {
        /// <summary>
        /// Holds the same value as NfcFrameAvailableDataLengthProvider.AvailableDataLength but is
        /// declared separately.
        /// </summary>
        public const int AvailableDataLength = 253;
        public Dictionary<byte, IRegister> Registers => _registersOccupiedLengthChecker.Registers;

        private readonly RegistersOccupiedLengthChecker _registersOccupiedLengthChecker;

        public ResponseLengthChecker()
        {
            _registersOccupiedLengthChecker = new RegistersOccupiedLengthChecker(AvailableDataLength, 16, register => register.Length + 1);
        }

        public void Reset()
        {
            _registersOccupiedLengthChecker.Reset();
        }

        public void TryAddSelectedRegistersToRead(IEnumerable<IRegister> registers, out bool frameIsFull)
        {
            _registersOccupiedLengthChecker.TryAddRegisters(registers, out frameIsFull);
        }

        public void TryAddSelectedRegisterToRead(IRegister registers, out bool frameIsFull)
        {
            _registersOccupiedLengthChecker.TryAddRegister(registers, out frameIsFull);
        }
    }
}
