/*
 * Guards writes that change the layout of the asynchronous frame. If any of the five layout
 * registers is among those to write, the validator asks for all five to be validated. From their
 * values it computes the largest frame data size, and it rejects the write if that size exceeds
 * the space available in a frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Helpers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Validators
{
    /// <summary>
    /// Rejects a frame configuration whose largest asynchronous frame data would not fit into a frame.
    /// </summary>
    internal class FrameT1ConfigurationValidator : RegistersBeforeWriteValidator
    {
        /// <summary>
        /// These five registers together determine the frame layout, so writing any one of them
        /// requires checking all five.
        /// </summary>
        private static readonly HashSet<byte> FrameConfigurationRegistersCodes = new HashSet<byte>
        {
            RegisterCodes.ProfileSize, RegisterCodes.Mbus, RegisterCodes.Apa, RegisterCodes.ApaDiagnostic, RegisterCodes.ApaEvents
        };

        /// <summary>
        /// No state has to be recorded before the read.
        /// </summary>
        public override void BeforeRead(TerminalDeviceBase terminalDevice) {}

        public override List<byte> GetNumbersOfRegistersToValidate(Dictionary<byte, IRegister> registersToWrite)
        {
            // Returns null, meaning no validation, when there is nothing to write or none of the
            // five codes is present. Otherwise it returns a new list of all five codes.
            return registersToWrite == null || !registersToWrite.Keys.Any(FrameConfigurationRegistersCodes.Contains) ? null : FrameConfigurationRegistersCodes.ToList();
        }

        public override Exception ValidateRead(TerminalDeviceBase terminalDevice)
        {
            var registers = terminalDevice.Registers;
            int maxAsynchronouseFrameDataSize = WmbusHelpers.GetMaxAsynchronouseFrameDataSize((Device)terminalDevice,
                (ProfileSize)registers.GetOrCreateRegister(RegisterCodes.ProfileSize),
                (Mbus)registers.GetOrCreateRegister(RegisterCodes.Mbus),
                (Apa)registers.GetOrCreateRegister(RegisterCodes.Apa),
                (ApaDiagnostic)registers.GetOrCreateRegister(RegisterCodes.ApaDiagnostic),
                (ApaEvents)registers.GetOrCreateRegister(RegisterCodes.ApaEvents));

            // Only a strictly larger size fails. For example, with 200 bytes available, a computed
            // size of 201 returns InvalidFrameConfiguration and a size of 200 returns null.
            return new FrameAvailableDataLengthProvider().AvailableDataLength < maxAsynchronouseFrameDataSize ? new AtException(AtErrorCodes.InvalidFrameConfiguration) : null;
        }
    }
}
