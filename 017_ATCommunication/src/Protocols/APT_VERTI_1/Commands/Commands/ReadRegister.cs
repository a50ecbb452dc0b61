using System;
using System.Linq;

using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;



namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{

    /// <summary>
    /// Trida pro prikaz ReadRegister.
    /// </summary>
    public class ReadRegister : CommandBase
    {
        #region Public properties

        /// <summary>
        /// Get: Kody registru pro cteni.
        /// </summary>
        public RegisterCodes[] RegList => _regList?.ToArray();



        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code => CommandCodes.ReadRegister;

        #endregion
        #region Private fields

        /// <summary>
        /// Register list.
        /// </summary>
        private RegisterCodes[] _regList;

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ReadRegister()
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public ReadRegister(byte[] encodedData) : base(encodedData)
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="registersToRead">Registers collection.</param>
        public ReadRegister(System.Collections.Generic.IEnumerable<RegisterCodes> registersToRead)
        {
            // The sequence is copied into an array once, so later changes to the caller's
            // collection do not alter the encoded list.
            _regList = registersToRead.ToArray();
            Encode();
        }



        #endregion
        #region Protected methods

        /// <summary>
        /// Decode encoded data to properties.
        /// </summary>
        /// <param name="encodedData">The encoded data.</param>
        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));

            // Each payload byte is one register code, in order. An empty payload decodes to an
            // empty list.
            _regList = encodedData.Select(code => (RegisterCodes) code).ToArray();
        }



        /// <summary>
        /// Encodes command.
        /// </summary>
        /// <returns>Encoded data.</returns>
        protected override byte[] OnEncode()
        {
            // One byte per register, so each code is cast to a byte. A null list encodes as an
            // empty payload rather than failing. RegList returns a fresh copy on every read.
            return _regList != null ? RegList.Select(code => (byte) code).ToArray() : Apt.Utils.Conversion.ArrayExtension.Empty;
        }



        #endregion
    }
}
