/*
 * Request that tests the communication settings of one server, identified by a single byte that
 * must be 1, 2 or 3. Both directions apply the same range check, so an invalid value fails on
 * decode and on encode alike.
 */
using System;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class TestCommSettings : CommandDataRequest<byte>
    {
        public TestCommSettings()
        {
        }

        /// <summary>
        /// Encodes at once, so an out-of-range server number throws here, in the constructor.
        /// </summary>
        public TestCommSettings(ServerType serverNumber)
        {
            ServerNumber = serverNumber;

            Encode();
        }

        public TestCommSettings(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public override byte Code
        {
            get { return CommandCodes.TestCommSettings; }
        }

        public ServerType ServerNumber { get; private set; }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            // Only the first byte is used; any further bytes are ignored.
            if (encodedData.Length < 1) throw new ArgumentOutOfRangeException("encodedData");

            if ((encodedData[0] < (byte)1) || (encodedData[0] > (byte)3))
                throw new ArgumentOutOfRangeException("encodedData", string.Format("Value {0} is not allowed.", encodedData[0]));

            ServerNumber = (ServerType)encodedData[0];
        }

        protected override byte[] OnEncode()
        {
            // ServerNumber defaults to the enum's zero value, so an instance made with the
            // parameterless constructor throws here unless it was decoded first.
            if (((byte)ServerNumber < (byte)1) || ((byte)ServerNumber > (byte)3))
                throw new InvalidOperationException(string.Format("Value {0} is not allowed.", ServerNumber));

            return new[] { (byte)ServerNumber };
        }
    }
}
