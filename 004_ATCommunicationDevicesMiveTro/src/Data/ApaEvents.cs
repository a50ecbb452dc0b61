/*
 * Holds an Events value for the event register and stores it as a 3-byte integer. Decode reads
 * three bytes into an int with BitConverterExtension and casts the result to Events. Encode casts
 * back to int and writes three bytes with the same flag, which keeps the two methods symmetric.
 */
using System;
using AT.Communication.Devices.MiveTro.Enums;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class ApaEvents : IRegister
    {
        public Events Value { get; }


        int IRegister.DataLength
        {
            get => 3;
        }

        Register IRegister.Register
        {
            get => Register.ApaEvents;
        }

        public ApaEvents(Events value)
        {
            this.Value = value;
        }

        public static ApaEvents Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < index + 3)
            {
                throw new ArgumentException(nameof(index));
            }

            // The enum is built from whatever bits the three bytes hold; a C# enum cast does not
            // limit the value to defined Events members.
            return new ApaEvents((Events)BitConverterExtension.ToInt32(encodedData, index, 3, true));
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 3)
            {
                throw new ArgumentException(nameof(index));
            }

            BitConverterExtension.GetBytes((int)this.Value, 3, true, destination, index);
        }
    }
}
