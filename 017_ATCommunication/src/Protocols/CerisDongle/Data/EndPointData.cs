using System;

namespace AT.Communication.Protocols.CerisDongle.Data
{
    /// <summary>
    /// Per-end-point readings; Sn and NrSzczeliny are fixed at construction.
    /// </summary>
    public class EndPointData
    {
        #region Private Fields

        private ushort _kc;

        private byte _n;

        private byte _rm;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets the sn.
        /// </summary>
        /// <value>
        /// The sn.
        /// </value>
        public UInt32 Sn { get; }

        /// <summary>
        /// Kc, którego wartość mieści się w przedziale Kc£0.95 i Kc<1.05
        /// </summary>
        public Double Kc
        {
            // Stored as ten-thousandths, so 1.0234 is held as 10234.
            get { return Convert.ToDouble(_kc) / 10000; }
            // The cast truncates and values above 6.5535 overflow the ushort.
            set { _kc = (UInt16)(value * 10000); }
        }

        /// <summary>
        /// Gets or sets the kq.
        /// </summary>
        /// <value>
        /// The kq.
        /// </value>
        public UInt16 Kq { get; set; }

        /// <summary>
        /// Gets or sets the n.
        /// </summary>
        /// <value>
        /// The n.
        /// </value>
        public Double N
        {
            // Stored as hundredths in one byte: 1.25 is held as 125, so the range is 0 to 2.55.
            get { return Convert.ToDouble(_n) / 100; }
            // Values over 2.55 wrap on the byte cast, and the cast truncates extra decimals.
            set { _n = (Byte)(value * 100); }
        }

        /// <summary>
        /// Gets or sets the rm.
        /// </summary>
        /// <value>
        /// The rm.
        /// </value>
        public Double Rm
        {
            get { return Convert.ToDouble(_rm) / 100; }
            // Same hundredths scale and 0 to 2.55 range as N.
            set { _rm = (Byte)(value * 100); }
        }

        /// <summary>
        /// Gets the nr szczeliny.
        /// </summary>
        /// <value>
        /// The nr szczeliny.
        /// </value>
        public UInt16 NrSzczeliny { get; }

        /// <summary>
        /// The FALROZ indication, 1-if alarm occurs since last measurement.
        /// </summary>
        public Boolean AlarmPlomby { get; set; }

        /// <summary>
        /// The FALRAD indication, 1-if alarm occurs since last measurement.
        /// </summary>
        public Boolean AlarmRadiatora { get; set; }

        /// <summary>
        /// The FALVCC indication, 1-if alarm occurs since last measurement.
        /// </summary>
        public Boolean AlarmAkcelerometru { get; set; }

        /// <summary>
        /// The FALBAT indication, 1-if alarm occurs since last measurement.
        /// </summary>
        public Boolean AlarmBaterii { get; set; }

        /// <summary>
        /// The FALENI indication, 1-if alarm occurs since last measurement.
        /// </summary>
        public Boolean AlarmAkcelerometruDet { get; set; }

        /// <summary>
        /// Gets or sets the ac.
        /// </summary>
        /// <value>
        /// The ac.
        /// </value>
        public Double Ac { get; set; }

        /// <summary>
        /// Gets or sets the aths.
        /// </summary>
        /// <value>
        /// The aths.
        /// </value>
        public Double Aths { get; set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EndPointData"/> class.
        /// </summary>
        /// <param name="sn">The sn.</param>
        /// <param name="nrSzczeliny">The nr szczeliny.</param>
        public EndPointData(UInt32 sn, UInt16 nrSzczeliny)
        {
            this.Sn = sn;
            this.NrSzczeliny = nrSzczeliny;
        }

        #endregion Constructors

        #endregion Public Properties
    }
}
