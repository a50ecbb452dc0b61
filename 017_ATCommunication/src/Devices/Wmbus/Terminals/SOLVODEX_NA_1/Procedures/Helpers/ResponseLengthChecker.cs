/*
 * Tracks how many registers fit into one response frame by delegating to a
 * RegistersOccupiedLengthChecker, which is sized from the frame's available data length. Callers
 * add registers, watch frameIsFull, take the numbers from Registers and then call Reset before
 * starting the next frame.
 */
using System.Collections.Generic;
using AT.Communication.Registers;
using AT.Communication.Registers.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Helpers
{
    internal class ResponseLengthChecker
    {
        #region Fields

        /// <summary>
        /// One provider instance is shared by all checkers, and only its AvailableDataLength is
        /// read.
        /// </summary>
        private static readonly FrameAvailableDataLengthProvider AvailableDataLengthProvider =
            new FrameAvailableDataLengthProvider();

        private readonly RegistersOccupiedLengthChecker _registersOccupiedLengthChecker;

        #endregion

        #region ResponseLengthChecker

        public Dictionary<byte, IRegister> Registers
        {
            get { return _registersOccupiedLengthChecker.Registers; }
        }

        public ResponseLengthChecker()
        {
            // Each register's occupied length comes from its DRH with data length, so every
            // register passed in must be an IWmbusRegister or the cast throws.
            _registersOccupiedLengthChecker = new RegistersOccupiedLengthChecker(
                AvailableDataLengthProvider.AvailableDataLength, 16,
                register => WmbusHelpers.GetDrhWithDataLength((IWmbusRegister) register));
        }

        #endregion

        #region Public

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

        #endregion
    }
}
