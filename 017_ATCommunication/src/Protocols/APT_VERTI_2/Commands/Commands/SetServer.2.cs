/*
 * Request that sets an address for a ServerNumbers value. The payload is the server number in byte
 * 0, then the address characters, then a zero byte. Decoding and encoding both check the number
 * against the enum and the address as host:port.
 */
using System;
using AT.Communication.Protocols.APT_VERTI_2.Enums;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
    public class SetServer : CommandDataRequest<CommandCodes>
    {
        #region Properties

        public override CommandCodes Code { get { return CommandCodes.SetServer; } }

        public string ServerAddress { get; private set; }
        public ServerNumbers ServerNumber { get; private set; }

        #endregion

        #region Constructors

        public SetServer()
        {
        }

        public SetServer(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public SetServer(ServerNumbers serverNumber, string serverAddress)
        {
            ServerNumber = serverNumber;
            ServerAddress = serverAddress;
            Encode();
        }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException("encodedData");
            if (encodedData.Length < 1) throw new ArgumentOutOfRangeException("encodedData");

            // The terminator search starts at index 1, so the server-number byte may itself be 0;
            // a one-byte payload finds no zero and raises FormatException.
            int pointer = Array.IndexOf(encodedData, (byte)0, 1);
            if (pointer < 0) throw new FormatException("No 0 at the end of a string");

            ServerNumber = (ServerNumbers)encodedData[0];
            // Takes the characters between index 1 and the terminator: for
            // [1,'h','o','s','t',':','8','0',0] the zero is at 8, so 7 characters give host:80.
            ServerAddress = BitConverterExtension.ToAsciiString(encodedData, 1, pointer - 1);

            // The number is checked only after the address has been read, and the address format
            // is checked last.
            if (!Enum.IsDefined(ServerNumber.GetType(), ServerNumber)) throw new ArgumentOutOfRangeException("encodedData", "Invalid server number");
            CheckAddressFormat();
        }

        protected override byte[] OnEncode()
        {
            if (!Enum.IsDefined(ServerNumber.GetType(), ServerNumber)) throw new InvalidOperationException("Invalid server number");
            if (string.IsNullOrEmpty(ServerAddress)) throw new InvalidOperationException("Server address missing");
            CheckAddressFormat();

            // Two more bytes than characters: one for the number and one left zero as the
            // terminator.
            byte[] result = new byte[ServerAddress.Length + 2];
            result[0] = (byte)ServerNumber;
            BitConverterExtension.GetBytes(ServerAddress, 0, ServerAddress.Length, result, 1);
            return result;
        }

        private void CheckAddressFormat()
        {
            // The first ':' splits host from port, so an address with more colons leaves a colon
            // in the port part, which then fails to parse.
            int portPointer = ServerAddress.IndexOf(':');
            uint port;
            // Rejected: no colon or a colon at index 0 (":80"), a trailing colon ("host:"), a host
            // that Uri.CheckHostName cannot classify, or a port that is not a uint.
            // "example.com:8080" passes.
            if (portPointer <= 0 ||
                portPointer == ServerAddress.Length - 1 ||
                Uri.CheckHostName(ServerAddress.Substring(0, portPointer)) == UriHostNameType.Unknown ||
                !uint.TryParse(ServerAddress.Substring(portPointer + 1), out port)) throw new FormatException("Invalid address format");
        }
    }
}
