/*
 * Exposes a nullable device date and time, with INotifyPropertyChanged for listeners.
 */
using System;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public interface IDateTimeProvider :INotifyPropertyChanged
    {
        DateTime? DateAndTime { get; }
    }
}
