/*
 * Tracks which registers fit into one read response, charging each register one byte plus its
 * length against the response's available data length. It passes 16 as the second limit, where the
 * write checker passes int.MaxValue. Reset clears the current set before a new response is filled.
 */
using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class ResponseReadLengthChecker
    {
        private static readonly ResponseAvailableDataLengthProvider AvailableDataLengthProvider = new ResponseAvailableDataLengthProvider();

        private readonly RegistersOccupiedLengthChecker _registersOccupiedLengthChecker;

        public Dictionary<byte, IRegister> Registers
        {
            get { return _registersOccupiedLengthChecker.Registers; }
        }

        public ResponseReadLengthChecker()
        {
            // Example: a 4-byte register costs 5 bytes here, one byte less than in a write
            // request.
            _registersOccupiedLengthChecker = new RegistersOccupiedLengthChecker(AvailableDataLengthProvider.AvailableDataLength, 16, register => 1 + register.Length); // ResponseT2Read setter contains register number and length == 1. Data <= ((appPduSize - 10) / number of registers) - 1
        }

        public void Reset()
        {
            _registersOccupiedLengthChecker.Reset();
        }

        public void TryAddSelectedRegisterToRead(IRegister register, out bool frameIsFull)
        {
            _registersOccupiedLengthChecker.TryAddRegister(register, out frameIsFull);
        }
    }
}
