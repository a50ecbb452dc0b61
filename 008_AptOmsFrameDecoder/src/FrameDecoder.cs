/*
 * Decodes one wireless M-Bus frame into read data. TerminalHelper builds a terminal for the device
 * type. FrameDecoder then sets the radio number, software version and key on it, and decodes a
 * Frame built with the same key. APT_WMBUS_NA_1 terminals get their reads through a separate
 * GetReads overload of this class; every other terminal uses its own GetReads.
 */
using Apt.OmsFrame.Decoder.Devices.APT_WMBUS_NA_1;
using Apt.OmsFrame.Decoder.Exceptions;
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1;
using AT.Communication.Devices.Wmbus.Terminals.Ultrimis;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Reads;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Reads;
using AT.Platforms.Cryptography;
using Torroza.Models.Terminals;
using System;
using System.Linq;

namespace Apt.OmsFrame.Decoder
{
    public partial class FrameDecoder : IFrameDecoder
    {
        public ReadData[] GetDeviceReads(uint radioNumber, int deviceType, byte[] frame, byte[] aesKey, DateTime? readsDate = null)
        {
            try
            {
                // When aesKey is null, a new 16-byte array is used instead. This way the terminal,
                // Frame and crypto calls always get a non-null array. A key that is supplied is
                // used as is, with no length check.
                var validAes = new byte[16];
                if (aesKey != null)
                {
                    validAes = aesKey;
                }

                // TerminalHelper returns null for types it cannot build, so the null check below
                // turns that into UnsupportedDeviceException.
                TerminalDeviceBase terminal = TerminalHelper.CreateTerminal((Types)deviceType, validAes);

                if (terminal == null)
                {
                    throw new UnsupportedDeviceException(deviceType);
                }

                terminal.RadioNumber = radioNumber;
                // Always picks the first supported software version. First() throws if the
                // terminal lists none.
                terminal.Sw = terminal.SupportedSw.First();

                terminal.AesKey = validAes;
                var cryptoEngine = new Aes();
                var frameObj = new Frame(frame, cryptoEngine, validAes, true);

                terminal.Decode(frameObj);

                // Decode errors are not thrown here: a terminal that reports an error gives an
                // empty array.
                if (terminal.HasError)
                {
                    return new ReadData[] { };
                }

                ReadData[] reads = null;

                // Also matches the decoder's own APT_WMBUS_NA_1 subclass, because it derives from
                // this library type.
                if (terminal is AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Device device)
                {
                    // When no date is given, the current local time is used, the same as in the
                    // other branch.
                    reads = GetReads(device, readsDate ?? DateTime.Now);
                }
                else
                {
                    reads = terminal.GetReads(readsDate ?? DateTime.Now);
                }

                return reads;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
