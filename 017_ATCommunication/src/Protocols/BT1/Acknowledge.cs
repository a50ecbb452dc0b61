/*
 * Returns the position of the first byte, from index onward, that equals the command code with bit
 * 0x80 set; returns null when index is past the end or no such byte exists.
 */
using System;
using AT.Communication.Protocols.BT1.Commands;

namespace AT.Communication.Protocols.BT1
{
    public class Acknowledge
    {
        public static int? FindAcknowledge(CommandCode code, byte[] data, int index)
        {
            if (data.Length <= index)
            {
                return null;
            }
            var acknowledge = (byte)((int)code | 0x80);
            var acknowledgeIdx = Array.IndexOf(data, acknowledge, index, data.Length - index);
            return acknowledgeIdx >= index ? acknowledgeIdx : (int?)null;
        }
    }
}
