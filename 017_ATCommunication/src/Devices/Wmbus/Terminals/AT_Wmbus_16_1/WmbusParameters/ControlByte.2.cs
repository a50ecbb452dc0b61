/*
 * Control flags covering all eight bits of a byte, so every byte value is a valid combination;
 * None means zero.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters
{
    [Flags]
    public enum ControlByte : byte
    {
        None = 0x00,
        RegisterDataRecording = 0x01,
        RegisterResetEvents = 0x02,
        RegisterRadioDataRead = 0x04,
        SaveVolume = 0x08,
        SaveRtc = 0x10,
        ResetStoredVolumes = 0x20,
        ResetStoredEvents = 0x40,
        TurnOnStorageMode = 0x80
    }
}
