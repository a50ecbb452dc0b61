using System;

namespace AT.Communication.Protocols.CerisDongle.Data
{
    /// <summary>
    /// Mesh settings held as plain values; no range checks are applied here.
    /// </summary>
    public class MeshConfiguration
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the acs.
        /// </summary>
        /// <value>
        /// The acs.
        /// </value>
        public byte Acs { get; set; }

        /// <summary>
        /// Gets or sets the ans.
        /// </summary>
        /// <value>
        /// The ans.
        /// </value>
        public ushort Ans { get; set; }

        /// <summary>
        /// Gets or sets the nas.
        /// </summary>
        /// <value>
        /// The nas.
        /// </value>
        public byte Nas { get; set; }

        /// <summary>
        /// Gets or sets the NNS
        /// </summary>
        public ushort Nns { get; set; }

        /// <summary>
        /// Gets or sets the oap ipe jp.
        /// </summary>
        /// <value>
        /// The oap ipe jp.
        /// </value>
        public ushort OapIpeJp { get; set; }

        /// <summary>
        /// Gets or sets the ls.
        /// </summary>
        /// <value>
        /// The ls.
        /// </value>
        public byte Ls { get; set; }

        /// <summary>
        /// Gets or sets the mle.
        /// </summary>
        /// <value>
        /// The mle.
        /// </value>
        public byte Mle { get; set; }

        /// <summary>
        /// Gets or sets the lzw.
        /// </summary>
        /// <value>
        /// The lzw.
        /// </value>
        public byte Lzw { get; set; }

        /// <summary>
        /// Gets or sets the gpz.
        /// </summary>
        /// <value>
        /// The gpz.
        /// </value>
        public byte Gpz { get; set; }

        /// <summary>
        /// Gets or sets the mpz.
        /// </summary>
        /// <value>
        /// The mpz.
        /// </value>
        public byte Mpz { get; set; }

        /// <summary>
        /// Gets or sets the RWO
        /// </summary>
        public byte Rwo { get; set; }

        /// <summary>
        /// Gets or sets the ping.
        /// </summary>
        /// <value>
        /// The ping.
        /// </value>
        public DateTime Ping { get; set; }

        /// <summary>
        /// Gets or sets the t.
        /// </summary>
        /// <value>
        /// The t.
        /// </value>
        public DateTime T { get; set; }

        #endregion Public Properties
    }
}
