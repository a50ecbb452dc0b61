/*
 * Maps a raw RSSI byte to a signed value by subtracting 256.
 */
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Protocols.BT1.Data
{
    public class Rssi
    {
        public static short Calculate(byte data)
        {
            // Example: 200 gives −56; results range from −256 to −1.
            return (short)(data - 256);
        }
        public static short Calculate(byte[] data, int index)
        {
            return (short)(data[index] - 256);
        }
    }
}
