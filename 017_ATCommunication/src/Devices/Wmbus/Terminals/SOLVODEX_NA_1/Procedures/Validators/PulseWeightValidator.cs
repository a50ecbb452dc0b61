/*
 * Protects registers scaled by the pulse weight. BeforeRead records the pulse type held in
 * Watermeter, Watermeter is read again, and ValidateRead refuses the write if the pulse type read
 * back differs. The recorded pulse type is this validator's only state, so BeforeRead must run
 * before ValidateRead on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Validators
{
    /// <summary>
    /// Registers scaled by the pulse weight are written only if the meter still holds the pulse type they were scaled with.
    /// </summary>
    internal class PulseWeightValidator : RegistersBeforeWriteValidator
    {
        private OmsWatermeterPulseTypes? _pulseType;

        public override void BeforeRead(TerminalDeviceBase terminalDevice)
        {
            var watermeter = (Registers.Watermeter)terminalDevice.Registers.GetOrCreateRegister(RegisterCodes.Watermeter);
            // Without a current value there is nothing to compare against, so a Watermeter value
            // is required.
            if (watermeter.Value == null)
                throw new AtValueFromRegisterIsNeededException(RegisterCodes.Watermeter);
            _pulseType = watermeter.Value.PulseType;
        }

        public override List<byte> GetNumbersOfRegistersToValidate(Dictionary<byte, IRegister> registersToWrite)
        {
            // Validation is requested only when Watermeter itself is not being written and at
            // least one register to write lists Watermeter as a dependency. Writing Watermeter in
            // the same batch skips the check.
            return registersToWrite != null && !registersToWrite.ContainsKey(RegisterCodes.Watermeter) &&
                   registersToWrite.Any(i => i.Value.IsDependentOn != null && i.Value.IsDependentOn.Any(r => r.Number == RegisterCodes.Watermeter))
                ? new List<byte> { RegisterCodes.Watermeter }
                : null;
        }

        public override Exception ValidateRead(TerminalDeviceBase terminalDevice)
        {
            var watermeter = (Registers.Watermeter)terminalDevice.Registers.GetOrCreateRegister(RegisterCodes.Watermeter);
            // A stale value is not enough: the register must be marked as read.
            if (watermeter.IsRead == false || watermeter.Value == null)
                throw new AtValueFromRegisterIsNeededException(RegisterCodes.Watermeter);
            // If the pulse type changed between BeforeRead and the read, the write fails with
            // PulseWeightVerificationError.
            return watermeter.Value.PulseType != _pulseType ? new AtException(AtErrorCodes.PulseWeightVerificationError) : null;
        }
    }
}
