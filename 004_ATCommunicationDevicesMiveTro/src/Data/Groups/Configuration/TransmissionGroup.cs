using AT.Communication.Devices.MiveTro.Enums;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Groups.Configuration
{
    /// <summary>
    /// Представляет параметры для регистров радиопередачи
    /// </summary>
    public class TransmissionGroup
    {
        /// <summary>
        /// Параметры передачи данных в радиоканале
        /// </summary>
        public TransmissionSettings TransmissionSettings { get; }

        /// <summary>
        /// Периодичность передачи данных для различных каналов
        /// </summary>
        public Schedule Schedule { get; }

        /// <summary>
        /// Регистры, объединенные в группу Радиопередачи по стандарту OMS с открытым 
        /// типом шифрования (AES-128) данных, параметров и результатов вычислений
        /// </summary>
        public Register[] Mbus { get; }

        /// <summary>
        /// Регистры, объединенные в группу Радиопередачи улучшенного протокола
        /// </summary>
        public Register[] Apa { get; }

        /// <summary>
        /// Регистры, включаемые в тело сообщения диагностики физического уровня канала 
        /// радиопередачи при включенном разрешении сообщения диагностики физического 
        /// уровня канала радиопередачи RxPwr_Enable = Да
        /// </summary>
        public Register[] ApaDiagnostic { get; }

        /// <summary>
        /// Задает состояние спецбитов того прибора учета, телеграммы о состоянии интерфейса 
        /// которого принимаются устройством. Как правило, список совпадает со списком Events_Reset.
        /// Если Enabled_Events указано значение, которого на Events_Reset нет, то соответствующий 
        /// специальный признак не будет выставлен.
        /// </summary>
        public Events? ApaEvents { get; }

        /// <summary>
        /// Ключ шифрования радиоканала, в том числе и параметры из регистра Параметры шифрования AES128
        /// </summary>
        public byte[] AesKey { get; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="TransmissionGroup"/>
        /// </summary>
        /// <param name="transmissionSettings">Параметры передачи данных в радиоканале</param>
        /// <param name="schedule">Периодичность передачи данных для различных каналов</param>
        /// <param name="mbus">Регистры, объединенные в группу Радиопередачи по стандарту OMS с открытым типом шифрования (AES-128) данных, параметров и результатов вычислений</param>
        /// <param name="apa">Регистры, объединенные в группу Радиопередачи улучшенного протокола</param>
        /// <param name="apaDiagnostic">Регистры, включаемые в тело сообщения диагностики физического уровня канала радиопередачи при включенном разрешении сообщения диагностики физического уровня канала радиопередачи RxPwr_Enable = Да</param>
        /// <param name="apaEvents">Задает состояние спецбитов того прибора учета, телеграммы о состоянии интерфейса которого принимаются устройством. Как правило, список совпадает со списком Events_Reset. Если Enabled_Events указано значение, которого на Events_Reset нет, то соответствующий специальный признак не будет выставлен.</param>
        /// <param name="aesKey">Ключ шифрования радиоканала, в том числе и параметры из регистра Параметры шифрования AES128</param>
        public TransmissionGroup(
            TransmissionSettings transmissionSettings = null,
            Schedule schedule = null,
            Register[] mbus = null,
            Register[] apa = null,
            Register[] apaDiagnostic = null,
            Events? apaEvents = null,
            byte[] aesKey = null)
        {
            // Each setting is optional, and null leaves it out of the group. No argument is
            // validated here.
            TransmissionSettings = transmissionSettings;
            Schedule = schedule;
            // The register arrays are kept by reference, not copied. Later changes to the caller's
            // array show through this group, and an empty array differs from null.
            Mbus = mbus;
            Apa = apa;
            ApaDiagnostic = apaDiagnostic;
            // The value is nullable, so an absent value differs from the enum's zero value.
            ApaEvents = apaEvents;
            // The key bytes are kept as given, with no length check and no copy. Changes to the
            // array after construction are visible here.
            AesKey = aesKey;
        }
    }
}
