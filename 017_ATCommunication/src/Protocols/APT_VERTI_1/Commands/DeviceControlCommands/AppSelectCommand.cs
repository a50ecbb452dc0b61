/*
 * A device-control request whose payload is a single byte holding the selected device mode. It is
 * encoded when built from a mode and decoded when built from bytes.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands
{
    public class AppSelectCommand
        : DeviceControlCommandBase
    {
        public DeviceModes DeviceMode { get; private set; }

        public override AT.Communication.Protocols.APT_VERTI_1.Enums.DeviceControlCommands Code => AT.Communication.Protocols.APT_VERTI_1.Enums.DeviceControlCommands.AppSelect;

        public AppSelectCommand()
        { }

        public AppSelectCommand(byte[] encodedData) : base(encodedData)
        { }

        public AppSelectCommand(DeviceModes deviceMode)
        {
            DeviceMode = deviceMode;
            Encode();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // An empty payload has no mode byte to read, so it is rejected. Extra bytes after the
            // first are ignored.
            if (encodedData.Length == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(encodedData));
            }

            // The cast does not check the range, so an unknown byte gives an unnamed enum value
            // rather than an error.
            DeviceMode = (DeviceModes)encodedData[0];
        }

        protected override byte[] OnEncode()
        {
            return new[]
                   {
                       (byte)DeviceMode
                   };
        }
    }
}
