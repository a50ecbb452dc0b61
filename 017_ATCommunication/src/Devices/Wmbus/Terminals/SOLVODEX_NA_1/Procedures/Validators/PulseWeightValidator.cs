using System;
using System.Collections.Generic;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Validators
{
    internal class PulseWeightValidator : RegistersBeforeWriteValidator
    {
        public override List<byte> GetNumbersOfRegistersToValidate(Dictionary<byte, IRegister> registersToWrite) { return null; }

        public override void BeforeRead(TerminalDeviceBase terminalDevice) {}

        public override Exception ValidateRead(TerminalDeviceBase terminalDevice) { return null; }
    }
}
