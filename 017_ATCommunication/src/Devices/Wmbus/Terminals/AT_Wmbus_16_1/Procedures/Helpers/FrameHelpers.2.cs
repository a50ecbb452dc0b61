/*
 * Computes how many data bytes an asynchronous frame needs for the configuration held in three
 * configuration registers, so the result can be compared with the space a T1 frame offers. Every
 * configuration register must already hold a value. The count is one control byte, plus one slot
 * sized for the longest listed diagnostic register, plus one slot sized for the longest event
 * register, plus one slot for each listed register. Each slot adds one byte in front of its data.
 */
using System;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class FrameHelpers
    {
        internal static int GetMaxAsynchronouseFrameDataSize(Device device, CfgRegisters cfgRegisters, CfgDiagnostic cfgDiagnostic, CfgEvents cfgEvents)
        {
            if (cfgRegisters == null)
            {
                throw new ArgumentNullException("cfgRegisters");
            }
            
            if (cfgDiagnostic == null)
            {
                throw new ArgumentNullException("cfgDiagnostic");
            }
            
            if (cfgEvents == null)
            {
                throw new ArgumentNullException("cfgEvents");
            }

            // A missing value raises the exception with that register's number, so the caller
            // knows which register to read first. Diagnostic is checked first, then events, then
            // registers.
            if (cfgDiagnostic.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(cfgDiagnostic.Number);
            }

            if (cfgEvents.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(cfgEvents.Number);
            }

            if (cfgRegisters.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(cfgRegisters.Number);
            }

            var registers = device.Registers;
            int result = 1; // Ctrl

            // Only one diagnostic slot is reserved, sized for the longest entry, and RegL and the
            // no-register marker take no room. Example: diagnostic registers of 2 and 4 bytes add
            // 1 + 4 = 5.
            if (cfgDiagnostic.Value.Any())
            {
                int maxDiagnosticRegisterLength = 0;
                foreach (byte registerNumber in cfgDiagnostic.Value)
                {
                    if (registerNumber != (byte)DeviceRegisters.RegL && registerNumber != cfgDiagnostic.NoRegisterValue)
                    {
                        IRegister register = registers.GetOrCreateRegister(registerNumber);
                        if (register.Length > maxDiagnosticRegisterLength)
                        {
                            maxDiagnosticRegisterLength = register.Length;
                        }
                    }
                }

                result += 1 + maxDiagnosticRegisterLength;
            }

            if (cfgEvents.Value.Any())
            {
                int maxEventRegisterLength = 0;
                foreach (var eventType in cfgEvents.Value)
                {
                    // Event types are turned into register numbers through the map, and the event
                    // slot is sized the same way as the diagnostic slot.
                    byte eventRegisterNumber = DeviceEvents.EventCodeToRegisterNrMap[eventType];
                    IRegister register = registers.GetOrCreateRegister(eventRegisterNumber);
                    if (register.Length > maxEventRegisterLength)
                    {
                        maxEventRegisterLength = register.Length;
                    }
                }

                result += 1 + maxEventRegisterLength;
            }

            // Here every listed register adds its own 1 + length. Example: Ctrl 1, diagnostic 5,
            // events 1 + 2 = 3, and registers of 4 and 1 bytes adding 5 + 2 = 7 give a total of
            // 16.
            foreach (byte registerNumber in cfgRegisters.Value)
            {
                if (registerNumber != (byte)DeviceRegisters.RegL && registerNumber != cfgDiagnostic.NoRegisterValue)
                {
                    IRegister register = registers.GetOrCreateRegister(registerNumber);
                    result += 1 + register.Length;
                }
            }
            
            return result;
        }
    }
}
