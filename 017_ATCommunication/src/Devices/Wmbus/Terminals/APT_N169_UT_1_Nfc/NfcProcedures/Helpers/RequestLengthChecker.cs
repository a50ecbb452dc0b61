/*
 * Tracks how much of one request frame the registers to read and to write take up. Two
 * RegistersOccupiedLengthChecker instances share one running length, so reads and writes draw from
 * the same 253-byte budget. Each Try method copies the shared length into its checker, lets the
 * checker add, then copies the result back. Reset clears both checkers and the shared length.
 */
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1;
using AT.Communication.Registers;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.Helpers
{
    internal class RequestLengthChecker
    {
        public Dictionary<byte, IRegister> RegistersToRead => _registersToReadChecker.Registers;

        public Dictionary<byte, IRegister> RegistersToWrite => _registersToWriteChecker.Registers;

        private readonly RegistersOccupiedLengthChecker _registersToReadChecker;
        private readonly RegistersOccupiedLengthChecker _registersToWriteChecker;
        private int _currentFrameLenght;

        public RequestLengthChecker()
        {
            // Each register costs its length plus one byte. The read checker gets 16 where the
            // write checker gets int.MaxValue, so that argument only limits reads.
            _registersToReadChecker = new RegistersOccupiedLengthChecker(NfcFrameAvailableDataLengthProvider.AvailableDataLength, 16,
                register => register.Length + 1);
            _registersToWriteChecker = new RegistersOccupiedLengthChecker(NfcFrameAvailableDataLengthProvider.AvailableDataLength, int.MaxValue,
                register => register.Length + 1);
        }

        public void Reset()
        {
            _registersToReadChecker.Reset();
            _registersToWriteChecker.Reset();

            _currentFrameLenght = 0;
        }

        public void TryAddRegisterToRead(IEnumerable<IRegister> registers, out bool frameIsFull)
        {
            _registersToReadChecker.CurrentFrameLength = _currentFrameLenght;
            _registersToReadChecker.TryAddRegisters(registers, out frameIsFull);
            _currentFrameLenght = _registersToReadChecker.CurrentFrameLength;
        }

        public void TryAddRegisterToWrite(IRegister registers, out bool frameIsFull)
        {
            _registersToWriteChecker.CurrentFrameLength = _currentFrameLenght;
            _registersToWriteChecker.TryAddRegister(registers, out frameIsFull);
            _currentFrameLenght = _registersToWriteChecker.CurrentFrameLength;
        }
    }
}
