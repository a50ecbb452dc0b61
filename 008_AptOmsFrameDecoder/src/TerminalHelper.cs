/*
 * Creates the terminal object that FrameDecoder decodes with. Ultrimis, APT_WMBUS_NA_1 and the two
 * APT_ELF2_1 variants are built directly. Any other type goes to the library's generic
 * DeviceBase.GetDevice factory. Each terminal gets a new Aes engine and the caller's key. The
 * method returns null for types it cannot build, and FrameDecoder turns that into
 * UnsupportedDeviceException.
 */
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Devices.Wmbus.Terminals.APT_ELF2_1;
using AT.Communication.Exceptions;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Platforms.Cryptography;
using System;
using System.Text;

namespace Apt.OmsFrame.Decoder
{
    static class TerminalHelper
    {
        public static TerminalDeviceBase CreateTerminal(Types type, byte[] cryptographicKey)
        {
            switch (type)
            {
                case Types.Ultrimis:
                    return new AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Device(new Aes(), cryptographicKey);
                case Types.AptWmbusNa1:
                    // Uses the decoder's own subclass, which tolerates failed date and serial
                    // number reads, with a five-day time synchronization threshold.
                    return new Apt.OmsFrame.Decoder.Devices.APT_WMBUS_NA_1.Device(TimeSpan.FromDays(5), new Aes(), cryptographicKey);
                case Types.AptElf21:
                    // Device here resolves to the APT_ELF2_1 terminal through the using directive.
                    // The two cases differ only in the model value.
                    return new Device(AptElf21.NornelinElf21x, new Aes(), cryptographicKey);
                case Types.AptElf21Sn:
                    return new Device(AptElf21.NornelinElf21xv, new Aes(), cryptographicKey);
                default:
                    TerminalDeviceBase device;
                    try
                    {
                        // Any exception from the factory, or a result that is not a
                        // TerminalDeviceBase, ends up as null.
                        device = DeviceBase.GetDevice(default(SoftwareType), type, new Aes(), cryptographicKey) as TerminalDeviceBase;
                    }
                    catch (Exception)
                    {
                        device = null;
                    }
                    return device;
                    }
            }
    }
}
