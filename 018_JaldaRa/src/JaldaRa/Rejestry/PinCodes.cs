namespace JaldaRa.Rejestry
{
    /// <summary>
    /// Klasa służy do przechowywania numerów pincodów
    /// </summary>
    public class PinCodes
    {
        /// <summary>
        /// Nowy PinCode
        /// </summary>
        public uint PinNew
        {
            get;
            set;
        }

        /// <summary>
        /// Stary PinCode
        /// </summary>
        public uint PinOld
        {
            get;
            set;
        }

        /// <summary>
        /// The first argument is the new PIN and the second is the old one.
        /// </summary>
        public PinCodes(uint New, uint Old)
        {
            this.PinNew = New;
            this.PinOld = Old;
        }
    }
}
