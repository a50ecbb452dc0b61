namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Class BatteryService.
    /// </summary>
    public class BatteryService : CommandsData.CommandDataResponse<byte, byte>
    {
        /// <summary>
        /// Gets code of the command.
        /// </summary>
        public override byte Code
        {
            // Has no payload coding of its own and relies on the base class.
            get
            {
                return CommandCodes.BatteryService;
            }
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        public BatteryService()
        {
        }
    }
}
