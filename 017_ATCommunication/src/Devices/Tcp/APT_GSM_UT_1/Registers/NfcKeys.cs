/*
 * Writable 128-byte register (number 112) that holds sixteen 8-byte keys, stored back to back.
 * Decoding always yields sixteen keys. Encoding packs keys in order and zero-fills any slots left
 * unused.
 */
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class NfcKeys : Register<IEnumerable<byte[]>>
    {
        public override byte Length
        {
            get { return 128; }
            set { }
        }

        public override byte Number
        {
            get { return 112; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override IEnumerable<byte[]> OnDecode(byte[] data)
        {
            // Key i is bytes i*8 to i*8+7. For example, key 2 is bytes 16 to 23.
            byte[][] result = new byte[16][];
            for (int i = 0; i < result.Length; i++)
                result[i] = data.GetSubArray(i * 8, 8);

            return result;
        }

        /// <summary>
        /// Accepts up to 16 keys of exactly 8 bytes each. With 3 keys, bytes 0 to 23 are filled and
        /// bytes 24 to 127 stay zero.
        /// </summary>
        protected override byte[] OnEncode(IEnumerable<byte[]> value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            int index = 0;
            byte[] result = new byte[128];
            foreach (var item in value)
            {
                // index advances by 8 per key, so it reaches 128 only when a 17th key arrives.
                // That key is rejected before Array.Copy could write past the buffer.
                if (index == result.Length)
                    throw new ArgumentOutOfRangeException("value", "Too many keys.");

                if (item == null)
                    throw new ArgumentNullException("value", "Collection contains null item.");

                if (item.Length != 8)
                    throw new ArgumentOutOfRangeException("value", string.Format("Wrong key length: {0}.", item.Length));

                Array.Copy(item, 0, result, index, 8);
                index += 8;
            }
            return result;
        }
    }
}
