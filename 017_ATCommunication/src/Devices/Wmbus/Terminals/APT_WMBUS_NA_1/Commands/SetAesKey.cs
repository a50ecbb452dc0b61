/*
 * Command that writes a new AES key, together with a verification code, through
 * Device.GetSetAesKeyFrame; CommandBase decodes the device's reply.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_WMBUS_NA_1.Commands
{
    internal class SetAesKey : CommandBase
    {
        /// <summary>
        /// Both arrays are stored by reference, with no null or length check in this class.
        /// </summary>
        private readonly byte[] _aesKey;
        private readonly byte[] _verificationCode;

        public SetAesKey(Device terminalDevice, byte[] aesKey, byte[] verificationCode)
            : base(terminalDevice)
        {
            _aesKey = aesKey;
            _verificationCode = verificationCode;
        }

        #region Overrides of CommandBase

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            return ((Device)terminalDevice).GetSetAesKeyFrame(_aesKey, _verificationCode);
        }

        #endregion
    }
}
