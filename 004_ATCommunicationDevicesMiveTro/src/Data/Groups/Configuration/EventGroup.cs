namespace AT.Communication.Devices.MiveTro.Data.Groups.Configuration
{
    /// <summary>
    /// Представляет параметры для событийных регистров устройства
    /// </summary>
    public class EventGroup
    {
        /// <summary>
        /// Уровень срабатывания индикации сильного освещения
        /// </summary>
        public byte? StrongLightingThreshold { get; }

        /// <summary>
        /// Порог отсутствия расхода
        /// </summary>
        public NoFlowThreshold NoFlowThreshold { get; }

        /// <summary>
        /// Порог минимального расхода
        /// </summary>
        public MinFlowThreshold MinFlowThreshold { get; }

        /// <summary>
        /// Порог максимального расхода
        /// </summary>
        public MaxFlowThreshold MaxFlowThreshold { get; }

        /// <summary>
        /// Порог обратного направления потока
        /// </summary>
        public ReverseFlowThreshold ReverseFlowThreshold { get; }

        /// <summary>
        /// Порог фиксации протечки воды по монотонности расхода
        /// </summary>
        public WaterLeakageThreshold WaterLeakageThreshold { get; }

        /// <summary>
        /// Порог низкого напряжения батареи
        /// </summary>
        public LowBatteryVoltageThreshold LowBatteryVoltageThreshold { get; }

        /// <summary>
        /// Порог ресурса батареи по времени работы
        /// </summary>
        public ushort? WorkingTimeExceedBatteryLifeThreshold { get; }

        /// <summary>
        /// Порог превышения заданной величины сохраненной энергии
        /// батареи (в законодательном регистре)
        /// </summary>
        public ushort? BatteryPowerOverflowThreshold { get; }

        /// <summary>
        /// Порог попыток доступа к устройству
        /// </summary>
        public byte? AccessErrorThreshold { get; }

        /// <summary>
        /// Параметры непрерывного накопления минимального или
        /// максимального или обратного расхода
        /// </summary>
        public Autoreset Autoreset { get; }


        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EventGroup"/>
        /// </summary>
        /// <param name="strongLightingThreshold">Уровень срабатывания индикации сильного освещения</param>
        /// <param name="noFlowThreshold">Порог отсутствия расхода</param>
        /// <param name="minFlowThreshold">Порог минимального расхода</param>
        /// <param name="maxFlowThreshold">Порог максимального расхода</param>
        /// <param name="reverseFlowThreshold">Порог обратного направления потока</param>
        /// <param name="waterLeakageThreshold">Порог фиксации протечки воды по монотонности расхода</param>
        /// <param name="lowBatteryVoltageThreshold">Порог низкого напряжения батареи</param>
        /// <param name="workingTimeExceedBatteryLifeThreshold">Порог ресурса батареи по времени работы</param>
        /// <param name="batteryPowerOverflowThreshold">Порог превышения заданной величины сохраненной энергии батареи (в законодательном регистре)</param>
        /// <param name="accessErrorThreshold">Порог попыток доступа к устройству</param>
        /// <param name="autoreset">Параметры непрерывного накопления минимального или максимального или обратного расхода</param>
        public EventGroup(byte? strongLightingThreshold = null,
                          NoFlowThreshold noFlowThreshold = null,
                          MinFlowThreshold minFlowThreshold = null,
                          MaxFlowThreshold maxFlowThreshold = null,
                          ReverseFlowThreshold reverseFlowThreshold = null,
                          WaterLeakageThreshold waterLeakageThreshold = null,
                          LowBatteryVoltageThreshold lowBatteryVoltageThreshold = null,
                          ushort? workingTimeExceedBatteryLifeThreshold = null,
                          ushort? batteryPowerOverflowThreshold = null,
                          byte? accessErrorThreshold = null,
                          Autoreset autoreset = null)
        {
            // Every argument is optional, and null means the setting is left out of the group. The
            // nullable value types let zero stay a real threshold, distinct from absent.
            StrongLightingThreshold = strongLightingThreshold;
            // Reference-typed thresholds are stored by reference as given, with no copying and no
            // validation.
            NoFlowThreshold = noFlowThreshold;
            MinFlowThreshold = minFlowThreshold;
            MaxFlowThreshold = maxFlowThreshold;
            ReverseFlowThreshold = reverseFlowThreshold;
            WaterLeakageThreshold = waterLeakageThreshold;
            LowBatteryVoltageThreshold = lowBatteryVoltageThreshold;
            // This is a raw ushort of the same width as the Value of the
            // WorkingTimeExceedBatteryLifeThreshold register.
            WorkingTimeExceedBatteryLifeThreshold = workingTimeExceedBatteryLifeThreshold;
            BatteryPowerOverflowThreshold = batteryPowerOverflowThreshold;
            // The access error threshold fits in one byte, so its range is 0 to 255.
            AccessErrorThreshold = accessErrorThreshold;
            // Autoreset may be null like the others. Nothing here ties it to the min, max or
            // reverse flow thresholds.
            Autoreset = autoreset;
        }
    }
}
