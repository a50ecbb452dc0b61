/*
 * Reads one raw byte as a read-only level; unlike the fixed-number fields, its field number is
 * chosen per instance.
 */
using System;
using AT.Communication.Protocols.NORTAREN.Fields.Bases;

namespace AT.Communication.Protocols.NORTAREN.Fields
{
    public class SignalLevel : FieldBaseT<byte>
    {
        /// <summary>
        /// The caller picks which FieldsNumbers entry this instance answers to, so one class serves
        /// several numbered fields.
        /// </summary>
        public SignalLevel(FieldsNumbers number)
        {
            this.Number = (byte) number;
        }

        public override byte Length
        {
            get
            {
                return 8;
            }
        }
        /// <summary>
        /// A get-only auto-property override, assignable only in the constructor, so Number cannot
        /// change afterwards.
        /// </summary>
        public override byte Number { get; }

        public override PermissionTypes Permissions
        {
            get
            {
                return PermissionTypes.Read;
            }
        }

        protected override byte OnDecode(byte[] data)
        {
            if (data.Length == 0)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            return data[0];
        }
        protected override byte[] OnEncode(byte value)
        {
            return new[] { value };
        }
    }
}
