/*
 * Response to the device-control command that adds nothing to ResponseBase except its command
 * code; Frame decodes it from a code byte whose bit 7 is set.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class DeviceControl : ResponseBase
    {
        #region Constructors

        public DeviceControl()
        {
        }

        public DeviceControl(StatusCodes statusCode)
            : base(statusCode)
        {
        }

        public DeviceControl(byte[] encodedData)
            : base(encodedData)
        {
        }

        #endregion

        public override CommandCodes Code => CommandCodes.DeviceControl;
    }
}
