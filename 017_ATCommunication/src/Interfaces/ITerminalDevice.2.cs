using System;
using System.Collections.Generic;
using AT.Communication.Protocols.Frames;
using AT.Communication.Procedures;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Registers;
using AT.Communication.Reads;

namespace AT.Communication.Interfaces
{
    /// <summary>
    /// Common contract for decoding a terminal's frames into registers and reads; Clear drops the
    /// decoded state so the object can be reused for the next frame.
    /// </summary>
    public interface ITerminalDevice
    {
        /// <summary>
        /// Определяет время, при превышении которого прибор должен выполнить синхронизацию.
        /// </summary>
        TimeSpan TimeSynchronizationThreshold { get; }

        /// <summary>
        /// Определяет время синхронизации для прибора по умолчанию. См. <see cref="TimeSynchronizationThreshold"/>.
        /// </summary>
        TimeSpan DefaultSynchronizationThreshold { get; }

        /// <summary>
        /// Декодирует данные из ответного фрейма, определяет принадлежность прибору и заполняет его данные
        /// </summary>
        /// <param name="frame">Базовый класс для фрейма</param>
        void Decode(FrameBase frame);

        /// <summary>
        /// Проверяет, передает ли прибор регистры шифрованными
        /// </summary>
        Models.Devices.TypeOfConfigurationSecurity ConfigurationSecurity { get; }

        /// <summary>
        /// Возвращает возможные регистры с которыми может работать данный клас соков
        /// </summary>
        ICollection<byte> AvailablesRegisters { get; }

        /// <summary>
        /// Регистры, полученые после разбора ответного фрейма (декодирования) прибора
        /// </summary>
        RegistersCollection Registers { get; }

        /// <summary>
        /// Возвращает регистры, доступные для установки значений "трешхолда"
        /// </summary>
        ICollection<byte> AvailableRegistersToAlarms { get; }

        /// <summary>
        /// Возвращает доступные события для прибора
        /// </summary>
        IEnumerable<Models.Events.Types> AvailableEvents { get; }

        /// <summary>
        /// Отображает в случае неудачного декодирования причину ошибки
        /// </summary>
        Exception Error { get; }

        /// <summary>
        /// Ошибка декодирования регистра (сервисного события)
        /// </summary>
        bool HasError { get; }

        /// <summary>
        /// Парсит все регистры
        /// </summary>
        /// <param name="readDate">Дата и время чтения</param>
        /// <returns>Массив регистров с их значениями</returns>
        ReadData[] GetReads(DateTime readDate);

        /// <summary>
        /// Очищает объект от полученной информации
        /// </summary>
        void Clear();
    }
}
