/*
 * Packs registers into one write request at a time, charging each register two bytes plus its
 * length against the write request's available data length. The length provider is created once
 * for the type. Reset empties the current frame so the next one can be filled, and Registers
 * exposes the checker's own dictionary.
 */
using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class RequestWriteLengthChecker
    {
        private static readonly RequestWriteAvailableDataLengthProvider AvailableDataLengthProvider = new RequestWriteAvailableDataLengthProvider();

        private readonly RegistersOccupiedLengthChecker _registersOccupiedLengthChecker;

        public Dictionary<byte, IRegister> Registers
        {
            get { return _registersOccupiedLengthChecker.Registers; }
        }

        public RequestWriteLengthChecker()
        {
            // Example: a 4-byte register costs 6 bytes here.
            _registersOccupiedLengthChecker = new RegistersOccupiedLengthChecker(AvailableDataLengthProvider.AvailableDataLength, int.MaxValue, register => 2 + register.Length); // data = Reg nr + reg length
        }

        public void Reset()
        {
            _registersOccupiedLengthChecker.Reset();
        }

        public void TryAddRegister(IRegister register, out bool frameIsFull)
        {
            _registersOccupiedLengthChecker.TryAddRegister(register, out frameIsFull);
        }
    }
}
