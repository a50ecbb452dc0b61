/*
 * Guards writes of registers that depend on the watermeter register 185 by checking that its pulse
 * type has not changed across the write. BeforeRead caches the current pulse type in _pulseType.
 * GetNumbersOfRegistersToValidate asks for register 185 to be validated when dependent registers
 * are written without it. ValidateRead then compares the freshly read pulse type with the cached
 * one. BeforeRead must run first on the same instance, or _pulseType stays null and ValidateRead
 * reports a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Procedures.Validators
{
    internal class PulseWeightValidator : RegistersBeforeWriteValidator
    {
        private const byte WatermeterRegisterNumber = 185;

        /// <summary>
        /// Null until BeforeRead succeeds; holds the pulse type seen before the write, for
        /// ValidateRead to compare against.
        /// </summary>
        private WatermeterPulseTypes? _pulseType = null;

        public override void BeforeRead(TerminalDeviceBase terminalDevice)
		{
            Registers.Watermeter watermeter = (Registers.Watermeter)terminalDevice.Registers.GetOrCreateRegister(WatermeterRegisterNumber);
            
            if (watermeter.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(WatermeterRegisterNumber);
            }

            _pulseType = watermeter.Value.PulseType;
		}
        
        public override List<byte> GetNumbersOfRegistersToValidate(Dictionary<byte, IRegister> registersToWrite)
        {
            if (registersToWrite == null)
            {
                return null;
            }

            // neberem hodnotu z registru, protoze uz je zapsana a chceme vedet, jestli se dany registr chysta zapsat
            bool shouldVerifySetting = registersToWrite.ContainsKey(WatermeterRegisterNumber) == false &&
                registersToWrite.Any(i => i.Value.IsDependentOn != null && i.Value.IsDependentOn.Any(r => r.Number == WatermeterRegisterNumber));

            // Example: writing register 161, which lists 185 in IsDependentOn, without 185 itself
            // yields a list holding only 185. Writing 185 too, or only registers that do not
            // depend on it, yields null.
            if (shouldVerifySetting == true)
            {
                return new List<byte> { WatermeterRegisterNumber };
            }

            return null;
        }

        public override Exception ValidateRead(TerminalDeviceBase terminalDevice)
        {
            Registers.Watermeter watermeter = (Registers.Watermeter)terminalDevice.Registers.GetOrCreateRegister(WatermeterRegisterNumber);

            if (watermeter.IsRead == false || watermeter.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(WatermeterRegisterNumber);
            }

            WatermeterPulseTypes pulseType = watermeter.Value.PulseType;
            // The comparison is against a nullable, so a null cache counts as different. That
            // error is returned, not thrown, while a missing value above is thrown.
            if (pulseType != _pulseType)
            {
                return new AtException(AtErrorCodes.PulseWeightVerificationError);
            }

            return null;
        }
    }
}
