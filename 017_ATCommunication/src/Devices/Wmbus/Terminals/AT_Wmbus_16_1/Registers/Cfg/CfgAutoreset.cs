/*
 * Maps the 4-byte register 164 to Data.CfgAutoreset. Bytes 0–1 hold the ResetAfter count and bytes
 * 2–3 hold a bitmap of event codes, and both use the same byte-order flag in each direction.
 * Decoding expands the bitmap into EventCodes and turns each into an event type through
 * DeviceEvents.EventCodesToTypesMap.Forward. Encoding checks ResetAfter, maps the types back
 * through Reverse and packs them into a bitmap again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgAutoreset : Register<Data.CfgAutoreset>
    {
        /// <summary>
        /// This equals ushort.MaxValue, so only the lower bound can actually reject a ResetAfter
        /// value.
        /// </summary>
        public ushort MaxResetAfter
        {
            get { return 65535; }
        }

        public ushort MinResetAfter
        {
            get { return 2; }
        }

        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override byte Number
        {
            get { return 164; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override Data.CfgAutoreset OnDecode(byte[] data)
        {
            Data.CfgAutoreset registerValue = new Data.CfgAutoreset();

            // ResetAfter is taken from the first two bytes, and the event bitmap from the next
            // two.
            registerValue.ResetAfter = BitConverterExtension.ToUInt16(data, 0, true);

            ushort eventCodesBitmap = BitConverterExtension.ToUInt16(data, 2, true);

            EnumExtensionT<EventCodes>.GetValues(eventCodesBitmap);
            registerValue.EventsToReset = (
                from eventCode in EnumExtensionT<EventCodes>.GetValues(eventCodesBitmap)
                let eventType = DeviceEvents.EventCodesToTypesMap.Forward[eventCode]
                select eventType)
                .ToList();

            return registerValue;
        }

        protected override void ValidateOnEncode(Data.CfgAutoreset value)
        {
            // Rejects a ResetAfter of 0 or 1. Every other ushort value lies inside 2..65535 and
            // passes.
            ValidationUtils.ThrowIfIsOutOfRange(MinResetAfter, MaxResetAfter, value.ResetAfter);
        }

        protected override byte[] OnEncode(Data.CfgAutoreset value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // If EventsToReset is null, the bitmap stays 0, so no events are selected and the call
            // does not fail.
            ushort eventCodesBitmap = 0;

            if (value.EventsToReset != null)
            {
                IEnumerable<EventCodes> eventCodesEnumerable =
                    from eventType in value.EventsToReset
                    let eventCode = DeviceEvents.EventCodesToTypesMap.Reverse[eventType]
                    select eventCode;
                eventCodesBitmap = EnumExtensionT<EventCodes>.ToUInt16(eventCodesEnumerable);
            }


            // Output layout is bytes 0–1 for ResetAfter and bytes 2–3 for the event bitmap,
            // matching the offsets read in OnDecode.
            byte[] resultData = new byte[4];
            BitConverterExtension.GetBytes(value.ResetAfter, true, resultData, 0);
            BitConverterExtension.GetBytes(eventCodesBitmap, true, resultData, 2);
            return resultData;
        }

        /// <summary>
        /// Exposes the shared static list of events from DeviceEvents. It is the same for every
        /// instance.
        /// </summary>
        public IEnumerable<Types> AvailableEvents
        {
            get { return DeviceEvents.StaticAvailableEvents; }
        }
    }
}
