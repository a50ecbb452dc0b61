/*
 * Checks, before a write, that the frame configuration still fits in a T1 frame. If the write
 * touches any of registers 181, 179 or 180, all three are requested for validation. ValidateRead
 * then reads them as CfgRegisters, CfgDiagnostic and CfgEvents, works out the worst-case
 * asynchronous data size, and returns an error if it exceeds the T1 available length.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Registers;

using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Validators
{
    #region Class FrameT1ConfigurationValidator

    internal class FrameT1ConfigurationValidator : RegistersBeforeWriteValidator
    {
        #region Fields

        /// <summary>
        /// The casts in ValidateRead tie 181 to CfgRegisters, 179 to CfgDiagnostic and 180 to
        /// CfgEvents.
        /// </summary>
        private static readonly HashSet<byte> FrameConfigurationRegistersCodes = new HashSet<byte>
        {
            181,
            179,
            180
        };

        #endregion

        /// <summary>
        /// Nothing needs preparing before the registers are read.
        /// </summary>
        public override void BeforeRead(TerminalDeviceBase terminalDevice) {}

        /// <summary>
        /// Returns null when there is nothing to check; otherwise it returns all three numbers even
        /// if only one is being written, because the size depends on all three together.
        /// </summary>
        public override List<byte> GetNumbersOfRegistersToValidate(Dictionary<byte, IRegister> registersToWrite)
        {
            // If "registersToWrite" contains registers with numbers that related to the frame configuration registers - register numbers will be returned.
            return registersToWrite == null || !registersToWrite.Keys.Any(FrameConfigurationRegistersCodes.Contains) ? null : FrameConfigurationRegistersCodes.ToList();
        }

        /// <summary>
        /// The error is returned rather than thrown, and null means the configuration is valid; the
        /// casts fail if any of these numbers holds a register of another type.
        /// </summary>
        public override Exception ValidateRead(TerminalDeviceBase terminalDevice)
        {
            var frameConfigurationRegisters = (CfgRegisters) terminalDevice.Registers.GetOrCreateRegister(181);
            var frameDiagnosticConfiguration = (CfgDiagnostic) terminalDevice.Registers.GetOrCreateRegister(179);
            var frameEventsConfiguration = (CfgEvents) terminalDevice.Registers.GetOrCreateRegister(180);

            var t1AvailableFrameDataLength = new FrameT1AvailableDataLengthProvider();
            // A size exactly equal to AvailableDataLength is accepted; only a larger size is
            // rejected.
            int maxAsynchronouseFrameDataSize = FrameHelpers.GetMaxAsynchronouseFrameDataSize((Device) terminalDevice, frameConfigurationRegisters, frameDiagnosticConfiguration, frameEventsConfiguration);

            // If not: configuration is incorrect. The AT tries to send asynchronouse frame with data that don`t fit into this frame.
            return t1AvailableFrameDataLength.AvailableDataLength < maxAsynchronouseFrameDataSize ? new AtException(AtErrorCodes.InvalidFrameConfiguration) : null;
        }
    }

    #endregion
}
