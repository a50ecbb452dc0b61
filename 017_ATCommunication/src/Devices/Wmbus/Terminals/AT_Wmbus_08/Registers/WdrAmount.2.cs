/*
 * Read-only one-byte event register 0x1C whose value becomes the count of the leak-suspicion
 * alarm, with count checking switched on.
 */
using System;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
	public class WdrAmount : RegisterByte
	{
		private readonly IEventTypeConfigurationProvider _deviceEvents;

		internal WdrAmount(IEventTypeConfigurationProvider deviceEvents)
		{
			if (deviceEvents == null)
				throw new ArgumentNullException("deviceEvents");
			_deviceEvents = deviceEvents;
		}

		public override byte Number
		{
			get { return 0x1C; }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		internal override bool HasAlarmDetails
		{
			get { return true; }
		}

		internal override void SetAlarmDetails(EventsCollection collection)
		{
			// The alarm is looked up through the event configuration the provider returns for leak
			// suspicion, which is why the constructor refuses a null provider.
			var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.LeakSuspicion));

			alarm.Count = Value;
			alarm.CheckCount = true;
		}

		public override bool IsEvent
		{
			get { return true; }
		}
	}
}
