/*
 * Response for code 0x20, with no payload fields of its own. Frame creates it and decodes into it.
 */
namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    
    public class StartLocalSession : CommandsData.CommandDataResponse<byte, byte>
    {
        public override byte Code { get { return CommandCodes.StartLocalSession; } }



        public StartLocalSession()
        {

        }
    }
}
