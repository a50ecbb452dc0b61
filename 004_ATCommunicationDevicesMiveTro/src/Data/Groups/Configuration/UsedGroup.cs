using AT.Communication.Devices.MiveTro.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Groups.Configuration
{
    /// <summary>
    /// Представляет параметры групп "Используемые"
    /// </summary>
    public class UsedGroup
    {
        /// <summary>
        /// Режим работы устройства
        /// </summary>
        public Enums.WorkMode? WorkMode { get; }

        /// <summary>
        /// Режим работы радиопередатчика устройства в эксплуатационном профиле
        /// </summary>
        public RadioExploitationProfile RadioExploitationProfile { get; }

        /// <summary>
        /// Параметры радиопередачи
        /// </summary>
        public RadioFactoryProfile RadioFactoryProfile { get; }

        /// <summary>
        /// This is optional like the other settings and is null when not passed to the constructor.
        /// </summary>
        public RadioFastAccess RadioFastAccess { get; }

        /// <summary>
        /// Параметры контроля состояния
        /// </summary>
        public ControlStateConfiguration ControlStateConfiguration { get; }

        /// <summary>
        /// Задает состояние спецбитов интерфейса устройства, сбрасываемое после записи для 
        /// информирования Mcoch обнаружения специального признака Mcoch.
        /// Если в списке Events_Reset присутствует Мсoch синхр = Да и уже в следующем передаче 
        /// или слоте проверки эпох радиопакета Мcoch у устройства, которое не 
        /// использует механизм корректировки эпох, ожидается телеграмма с новым значением Мсoch.
        /// Бит Power low (если его использование разрешено) устанавливается в 0, если все работает исправно, 
        /// и устанавливается в 1 при низком напряжении батареи (LowBattery < VВАТ(t)) в тот момент времени t, 
        /// когда возникло прерывание на воду, т.е. устанавливается индивидуально для каждой телеграммы. 
        /// Для устройства, использующего корректировку эпох, и прибора учета в данной телеграмме выставляется 
        /// бит переполнения (Overflow) — это информация для устройства сбора Mcoch о слишком 
        /// длинной задержке. Часы устройства в любом случае корректируются без учета флага об ошибке.
        /// </summary>
        public Events? EventReset { get; }

        /// <summary>
        /// Часы устройства, хранимые в EEPROM в формате VRtClock(6B).
        /// Пересчитываются таймером 80Гц и синхронизируются по оcновному таймеру 10мС
        /// </summary>
        public RtcTime Time { get; }

        /// <summary>
        /// Дата законодательной поверки. Запись даты законодательной поверки автоматически
        /// переведет WorkMode в рабочее состояние
        /// </summary>
        public LegalizationDate LegalizationDate { get; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="UsedGroup"/>
        /// </summary>
        /// <param name="workMode">Режим работы устройства</param>
        /// <param name="radioExploitationProfile">Режим работы радиопередатчика устройства в эксплуатационном профиле</param>
        /// <param name="radioFactoryProfile">Параметры радиопередачи</param>
        /// <param name="radioFastAccess">Параметры портативного режима работы радиопередатчика устройства</param>
        /// <param name="controlStateConfiguration">Параметры контроля состояния</param>
        /// <param name="eventReset">Задает состояние спецбитов интерфейса устройства, сбрасываемое после записи для информирования Mcoch обнаружения специального признака Mcoch. Если в списке Events_Reset присутствует Мсoch синхр = Да и уже в следующем передаче или слоте проверки эпох радиопакета Мcoch у устройства, которое не использует механизм корректировки эпох, ожидается телеграмма с новым значением Мсoch. Бит Power low (если его использование разрешено) устанавливается в 0, если все работает исправно, и устанавливается в 1 при низком напряжении батареи (LowBattery < VВАТ(t)) в тот момент времени t, когда возникло прерывание на воду, т.е. устанавливается индивидуально для каждой телеграммы. Для устройства, использующего корректировку эпох, и прибора учета в данной телеграмме выставляется бит переполнения (Overflow) — это информация для устройства сбора Mcoch о слишком длинной задержке. Часы устройства в любом случае корректируются без учета флага об ошибке.</param>
        /// <param name="time">Часы устройства, хранимые в EEPROM в формате VRtClock(6B). Пересчитываются таймером 80Гц и синхронизируются по оcновному таймеру 10мС</param>
        /// <param name="legalizationDate">Дата законодательной поверки. Запись даты законодательной поверки автоматически переведет WorkMode в рабочее состояние</param>
        public UsedGroup(
            Enums.WorkMode? workMode = null,
            RadioExploitationProfile radioExploitationProfile = null,
            RadioFactoryProfile radioFactoryProfile = null,
            RadioFastAccess radioFastAccess = null,
            ControlStateConfiguration controlStateConfiguration = null,
            Events? eventReset = null,
            RtcTime time = null,
            LegalizationDate legalizationDate = null)
        {
            // All eight settings are optional. The nullable WorkMode keeps absent apart from every
            // defined mode value, including the enum's zero.
            WorkMode = workMode;
            // The exploitation, factory and fast access radio profiles are independent, and any
            // combination of them may be null.
            RadioExploitationProfile = radioExploitationProfile;
            RadioFactoryProfile = radioFactoryProfile;
            RadioFastAccess = radioFastAccess;
            ControlStateConfiguration = controlStateConfiguration;
            // EventReset is nullable, so leaving it unset differs from passing the enum's zero
            // value.
            EventReset = eventReset;
            // The clock and the legalization date are reference types stored by reference. Nothing
            // here validates them or orders them relative to each other.
            Time = time;
            LegalizationDate = legalizationDate;
        }
    }
}
