/*
 * A device-control request that switches Bluetooth on or off with a one-byte payload. It is
 * encoded from the flag or decoded from received bytes.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands
{
    public class Bluetooth
        : DeviceControlCommandBase
    {
        public bool IsOn { get; private set; }

        public override AT.Communication.Protocols.APT_VERTI_1.Enums.DeviceControlCommands Code => AT.Communication.Protocols.APT_VERTI_1.Enums.DeviceControlCommands.Bluetooth;

        public Bluetooth()
        { }

        public Bluetooth(bool isOn)
        {
            IsOn = isOn;
            Encode();
        }

        public Bluetooth(byte[] encodedData) : base(encodedData)
        { }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // The state byte is required, so an empty payload is rejected before it is indexed.
            if (encodedData.Length == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(encodedData));
            }

            // Any nonzero byte counts as on, so 0x05 decodes to true and would re-encode as 0x01.
            IsOn = encodedData[0] != 0;
        }

        protected override byte[] OnEncode()
        {
            return new[]
                   {
                       (byte)(IsOn ? 0x01 : 0x00)
                   };
        }
    }
}
