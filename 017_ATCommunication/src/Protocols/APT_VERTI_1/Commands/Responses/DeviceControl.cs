/*
 * The reply to a device-control request, holding just a status byte. Its payload handling is
 * inherited unchanged from ResponseBase, and only the command code is fixed here.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Responses
{
    public class DeviceControl : ResponseBase
    {
        public override CommandCodes Code => CommandCodes.DeviceControl;

        public DeviceControl()
        { }

        public DeviceControl(StatusCodes statusCode)
            : base(statusCode)
        { }

        public DeviceControl(byte[] encodedData)
            : base(encodedData)
        { }
    }
}
