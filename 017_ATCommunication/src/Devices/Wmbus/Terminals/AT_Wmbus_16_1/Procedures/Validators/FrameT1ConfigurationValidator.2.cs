/*
 * Checks, before registers are written, that the frame configuration in the three configuration
 * registers still fits into a T1 frame. It reads nothing up front and compares space only in
 * ValidateRead, using the values the device's registers hold at that moment.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Validators
{
    internal class FrameT1ConfigurationValidator : RegistersBeforeWriteValidator
    {
        private static readonly HashSet<byte> FrameConfigurationRegistersCodes = new HashSet<byte> { (byte)DeviceRegisters.CfgRegisters, (byte)DeviceRegisters.CfgDiagnostic, (byte)DeviceRegisters.CfgEvents };

        public override void BeforeRead(TerminalDeviceBase terminalDevice)
        {
            // Nothing.
        }

        /// <summary>
        /// Returns the error instead of throwing it; SaveRegisters throws it from its validation
        /// command. Example: 16 occupied bytes against fewer available gives
        /// InvalidFrameConfiguration, while a missing configuration value throws from FrameHelpers.
        /// </summary>
        public override Exception ValidateRead(TerminalDeviceBase terminalDevice)
        {
            var cfgRegisters = (CfgRegisters)terminalDevice.Registers.GetOrCreateRegister((byte)DeviceRegisters.CfgRegisters);
            var cfgDiagnostic = (CfgDiagnostic)terminalDevice.Registers.GetOrCreateRegister((byte)DeviceRegisters.CfgDiagnostic);
            var cfgEvents = (CfgEvents)terminalDevice.Registers.GetOrCreateRegister((byte)DeviceRegisters.CfgEvents);
            
            int availableDataLength = new FrameT1AvailableDataLengthProvider().AvailableDataLength;
            int occupiedDataLength = FrameHelpers.GetMaxAsynchronouseFrameDataSize((Device)terminalDevice, cfgRegisters, cfgDiagnostic, cfgEvents);

            if (availableDataLength < occupiedDataLength)
            {
                return new AtException(AtErrorCodes.InvalidFrameConfiguration);
            }

            return null;
        }
    }
}
