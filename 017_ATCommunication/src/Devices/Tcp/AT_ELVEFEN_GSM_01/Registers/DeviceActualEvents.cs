/*
 * Reads register 7, a read-only set of event codes the device reports as ongoing, and turns it
 * into a numeric parameter and into alarm entries. The static table maps each known device event
 * code to an event type. EventsDetails reuses that same table to attach dates and counts to those
 * alarms. SetAlarmDetails marks each matching alarm as occurred and current, and codes absent from
 * the table produce no alarm.
 */
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Models.Events;
using AT.Events;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
	public class DeviceActualEvents : RegisterEvents
	{
		#region Overrides of Register

		public override byte Number { get { return 7; } }

		public override bool IsReadOnly { get { return true; } }

		public override AT.Models.Parameters.ParameterBase[] GetParameters()
		{
			return new AT.Models.Parameters.ParameterBase[]
						{
							new AT.Models.Parameters.Numeric(AT.Models.Parameters.Types.DevicesOngoingEvents, this.Events)
						};
		}

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }
		#endregion

		#region Overrides of RegisterEvents
		/// <summary>
		/// EventsDetails looks codes up in this table as 1 &lt;&lt; record number, so the keys are
		/// matched there as single-bit values. BatteryFailure and RamFailure both map to
		/// MemoryFailure, so either code lands on the same alarm.
		/// </summary>
		internal static readonly EventsTypesCollection<Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes> EventsConfiguration = new EventsTypesCollection<Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes>
                                                                                                                                  {
                                                                                                                                      { Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes.BatteryFailure, new EventTypeDevicePathPair(Types.MemoryFailure) },
                                                                                                                                      { Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes.DeviceFailure, new EventTypeDevicePathPair(Types.DeviceFailure) },
                                                                                                                                      { Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes.DischargeLevelAlarm, new EventTypeDevicePathPair(Types.BatteryDischargeLevelExceeded) },
                                                                                                                                      { Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes.RamFailure, new EventTypeDevicePathPair(Types.MemoryFailure) },
                                                                                                                                      { Protocols.AT_ELVEFEN_GSM_01.Commands.Data.EventCodes.BoardFailure, new EventTypeDevicePathPair(Types.BoardFailure) },
                                                                                                                                  };

	    internal override bool HasAlarmDetails
	    {
	        get { return true; }
	    }

	    internal override void SetAlarmDetails(EventsCollection collection)
		{
			// With no decoded value, the collection is left untouched.
			if (Value == null)
				return;

			foreach (var v in Value)
			{
				EventTypeDevicePathPair eventTypeCode;
				// Codes that are missing from the table are skipped without any error.
				if (EventsConfiguration.TryGetValue(v, out eventTypeCode))
				{
					var alarm = collection.GetOrCreateAlarm(eventTypeCode);

					// Only these two flags are set here; first and last dates and the count are
					// filled in by EventsDetails.
					alarm.Occurred = true;
					alarm.IsCurrent = true;
				}
			}
		}
		#endregion
	}
}
