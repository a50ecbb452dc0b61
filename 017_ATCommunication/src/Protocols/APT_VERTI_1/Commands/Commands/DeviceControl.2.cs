/*
 * Wraps one device control sub-command inside a device control command. Encoding writes the
 * sub-command's code as the first byte, followed by the sub-command's own encoded bytes. Decoding
 * reads that first byte back as a sub-command code and hands the remaining bytes to DecodeCommand,
 * which builds the matching sub-command object. A sub-command that has not been encoded yet is
 * encoded on demand when this command is encoded.
 */
using AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// Device control command, contains sub commands to control APT device
    /// </summary>
    public class DeviceControl : CommandBase
    {
        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public DeviceControl() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData">Data to decode</param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public DeviceControl(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="deviceControlCommand">Specific command to send</param>
        public DeviceControl(DeviceControlCommandBase deviceControlCommand)
        {
            DeviceControlCommand = deviceControlCommand;

            // Encoding here needs DeviceControlCommand already set, because OnEncode rejects a
            // null sub-command.
            Encode();
        }

        #endregion

        /// <summary>
        /// Specific device control command
        /// </summary>
        public DeviceControlCommandBase DeviceControlCommand { get; private set; }

        #region implementation

        public override CommandCodes Code => CommandCodes.DeviceControl;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            if (encodedData.Length == 0) throw new ArgumentOutOfRangeException(nameof(encodedData));

            // Byte 0 selects the sub-command and bytes 1 onward are its payload. That payload is
            // empty when the input is a single byte.
            var cmd = (Enums.DeviceControlCommands)encodedData[0];
            DeviceControlCommand = DecodeCommand(cmd, encodedData.GetSubArray(1, encodedData.Length - 1));
        }

        protected override byte[] OnEncode()
        {
            if (DeviceControlCommand == null) throw new InvalidOperationException("No command data");
            // A sub-command whose EncodedData is still null is encoded now. If it stays null, the
            // sub-command's recorded Exception is passed on as the inner exception.
            if (DeviceControlCommand.EncodedData == null) DeviceControlCommand.Encode();
            if (DeviceControlCommand.EncodedData == null) throw new InvalidOperationException("Command data has error", DeviceControlCommand.Exception);

            // One extra byte holds the sub-command code. For example, a sub-command that encodes
            // to 2 bytes gives a 3-byte payload, with the code at index 0 and its bytes at 1 and
            // 2.
            var payload = new byte[DeviceControlCommand.EncodedData.Length + 1];
            payload[0] = (byte)DeviceControlCommand.Code;
            Array.Copy(
                DeviceControlCommand.EncodedData,
                0,
                payload,
                1,
                DeviceControlCommand.EncodedData.Length
            );

            return payload;
        }

        private DeviceControlCommandBase DecodeCommand(Enums.DeviceControlCommands commandCode, byte[] encodedData)
        {
            // Bluetooth is the only sub-command code recognised here; any other code throws an
            // ArgumentException.
            if (commandCode == Enums.DeviceControlCommands.Bluetooth)
                return new DeviceControlCommands.Bluetooth(encodedData);

            throw new ArgumentException("Unknown device control command code");
        }

        #endregion
    }
}
