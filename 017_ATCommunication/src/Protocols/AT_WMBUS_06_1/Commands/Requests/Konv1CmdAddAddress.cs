/*
 * Builds a request that asks for one device address to be added. Encoding writes
 * DeviceAddress.FinalStringForm() as the payload after the keyword; the string decode is left
 * empty.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Requests
{
    public class Konv1CmdAddAddress : CommandDataRequest
    {
        public DeviceAddress DeviceAddress { get; set; }

        public override string Code
        {
            get { return CommandStrings.Konv1AddAddress; }
        }

        protected override void OnDecode(string encodedData)
        {
        }

        protected override string OnStringEncode()
        {
            return DeviceAddress.FinalStringForm();
        }
    }
}
