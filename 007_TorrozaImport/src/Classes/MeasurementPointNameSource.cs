namespace Torroza.Import.Classes
{
    /// <summary>
    /// RadioNumber is 0 and so is the default value. Note falls back to the radio number when the
    /// note is empty.
    /// </summary>
    public enum MeasurementPointNameSource
    {
        /// <summary>
        /// Использовать в качестве наименования точки измерения Radio Number.
        /// </summary>
        RadioNumber,
        /// <summary>
        /// Использовать в качестве наименования точки измерения примечание импорта.
        /// Если примечание пустое, будет использован Radio Number.
        /// </summary>
        Note
    }
}
