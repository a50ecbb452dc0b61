namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups
{
    /// <summary>
    /// Minimum flow verification.
    /// </summary>
    public class MinimumFlowThreshold
    {
        /// <summary>
        /// Internal constructor; Duration and Threshold are created once and never replaced.
        /// </summary>
        internal MinimumFlowThreshold() { }

        #region Proprietà della classe 'MinimumFlowThreshold'.

        /// <summary>
        /// <para>Durata di verifica della Portata minima.</para>
        /// </summary>
        public MinimumFlowThresholdDuration Duration { get; } = new MinimumFlowThresholdDuration();

        /// <summary>
        /// <para>Soglia per la durata di verifica della Portata minima.</para>
        /// </summary>
        public Fields.MinimumFlowThreshold Threshold { get; } = new Fields.MinimumFlowThreshold();

        #endregion
    }
}
