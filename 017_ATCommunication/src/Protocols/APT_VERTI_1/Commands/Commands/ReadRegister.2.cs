using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// APT Read register command
    /// </summary>
    public class ReadRegister : CommandBase
    {
        RegisterCodes[] _regList = null;

        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public ReadRegister() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public ReadRegister(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="registersToRead">List of registers to read</param>
        /// <exception cref="ArgumentNullException"><paramref name="registersToRead"/> is <see langword="null"/></exception>
        public ReadRegister(IEnumerable<RegisterCodes> registersToRead)
        {
            // The input is copied, so later changes to the caller's sequence do not change the
            // command. A null sequence throws here.
            _regList = registersToRead.ToArray();

            Encode();
        }
        #endregion

        /// <summary>
        /// List of registers to read
        /// </summary>
        public RegisterCodes[] RegList
        {
            get
            {
                var regList = _regList;
                // A copy is returned so the internal list stays unchanged.
                return regList?.ToArray();
            }
        }

        #region implementation
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override CommandCodes Code => CommandCodes.ReadRegister;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));

            // One byte maps to one register code. Empty input gives an empty list, not null.
            _regList = encodedData.Select(x => (RegisterCodes)x).ToArray();
        }

        /// <summary>
        /// Codes are cast to one byte each. With no list, the payload is empty.
        /// </summary>
        protected override byte[] OnEncode() => _regList != null ? RegList.Select(code => (byte)code).ToArray() : ArrayExtension.Empty;
        #endregion
    }
}
