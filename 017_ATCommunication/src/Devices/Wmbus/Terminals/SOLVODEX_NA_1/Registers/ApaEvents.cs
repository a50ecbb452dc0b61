/*
 * A writable register holding a 16-bit field that selects events. Data.ApaEvents does the bit
 * work, and DeviceEvents.EventCodesToTypesMap translates between device event codes and event
 * types in both directions.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;
using System.Linq;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Events whose registers are sent in the asynchronous frame (register 0x26): a 16-bit mask of event codes.
    /// </summary>
    public class ApaEvents : WmbusRegister<Data.ApaEvents>
    {
        internal ApaEvents() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_16_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.ApaEvents; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        public override Data.ApaEvents OnDecode(Parameter parameter)
        {
            var value = new Data.ApaEvents();
            // Decoding uses the Forward map, which turns each device code into an event type.
            value.Decode(parameter.Data, e => DeviceEvents.EventCodesToTypesMap.Forward[e]);
            return value;
        }

        protected override byte[] OnEncode(Data.ApaEvents value)
        {
            if (value == null)
            {
                // A null value is rejected before anything is encoded.
                throw new ArgumentNullException("value");
            }
            // The Reverse map turns each event type back into its code. The resulting bytes are
            // loaded into Parameter, and its Data is returned.
            Parameter.Decode(value.Encode(t => DeviceEvents.EventCodesToTypesMap.Reverse[t]));
            return Parameter.Data;
        }
    }
}
