/*
 * Response to a write-registers request. Its whole payload is kept as InvalidCodes and returned
 * unchanged on encode.
 */
namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    public class WriteRegisters : CommandsData.CommandDataResponse<byte, byte>
    {

        #region Public properties

        public byte[] InvalidCodes { get; private set; }

        public override byte Code
        {
            get { return CommandCodes.WriteRegisters; }
        }

        #endregion

        #region Constructor

        public WriteRegisters(byte[] registersCodes)
        {
            // The array is stored by reference. Frame uses the parameterless constructor instead
            // and fills InvalidCodes through Decode.
            InvalidCodes = registersCodes;
        }



        public WriteRegisters()
        {
        }
        #endregion 

        #region Protected methods

        protected override void OnDecode(byte[] encodedData)
        {
            InvalidCodes = encodedData;
        }

        protected override byte[] OnEncode()
        {
            return InvalidCodes;
        }


        #endregion
    }
}
