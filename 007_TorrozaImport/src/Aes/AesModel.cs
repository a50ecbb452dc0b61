using AT.Models.Devices;

namespace Torroza.Import.Aes
{
    /// <summary>
    /// Модель, соответствующая некоторой модели ключей для устройства
    /// из Excel файла с ключами шифрования.
    /// </summary>
    public class AesModel
    {
        /// <summary>
        /// Тип устройства.
        /// </summary>
        public Types DeviceType { get; set; }

        /// <summary>
        /// Радиономер устройства.
        /// </summary>
        public int RadioNumber { get; set; }

        /// <summary>
        /// AES-ключ для шифрования передаваемых активным каналом данных.
        /// </summary>
        public byte[] AesKey { get; set; }

        /// <summary>
        /// Номер строки в файле.
        /// </summary>
        public int RowNumber { get; set; }
    }
}
