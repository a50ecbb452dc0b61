/*
 * Abstract hook for a check done before registers are written: subclasses choose register numbers
 * from the registers to write, prepare the device before reading them and return an Exception from
 * ValidateRead.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Registers;

namespace AT.Communication.Procedures.Bases
{
    internal abstract class RegistersBeforeWriteValidator
    {
        public abstract List<byte> GetNumbersOfRegistersToValidate(Dictionary<byte, IRegister> registersToWrite);

        public abstract void BeforeRead(TerminalDeviceBase terminalDevice);

        public abstract Exception ValidateRead(TerminalDeviceBase terminalDevice);
    }
}
