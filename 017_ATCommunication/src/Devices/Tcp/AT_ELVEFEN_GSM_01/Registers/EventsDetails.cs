/*
 * Decodes a virtual, read-only register of per-event records into EventDetails objects. It then
 * copies their dates and counts onto the alarms defined by the DeviceActualEvents table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Registers;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using Apt.Utils.Conversion;
using AT.Events;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class EventsDetails : Register<EventDetails[]>
	{
		public override byte Length
		{
			// 0xD0 is 208 bytes, which is sixteen 13-byte records.
			get { return 0xD0; }
			set{ }
		}

		public override byte Number { get { return 0xFF; } }

		public override bool IsReadOnly { get { return true; } }

        internal override bool IsVirtualRegister { get { return true; } }

		protected override EventDetails[] OnDecode(byte[] data)
		{
			List<EventDetails> result = new List<EventDetails>();
			byte n = 0;
			// The counter n keeps each record's position even when empty records (Quantity 0) are
			// dropped, so every kept record retains its slot number.
			for(int index = 0; index < data.Length; index+=13)
			{
				EventDetails v = new EventDetails(n, data.GetSubArray(index, 13));
				v.Decode();
				if (v.Quantity > 0)
					result.Add(v);
				n++;
			}
			return result.ToArray();
		}

		protected override byte[] OnEncode(EventDetails[] value)
		{
			// Encoding is not supported because the register is read-only.
			throw new NotSupportedException();
		}

        internal override bool HasAlarmDetails
        {
            get
            {
                return true;
            }
        }

        internal override void SetAlarmDetails(EventsCollection collection)
        {
            if (this.Value == null)
                return;

            foreach (var v in this.Value)
            {
                // Each record's number becomes a single-bit event code, so record 3 gives mask 8;
                // records whose mask is not in the shared table are skipped.
                Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes mask = (Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes)(1 << v.Number);
                AT.Events.EventTypeDevicePathPair eventTypeCode;
                if (DeviceActualEvents.EventsConfiguration.TryGetValue(mask, out eventTypeCode))
                {
                    var alarm = collection.GetOrCreateAlarm(eventTypeCode);

                    alarm.FirstOccurenceStartDate = v.FirstOccurence;
                    alarm.LastOccurenceEndDate = v.LastOccurence;
                    alarm.Count = v.Count;
                    alarm.Occurred = true;
                    alarm.IsCurrent = true;
                }
            }
        }
	}
}
