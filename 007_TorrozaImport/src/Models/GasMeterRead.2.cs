using Torroza.Models.Reads;

namespace Torroza.Import.Models
{
    /// <summary>
    /// Every value is nullable, so a missing field stays null instead of zero. Dispose only clears
    /// the Read reference.
    /// </summary>
    class GasMeterRead : IGasMeterRead
    {
        /// <summary>
        /// Główny obiekt odczytu.
        /// </summary>
        public IRead Read { get; set; }
        /// <summary>
        /// Objętość.
        /// </summary>
        public decimal? Volume { get; set; }
        /// <summary>
        /// Skorygowana objętość.
        /// </summary>
        public decimal? VolumeCorrected { get; set; }
        /// <summary>
        /// Energia.
        /// </summary>
        public decimal? Energy { get; set; }
        /// <summary>
        /// Objętość taryfowa 1.
        /// </summary>
        public decimal? VolumeTariff1 { get; set; }
        /// <summary>
        /// Objętość taryfowa 2.
        /// </summary>
        public decimal? VolumeTariff2 { get; set; }

        public void Dispose()
        {
            Read = null;
        }
    }
}
