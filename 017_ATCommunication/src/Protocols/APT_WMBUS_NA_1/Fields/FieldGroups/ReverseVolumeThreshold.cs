namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups
{
    /// <summary>
    /// Reverse flow verification.
    /// </summary>
    public class ReverseVolumeThreshold
    {
        /// <summary>
        /// Internal constructor; the volume threshold and the flow duration are created once and
        /// never replaced.
        /// </summary>
        internal ReverseVolumeThreshold() { }

        #region Proprietà della classe 'ReverseFlowThreshold'.
        /// <summary>
        /// <para>Soglia per l'evento di Volume Inverso.</para>
        /// </summary>
        public Fields.ReverseVolumeThreshold VolumeThreshold { get; } = new Fields.ReverseVolumeThreshold();

        /// <summary>
        /// <para>Durata di verifica per l'evento del Flusso Inverso.</para>
        /// </summary>
        public ReverseFlowThreshold FlowThreshold { get; } = new ReverseFlowThreshold();

        #endregion
    }
}
