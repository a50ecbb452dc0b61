using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Interfaces
{
    /// <summary>
    /// Интерфейс для wMBus-приборов
    /// </summary>
    public interface IWmbusTerminalDevice : ITerminalDevice
    {
        /// <summary>
        /// Минимальный допустимый номер прибора
        /// </summary>
        uint MinRadioNumber { get; }

        /// <summary>
        /// Максимальный допустимый номер прибора
        /// </summary>
        uint MaxRadioNumber { get; }

        /// <summary>
        /// Номер прибора
        /// </summary>
        uint RadioNumber { get; set; }

        /// <summary>
        /// Получить или установить первичный адрес
        /// </summary>
        byte[] AField { get; set; }

        /// <summary>
        /// Производитель
        /// </summary>
        byte[] MField { get; }

        /// <summary>
        /// Afc ping data
        /// </summary>
        decimal? Afc { get; set; }

        /// <summary>
        /// Rssi ping data
        /// </summary>
        decimal? Rssi { get; set; }

        /// <summary>
        /// The manufacturer code in text form, to go alongside the raw MField bytes.
        /// </summary>
        string ManufacturerCode { get; }

        /// <summary>
        /// Метод для проверки совпадения заголовка кадра с серийником прибора
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        bool IsMatched(Header header);

        /// <summary>
        /// Fills device identity from a frame header, for example after IsMatched has confirmed the
        /// header belongs to this device.
        /// </summary>
        void DecodeHeader(Header header);

        /// <summary>
        /// Табулировочные ли регистры
        /// </summary>
        bool IsRotaryRegister { get; }

        /// <summary>
        /// Разбор ответного фрейма (декодирование) прибора
        /// </summary>
        /// <param name="frame">WmBus-фрейм</param>
        new void Decode(Frame frame);

        /// <summary>
        /// Тип устройства
        /// </summary>
        MeterTypes MeterType { get; }
    }
}
