/*
 * Wraps a nested device-control command for the APT_VERTI_1 protocol: one byte names the inner
 * command, and that command's own encoded data follows. Decoding reads the first byte as a
 * DeviceControlCommands value and builds the matching inner command from the remaining bytes.
 * Encoding makes sure the inner command has encoded data and puts its code in front. The
 * inner-command constructor encodes at once, and the byte-array constructor hands the bytes to the
 * base class.
 */
using System;

using AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{

    /// <summary>
    /// Trida pro prikazy DeviceControl.
    /// </summary>
    public class DeviceControl : CommandBase
    {

        #region Public properties

        /// <summary>
        /// Get: Prikaz DeviceControl.
        /// </summary>
        public DeviceControlCommandBase DeviceControlCommand { get; private set; }

        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code => CommandCodes.DeviceControl;

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public DeviceControl()
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public DeviceControl(byte[] encodedData) : base(encodedData)
        {
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="deviceControlCommand">Prikaz devicecontrol.</param>
        public DeviceControl(DeviceControlCommandBase deviceControlCommand)
        {
            DeviceControlCommand = deviceControlCommand;
            // Encoding at construction fills the wrapper's encoded form at once. OnEncode encodes
            // the inner command first if it has no encoded data yet.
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
            // At least the sub-command byte is required, so an empty payload is rejected.
            if (encodedData.Length == 0) throw new ArgumentOutOfRangeException(nameof(encodedData));


            // The cast does no range check, and unknown values reach DecodeCommand's default
            // branch.
            var controlCommandCode = (Enums.DeviceControlCommands) encodedData[0];
            // Everything after byte 0 belongs to the inner command. For example, [Bluetooth code,
            // 0x01, 0x02] gives the Bluetooth command the bytes {0x01, 0x02}.
            DeviceControlCommand = DecodeCommand(controlCommandCode, encodedData.GetSubArray(1, encodedData.Length - 1));
        }



        /// <summary>
        /// Encodes command.
        /// </summary>
        /// <returns>Encoded data.</returns>
        protected override byte[] OnEncode()
        {
            if (DeviceControlCommand == null) throw new InvalidOperationException("No command data");

            // Existing encoded data of the inner command is reused, and Encode is called only when
            // none is present yet.
            if (DeviceControlCommand.EncodedData == null)
            {
                DeviceControlCommand.Encode();
            }

            // A second null check catches an inner encode that produced nothing, and it reports
            // that command's stored exception.
            if (DeviceControlCommand.EncodedData == null)
            {
                throw new InvalidOperationException("Command data has error", DeviceControlCommand.Exception);
            }

            // The buffer is one code byte plus the inner payload, mirroring the layout OnDecode
            // reads.
            var buffer = new byte[DeviceControlCommand.EncodedData.Length + 1];

            buffer[0] = (byte) DeviceControlCommand.Code;
            Array.Copy(DeviceControlCommand.EncodedData, 0, buffer, 1, DeviceControlCommand.EncodedData.Length);

            return buffer;
        }



        #endregion
        #region Private methods




        /// <summary>
        /// Decode command.
        /// </summary>
        /// <param name="commandCode">Command code.</param>
        /// <param name="encodedData">Encoded data.</param>
        /// <returns>Instance of command.</returns>
        private DeviceControlCommandBase DecodeCommand(Enums.DeviceControlCommands commandCode, byte[] encodedData)
        {
            // Bluetooth is the only sub-command recognised, and every other code throws
            // ArgumentException.
            switch (commandCode)
            {
                case Enums.DeviceControlCommands.Bluetooth:
                    return new Bluetooth(encodedData);

                default:
                    throw new ArgumentException("Unknown device control command code");
            }
        }

        #endregion
    }
}
