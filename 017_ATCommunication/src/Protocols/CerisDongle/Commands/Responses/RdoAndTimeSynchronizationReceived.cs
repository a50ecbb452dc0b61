namespace AT.Communication.Protocols.CerisDongle.Commands.Responses
{
    /// <summary>
    /// 2.15. WYSŁANO INFORMACJĘ O
    /// SYNCHRONIZACJI RODO I CZASU
    /// </summary>
    public class RdoAndTimeSynchronizationReceived : ResponseBase
    {
        /// <summary>
        /// Acknowledgement of synchronization; the four-letter code comes from the "OK" check in
        /// Frame.
        /// </summary>
        public override string Command
        {
            get { return "SHOK"; }
        }
    }
}
