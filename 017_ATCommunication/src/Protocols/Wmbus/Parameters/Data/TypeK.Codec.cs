using System;

namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    /// <summary>
    /// Type K (daylight savings), 4 bytes: begin hour (bits 0-4) and deviation (SI2, bits 6-7), begin day,
    /// begin month (bits 0-3) and end month (bits 4-7), end day. The data holds no year; 2000 stands in.
    /// </summary>
    public partial class TypeK
    {
        public void Decode(byte[] data)
        {
            var hour = data[0] & 0x1F;
            var deviation = (sbyte)((sbyte)data[0] >> 6);
            if (!DateTimeHelper.IsValid(2000, data[2] & 0x0F, data[1] & 0x1F, hour, 0, 0) || !DateTimeHelper.IsValid(2000, data[2] >> 4, data[3] & 0x1F, hour, 0, 0))
            {
                Invalid = true;
                Value = null;
                return;
            }
            var begin = new DateTime(2000, data[2] & 0x0F, data[1] & 0x1F, hour, 0, 0);
            Value = new TypeKValue(begin, new DateTime(2000, data[2] >> 4, data[3] & 0x1F, hour, 0, 0), begin, deviation);
        }

        public byte[] Encode()
        {
            if (Value == null || Invalid)
                return new byte[4];
            return new[]
            {
                (byte)(Value.Begin.Hour | (Value.DeviationCorrection << 6)),
                (byte)Value.Begin.Day,
                (byte)(Value.Begin.Month | (Value.End.Month << 4)),
                (byte)Value.End.Day
            };
        }
    }
}
