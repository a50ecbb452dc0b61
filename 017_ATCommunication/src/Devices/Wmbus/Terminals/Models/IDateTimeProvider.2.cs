/*
 * Exposes a nullable device date and time, plus INotifyPropertyChanged for watching it.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    public interface IDateTimeProvider : INotifyPropertyChanged
    {
        DateTime? DateAndTime { get; }
    }
}
