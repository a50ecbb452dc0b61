namespace AT.Communication.Exceptions
{
    /// <summary>
    /// Коды ошибок
    /// </summary>
    public enum AtErrorCodes
    {
        /// <summary>
        ///  Неизвестная ошибка
        /// </summary>
        UnknownError = 0,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Неверный PIN-код
        /// </summary>
        Bt1InvalidPinCode = 1,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Код инструкции неверный
        /// </summary>
        Bt1InvalidInstructionCode = 2,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Номер регистра неверный
        /// </summary>
        Bt1InvalidRegisterNumber = 3,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Кол-во данных неверно
        /// </summary>
        Bt1WrongDataAmount = 4,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Код CRC не верен
        /// </summary>
        Bt1InvalidCrc = 5,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Слишком много параметров
        /// </summary>
        Bt1TooManyParameters = 6,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Ошибка устройства
        /// </summary>
        Bt1ErrorDevice = 7,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Ошибка устройства - нет ответа
        /// </summary>
        Bt1ErrorDeviceNoResponse = 8,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. Не допускается
        /// </summary>
        Bt1ErrorNoAccess = 9,

        /// <summary>
        /// Коды ошибок интерфейса ["БТ-1"]. SOFT ошибка
        /// </summary>
        Bt1ErrorSoft = 10,

        /// <summary>
        /// Ошибка. Регистр не найден
        /// </summary>
        RegisterNotFound = 11,

        /// <summary>
        /// Ошибка. Регистр только для чтения
        /// </summary>
        RegisterIsReadOnly = 12,

        /// <summary>
        /// Ошибка. Регистр имеет недопустимую длину
        /// </summary>
        RegisterHasIncorrectLength = 13,

        /// <summary>
        /// Ошибка. Недопустимый ключ для шифрования
        /// </summary>
        InvalidEncryptionKey = 14,

        /// <summary>
        /// Ошибка. Нет ключа для шифрования
        /// </summary>
        NoEncryptionKey = 15,

        /// <summary>
        /// Ошибка. Необходимо значение из регистра
        /// </summary>
        ValueFromRegisterIsNeeded = 16,

        /// <summary>
        /// Ошибка. Фрейм слишком длинный
        /// </summary>
        FrameIsTooLong = 17,

        /// <summary>
        /// Ошибка. Некорректное время чтения
        /// </summary>
        IncorrectReadDate = 18,

        /// <summary>
        /// Ошибка. Регистр нельзя прочитать в Т2
        /// </summary>
        RegisterCantBeReadInT2 = 19,

        /// <summary>
        /// Ошибка. Регистр содержит ошибку
        /// </summary>
        RegisterHasError = 20,

        /// <summary>
        /// Ошибка. Вес импульсов верификации
        /// </summary>
        PulseWeightVerificationError = 21,

        /// <summary>
        /// Ошибка. Некорректная конфигурация фрейма для БТ-1
        /// </summary>
        InvalidFrameConfiguration = 22,

        /// <summary>
        /// Ошибка. Ошибка приложения устройства
        /// </summary>
        DeviceApplicationError = 23,

        /// <summary>
        /// Ошибка. Ошибка приложения
        /// </summary>
        AnyApplicationError = 24
    }
}
