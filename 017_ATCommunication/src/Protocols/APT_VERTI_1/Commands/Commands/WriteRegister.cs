using System;
using System.Collections.Generic;
using System.Linq;

using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;



namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{

    /// <summary>
    /// Trida pro prikaz WriteRegister.
    /// </summary>
    public class WriteRegister : CommandBase
    {
        #region Public properties

        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code => CommandCodes.WriteRegister;

        /// <summary>
        /// Get: Registry pro zapsani.
        /// </summary>
        public IRegister[] RegData { get; private set; }

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public WriteRegister()
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="registersToWrite">Registry pro zapsani</param>
        public WriteRegister(IEnumerable<IRegister> registersToWrite)
        {
            // The registers are copied into an array when constructed, so later changes to the
            // caller's collection do not affect the payload.
            RegData = registersToWrite.ToArray();
            Encode();
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public WriteRegister(byte[] encodedData) : base(encodedData)
        {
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

            // Uses the same coder settings as OnEncode, so a payload encoded here decodes back to
            // the same registers.
            var encodedParameters = new RegisterCoderWithLength(false);
            encodedParameters.Decode(new Devices.Wmbus.Converters.APT_VERTI_1.RegistersCollection(), encodedData);

            RegData = encodedParameters.DecodedRegisters.ToArray();
        }



        /// <summary>
        /// Encodes command.
        /// </summary>
        /// <returns>Encoded data.</returns>
        protected override byte[] OnEncode()
        {
            if (RegData == null)
            {
                // A null list is stored back as an empty array, so RegData is never null once
                // encoding has run.
                RegData = new IRegister[0];
            }

            var encodedParameters = new RegisterCoderWithLength(false);
            return encodedParameters.Encode(RegData);
        }



        #endregion
    }
}
