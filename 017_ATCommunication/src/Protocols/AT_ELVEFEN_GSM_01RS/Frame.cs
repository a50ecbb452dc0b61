/*
 * Frame for the RS variant that extends the GSM_01 frame with four more command codes for payload
 * decoding. Each decode method maps 0x10, 0x11, 0x18 and 0x19 to the setup and read device
 * classes, decodes the payload into that new instance and returns it. Any other code goes to the
 * base frame's decoder. Requests resolve to the Requests classes through the using directive.
 * Responses are named through Commands.Responses because both namespaces define the same class
 * names.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Requests;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using AT.Checksum;
using Apt.Utils.Checksum;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS
{
    public class Frame : AT_ELVEFEN_GSM_01.Frame
	{
        public Frame() { }

        public Frame(CommandDataRequest<Byte> request) : base(request)
		{
		}

		public Frame(Byte[] bytesWithoutNet0) : base(bytesWithoutNet0)
		{
		}

	    protected override CommandDataBase DecodeRequestData(Byte cmd, Byte[] encodedData)
	    {
	        CommandDataBase commandData;

	        switch (cmd)
	        {
	            case 0x10:
	                commandData = new CmdSetupDev1();
	                break;
	            case 0x11:
	                commandData = new CmdSetupDev2();
	                break;
	            case 0x18:
	                commandData = new CmdReadDev1();
	                break;
	            case 0x19:
	                commandData = new CmdReadDev2();
	                break;

                // For unmatched codes, whatever the base frame decodes is returned, and the Decode
                // call below is skipped.
                default: return base.DecodeRequestData(cmd, encodedData);
            }

	        // One Decode call serves every matched case once the switch has chosen the type.
	        commandData.Decode(encodedData);

	        return commandData;
	    }

        protected override CommandDataResponse<Byte, Byte> DecodeResponseData(Byte cmd, Byte[] encodedData)
        {
            CommandDataResponse<Byte, Byte> commandData;

            switch (cmd)
            {
                case 0x10:
                    commandData = new Commands.Responses.CmdSetupDev1();
                    break;
                case 0x11:
                    commandData = new Commands.Responses.CmdSetupDev2();
                    break;
                case 0x18:
                    commandData = new Commands.Responses.CmdReadDev1();
                    break;
                case 0x19:
                    commandData = new Commands.Responses.CmdReadDev2();
                    break;

                // Codes outside the four are decoded by the base response decoder instead.
                default: return base.DecodeResponseData(cmd, encodedData);
            }

            commandData.Decode(encodedData);

            return commandData;


        }
    }
}
