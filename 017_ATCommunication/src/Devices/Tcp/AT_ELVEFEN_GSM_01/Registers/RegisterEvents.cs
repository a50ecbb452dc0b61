using System;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using Apt.Utils;
using AT.Communication.Registers;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Событий и статусы устройства. 
    /// В этот регистр поступают все события и статусы устройства, 
    /// после чего гсм модуль может зачитать этот регистр и отправить их 
    /// на сервер по GSM-каналу.
    /// </summary>
    /// <remarks>
    /// Каждое значение соответствует определённому событию/статусу. 
    /// </remarks>
    public abstract class RegisterEvents : Register<IEnumerable<EventCodes>>
    {
        /// <summary>
        /// Флаги событий.
        /// </summary>
        protected UInt16 Events;
        /// <inheritdoc />
        public override Byte Length
        {
            get { return 2; }
            set { return; }
        }


        /// <inheritdoc />
        protected override Byte[] OnEncode(IEnumerable<EventCodes> value)
        {
            // The event set is folded into a 16-bit flag word and sent low byte first.
            Events = EnumExtensionT<EventCodes>.ToUInt16(value);
            return BitConverterExtension.GetBytes(Events, true);
        }

        /// <inheritdoc />
        protected override IEnumerable<EventCodes> OnDecode(Byte[] data)
        {
            // Each set bit of the little-endian word becomes one EventCodes value.
            Events = BitConverterExtension.ToUInt16(data, 0, true);
            return EnumExtensionT<EventCodes>.GetValues(Events);
        }
    }    
}
