namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data
{
    /// <summary>
    /// Device date-time autocorrection.
    /// </summary>
    public struct DeviceDateTimeCorrection
    {
        #region Costruttori della struttura 'DeviceDateTimeCorrection'.

        /// <summary>
        /// Inizializza l'istanza della struttura impostando il valore e il segno di autocorrezione.
        /// </summary>
        /// <param name="correctionValue"></param>
        /// <param name="correctionSign"></param>
        public DeviceDateTimeCorrection(uint correctionValue, bool correctionSign)
        {
            // Stored as given; no range check is done here.
            CorrectionValue = correctionValue;
            // The parameter is stored as the negative flag: true means a negative correction.
            IsNegative = correctionSign;
        }

        #endregion
        #region Proprietà della struttura 'DeviceDateTimeCorrection'.

        /// <summary>
        /// <para>Valore dell'auto correzione (minuti * 20, MJD - 5 anni).</para>
        /// </summary>
        public uint CorrectionValue { get; set; }

        /// <summary>
        /// <para>Segno della correzione.</para>
        /// </summary>
        public bool IsNegative { get; set; }

        /// <summary>
        /// Restituisce la rappesentazione in formato stringa dell'oggetto.
        /// </summary>
        /// <returns></returns>
        public override string ToString() => $"{(IsNegative ? "-" : "")}{CorrectionValue}";

        #endregion
        #region Operatori della struttura 'DeviceDateTimeCorrection'.

        /// <summary>
        /// Inverte il segno della correzione.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static DeviceDateTimeCorrection operator -(DeviceDateTimeCorrection value)
        {
            // The struct is passed by value, so flipping the flag changes only the copy that is
            // returned; the operand is left as it was.
            value.IsNegative = !value.IsNegative;

            // Returns the copy with the same CorrectionValue and the opposite sign.
            return value;
        }

        #endregion
    }
}
