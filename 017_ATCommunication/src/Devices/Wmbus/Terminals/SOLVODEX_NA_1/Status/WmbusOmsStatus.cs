/*
 * Turns a status byte into a dictionary of OMS status codes, each paired with the event types that
 * code stands for. The constructor casts the StatusCodes argument to a byte, and Decode asks
 * EnumExtensionT for the enum values found in that byte. Each value is cast to WmbusOmsStatusCodes
 * and looked up in the static StatusCodesToEventsMap. The result is stored in Value; a code with
 * no map entry gets an empty event array.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Status
{
    public class WmbusOmsStatus
    {
        /// <summary>
        /// This map is shared by every instance. Decode copies each set with ToArray, so entities
        /// get their own arrays. Codes without an entry here still appear in Value, with no events.
        /// </summary>
        public static readonly Dictionary<WmbusOmsStatusCodes, HashSet<Types>> StatusCodesToEventsMap =
            new Dictionary<WmbusOmsStatusCodes, HashSet<Types>>
            {
                {
                    WmbusOmsStatusCodes.ApplicationBusy, new HashSet<Types>
                        {
                            Types.UMAinVerHalted,
                            Types.PowerLogFileWrapAround,
                            Types.MBusLogFileWrapAround
                        }
                },
                {
                    WmbusOmsStatusCodes.AnyApplicationError, new HashSet<Types>
                        {
                            Types.PowerSupplyDisturbance
                        }
                },
                {
                    WmbusOmsStatusCodes.AbnormalDeviceOperation, new HashSet<Types>
                        {
                            Types.RemovedDeviceTransmittedHistory,
                            Types.HistoryEventEntryWrapAround
                        }
                },
                {
                    WmbusOmsStatusCodes.Error, new HashSet<Types>
                        {
                            Types.ConnectPowerInsteadOfBattery,
                            Types.PermanentError,
                            Types.TemporaryError,
                            Types.BatteryFailure,
                            Types.BackflowEvent
                        }
                },
                {
                    WmbusOmsStatusCodes.PowerLow, new HashSet<Types>
                        {
                            Types.PowerUpDevice,
                            Types.PowerDown,
                            Types.PermanentlyRemoveDevice
                        }
                },
                {
                    WmbusOmsStatusCodes.ManufacturerSpecific, new HashSet<Types>
                        {
                            Types.BackflowTemperatue,
                            Types.BacksiphonReading
                        }
                }
            };

        public WmbusOmsStatus(
            StatusCodes status)
        {
            // Value is only assigned inside Decode, so it is ready once construction ends.
            this.Decode(status);
        }

        public Dictionary<WmbusOmsStatusCodes, WmbusOmsStatusEntity> Value { get; internal set; }

        /// <summary>
        /// The cast at each step keeps the numeric value, so a StatusCodes member becomes the
        /// WmbusOmsStatusCodes member with the same number.
        /// </summary>
        private void Decode(byte status)
        {
            Dictionary<WmbusOmsStatusCodes, WmbusOmsStatusEntity> statusRegisters = new Dictionary<WmbusOmsStatusCodes, WmbusOmsStatusEntity>();

            //bitmask
            IList<StatusCodes> aStatus = EnumExtensionT<StatusCodes>.GetValues(status).ToList();

            for (int i = 0; i < aStatus.Count; i++)
            {
                WmbusOmsStatusEntity statusRegister = new WmbusOmsStatusEntity
                {
                    Status = (WmbusOmsStatusCodes)aStatus[i]
                };

                HashSet<Types> eventsSet;

                // If TryGetValue finds no entry, Events is an empty array, never null.
                statusRegister.Events = StatusCodesToEventsMap.TryGetValue(statusRegister.Status, out eventsSet)
                    ? eventsSet.ToArray()
                    : new Types[] { };

                // Dictionary.Add throws ArgumentException if the same code comes up twice, and
                // that escapes the constructor.
                statusRegisters.Add(statusRegister.Status, statusRegister);
            }

            this.Value = statusRegisters;
        }

        /// <summary>
        /// Routes the constructor's enum argument to the byte overload, which does the work.
        /// </summary>
        private void Decode(StatusCodes status)
        {
            this.Decode((byte)status);
        }
    }
    /// <summary>
    /// Holds one decoded status code and the event types mapped to it.
    /// </summary>
    public class WmbusOmsStatusEntity
    {
        public WmbusOmsStatusCodes Status { get; internal set; }

        public IEnumerable<Types> Events { get; internal set; }

        public override string ToString()
        {
 	         // Only the status code is shown; Events is left out.
 	         return string.Format("Status: {0}", this.Status);
        }
    }
}
