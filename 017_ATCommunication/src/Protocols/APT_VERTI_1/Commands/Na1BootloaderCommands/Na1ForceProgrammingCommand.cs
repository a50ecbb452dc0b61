/*
 * A bootloader request that forces programming of one device, identified by a serial number packed
 * as four BCD bytes. Decoding checks the length and then converts. A conversion failure is stored
 * in Exception, with EncodedData and ForceProgramming cleared, instead of being thrown. Encoding
 * likewise returns null with Exception set.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.APT_VERTI_1.Structs;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Na1BootloaderCommands
{
    public class Na1ForceProgrammingCommand
        : CommandBase
    {
        public ForceProgramming ForceProgramming { get; private set; }

        public override CommandCodes Code => CommandCodes.Na1ForceProgramming;

        public Na1ForceProgrammingCommand()
        { }

        public Na1ForceProgrammingCommand(byte[] encodedData) : base(encodedData)
        { }

        public Na1ForceProgrammingCommand(ForceProgramming forceProgramming)
        {
            ForceProgramming = forceProgramming;
            Encode();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            // Four BCD bytes hold up to eight decimal digits, so exactly four are required. Any
            // other length throws before conversion.
            if (encodedData.Length != 4)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(encodedData));
            }

            try
            {
                var deviceSn = Bcd.ToUInt32(encodedData, 0, 4, true);
                ForceProgramming = new ForceProgramming(deviceSn);
            }
            catch (Exception exception)
            {
                // The failure is recorded rather than rethrown, so after decoding callers must
                // check Exception and expect a null ForceProgramming.
                Exception = exception;
                EncodedData = null;
                ForceProgramming = null;
            }
        }

        protected override byte[] OnEncode()
        {
            if (ForceProgramming == null)
            {
                throw new InvalidOperationException("ForceProgramming is null");
            }

            // A zero serial is refused, so a serial must be set before encoding.
            if (ForceProgramming.DeviceSn == 0)
            {
                throw new InvalidOperationException("DeviceSn is zero");
            }

            try
            {
                // Uses the same BCD flag as OnDecode, so the bytes read back to the same serial.
                return Bcd.GetBytes((int)ForceProgramming.DeviceSn, true);
            }
            catch (Exception exception)
            {
                Exception = exception;
                return null;
            }
        }
    }
}
