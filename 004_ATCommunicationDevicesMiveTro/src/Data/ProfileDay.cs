/*
 * Packs a day number and a ProfileHour into one byte, with the day in the low seven bits and the
 * hour in the top bit. Decode and Encode invert each other for days 0-127 and hours of value 0 or
 * 1.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

using AT.Communication.Devices.MiveTro.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class ProfileDay : IRegister
    {
        int IRegister.DataLength => 1;

        Register IRegister.Register => Register.ProfileDay;

        public byte Day { get; }

        public ProfileHour Hour { get; }

        public ProfileDay(byte day, ProfileHour hour)
        {
            Day = day;
            Hour = hour;
        }

        public static ProfileDay Decode(byte encodedData)
        {
            // The low seven bits are the day, the top bit the hour.
            return new ProfileDay((byte)(encodedData & 0x7F), (ProfileHour)(encodedData >> 7));
        }

        public byte Encode()
        {
            // Day 5 with an Hour of value 1 gives 0x05 | 0x80 = 0x85; a day above 127 loses its
            // top bit to the mask.
            return (byte)((Day & 0x7F) | ((byte)Hour << 7));
        }

        void IRegister.Encode(byte[] destination, int index)
        {
            if (index >= destination.Length)
                throw new ArgumentException(nameof(index));

            destination[index] = Encode();
        }
    }
}
