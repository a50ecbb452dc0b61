namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups
{
    /// <summary>
    /// Leakage verification.
    /// </summary>
    public class LeakageThreshold
    {
        /// <summary>
        /// Internal constructor; Duration and Threshold are created once and never replaced.
        /// </summary>
        internal LeakageThreshold() { }

        #region Proprietà della classe 'LeakageThreshold'.

        /// <summary>
        /// <para>Durata di verifica per la Perdita di acqua.</para>
        /// </summary>
        public LeakageThresholdDuration Duration { get; } = new LeakageThresholdDuration();

        /// <summary>
        /// <para>Soglia per la durata di verifica per la Perdita di acqua.</para>
        /// </summary>
        public Fields.LeakageThreshold Threshold { get; } = new Fields.LeakageThreshold();

        #endregion
    }
}
