using System;

namespace AT.Communication.Protocols.CerisDongle.Data
{
    /// <summary>
    /// Identifies one end point by serial number and slit number; both are read-only.
    /// </summary>
    public class EndPointToRead
    {
        /// <summary>
        /// Gets the Serial number.
        /// </summary>
        /// <value>
        /// The sn.
        /// </value>
        public UInt32 Sn { get; }

        /// <summary>
        /// Gets the Slit number.
        /// </summary>
        /// <value>
        /// The nr szczeliny.
        /// </value>
        public UInt16 NrSzczeliny { get; }

        public EndPointToRead(UInt32 sn, UInt16 nrSzczeliny)
        {
            this.Sn = sn;
            this.NrSzczeliny = nrSzczeliny;
        }
    }
}
