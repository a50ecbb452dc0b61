namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups
{
    /// <summary>
    /// Verification of no volume change and no events.
    /// </summary>
    public class MeasurementWithoutChangeThreshold
    {
        /// <summary>
        /// Internal constructor; the three fields used together for the no-change check are created
        /// once and never replaced.
        /// </summary>
        internal MeasurementWithoutChangeThreshold() { }

        #region Proprietà della classe 'MeasurementWithoutChangeThreshold'.

        /// <summary>
        /// <para>Soglia giornaliera per la verifica di nessuna variazione di volume.</para>
        /// </summary>
        public VolumeDuringTheDayThreshold VolumeDuringTheDay { get; } = new VolumeDuringTheDayThreshold();

        /// <summary>
        /// <para>Soglia periodica per la verifica di nessuna variazione di volume.</para>
        /// </summary>
        public VolumeDuringPeriodThreshold VolumeDuringPeriod { get; } = new VolumeDuringPeriodThreshold();

        /// <summary>
        /// <para>Durata di periodo per la verifica di nessuna variazione di volume.</para>
        /// </summary>
        public MeasurementWithoutChangePeriodThreshold Period { get; } = new MeasurementWithoutChangePeriodThreshold();

        #endregion
    }
}
