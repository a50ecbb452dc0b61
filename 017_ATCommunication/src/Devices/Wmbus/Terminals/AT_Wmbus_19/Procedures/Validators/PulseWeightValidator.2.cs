/*
 * Checks that writing registers which depend on the Watermeter register (185) leaves its pulse
 * type unchanged. BeforeRead stores the current pulse type, GetNumbersOfRegistersToValidate asks
 * for register 185 to be validated, and ValidateRead compares the reread value with the stored
 * one. BeforeRead must therefore run before ValidateRead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Procedures.Validators
{
    internal class PulseWeightValidator : RegistersBeforeWriteValidator
    {
        private const byte WatermeterRegisterNumber = 185;

        private WatermeterPulseTypes? _pulseType;

        public override void BeforeRead(TerminalDeviceBase terminalDevice)
        {
            var registerWatermeter = (Watermeter)terminalDevice.Registers.GetOrCreateRegister(WatermeterRegisterNumber);
            if (registerWatermeter.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(WatermeterRegisterNumber);
            }

            // The value is kept across calls so that ValidateRead can compare against the pulse
            // type from before the write.
            _pulseType = registerWatermeter.Value.PulseType;
        }

        public override List<byte> GetNumbersOfRegistersToValidate(Dictionary<byte, IRegister> registersToWrite)
        {
            // Register 185 is requested only when the pending writes do not include it and at
            // least one of them lists it in IsDependentOn. In every other case, including a null
            // dictionary, null is returned.
            if (registersToWrite != null && !registersToWrite.ContainsKey(WatermeterRegisterNumber) && registersToWrite.Any(i => i.Value.IsDependentOn != null && i.Value.IsDependentOn.Any(r => r.Number == WatermeterRegisterNumber)))
            {
                return new List<byte> {WatermeterRegisterNumber};
            }

            return null;
        }

        public override Exception ValidateRead(TerminalDeviceBase terminalDevice)
        {
            var registerWatermeter = (Watermeter)terminalDevice.Registers.GetOrCreateRegister(WatermeterRegisterNumber);
            // A missing or unread value is thrown as an exception, while a changed pulse type is
            // returned as an exception instead of being thrown.
            if (!registerWatermeter.IsRead || registerWatermeter.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(WatermeterRegisterNumber);
            }

            var actualPulseType = registerWatermeter.Value.PulseType;
            if (actualPulseType != _pulseType)
            {
                return new AtException(AtErrorCodes.PulseWeightVerificationError);
            }

            return null;
        }
    }
}
