/*
 * A request that names the registers to clear, sent as one byte per register code. The payload is
 * built when the command is created from a sequence, or parsed when it is created from bytes. The
 * internal array is only handed out as a copy.
 */
using System;
using System.Linq;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    public class ClearRegister
        : CommandBase
    {
        /// <summary>
        /// Stays null until a constructor or a decode sets it. OnEncode treats null as an empty
        /// payload.
        /// </summary>
        private RegisterCodes[] _regList;

        public override CommandCodes Code => CommandCodes.ClearRegister;

        /// <summary>
        /// Returns a fresh copy on every call, so callers cannot change the array that OnEncode
        /// serialises.
        /// </summary>
        public RegisterCodes[] RegList
        {
            get
            {
                var list = _regList;
                return list != null
                           ? list.ToArray()
                           : null;
            }
        }

        public ClearRegister()
        { }

        public ClearRegister(System.Collections.Generic.IEnumerable<RegisterCodes> registersToClear)
        {
            // ToArray takes a snapshot of the sequence before encoding. A null sequence throws
            // from LINQ.
            _regList = registersToClear.ToArray();
            Encode();
        }

        public ClearRegister(byte[] encodedData)
            : base(encodedData)
        { }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Each byte becomes one code, so bytes 0x03 0x07 give two registers. An empty payload
            // gives an empty list, not null.
            _regList = encodedData.Select(code => (RegisterCodes)code).ToArray();
        }

        protected override byte[] OnEncode()
        {
            if (_regList != null)
            {
                return RegList.Select(code => (byte)code)
                              .ToArray();
            }

            return ArrayExtension.Empty;
        }
    }
}
