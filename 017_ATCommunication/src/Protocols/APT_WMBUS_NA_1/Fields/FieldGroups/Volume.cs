namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.FieldGroups
{
    /// <summary>
    /// Totalizzatore.
    /// </summary>
    public class Volume
    {
        /// <summary>
        /// VPerRev is built with bit offset 4, so its two bits are bits 4 and 5 of their byte.
        /// </summary>
        internal Volume() { }

        #region Proprietà della classe 'Volume'.

        /// <summary>
        /// Volume per singola revoluzione (V_PER_REV).
        /// </summary>
        public VPerRev VPerRev { get; } = new VPerRev(4);

        /// <summary>
        /// Unità volumetrica (NUMBER_OF_PULSES).
        /// </summary>
        public NumberOfPulses NumberOfPulses { get; } = new NumberOfPulses();

        #endregion
    }
}
