/*
 * Wraps a read-only byte register flagged as an event. Through HasAlarmDetails it takes part in
 * filling alarms, using the event-configuration provider passed in at construction to look up the
 * alarm's configuration.
 */
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  /// <summary>
  /// Brown-out reset counter; the count is written into the ResetBor alarm.
  /// </summary>
  public class BorAmount : RegisterByte {
    private readonly IEventTypeConfigurationProvider _deviceEvents;

    /// <summary>
    /// A provider is required because SetAlarmDetails resolves the alarm type through it.
    /// </summary>
    internal BorAmount(IEventTypeConfigurationProvider deviceEvents) {
      if (deviceEvents == null)
        throw new ArgumentNullException("deviceEvents");

      _deviceEvents = deviceEvents;
    }

    public override byte Number {
      get { return RegisterCodes.BorAmount; }
    }

    public override bool IsReadOnly { get { return true; } }

    internal override bool HasAlarmDetails { get { return true; } }

    internal override void SetAlarmDetails(EventsCollection collection) {
      // GetOrCreateAlarm lets this register and BorFirstOccurence fill the same ResetBor alarm in
      // either order. CheckCount is set alongside the count.
      var alarm = collection.GetOrCreateAlarm(_deviceEvents.EventConfiguration(Types.ResetBor));
      alarm.Count = Value;
      alarm.CheckCount = true;
    }

    public override bool IsEvent { get { return true; } }
  }
}
