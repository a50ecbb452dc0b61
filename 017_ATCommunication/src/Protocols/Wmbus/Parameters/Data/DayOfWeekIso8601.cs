namespace AT.Communication.Protocols.Wmbus.Parameters.Data
{
    /// <summary>
    /// Zgodnie z ISO8601 dzień tygodnia
    /// </summary>
    public enum DayOfWeekIso8601 : byte
    {
        /// <summary>
        /// Zero means no weekday is given, so values run one to seven with Monday first, as in ISO
        /// 8601.
        /// </summary>
        NotSpecified = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Sunday = 7
    }
}
