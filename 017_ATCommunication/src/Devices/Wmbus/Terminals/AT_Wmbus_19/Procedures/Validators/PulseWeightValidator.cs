/*
 * Checks that a register write left the meter's pulse type unchanged. BeforeRead records the pulse
 * type of register 0xB9, and ValidateRead compares a later read of 0xB9 against that record.
 * GetNumbersOfRegistersToValidate requests 0xB9 only when some written register depends on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Procedures.Validators
{
    internal class PulseWeightValidator : RegistersBeforeWriteValidator
    {
        /// <summary>
        /// Set only by BeforeRead. If ValidateRead runs without it, this null never equals a
        /// decoded pulse type, so the check fails.
        /// </summary>
        private WatermeterPulseTypes? _pulseType;

        public override void BeforeRead(TerminalDeviceBase terminalDevice)
        {
            var watermeter = (Registers.Watermeter)terminalDevice.Registers.GetOrCreateRegister(0xB9);
            if (watermeter.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(0xB9);
            }

            _pulseType = watermeter.Value.PulseType;
        }

        public override List<byte> GetNumbersOfRegistersToValidate(Dictionary<byte, IRegister> registersToWrite)
        {
            // No check is requested when 0xB9 is itself among the writes, and a null dictionary
            // also yields null.
            if (registersToWrite != null && registersToWrite.ContainsKey(0xB9) == false &&
                registersToWrite.Any(i => i.Value.IsDependentOn != null && i.Value.IsDependentOn.Any(r => r.Number == 0xB9)))
            {
                return new List<byte>() { 0xB9 };
            }

            return null;
        }

        public override Exception ValidateRead(TerminalDeviceBase terminalDevice)
        {
            var watermeter = (Registers.Watermeter)terminalDevice.Registers.GetOrCreateRegister(0xB9);
            if (watermeter.IsRead == false || watermeter.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(0xB9);
            }

            if (watermeter.Value.PulseType != _pulseType)
            {
                // A mismatch is returned rather than thrown, unlike the missing-value case above.
                return new AtException(AtErrorCodes.PulseWeightVerificationError);
            }
                
            return null;
        }
    }
}
