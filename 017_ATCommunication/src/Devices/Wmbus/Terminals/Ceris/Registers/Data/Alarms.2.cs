using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    /// <summary>
    /// Символ ошибки Ошибки прибора
    /// </summary>
    public enum Alarms : byte
    {
        /// <summary>
        /// Сигнализация срыва пломбы Тревога при снятии пломбы (отображается кодом OPEN) 
        /// </summary>
        DisplaySealRemovalAlarm = 0x01,

        /// <summary>
        /// Сигнализация превышения допустимой температуры процессора Тревога при достижении максимальной температуры (отображается кодом BLOCK) 
        /// </summary>
        DisplayHeatsinkAlarm = 0x02,

        /// <summary>
        /// Детектор акселерометра Тревога при обнаружении присутствия постороннего шума
        /// </summary>
        DetectAccelerometerAlarm = 0x04,

        /// <summary>
        /// Детектор заряда батареи Тревога при значении напряжения меньше 3,2 В
        /// </summary>
        DetectBatteryAlarm = 0x08,

        /// <summary>
        /// Сигнализация срабатывания детектора акселерометра (отображается кодом ACCEL) 
        /// </summary>
        DisplayAccelerometerAlarm = 0x10
    }

    /// <summary>
    /// Статус конфигурации
    /// </summary>
    [Flags]
    public enum ConfigurationStatus : byte
    {
        /// <summary>
        /// Bit mask of actions carried in the configuration write; zero requests none.
        /// </summary>
        ClearAlarms = 0x01,
        ResetCounters = 0x02,
        UpdateTime = 0x04,
        ThsiTrsi = 0x08,
        AllowT1FrameProfileChange = 0x10,
        NoCountingPeriod = 0x20,
        ForceStart = 0x40,
        UpdateCoefficients = 0x80
    }

    /// <summary>
    /// Символ "Состояние прибора"
    /// Состояние прибора   
    /// </summary>
    [Flags]
    public enum DeviceStatus : byte
    {
        /// <summary>
        /// Состояние ярлыка (отображается кодом OPEN)    
        /// </summary>
        SealStatus = 0x01,

        /// <summary>
        /// Состояние запоминающего устройства    
        /// </summary>
        HeatSinkStatus = 0x02,

        /// <summary>
        /// Состояние акселерометра (отображается кодом ACCEL)    
        /// </summary>
        AccelerometerStatus = 0x04,

        /// <summary>
        /// Состояние литиевой батареи питания    
        /// </summary>
        BatteryStatus = 0x08,

        /// <summary>
        /// Признак изменения заводских параметров    
        /// </summary>
        FactoryParametersChanged = 0x10,

        /// <summary>
        /// Признак отсутствия режима счета     
        /// </summary>
        NoCountingPeriod = 0x20,

        /// <summary>
        /// Признак неисправности счетчика     
        /// </summary>
        DeviceError = 0x40
    }

    /// <summary>
    /// Символ "Месяцы Состояние 11 месяцев до текущей даты, где I – до декабря прошлого года, XII - ..."
    /// Месяцы/Состояние 11 месяцев до текущей даты, где I – до декабря прошлого года, XII - до текущего.
    /// Состояние месяца .Поле 16 бит, где 
    /// 0 - нет показаний на первое число месяца, 
    /// 1 - есть показания на первое число месяца   
    /// </summary>
    public enum Months : ushort
    {
        /// <summary>
        /// 0000000000010000 - до декабря прошлого года  
        /// </summary>
        I = 0x10,

        /// <summary>
        /// 0000000000100000 - до ноября прошлого года
        /// </summary>
        Ii = 0x20,

        /// <summary>
        /// 0000000001000000 - до октября прошлого года
        /// </summary>
        Iii = 0x40,

        /// <summary>
        /// 0000000010000000 - до сентября прошлого года
        /// </summary>
        Iv = 0x80,

        /// <summary>
        /// 0000000100000000 - до августа прошлого года
        /// </summary>
        V = 0x100,

        /// <summary>
        /// 0000001000000000 - до июля прошлого года
        /// </summary>
        Vi = 0x200,

        /// <summary>
        /// 0000010000000000 - до июня прошлого года
        /// </summary>
        Vii = 0x400,

        /// <summary>
        /// 0000100000000000 - до мая прошлого года
        /// </summary>
        Viii = 0x800,

        /// <summary>
        /// 0001000000000000 - до апреля прошлого года
        /// </summary>
        Ix = 0x1000,

        /// <summary>
        /// 0010000000000000 - до марта прошлого года
        /// </summary>
        X = 0x2000,

        /// <summary>
        /// 0100000000000000 - до февраля прошлого года
        /// </summary>
        Xi = 0x4000,

        /// <summary>
        /// 1000000000000000 - до января прошлого года
        /// </summary>
        Xii = 0x8000,
    }

    /// <summary>
    /// Настройки
    /// </summary>
    [Flags]
    public enum Settings : ushort
    {
        /// <summary>
        /// Не отключать H1 летом   
        /// </summary>
        TurnOffSummerH1 = 0x01,

        /// <summary>
        /// Не отключать H2 летом
        /// </summary>
        TurnOffSummerH2 = 0x02,

        /// <summary>
        /// Дополнительное включение H1 через месяц после первого считывания     
        /// </summary>
        TurnOn1MonthAfterReadH1 = 0x04,

        /// <summary>
        /// Дополнительное включение H1 на 3 дня, начиная с первого чтения спустя год после дополнительного включения (24 Гц)     
        /// </summary>
        TurnOn3DaysAfterReadH1 = 0x08,

        /// <summary>
        /// Дополнительное включение H2 на 6 дней, начиная с первого чтения спустя год после дополнительного включения (32 Гц)     
        /// </summary>
        TurnOn6DaysAfterReadH2 = 0x10,

        /// <summary>
        /// H1 передает кадр специального вида в течение месяца после первого считывания     
        /// </summary>
        SpecialFrameMonthAfterReadH1 = 0x20,

        /// <summary>
        /// H1 включается каждые 12 минут сразу после первого считывания.  
        /// </summary>
        TurnOnH1Every12Minutes = 0x40
    }

    /// <summary>
    /// Символ "Формат данных кадра протокола T1"
    /// </summary>
    public enum T1FrameProfiles : ushort
    {
        /// <summary>
        /// Usual mode
        /// </summary>
        Melmerel = 0x01,

        /// <summary>
        /// TRSI=85&THSI=41
        /// </summary>
        MaxTemperatureHistory = 0x02,

        /// <summary>
        /// Ceris Status history and spontaneous TempBase TRSI=851&THSI=52
        /// </summary>
        Metra5 = 0x05,

        /// <summary>
        /// PPM1=5000 
        /// </summary>
        Metra6 = 0x06,

        /// <summary>
        /// PPM1=144   
        /// </summary>
        Metra7 = 0x07,

        /// <summary>
        /// PPM2=50    
        /// </summary>
        Metra8 = 0x08,

        /// <summary>
        /// Метра
        /// </summary>
        CerisBasic = 0x0B,

        /// <summary>
        /// Метра
        /// </summary>
        CerisHistory = 0x0C,

        /// <summary>
        /// Метра
        /// </summary>
        CerisStatistical = 0x0D,
    }
}
