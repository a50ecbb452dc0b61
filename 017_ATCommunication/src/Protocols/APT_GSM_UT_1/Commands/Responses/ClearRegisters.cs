/*
 * Response to a clear-registers request. Its whole payload is kept as InvalidCodes and returned
 * unchanged on encode.
 */
namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    public class ClearRegisters : CommandsData.CommandDataResponse<byte, byte>
    {
        #region Public properties

        public byte[] InvalidCodes { get; private set; }

        public override byte Code
        {
            get { return CommandCodes.ClearRegisters; }
        }

        #endregion

        #region Constructor

        public ClearRegisters(byte[] registersCodes)
        {
            // The array is stored by reference. Frame uses the parameterless constructor instead
            // and fills InvalidCodes through Decode.
            InvalidCodes = registersCodes;
        }



        public ClearRegisters()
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
