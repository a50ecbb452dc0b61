namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01
{
    //Статус обработки команды (бит *)
    //0 - команда принята
    //1 - принятые данные не верны: прочитан неверный регистр
    //2 - нет признака конца данных, принято 256 байт, исходный тайм-аут сброшен
    //3 - нет признака конца данных, в команде "1" или "17" >32 регистров для чтения, прервано чтение регистров
    //4 - нет признака конца данных, объем передаваемых данных >256. Не считывать более 256 байт данных, сохранив в регистре состояния 
    //ЛШ число записанных в ПЗУ байт
    //5 - нет признака конца данных, в команде "3","6","23","24","25" записано больше байт, чем определено установленными в
    //этих командах числами. Не принимать более установленного числа регистров
    //6 - неверный пароль
    //7 - нет доступа для записи регистра (регистр задов для чтения). Обмен происходит до признака конца данных
    //8 - значение выходит за допустимые границы для регистра
    //9 - нет доступа для записи регистра (регистр защищен паролем присоединения или конфигурации). Обмен происходит до признака конца данных
    //10 - необходимо ввести старый пароль
    //11 - идет сеанс передачи данных
    //12 - запрещен режим импульсов
    //13 - нет доп. внешнего источника питания
    //14 - нет признака конца данных, после команд 1 или 17 есть незавершенный байт данных
    //15 - ошибка соответствия (<*, 3 байта*>+...+<*, 3 байта*>) - (<*, 3 байта*>+...+<*, 3 байта*>)
    //16 - нет стирания страницы ПЗУ
    //17 - страница (4096 байт) ПЗУ защищена от записи
    //18 - ошибка верификации, не совпавшие с записанными данными коды при контрольной считке (команда "41")
    //**********************************************
    //Статусы эмулятора счетчика
    //31 - Не реализовано
    //24 - запись в ячейку памяти запрещена. Ошибка оперативного тестирования
    //16 - запись в ячейку памяти запрещена. Ошибка обработки
    //**************************************************
    //Статусы ошибки оперативного тестирования счетчика
    //009 - Ошибка записи ИПС - 4
    //008 - Ошибка записи ИПС - 3
    //007 - Ошибка записи ИПС - 2
    //006 - Ошибка записи ИПС - 1
    //005 - Ошибка номера ИПС - 4
    //004 - Ошибка номера ИПС - 3
    //003 - Ошибка номера ИПС - 2
    //002 - Ошибка номера ИПС - 1
    //001 - Ошибка МПМ записи
    //000 - Ошибка МПМ даты записи
    //***********************************
    //Ошибки чтения из интерфейсного устойства счетчиков
    //099 - Ошибка в дате начала максимального месяца
    //100 - Ошибка в дате конца максимального месяца
    //101 - Ошибка в расходе максимального месяца
    //102 - Ошибка в дате расхода максимального месяца
    //103 - Ошибка чтения кода учета
    //104 - Ошибка в расшифровке кода учетной информации
    //105 - Ошибка чтения информации коррекции
    //106 - Ошибка рабочего времени
    //107 - Ошибка в версии программного обеспечения
    //108 - Ошибка чтения серийного номера
    //109 - Регистры V4
    //110 - Регистры V3
    //111 - Регистры V2
    //112 - Регистры V1
    //113 - Ошибка чтения мощности
    //114 - Ошибка чтения расхода
    //115 - Ошибка в температуре обратки
    //116 - Ошибка в температуре подачи
    //117 - Ошибка в накопленном объеме
    //118 - Ошибка в накопленном энергопотреблении
    //119 - Ошибка чтения времени
    //120 - Резерви 20
    //121 - Резерви 19
    //122 - Резерви 18
    //123 - Резерви 17
    //124 - Ошибка в чтении даты
    //125 - возникновение ошибки четности
    //126 - возникновение ошибки в структуре кадра
    //127 - не корректное значение DIF или VIF
    //128 - не корректное значения CI поля
    //129 - не корректный код ответа
    //130 - не корректная контрольная сумма кадра
    //131 - не найдено стоп-поле
    //132 - количество принятых байт не равно указанному в поле длины кадра
    //133 - значение стартового и стоп полей в кадре не равно 0x68
    //134 - количество байт в кадре не равно 22
    //135 - данные от прибора не были получены
    public enum StatusCodes : byte
    {
        /// <summary>
        /// Ok is the only zero value. Every other member counts down from 0xFF, so a byte from 0x01
        /// to 0x7F has no name here.
        /// </summary>
        Ok,

        /// <summary>
        /// This is the top of the downward-counting range; the codes after it take the next lower
        /// values.
        /// </summary>
        ReceivingTimeout = 0xFF,

        NotLoggedIntoDevice = 0xFE,

        InvalidPassword = 0xFD,

        InvalidRegister = 0xFC,

        TooFewBytes = 0xFB,

        TooMuchRegsToRead = 0xFA,

        TooMuchBytesToSend = 0xF9,

        TooFewBytesToWrite = 0xF8,

        TooMuchBytesToWrite = 0xF7,

        InvalidValue = 0xF6,

        OldPasswordNotEntered = 0xF5,

        GsmBusy = 0xF4,

        GsmDisabled = 0xF3,

        NoExtPowerSupply = 0xF2,

        /// <summary>
        /// Resv48 to Resv4 span 0xF1 down to 0xC5. Keep their values so the codes around them do
        /// not shift.
        /// </summary>
        Resv48 = 0xF1,

        Resv47 = 0xF0,
        
        Resv46 = 0xEF,

        Resv45 =0xEE,

        Resv44 = 0xED,

        Resv43 = 0xEC,

        Resv42 = 0xEB,

        Resv41 = 0xEA,

        Resv40 = 0xE9,

        Resv39 = 0xE8,

        Resv38 = 0xE7,

        Resv37 = 0xE6,

        Resv36 = 0xE5,

        Resv35 = 0xE4,

        Resv34 = 0xE3,

        Resv33 = 0xE2,

        Resv32 = 0xE1,

        Resv31 = 0xE0,

        Resv30 = 0xDF,

        Resv29 = 0xDE,

        Resv28 = 0xDD,

        Resv27 = 0xDC,

        Resv26 = 0xDB,

        Resv25 = 0xDA,

        Resv24 = 0xD9,

        Resv22 = 0xD7,

        Resv21 = 0xD6,

        Resv20 = 0xD5,

        Resv19 = 0xD4,

        Resv18 = 0xD3,

        Resv17 = 0xD2,

        Resv16 = 0xD1,

        Resv15 = 0xD0,

        Resv14 = 0xCF,

        Resv13 = 0xCE,

        Resv12 = 0xCD,

        Resv11 = 0xCC,

        Resv10 = 0xCB,

        Resv9 = 0xCA,

        Resv8 = 0xC9,

        Resv7 =0xC8,

        Resv6 = 0xC7,

        Resv5 = 0xC6,

        Resv4 = 0xC5,

        /// <summary>
        /// VerifyError to SerialBootloaderEnabled occupy 0xC4 down to 0xC0 and concern flash page
        /// writes and bootloader state.
        /// </summary>
        VerifyError = 0xC4,

        PageIsWriteProtected = 0xC3,

        CantErasePage = 0xC2,

        WirelessBootloaderEnabled = 0xC1,

        SerialBootloaderEnabled = 0xC0,

        /// <summary>
        /// Members with the Dev prefix start here at 0xBF and run down to 0x80.
        /// </summary>
        DevNotImplemented = 0xBF,

        DevResv4 = 0xBE,

        DevResv5 = 0xBD,

        DevResv6 = 0xBC,

        DevResv7 = 0xBB,

        DevResv8 = 0xBA,

        DevResv9 = 0xB9,

        DevResv10 = 0xB8,

        DevResv11 = 0xB7,

        DevResv12 = 0xB6,

        DevResv13 = 0xB5,

        DevResv14 = 0xB4,

        DevResv15 = 0xB3,

        DevResv16 = 0xB2,

        DevResv17 = 0xB1,

        DevResv18 = 0xB0,

        DevResv19 = 0xAF,

        DevResv20 = 0xAE,

        DevResv21 = 0xAD,

        /// <summary>
        /// Per-input errors count down by input, so input 4 has the higher value: 0xAC for input 4
        /// down to 0xA9 for input 1.
        /// </summary>
        DevCounterOfInput4Err = 0xAC,

        DevCounterOfInput3Err = 0xAB,

        DevCounterOfInput2Err = 0xAA,

        DevCounterOfInput1Err = 0xA9,

        /// <summary>
        /// Input number errors follow the same layout, from 0xA8 for input 4 to 0xA5 for input 1.
        /// </summary>
        DevNumberOfInput4Err = 0xA8,

        DevNumberOfInput3Err = 0xA7,
        DevNumberOfInput2Err = 0xA6,
        DevNumberOfInput1Err = 0xA5,
        DevMaxMonthlyPowerErr = 0xA4,
        DevMaxMonthlyPowerDateErr = 0xA3,
        DevMaxMonthlyFlowErr = 0xA2,
        DevMaxMonthlyFlowDateErr = 0xA1,
        DevCustomerNumberErr = 0xA0,
        DevCccCodeErr = 0x9F,
        DevInfoCodeErr = 0x9E,
        DevWorkTimeErr = 0x9D,
        DevProgVersionErr = 0x9C,
        DevSerialNumberErr = 0x9B,
        /// <summary>
        /// Volume register errors follow the same pattern, from register 4 at 0x9A down to register
        /// 1 at 0x97.
        /// </summary>
        DevVolumeReg4Err = 0x9A,
        DevVolumeReg3Err = 0x99,
        DevVolumeReg2Err = 0x98,
        DevVolumeReg1Err = 0x97,
        DevPowerErr = 0x96,
        DevFlowErr = 0x95,
        DevReturnTempErr = 0x94,
        DevFlowTempErr = 0x93,
        DevVolumeErr = 0x92,
        DevEnergyErr = 0x91,
        DevTimeErr = 0x90,
        /// <summary>
        /// DevResv0 to DevResv3 occupy 0x8F to 0x8C, between the time error and the date error.
        /// </summary>
        DevResv0 = 0x8F,
        DevResv1 = 0x8E,
        DevResv2 = 0x8D,
        DevResv3 = 0x8C,
        DevDateErr = 0x8B,
        DevOccursParityErr = 0x8A,
        DevOccursFramingErr = 0x89,
        DevGeneralDifOrVifErr = 0x88,
        DevCiFieldErr = 0x87,
        DevInvalidResponseCodeErr = 0x86,
        DevChecksumErr = 0x85,
        DevMissedStopFieldErr = 0x84,
        DevAmountOfDataNotMatchLengthFieldErr = 0x83,
        DevInconsistentStartOrLengthFieldErr = 0x82,
        DevInconsistentDataLengthErr = 0x81,
        /// <summary>
        /// This is the lowest named value. Casting a byte between 0x01 and 0x7F into this enum
        /// gives an unnamed value and no error.
        /// </summary>
        DevNoDataReceivedErr = 0x80
    }
}
