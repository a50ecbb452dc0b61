using AT.Communication.Devices.MiveTro.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Groups.Configuration
{
    /// <summary>
    /// Представляет параметры для регистров идентификации устройства
    /// </summary>
    public class IdentificationGroup
    {
        /// <summary>
        /// Контрольная сумма файла круизной записи
        /// </summary>
        public ushort? SettingsNumber { get; }

        /// <summary>
        /// Заводской номер измерительного устройства
        /// </summary>
        public uint? MeasurementDeviceFactoryNumber { get; }

        /// <summary>
        /// Заводской номер коммуникационного устройства
        /// </summary>
        public uint? CommunicationDeviceFactoryNumber { get; }

        /// <summary>
        /// Номер потребителя
        /// </summary>
        public uint? CustomerNumber { get; }

        /// <summary>
        /// Расположение потребителя. Ошибочные данные можно перезаписать до момента
        /// принятия пломбированного положения сдвижного указателя
        /// </summary>
        public CustomerLocation? CustomerLocation { get; }

        /// <summary>
        /// Модель прибора учета
        /// </summary>
        public WaterMeterModel WaterMeterModel { get; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="IdentificationGroup"/>
        /// </summary>
        /// <param name="settingsNumber">Контрольная сумма файла круизной записи</param>
        /// <param name="measurementDeviceFactoryNumber">Заводской номер измерительного устройства</param>
        /// <param name="communicationDeviceFactoryNumber">Заводской номер коммуникационного устройства</param>
        /// <param name="customerNumber">Номер потребителя</param>
        /// <param name="customerLocation">Расположение потребителя. Ошибочные данные можно перезаписать до момента принятия пломбированного положения сдвижного указателя</param>
        /// <param name="waterMeterModel">Модель прибора учета</param>
        public IdentificationGroup(
            ushort? settingsNumber = null,
            uint? measurementDeviceFactoryNumber = null,
            uint? communicationDeviceFactoryNumber = null,
            uint? customerNumber = null,
            CustomerLocation? customerLocation = null,
            WaterMeterModel waterMeterModel = null)
        {
            // All six values are optional, and null leaves a field unset. Because of this, zero
            // remains a valid settings or factory number.
            SettingsNumber = settingsNumber;
            // The factory and customer numbers are 32-bit unsigned values and are not range
            // checked.
            MeasurementDeviceFactoryNumber = measurementDeviceFactoryNumber;
            CommunicationDeviceFactoryNumber = communicationDeviceFactoryNumber;
            CustomerNumber = customerNumber;
            // The location is a nullable enum, so absence is null rather than the enum's default
            // member.
            CustomerLocation = customerLocation;
            // The model is a reference type and stays null when it is not supplied.
            WaterMeterModel = waterMeterModel;
        }
    }
}
