namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Class BatteryService.
    /// </summary>
    public class BatteryService : CommandsData.CommandDataRequest<byte>
    {
        /// <summary>
        /// Gets code of the command.
        /// </summary>
        public override byte Code
        {
            // Request with no payload coding of its own; only the code is defined.
            get { return CommandCodes.BatteryService; }
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        public BatteryService()
        {
        }
    }
}
