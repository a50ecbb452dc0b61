/*
 * Splits the 12-byte long telegram header, which the base class keeps in Data, into named fields.
 * The first four bytes become IdentityNr through BCD.GetUInt32, and the manufacturer is decoded by
 * MField.Decode starting at byte 4. Bytes 6 to 9 are read one by one, and bytes 10 and 11 are
 * copied out as Signature.
 */
using System;

namespace WmbusStandard.Data {
    public class DataHeader_0x72 : DataHeader {
        public uint IdentityNr {
            get;
            private set;
        }

        public string Manufacturer {
            get;
            private set;
        }

        public byte Version {
            get;
            private set;
        }

        public DeviceTypes DeviceType {
            get;
            private set;
        }

        public byte AccessNumber {
            get;
            private set;
        }

        public byte Status {
            get;
            private set;
        }

        public byte[] Signature {
            get;
            private set;
        }

        public DataHeader_0x72(byte ciField, byte[] data)
            : base(ciField, data) {
            // With null or any length other than 12, every property keeps its default: 0 for the
            // numbers and null for Manufacturer and Signature.
            if (Data != null && Data.Length == 12) {
                IdentityNr = BCD.GetUInt32(Data, 0, 4);
                Manufacturer = MField.Decode(Data, 4);
                Version = Data[6];
                DeviceType = (DeviceTypes)Data[7];
                AccessNumber = Data[8];
                Status = Data[9];
                Signature = new byte[2];
                Array.Copy(Data, 10, Signature, 0, Signature.Length);
            }
        }
    }
}
