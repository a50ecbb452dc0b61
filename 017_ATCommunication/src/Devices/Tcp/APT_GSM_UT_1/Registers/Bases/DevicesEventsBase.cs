/*
 * Decodes a 4-byte device event register into a raw 32-bit code plus a list of event types, one
 * per set flag bit. Subclasses supply the register number and access mode. Decoding fills both
 * EventsCode and Events. Encoding writes back only EventsCode, so the Events list has no effect on
 * what is sent.
 */
using AT.Communication.Registers;
using System;
using System.Collections.Generic;
using AT.Models.Events;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
    /// <summary>
    /// Base for event-status registers whose value pairs the raw code with the decoded events; each
    /// subclass supplies its Number and IsReadOnly.
    /// </summary>
    public abstract class DevicesEventsBase : Register<AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.DeviceEvents>
    {
        public override byte Length
        {
            get { return 4; }
            set { }
        }

        protected override AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.DeviceEvents OnDecode(byte[] data)
        {
            byte byte3 = data[3];
            byte byte2 = data[2];
            byte byte1 = data[1];
            byte byte0 = data[0];

            AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.DeviceEvents result = new AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.DeviceEvents();

            // Byte 0 is the most significant byte. For example, data {0x00,0x01,0x02,0x05} gives
            // 0x00010205. Byte 0 only contributes to this code and maps to no event.
            result.EventsCode = ((uint)byte0 << 24) | ((uint)byte1 << 16) | ((uint)byte2 << 8) | byte3;


            List<Types> r = new List<Types>();
            result.Events = r;

            // Byte 3 low nibble: bits 0x01 to 0x08 are external events 1 to 4. With byte3 = 0x05
            // the list gets ExternalEvent1 and ExternalEvent3.
            if ((byte3 & 0x01) > 0) { r.Add(Types.ExternalEvent1); }
            if ((byte3 & 0x02) > 0) { r.Add(Types.ExternalEvent2); }
            if ((byte3 & 0x04) > 0) { r.Add(Types.ExternalEvent3); }
            if ((byte3 & 0x08) > 0) { r.Add(Types.ExternalEvent4); }

            // Byte 2: bit 0x04 maps to no event. With byte2 = 0x02 only InterfaceLeak is added.
            if ((byte2 & 0x01) > 0) { r.Add(Types.LimitExceed); }
            if ((byte2 & 0x02) > 0) { r.Add(Types.InterfaceLeak); }
            if ((byte2 & 0x08) > 0) { r.Add(Types.PinMeasureFailure); }
            if ((byte2 & 0x10) > 0) { r.Add(Types.OutOfGrid); }
            if ((byte2 & 0x20) > 0) { r.Add(Types.PinMeasureError); }
            if ((byte2 & 0x40) > 0) { r.Add(Types.ModemCommunicationError); }
            if ((byte2 & 0x80) > 0) { r.Add(Types.ModemSimCardError); }

            // Byte 1: only the three low bits are mapped. With byte1 = 0x01 only
            // ModemRegistrationError is added.
            if ((byte1 & 0x01) > 0) { r.Add(Types.ModemRegistrationError); }
            if ((byte1 & 0x02) > 0) { r.Add(Types.ModemConnectionError); }
            if ((byte1 & 0x04) > 0) { r.Add(Types.PrimaryProtocolError); }

            return result;
        }

        protected override byte[] OnEncode(AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data.DeviceEvents value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Inverse of the EventsCode packing in OnDecode, most significant byte first. For
            // example, 0x00010205 becomes {0x00,0x01,0x02,0x05}.
            return new[]
            {
                (byte)(value.EventsCode >> 24),
                (byte)(value.EventsCode >> 16),
                (byte)(value.EventsCode >> 8),
                (byte)value.EventsCode
            };
        }
    }
}
