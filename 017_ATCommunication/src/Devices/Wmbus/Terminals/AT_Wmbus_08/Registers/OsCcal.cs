/*
 * Exposes a read-only two-byte register as raw bytes with no conversion or length check. Encode
 * and decode both hand back the very array they receive.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class OsCcal : Register<Byte[]>
    {
        public override byte Length
        {
            get
            {
                return 2;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get
            {
                return 0x38; //56
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The caller's array itself is returned, so later changes to it also change the encoded
        /// bytes.
        /// </summary>
        protected override byte[] OnEncode(byte[] value)
        {
            return value;
        }

        protected override byte[] OnDecode(byte[] data)
        {
            return data;
        }
    }
}
