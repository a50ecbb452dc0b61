/*
 * Decodes a status byte into a set of status entries, each paired with the event types mapped to
 * its code. The constructor passes a StatusCodes value to Decode, which casts it to a byte, gets
 * StatusCodes values for that byte from EnumExtensionT, and builds one WmbusOmsStatusEntity per
 * value. The result is stored in Value, replacing nothing but being built fresh on each decode.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Status
{
public class WmbusOmsStatus
    {
        /// <summary>
        /// Static lookup from a status code to the event types it can raise; codes with no entry
        /// here decode with an empty event array.
        /// </summary>
        public static readonly Dictionary<WmbusOmsStatusCodes, HashSet<Types>> StatusCodesToEventsMap =
            new Dictionary<WmbusOmsStatusCodes, HashSet<Types>>
            {
                { WmbusOmsStatusCodes.MagneticField, new HashSet<Types> { Types.MagneticField, Types.MagneticFieldResponse, Types.MagneticFieldDone } },
                { WmbusOmsStatusCodes.LowBattery, new HashSet<Types> { Types.Battery } },
                { WmbusOmsStatusCodes.AnyAccessError, new HashSet<Types> { Types.GeneralError, Types.DeviceBlockProgramming } },
                { WmbusOmsStatusCodes.AnyApplicationError, new HashSet<Types> { Types.MaxFlow, Types.MinFlow, Types.NoFlow, Types.ReverseFlow, Types.WaterLeakage } },
                { WmbusOmsStatusCodes.IsPowerLow, new HashSet<Types> { Types.WorkingTimeExceedBatteryLife, Types.BatteryPowerOverflow, Types.TimerOverflow } },
                { WmbusOmsStatusCodes.UnstableTimingSource, new HashSet<Types> { Types.FrequencyCircuitStabilization, Types.UnstableTiming } }
            };

        public WmbusOmsStatus(StatusCodes status)
        {
            Decode(status);
        }

        public Dictionary<WmbusOmsStatusCodes, WmbusOmsStatusEntity> Value { get; internal set; }

        private void Decode(byte status)
        {
            var result = new Dictionary<WmbusOmsStatusCodes, WmbusOmsStatusEntity>();
            // The list is materialised once so the loop below can index it and read its Count.
            var enumValues = EnumExtensionT<StatusCodes>.GetValues(status).ToList();
            for (var i = 0; i < enumValues.Count; i++)
            {
                var currentStatus = new WmbusOmsStatusEntity
                {
                    Status = (WmbusOmsStatusCodes)enumValues[i]
                };

                HashSet<Types> eventTypes;
                // ToArray gives each entity its own array, so callers changing Events cannot alter
                // the shared static sets.
                currentStatus.Events = StatusCodesToEventsMap.TryGetValue(currentStatus.Status, out eventTypes)
                    ? eventTypes.ToArray() : new Types[0];

                // Dictionary.Add throws if the same status appears twice in the list.
                result.Add(currentStatus.Status, currentStatus);
            }

            Value = result;
        }

        private void Decode(StatusCodes status)
        {
            Decode((byte)status);
        }
    }
}
