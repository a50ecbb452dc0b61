/*
 * Wraps the request that lists the codes of registers to clear, one byte per register, passed
 * through unchanged in both directions.
 */
using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class ClearRegisters : CommandsData.CommandDataRequest<byte>
    {
        #region Public properties

        public byte[] RegistersCodes { get; private set; }
        public override byte Code { get { return CommandCodes.ClearRegisters; } }
        #endregion

        #region Constructor

        public ClearRegisters(byte[] registersCodes)
        {
            // The array is stored by reference, not copied, so later changes to the caller's array
            // show up in RegistersCodes and in the encoded payload.
            RegistersCodes = registersCodes;
        }



        public ClearRegisters()
        {
        }
        #endregion 

        #region Protected methods

        protected override void OnDecode(byte[] encodedData)
        {
            RegistersCodes = encodedData;
        }

        protected override byte[] OnEncode()
        {
            return RegistersCodes;
        }
        #endregion 
    }
}
