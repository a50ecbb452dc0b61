/*
 * Converts between a set of enabled device events and a 4-byte event-enable mask, where only bytes
 * 1 and 2 carry flags. AvailableEvents drives both directions. Decoding drops any set bit whose
 * event is not available. ValidateOnEncode rejects values containing events outside
 * AvailableEvents. The bit positions match the status layout in DevicesEventsBase, minus the
 * external events and PrimaryProtocolError.
 */
using AT.Communication.Registers;
using Apt.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Events;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
    public abstract class DevicesEventsEnableBase : Register<IEnumerable<Types>>
    {
        /// <summary>
        /// Virtual so a subclass can narrow the events it supports. A new array is built on every
        /// access. Both AddEvent and ValidateOnEncode read this list.
        /// </summary>
        public virtual IEnumerable<Types> AvailableEvents => new[]
        {
            Types.LimitExceed,
            Types.InterfaceLeak,
            Types.PinMeasureFailure,
            Types.OutOfGrid,
            Types.PinMeasureError,
            Types.ModemCommunicationError,
            Types.ModemSimCardError,
            Types.ModemRegistrationError,
            Types.ModemConnectionError,
        };

        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Bytes 0 and 3 are not read. Each set bit is added only if AvailableEvents contains its
        /// event.
        /// </summary>
        protected override IEnumerable<Types> OnDecode(byte[] data)
        {
            byte byte2 = data[2];
            byte byte1 = data[1];

            List<Types> result = new List<Types>();

            if ((byte2 & 0x01) > 0) { AddEvent(result, Types.LimitExceed); }
            if ((byte2 & 0x02) > 0) { AddEvent(result, Types.InterfaceLeak); }
            if ((byte2 & 0x08) > 0) { AddEvent(result, Types.PinMeasureFailure); }
            if ((byte2 & 0x10) > 0) { AddEvent(result, Types.OutOfGrid); }
            if ((byte2 & 0x20) > 0) { AddEvent(result, Types.PinMeasureError); }
            if ((byte2 & 0x40) > 0) { AddEvent(result, Types.ModemCommunicationError); }
            if ((byte2 & 0x80) > 0) { AddEvent(result, Types.ModemSimCardError); }

            if ((byte1 & 0x01) > 0) { AddEvent(result, Types.ModemRegistrationError); }
            if ((byte1 & 0x02) > 0) { AddEvent(result, Types.ModemConnectionError); }

            return result;
        }

        /// <summary>
        /// A null value gives four zero bytes. Events with no case in the switch set no bit, and
        /// repeated events just set the same bit again. Example: {LimitExceed,
        /// ModemConnectionError} gives {0x00,0x02,0x01,0x00}.
        /// </summary>
        protected override byte[] OnEncode(IEnumerable<Types> value)
        {
            byte[] result = new byte[4];
            if (value != null)
            {
                byte byte2 = 0;
                byte byte1 = 0;

                foreach (var eventType in value)
                {
                    switch (eventType)
                    {
                        case Types.LimitExceed: byte2 |= 0x01; break;
                        case Types.InterfaceLeak: byte2 |= 0x02; break;
                        case Types.PinMeasureFailure: byte2 |= 0x08; break;
                        case Types.OutOfGrid: byte2 |= 0x10; break;
                        case Types.PinMeasureError: byte2 |= 0x20; break;
                        case Types.ModemCommunicationError: byte2 |= 0x40; break;
                        case Types.ModemSimCardError: byte2 |= 0x80; break;

                        case Types.ModemRegistrationError: byte1 |= 0x01; break;
                        case Types.ModemConnectionError: byte1 |= 0x02; break;
                    }
                }

                // Bytes 0 and 3 stay zero from the array allocation.
                result[2] = byte2;
                result[1] = byte1;
            }
            return result;
        }

        /// <summary>
        /// Throws on the first item not listed in AvailableEvents. A null value passes, matching
        /// OnEncode's all-zero output for null.
        /// </summary>
        protected override void ValidateOnEncode(IEnumerable<Types> value)
        {
            if (value != null)
            {
                IEnumerable<Types> availableEvents = AvailableEvents;
                foreach (var item in value)
                {
                    ValidationUtils.ThrowIfIsOutOfRange(availableEvents, item);
                }
            }
        }

        /// <summary>
        /// Filters decoded bits through AvailableEvents, so a subclass with a narrower list never
        /// reports the events it excludes.
        /// </summary>
        private void AddEvent(List<Types> list, Types eventType)
        {
            if (AvailableEvents.Contains(eventType))
                list.Add(eventType);
        }
    }
}
