namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups
{
    /// <summary>
    /// Maximum flow verification.
    /// </summary>
    public class MaximumFlowThreshold
    {
        /// <summary>
        /// Internal constructor; Duration and Threshold are created once and never replaced.
        /// </summary>
        internal MaximumFlowThreshold() { }

        #region Proprietà della classe 'MaximumFlowThreshold'.

        /// <summary>
        /// <para>Durata di verifica della Portata massima.</para>
        /// </summary>
        public MaximumFlowThresholdDuration Duration { get; } = new MaximumFlowThresholdDuration();

        /// <summary>
        /// <para>Soglia per la durata di verifica della Portata massima.</para>
        /// </summary>
        public Fields.MaximumFlowThreshold Threshold { get; } = new Fields.MaximumFlowThreshold();

        #endregion
    }
}
