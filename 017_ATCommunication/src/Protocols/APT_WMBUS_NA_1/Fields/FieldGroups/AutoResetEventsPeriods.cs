namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups
{
    /// <summary>
    /// Cyclic reset events period.
    /// </summary>
    public class AutoResetEventsPeriods
    {
        /// <summary>
        /// Internal constructor: the group is created only inside this assembly, and each property
        /// holds one fixed field instance for the group's lifetime.
        /// </summary>
        internal AutoResetEventsPeriods() { }

        #region Proprietà della classe 'CyclicResetEventsPeriodsGroup'.

        /// <summary>
        /// Periodo di reset ciclico per l'evento del volume.
        /// </summary>
        public AutoResetVolume Volume { get; } = new AutoResetVolume();

        /// <summary>
        /// Periodo di reset ciclico per l'evento della portata massima minima.
        /// </summary>
        public AutoResetMaxMinFlow MaximumMinimumFlow { get; } = new AutoResetMaxMinFlow();

        /// <summary>
        /// Periodo di reset ciclico per l'evento del flusso inverso.
        /// </summary>
        public AutoResetReverseFlow ReverseFlow { get; } = new AutoResetReverseFlow();

        /// <summary>
        /// Periodo di reset ciclico per l'evento delle anomalie per al lettura senza variazioni.
        /// </summary>
        public AutoResetMeasurementWithoutChange MeasurementWithoutChange { get; } = new AutoResetMeasurementWithoutChange();

        /// <summary>
        /// Periodo di reset ciclico per l'evento della perdita di acqua.
        /// </summary>
        public AutoResetLeakage Leakage { get; } = new AutoResetLeakage();

        /// <summary>
        /// Periodo di reset ciclico per l'evento della rimozione del dispositivo.
        /// </summary>
        public AutoResetDeviceRemoved DeviceRemoved { get; } = new AutoResetDeviceRemoved();

        #endregion
    }
}
