/*
 * Splits the 4-byte short header into access number, status and a 2-byte signature. With null or
 * any other length, these keep their defaults.
 */
using System;

namespace WmbusStandard.Data {
    public class DataHeader_0x7A : DataHeader {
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

        public DataHeader_0x7A(byte ciField, byte[] data)
            : base(ciField, data) {
            if (Data != null && Data.Length == 4) {
                AccessNumber = Data[0];
                Status = Data[1];
                Signature = new byte[2];

                // Copies bytes 2 and 3, the end of the 4-byte array, into a new Signature array.
                Array.Copy(Data, 2, Signature, 0, Signature.Length);
            }
        }
    }
}
