/*
 * Base for the Ultrimis registers: each is read-only, numbered by a RegisterCodes value fixed at
 * construction, and has no supported Length. OnDecode hands back the Value already held and
 * OnEncode the Data already held; neither reads its argument.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Devices;
using AT.Models.Events;
using AT.Models.Parameters;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers
{
    abstract class Register<T> : AT.Communication.Registers.Register<T>
    {
	    internal Register(RegisterCodes registerCode)
        {
            Number = (byte)registerCode;
        }

        public override byte Number
        {
            get; 
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override byte Length
        {
            // Reading or setting Length always throws.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        protected override T OnDecode(byte[] data)
        {
            return Value;
        }

        protected override byte[] OnEncode(T value)
        {
            return Data;
        }
    }
}
