/*
 * Computes byte sizes for wM-Bus data record headers, and the largest payload of this terminal's
 * asynchronous frame, from its configuration registers. GetMaxAsynchronouseFrameDataSize adds up a
 * profile part, a diagnostic part, an events part and the entries of the APA and M-Bus register
 * lists, using lengths from device.Registers.GetOrCreateRegister. The two public methods check
 * their arguments and pass that total to WmbusFrameAvailableDataLengthProvider. One returns a
 * whole frame length and the other an encrypted block count. Every configuration register must
 * already hold a value, or AtValueFromRegisterIsNeededException names the register that is
 * missing.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.Helpers;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using System;
using System.Linq;
using AT.Communication.Devices.MiveTro.Data;
using ProfileSize = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.ProfileSize;
using Mbus = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Mbus;
using Apa = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Apa;
using ApaDiagnostic = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.ApaDiagnostic;
using ApaEvents = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.ApaEvents;
using DeviceEvents = AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.DeviceEvents;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    public static class WmbusHelpers
    {
        /// <summary>
        /// Counts one DIF byte plus its DIFEs and one VIF byte plus its VIFEs. For example, a DIB
        /// with one DIFE and a VIB with two VIFEs gives 1 + 1 + 1 + 2 = 5. A null DIB or VIB adds
        /// nothing.
        /// </summary>
        internal static int GetDrhLength(Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            int length = 0;
            if (parameter.DIB != null)
            {
                length++;
                if (parameter.DIB.Dife != null)
                {
                    length += parameter.DIB.Dife.Length;
                }
            }
            if (parameter.VIB != null)
            {
                length++;
                if (parameter.VIB.Vife != null)
                {
                    length += parameter.VIB.Vife.Length;
                }
            }

            return length;
        }

        /// <summary>
        /// Adds one byte for the LVar length byte when the data field is variable length.
        /// parameter.DIB must be non-null here, because its DataField is read.
        /// </summary>
        internal static int GetDrhWithLVarLength(Parameter parameter)
        {
            int length = WmbusHelpers.GetDrhLength(parameter);
            if (parameter.DIB.DataField.Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
            {
                length ++;
            }

            return length;
        }

        internal static int GetDrhLength(IWmbusRegister wmbusRegister)
        {
            return WmbusHelpers.GetDrhLength(wmbusRegister.Parameter);
        }

        /// <summary>
        /// Full record size: header, any LVar byte, then the register's data length.
        /// </summary>
        internal static int GetDrhWithDataLength(IWmbusRegister wmbusRegister)
        {
            return WmbusHelpers.GetDrhWithLVarLength(wmbusRegister.Parameter) + wmbusRegister.Length;
        }

        /// <summary>
        /// Returns the total frame length for that payload, built with the short application data
        /// header and the flags given here.
        /// </summary>
        public static int GetMaxSizeOfAsynchronouseFrame(
            Device device,
            ProfileSize profileSize, 
            Mbus mbus,
            Apa apa,
            ApaDiagnostic apaDiagnostic,
            ApaEvents apaEvents)
        {
            if (profileSize == null)
            {
                throw new ArgumentNullException("profileSize");
            }
            if (mbus == null)
            {
                throw new ArgumentNullException("mbus");
            }
            if (apa == null)
            {
                throw new ArgumentNullException("apa");
            }
            if (apaDiagnostic == null)
            {
                throw new ArgumentNullException("apaDiagnostic");
            }
            if (apaEvents == null)
            {
                throw new ArgumentNullException("apaEvents");
            }

            // The values are checked in this order: profileSize, apaDiagnostic, apaEvents, mbus,
            // apa. The first one that is missing is the one reported.
            if (profileSize.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(profileSize.Number);
            }

            if (apaDiagnostic.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apaDiagnostic.Number);
            }

            if (apaEvents.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apaEvents.Number);
            }

            if (mbus.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(mbus.Number);
            }

            if (apa.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apa.Number);
            }

            int asynchronouseFrameData = GetMaxAsynchronouseFrameDataSize(
                device, 
                profileSize, 
                mbus,
                apa, 
                apaDiagnostic, 
                apaEvents);

            return WmbusFrameAvailableDataLengthProvider
                .GetWmbusFrameLenght(
                    AppDataHeaderType.Short, 
                    true, 
                    asynchronouseFrameData, 
                    true);
        }

        /// <summary>
        /// Runs the same checks and the same payload size as GetMaxSizeOfAsynchronouseFrame, but
        /// returns how many encrypted blocks that payload needs.
        /// </summary>
        public static int GetMaxEncryptedBlocksCountOfAsynchronousFrame( 
            Device device,
            ProfileSize profileSize,
            Mbus mbus,
            Apa apa,
            ApaDiagnostic apaDiagnostic,
            ApaEvents apaEvents)
        {
            if (profileSize == null)
            {
                throw new ArgumentNullException("profileSize");
            }
            if (mbus == null)
            {
                throw new ArgumentNullException("mbus");
            }
            if (apa == null)
            {
                throw new ArgumentNullException("apa");
            }
            if (apaDiagnostic == null)
            {
                throw new ArgumentNullException("apaDiagnostic");
            }
            if (apaEvents == null)
            {
                throw new ArgumentNullException("apaEvents");
            }

            if (profileSize.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(profileSize.Number);
            }

            if (apaDiagnostic.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apaDiagnostic.Number);
            }

            if (apaEvents.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apaEvents.Number);
            }

            if (mbus.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(mbus.Number);
            }

            if (apa.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apa.Number);
            }

            int asynchronouseFrameData = GetMaxAsynchronouseFrameDataSize(
                device, 
                profileSize, 
                mbus,
                apa, 
                apaDiagnostic, 
                apaEvents);

            return WmbusFrameAvailableDataLengthProvider
                    .GetBlocksCount(AppDataHeaderType.Short, true, asynchronouseFrameData);
        }

        /// <summary>
        /// Callers have already checked profileSize.Value. An APA profile of Size n takes its
        /// length from register 0xF0 + n - 1 and adds one byte; for example, Size 3 reads register
        /// 0xF2 and returns 1 + its length. An M-Bus profile returns 1 + 4 + 16 + (n - 1) * 4; for
        /// example, Size 3 gives 29. Size 0 gives 0 for both types. Any other profile type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static int GetProfileSize(Device device, ProfileSize profileSize)
        {
            if (profileSize == null)
            {
                throw new ArgumentNullException("profileSize");
            }

            RegistersCollection registers = device.Registers;
            if (profileSize.Value.Type == ProfileTypes.Apa)
            {
                if (profileSize.Value.Size > 0)
                {
                    byte registerNumber = (byte)(0xF0 + (profileSize.Value.Size - 1));
                    IRegister register = registers.GetOrCreateRegister(registerNumber);
                    return 1 + register.Length;
                }
                else
                {
                    return 0;
                }
            }
            else if (profileSize.Value.Type == ProfileTypes.Mbus)
            {
                if (profileSize.Value.Size > 0)
                {
                    if (profileSize.Value.Size > 0)
                    {
                        return 1 + 4 + 16 + (profileSize.Value.Size - 1) * 4;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("profileSize");
            }
        }

        /// <summary>
        /// Sums the payload of the asynchronous frame. Example: an M-Bus profile of Size 1 (21),
        /// diagnostics whose longest register is 4 bytes (5), no events, one APA register of 2
        /// bytes (3) and one M-Bus register with a 2-byte header and 4 data bytes (6) give 1 + 21 +
        /// 5 + 3 + 6 = 36.
        /// </summary>
        internal static int GetMaxAsynchronouseFrameDataSize(
            Device device, 
            ProfileSize profileSize, 
            Mbus mbus,
            Apa apa,
            ApaDiagnostic apaDiagnostic,
            ApaEvents apaEvents)
        {
            if (profileSize == null)
            {
                throw new ArgumentNullException("profileSize");
            }
            if (mbus == null)
            {
                throw new ArgumentNullException("mbus");
            }
            if (apa == null)
            {
                throw new ArgumentNullException("apa");
            }
            if (apaDiagnostic == null)
            {
                throw new ArgumentNullException("apaDiagnostic");
            }
            if (apaEvents == null)
            {
                throw new ArgumentNullException("apaEvents");
            }

            if (profileSize.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(profileSize.Number);
            }

            if (apaDiagnostic.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apaDiagnostic.Number);
            }

            if (apaEvents.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apaEvents.Number);
            }

            if (mbus.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(mbus.Number);
            }

            if (apa.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(apa.Number);
            }

            RegistersCollection registers = device.Registers;

            // The sum starts at one byte before any register is counted.
            int asynchronouseFrameData = 1;

            asynchronouseFrameData += WmbusHelpers.GetProfileSize(device, profileSize);

            // Only the longest listed diagnostic register counts, plus one byte. Entries 0x2F and
            // NoRegisterValue are skipped. If every entry is skipped, the single byte is still
            // added.
            if (apaDiagnostic.Value.Any())
            {
                int diagLength = 0;
                foreach (byte registerNumber in apaDiagnostic.Value)
                {
                    if (registerNumber != 0x2F && registerNumber != apaDiagnostic.NoRegisterValue)
                    {
                        IRegister register = registers.GetOrCreateRegister(registerNumber);
                        if (register.Length > diagLength)
                        {
                            diagLength = register.Length;
                        }
                    }
                }

                asynchronouseFrameData++;
                asynchronouseFrameData += diagLength;
            }

            // Works like diagnostics: one byte plus the longest register among the stored event
            // types.
            if (apaEvents.Value.StoredList.Any())
            {
                int eventsLength = 0;
                foreach (var type in apaEvents.Value.StoredList)
                {
                    // The event type is mapped back to its event code, and then to a register in
                    // 0x40–0x4F. A code outside GetRegisterNumber's switch throws
                    // ArgumentOutOfRangeException.
                    byte registerNumber = WmbusHelpers.GetRegisterNumber(DeviceEvents.EventCodesToTypesMap.Reverse[type]);
                    IRegister register = registers.GetOrCreateRegister(registerNumber);
                    if (register.Length > eventsLength)
                    {
                        eventsLength = register.Length;
                    }
                }

                asynchronouseFrameData++;
                asynchronouseFrameData += eventsLength;
            }

            // Unlike diagnostics, each APA entry adds its own byte plus its full length.
            foreach (byte registerNumber in apa.Value)
            {
                if (registerNumber != 0x2F)
                {
                    IRegister register = registers.GetOrCreateRegister(registerNumber);

                    asynchronouseFrameData++;
                    asynchronouseFrameData += register.Length;
                }
            }

            foreach (byte registerNumber in mbus.Value)
            {
                if (registerNumber != 0x2F && registerNumber != mbus.NoRegisterValue)
                {
                    // Every register named in the M-Bus list must implement IWmbusRegister, or the
                    // cast throws InvalidCastException.
                    IWmbusRegister register = (IWmbusRegister)registers.GetOrCreateRegister(registerNumber);

                    // By default this is the header, any LVar byte and the data length, so no
                    // separate byte is added here.
                    int length = register.GetMbusParameterLength();

                    asynchronouseFrameData += length;
                }
            }

            return asynchronouseFrameData;
        }

        /// <summary>
        /// Maps the sixteen event codes in the switch to consecutive register numbers 0x40 through
        /// 0x4F. Any other code throws ArgumentOutOfRangeException.
        /// </summary>
        private static byte GetRegisterNumber(EventCodes eventCode)
        {
            switch (eventCode)
            {
                case EventCodes.MagneticField:
                    return 0x40;
                case EventCodes.StrongLighting:
                    return 0x41;
                case EventCodes.DeviceRemoved:
                    return 0x42;

                case EventCodes.NoFlow:
                    return 0x43;
                case EventCodes.MinFlow:
                    return 0x44;
                case EventCodes.MaxFlow:
                    return 0x45;
                case EventCodes.ReverseFlow:
                    return 0x46;
                case EventCodes.WaterLeakage:
                    return 0x47;

                case EventCodes.ProcessorReset:
                    return 0x48;
                case EventCodes.TipError:
                    return 0x49;
                case EventCodes.LowBatteryVoltage:
                    return 0x4A;
                case EventCodes.WorkingTimeExceedBatteryLife:
                    return 0x4B;
                case EventCodes.BatteryPowerOverflow:
                    return 0x4C;
                case EventCodes.InvalidProcesorRegisterValue:
                    return 0x4D;
                case EventCodes.AccessError:
                    return 0x4E;
                case EventCodes.InstructionExecuted:
                    return 0x4F;
            }
            throw new ArgumentOutOfRangeException("eventCode");
        }
    }
}
