using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// APT Clear register command
    /// </summary>
    public class ClearRegister : CommandBase
    {
        private RegisterCodes[] _regList = null;

        #region ctor
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public ClearRegister() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="registersToClear">List of registers to clear</param>
        /// <exception cref="ArgumentNullException"><paramref name="registersToClear"/> is <see langword="null"/></exception>
        public ClearRegister(IEnumerable<RegisterCodes> registersToClear)
        {
            // The input is copied, so later changes to the caller's sequence do not change the
            // command. A null sequence throws here.
            _regList = registersToClear.ToArray();

            Encode();
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public ClearRegister(byte[] encodedData) : base(encodedData) { }
        #endregion

        #region implementation
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override CommandCodes Code => CommandCodes.ClearRegister;

        /// <summary>
        /// List of registers to clear
        /// </summary>
        public RegisterCodes[] RegList
        {
            get
            {
                var regList = _regList;
                // A copy is returned so callers cannot change the stored list.
                return regList?.ToArray();
            }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));

            // Each payload byte is one register code, in order. An empty payload yields an empty
            // list.
            _regList = encodedData.Select(code => (RegisterCodes)code).ToArray();
        }

        /// <summary>
        /// Each code is cast to one byte. A command built without a list encodes as an empty
        /// payload.
        /// </summary>
        protected override byte[] OnEncode() => _regList != null ? RegList.Select(code => (byte)code).ToArray() : Apt.Utils.Conversion.ArrayExtension.Empty;
        #endregion
    }
}
