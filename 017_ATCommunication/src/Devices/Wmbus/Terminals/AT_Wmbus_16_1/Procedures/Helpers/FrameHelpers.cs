/*
 * Frame-sizing helpers for the AT_Wmbus_16_1 device. GetMaxAsynchronouseFrameDataSize estimates
 * the largest data block an asynchronous frame can carry under the three configuration registers.
 * The provider classes give the base class a fixed additional-data length for each kind of frame,
 * and the base derives AvailableDataLength from it. The two length checkers wrap
 * RegistersOccupiedLengthChecker with a per-register cost and a count limit, so registers can be
 * packed into request and response frames. RegistersWithDependencies lets the caller supply the
 * add-or-skip rule as a delegate.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.Helpers;
using AT.Communication.Registers;

using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    #region Class FrameHelpers

    internal class FrameHelpers
    {
        /// <summary>
        /// The result starts at 1 and grows in three steps. The diagnostic list and the events list
        /// each add 1 plus the length of their single longest register. Every register number in
        /// cfgRegisters adds 1 plus its own length. Example: diagnostics list registers of lengths
        /// 2 and 4, events map to one register of length 3, and cfgRegisters lists lengths 4 and 2;
        /// the result is 1+5+4+5+3 = 18.
        /// </summary>
        internal static int GetMaxAsynchronouseFrameDataSize(Device device,
                                                             CfgRegisters cfgRegisters,
                                                             CfgDiagnostic cfgDiagnostic,
                                                             CfgEvents cfgEvents)
        {
            if (cfgRegisters == null)
                throw new ArgumentNullException("cfgRegisters");

            if (cfgDiagnostic == null)
                throw new ArgumentNullException("cfgDiagnostic");

            if (cfgEvents == null)
                throw new ArgumentNullException("cfgEvents");

            // The argument checks come first. A missing value then raises an exception that
            // carries the register number, so the caller knows which register to read before
            // trying again.
            if (cfgDiagnostic.Value == null)
                throw new AtValueFromRegisterIsNeededException(cfgDiagnostic.Number);

            if (cfgEvents.Value == null)
                throw new AtValueFromRegisterIsNeededException(cfgEvents.Number);

            if (cfgRegisters.Value == null)
                throw new AtValueFromRegisterIsNeededException(cfgRegisters.Number);

            RegistersCollection deviceRegisters = device.Registers;
            const int maxAdditionalDataWithoutUserRegisters = 1;

            int maxAdditionalData = maxAdditionalDataWithoutUserRegisters;

            if (cfgDiagnostic.Value.Any())
            {
                // Define the length of the biggest of registers from the "CfgDiagnostic".
                int biggestLengthOfUserRegister = 0;
                foreach (byte registerNumber in cfgDiagnostic.Value)
                {
                    // If register number equals "CheckAT" from the CfgDiagnostic - skip, because this value does not connected with the real register.
                    if (registerNumber != 47 && registerNumber != cfgDiagnostic.NoRegisterValue)
                    {
                        IRegister register = deviceRegisters.GetOrCreateRegister(registerNumber);
                        if (register.Length > biggestLengthOfUserRegister)
                            biggestLengthOfUserRegister = register.Length;
                    }
                }

                // Added only when the list is non-empty; if every entry was skipped, this still
                // adds 1 with a length of 0.
                maxAdditionalData += 1 + biggestLengthOfUserRegister;
            }

            if (cfgEvents.Value.Any())
            {
                // Define the length of the biggest of registers from the "CfgEvents".
                int biggestLengthOfUserRegister = 0;
                foreach (global::AT.Models.Events.Types eventType in cfgEvents.Value)
                {
                    // Each event type is turned into its register number through the map, so the
                    // longest register among the configured events is used.
                    byte registerNumber = DeviceEvents.EventCodeToRegisterNrMap[eventType];
                    IRegister register = deviceRegisters.GetOrCreateRegister(registerNumber);
                    if (register.Length > biggestLengthOfUserRegister)
                        biggestLengthOfUserRegister = register.Length;
                }

                maxAdditionalData += 1 + biggestLengthOfUserRegister;
            }

            // Unlike the two lists above, every remaining entry here adds its own cost. The skip
            // test also uses cfgDiagnostic.NoRegisterValue.
            foreach (byte registerNumber in cfgRegisters.Value)
            {
                // If register number equals "CheckAT" from the CfgDiagnostic - skip, because this value does not connected with the real register.
                if (registerNumber != 47 && registerNumber != cfgDiagnostic.NoRegisterValue)
                {
                    IRegister register = deviceRegisters.GetOrCreateRegister(registerNumber);
                    maxAdditionalData += 1 + register.Length;
                }
            }

            return maxAdditionalData;
        }
    }

    #endregion


    #region Class FrameT1AvailableDataLengthProvider

    internal class FrameT1AvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        /// <summary>
        /// Each provider passes its additional-data length, the long header type and true to the
        /// base class: 10 here, 12 for the T2 save frame, 8 for a read request, 12 for a write
        /// request and 10 for a response.
        /// </summary>
        const int TheLengthOfTheAdditionalData = 10;

        public FrameT1AvailableDataLengthProvider() : base(TheLengthOfTheAdditionalData, AppDataHeaderType.Long, true) {}
    }

    #endregion


    #region Class FrameToSaveT2AvailableDataLengthProvider

    internal class FrameToSaveT2AvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        public FrameToSaveT2AvailableDataLengthProvider() : base(12, AppDataHeaderType.Long, true) {}
    }

    #endregion


    #region Class RegistersWithDependencies

    internal class RegistersWithDependencies : AT.Communication.Registers.Helpers.RegistersWithDependencies
    {
        private readonly Func<IRegister, bool> _canAddRegister;

        #region Constructors

        /// <summary>
        /// The null check here lets CanAddRegister call the delegate without a check of its own.
        /// </summary>
        public RegistersWithDependencies(Func<IRegister, bool> canAddRegister)
        {
            if (canAddRegister == null)
                throw new ArgumentNullException("canAddRegister");

            _canAddRegister = canAddRegister;
        }

        #endregion


        protected override bool CanAddRegister(IRegister register)
        {
            return _canAddRegister(register);
        }
    }

    #endregion


    #region Class RequestReadAvailableDataLengthProvider

    internal class RequestReadAvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        const int TheLengthOfTheAdditionalData = 8;

        public RequestReadAvailableDataLengthProvider() : base(TheLengthOfTheAdditionalData, AppDataHeaderType.Long, true) {}
    }

    #endregion


    #region Class RequestWriteAvailableDataLengthProvider

    internal class RequestWriteAvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        const int TheLengthOfTheAdditionalData = 12;

        public RequestWriteAvailableDataLengthProvider(): base(TheLengthOfTheAdditionalData, AppDataHeaderType.Long, true) {}
    }

    #endregion


    #region Class RequestWriteLengthChecker

    internal class RequestWriteLengthChecker
    {
        private readonly AT.Communication.Registers.Helpers.RegistersOccupiedLengthChecker _registersOccupiedLengthChecker;
        /// <summary>
        /// Static, so every checker shares one provider and one AvailableDataLength.
        /// </summary>
        private static readonly RequestWriteAvailableDataLengthProvider AvailableDataLengthProvider = new RequestWriteAvailableDataLengthProvider();


        public RequestWriteLengthChecker()
        {
            // Int32.MaxValue means the number of registers is not limited; only the byte budget
            // is.
            const int maxNumberOfRegisters = Int32.MaxValue;
            int availableDataLength = AvailableDataLengthProvider.AvailableDataLength;

            _registersOccupiedLengthChecker = new AT.Communication.Registers.Helpers.RegistersOccupiedLengthChecker(availableDataLength,
                                                                                                   maxNumberOfRegisters,
                                                                                                   register =>
                                                                                                   register.Length + 2);
        }

        public Dictionary<byte, IRegister> Registers
        {
            get { return _registersOccupiedLengthChecker.Registers; }
        }

        public void Reset()
        {
            _registersOccupiedLengthChecker.Reset();
        }

        /// <summary>
        /// frameIsFull reports that the register didn't fit, so the caller can send the current
        /// frame, call Reset and start a new one.
        /// </summary>
        public void TryAddRegister(IRegister register, out bool frameIsFull)
        {
            _registersOccupiedLengthChecker.TryAddRegister(register, out frameIsFull);
        }
    }

    #endregion


    #region Class ResponseAvailableDataLengthProvider

    internal class ResponseAvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        const int TheLengthOfTheAdditionalData = 10;

        public ResponseAvailableDataLengthProvider() : base(TheLengthOfTheAdditionalData, AppDataHeaderType.Long, true) {}
    }

    #endregion


    #region Class ResponseReadLengthChecker

    internal class ResponseReadLengthChecker
    {
        private readonly AT.Communication.Registers.Helpers.RegistersOccupiedLengthChecker _registersOccupiedLengthChecker;
        private static readonly ResponseAvailableDataLengthProvider AvailableDataLengthProvider = new ResponseAvailableDataLengthProvider();

        public ResponseReadLengthChecker()
        {
            int availableDataLength = AvailableDataLengthProvider.AvailableDataLength;

            // A read response allows at most 16 registers.
            _registersOccupiedLengthChecker = new AT.Communication.Registers.Helpers.RegistersOccupiedLengthChecker(availableDataLength, 
                                                                                                   16,
                                                                                                   register =>
                                                                                                   register.Length + 1);
        }

        public Dictionary<byte, IRegister> Registers
        {
            get { return _registersOccupiedLengthChecker.Registers; }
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

    #endregion
}
