/*
 * Describes the writable 16-byte register 178, which holds an AES key. Encoding rejects a null
 * array or any array whose length is not exactly 16, and only then passes the bytes to the base
 * RegisterBytes encoder.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    public class CfgAesKey : RegisterBytes
    {
        public override byte Length
        {
            get { return 16; }
            // The setter ignores assignments, so the length stays 16 and the key-length check in
            // OnEncode cannot be loosened from outside.
            set { }
        }

        public override byte Number
        {
            get { return 178; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override byte InitializeValue
        {
            get { return 0; }
        }

        protected override byte[] OnEncode(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value.Length != Length)
            {
                throw new ArgumentException("Aes key has invalid length");
            }

            return base.OnEncode(value);
        }
    }
}
