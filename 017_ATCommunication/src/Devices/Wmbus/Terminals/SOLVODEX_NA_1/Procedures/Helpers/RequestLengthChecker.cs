using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Helpers
{
    /// <summary>
    /// Groups registers to write so that the request fits one frame, measured like the response by
    /// each register's DRH and data length. Writes are limited by length only, not by count.
    /// </summary>
    internal class RequestLengthChecker
    {
        private static readonly FrameAvailableDataLengthProvider AvailableDataLengthProvider =
            new FrameAvailableDataLengthProvider();

        private readonly RegistersOccupiedLengthChecker _registersToWriteChecker;

        /// <summary>
        /// This is the live dictionary, not a copy, so callers must copy the keys before calling
        /// Reset.
        /// </summary>
        public Dictionary<byte, IRegister> RegistersToWrite
        {
            get { return _registersToWriteChecker.Registers; }
        }

        public RequestLengthChecker()
        {
            _registersToWriteChecker = new RegistersOccupiedLengthChecker(
                AvailableDataLengthProvider.AvailableDataLength, int.MaxValue,
                register => WmbusHelpers.GetDrhWithDataLength((IWmbusRegister) register));
        }

        public void Reset()
        {
            _registersToWriteChecker.Reset();
        }

        public void TryAddRegisterToWrite(IRegister register, out bool frameIsFull)
        {
            _registersToWriteChecker.TryAddRegister(register, out frameIsFull);
        }
    }
}
