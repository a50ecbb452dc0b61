/*
 * Computes byte sizes for wM-Bus data records and for the largest asynchronous frame this terminal
 * can send. GetDrhLength and its variants count header bytes of a Parameter, and WmbusRegister
 * uses them to report each register's full record length. GetMaxAsynchronouseFrameDataSize adds up
 * the status byte, the profile, the largest diagnostic and event registers, every optional
 * register and every M-Bus record, reading their lengths from the device's register set. The two
 * public entry points validate their arguments, take that data size, and pass it to
 * WmbusFrameAvailableDataLengthProvider to get a total frame length or an encrypted block count.
 */
using System;
using System.Linq;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Helpers;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using Apt.Utils.Conversion;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    public static class WmbusHelpers
    {
        /// <summary>
        /// Counts the record header: one DIF byte plus its DIFE bytes when a DIB exists, and one
        /// VIF byte plus its VIFE bytes when a VIB exists. Example: a DIB with one DIFE and a VIB
        /// with no VIFE give 1 + 1 + 1 = 3.
        /// </summary>
        internal static int GetDrhLength(Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            int result = 0;
            if (parameter.DIB != null)
            {
                result++;
                if (parameter.DIB.Dife != null)
                {
                    result += parameter.DIB.Dife.Length;
                }
            }

            if (parameter.VIB != null)
            {
                result++;
                if (parameter.VIB.Vife != null)
                {
                    result += parameter.VIB.Vife.Length;
                }
            }

            return result;
        }

        /// <summary>
        /// Adds one byte for the length marker that precedes the data of a variable-length record,
        /// so the count covers everything before the data itself.
        /// </summary>
        internal static int GetDrhWithLVarLength(Parameter parameter)
        {
            int result = GetDrhLength(parameter);
            if (parameter.DIB.DataField.Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
            {
                result++;
            }

            return result;
        }

        internal static int GetDrhLength(IWmbusRegister wmbusRegister)
        {
            return GetDrhLength(wmbusRegister.Parameter);
        }

        /// <summary>
        /// Full record size: header, optional length marker, and the register's own data length.
        /// </summary>
        internal static int GetDrhWithDataLength(IWmbusRegister wmbusRegister)
        {
            int result = GetDrhWithLVarLength(wmbusRegister.Parameter);
            result += ((IRegister)wmbusRegister).Length;
            return result;
        }

        /// <summary>
        /// Both register-value checks and argument checks are repeated here so a missing value is
        /// reported with its register number before any size is computed.
        /// </summary>
        public static int GetMaxSizeOfAsynchronouseFrame(Device device, ProfileSize profileSize, Mbus mbus, Apa apa, ApaDiagnostic apaDiagnostic, ApaEvents apaEvents)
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

            var asynchronouseFrameDataLength = GetMaxAsynchronouseFrameDataSize(device, profileSize, mbus, apa, apaDiagnostic, apaEvents);
            // The data size is wrapped with the short application header; the provider turns it
            // into a whole frame length.
            var totalFrameLength = WmbusFrameAvailableDataLengthProvider.GetWmbusFrameLenght(AppDataHeaderType.Short, true, asynchronouseFrameDataLength, true);
            return totalFrameLength;
        }

        /// <summary>
        /// Uses the same data size as the frame-length method but asks the provider how many
        /// encrypted blocks it occupies.
        /// </summary>
        public static int GetMaxEncryptedBlocksCountOfAsynchronousFrame(Device device, ProfileSize profileSize, Mbus mbus, Apa apa, ApaDiagnostic apaDiagnostic, ApaEvents apaEvents)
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

            var asynchronouseFrameDataLength = GetMaxAsynchronouseFrameDataSize(device, profileSize, mbus, apa, apaDiagnostic, apaEvents);
            var totalBlocksCount = WmbusFrameAvailableDataLengthProvider.GetBlocksCount(AppDataHeaderType.Short, true, asynchronouseFrameDataLength);
            return totalBlocksCount;
        }

        /// <summary>
        /// Expects profileSize.Value to be non-null; both public callers check that first. A size
        /// of zero yields zero bytes for either profile type, and any other profile type throws.
        /// </summary>
        private static int GetProfileSize(Device device, ProfileSize profileSize)
        {
            if (profileSize == null)
            {
                throw new ArgumentNullException("profileSize");
            }

            var registers = device.Registers;
            if (profileSize.Value.Type == ProfileTypes.Apa)
            {
                if (profileSize.Value.Size > 0)
                {                    
                    // Profile registers are numbered from 0xF0 upward by size; for example, size 3
                    // selects register 0xF2.
                    var byteNumber = (byte)(0xF0 + (profileSize.Value.Size - 1));
                    var apaProfileRegister = registers.GetOrCreateRegister(byteNumber);
                    // One extra byte is counted ahead of the register's data, as for the other
                    // optional registers below.
                    return 1 + apaProfileRegister.Length;
                }
                else
                {
                    return 0;
                }
            }
            else if (profileSize.Value.Type == ProfileTypes.Ama)
            {
                if (profileSize.Value.Size > 0)
                {
                    // Fixed 21 bytes for the first entry and 4 more for each further one; for
                    // example, size 3 gives 21 + 2 * 4 = 29.
                    var fixedSize = 21;
                    if (profileSize.Value.Size > 1)
                    {
                        fixedSize += (profileSize.Value.Size - 1) * 4;
                    }

                    return fixedSize;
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

        internal static int GetMaxAsynchronouseFrameDataSize(Device device, ProfileSize profileSize, Mbus mbus, Apa apa, ApaDiagnostic apaDiagnostic, ApaEvents apaEvents)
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

            var registers = device.Registers;
            // Running total begins with one byte for the status field.
            int maxLengthOfAsynchouseteFrame = 1; //Status field
            maxLengthOfAsynchouseteFrame += GetProfileSize(device, profileSize);

            // Only the largest diagnostic register is counted, plus one byte ahead of it, as the
            // frame holds room for a single diagnostic entry. Example: diagnostic registers of 2
            // and 4 bytes add 1 + 4 = 5.
            if (apaDiagnostic.Value.Any())
            {
                var maxDataLength = 0;
                foreach (var registerByte in apaDiagnostic.Value)
                {
                    // Entries equal to 47 or to the register's NoRegisterValue are skipped and add
                    // nothing.
                    if (registerByte == 47 || registerByte == apaDiagnostic.NoRegisterValue)
                    {
                        continue;
                    }
                    
                    var costRegister = registers.GetOrCreateRegister(registerByte);
                    if (costRegister.Length > maxDataLength)
                    {
                        maxDataLength = costRegister.Length;
                    }
                }

                maxLengthOfAsynchouseteFrame += 1 + maxDataLength;
            }

            // Events are sized the same way: each stored event type is mapped back to its event
            // code and then to its register number, and only the largest register counts. An event
            // code outside GetRegisterNumber's switch throws ArgumentOutOfRangeException here.
            if (apaEvents.Value.StoredList.Any())
            {
                var maxDataLength = 0;
                foreach (var evnt in apaEvents.Value.StoredList)
                {
                    var apaEventRegisterNumber = GetRegisterNumber(DeviceEvents.EventCodesToTypesMap.Reverse[evnt]);
                    var eventsRegister = registers.GetOrCreateRegister(apaEventRegisterNumber);
                    if (eventsRegister.Length > maxDataLength)
                    {
                        maxDataLength = eventsRegister.Length;
                    }
                }

                maxLengthOfAsynchouseteFrame += 1 + maxDataLength;
            }

            // Unlike diagnostics and events, every optional register is counted, each as one byte
            // plus its data length.
            foreach (var registerByte in apa.Value)
            {
                if (registerByte == 47)
                {
                    continue;
                }

                var optionalRegister = registers.GetOrCreateRegister(registerByte);
                maxLengthOfAsynchouseteFrame += 1 + optionalRegister.Length;
            }
            
            foreach (var registerByte in mbus.Value)
            {
                if (registerByte == 47 || registerByte == mbus.NoRegisterValue)
                {
                    continue;
                }

                // The cast throws InvalidCastException if the register at that number is not a
                // wM-Bus register.
                var mbusRegister = (IWmbusRegister)registers.GetOrCreateRegister(registerByte);
                // Each M-Bus register contributes its whole record: header, any length marker, and
                // data.
                var registerParameterLen = mbusRegister.GetMbusParameterLength();
                maxLengthOfAsynchouseteFrame += registerParameterLen;
            }

            return maxLengthOfAsynchouseteFrame;
        }

        /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="eventCode"/> value is -not- in available ranges.</exception>
        private static byte GetRegisterNumber(EventCodes eventCode)
        {
            // Sixteen event codes map to consecutive register numbers 0x40 to 0x4F in the order
            // listed; any other code throws.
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
                default:
                    throw new ArgumentOutOfRangeException("eventCode");
            }
        }
    }
}
