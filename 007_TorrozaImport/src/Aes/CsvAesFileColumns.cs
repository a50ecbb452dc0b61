namespace Torroza.Import.Aes
{
    /// <summary>
    /// Перечислитель, содержит все возможные заголовки колонок Excel файла,
    /// содержащего ключи AES.
    /// </summary>
    public enum CsvAesFileColumns
    {
        // Номер строки заголовка
        DeviceType = 0, // Тип устройства для которого указанна модель ключей.
        /// <summary>
        /// Values are zero-based column positions, so the serial number sits in the second column.
        /// </summary>
        SerialNumber = 1, // Серийный номер устройства
        AesKey = 2 // AES Ключ
    }
}
