/*
 * Describes a terminal device: it decodes a FrameBase, exposes its registers and the registers and
 * events it offers, time synchronization thresholds, configuration security and an error with
 * HasError, builds reads for a given date, and can be cleared.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Frames;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Models.Devices;
using AT.Models.Events;

namespace AT.Communication.Interfaces
{
    public interface ITerminalDevice
    {
        void Decode(FrameBase frame);
        TimeSpan TimeSynchronizationThreshold { get; }
        TimeSpan DefaultSynchronizationThreshold { get; }
        TypeOfConfigurationSecurity ConfigurationSecurity { get; }
        ICollection<byte> AvailablesRegisters { get; }
        RegistersCollection Registers { get; }
        ICollection<byte> AvailableRegistersToAlarms { get; }
        IEnumerable<Types> AvailableEvents { get; }
        Exception Error { get; }
        bool HasError { get; }

        ReadData[] GetReads(DateTime readDate);

        void Clear();
    }
}
