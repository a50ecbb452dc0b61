/*
 * Reads a read-only date-time register for the ResetBor event and stores it as the
 * first-occurrence start date of the ResetBor alarm. That alarm is shared with BorAmount through
 * GetOrCreateAlarm, so both registers add their part to one alarm object.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases;
using AT.Events;
using AT.Models.Events;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class BorFirstOccurence : RegisterReadonlyDateTime {
    private readonly IEventTypeConfigurationProvider _deviceEvents;

    internal BorFirstOccurence(IEventTypeConfigurationProvider deviceEvents) {
      if (deviceEvents == null)
        throw new ArgumentNullException("deviceEvents");

      _deviceEvents = deviceEvents;
    }

    public override byte Number { get { return RegisterCodes.BorFirstOccurence; } }

    internal override bool HasAlarmDetails { get { return true; } }

    internal override void SetAlarmDetails(EventsCollection collection) {
      // Without a decoded date the alarm is not created or touched, so its first-occurrence fields
      // and flag stay as they were.
      if (Value == null)
        return;

      var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ResetBor));
      alarm.FirstOccurenceStartDate = Value.DateAndTime;
      alarm.CheckFirstOccurenceStartDate = true;
    }

    public override bool IsEvent { get { return true; } }
  }
}
