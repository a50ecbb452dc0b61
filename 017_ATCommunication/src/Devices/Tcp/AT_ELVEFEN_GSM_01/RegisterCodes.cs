namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01
{
    /// <summary>
    /// Register numbers for AT-ELVEFEN-GSM-01. These are the bytes sent in read/write requests and
    /// matched when decoding replies, so changing one breaks the exchange with the device.
    /// </summary>
    public class RegisterCodes
    {
        /// <summary>
        /// 0x01 – Wersja oprogramowania
        /// </summary>
        public const byte SoftwareVersionNumber = 0x01;
        /// <summary>
        /// 0x02 Wersja sprzętowa – App
        /// </summary>
        public const byte HardwareVersionNumber = 0x02;
        /// <summary>
        /// 0x03 – Numer fabryczny licznika
        /// </summary>
        public const byte DeviceSerialNumber = 0x03;
        /// <summary>
        /// 0x04 – Kod licznika
        /// </summary>
        public const byte DeviceCode = 0x04;
        /// <summary>
        /// 0x05 – Nazwa licznika
        /// </summary>
        public const byte DeviceName = 0x05;
        /// <summary>
        /// 0x06 – Status licznika
        /// </summary>
        public const byte DeviceStoredEvents = 0x06;
        /// <summary>
        /// 0x07 - Aktualne zdarzenia
        /// </summary>
        public const byte DeviceActualEvents = 0x07;
        /// <summary>
        /// 0x08 – Napięcie
        /// </summary>
        public const byte DeviceVoltage = 0x08;
        /// <summary>
        /// 0x09 – Prądy urządzenia [A]
        /// </summary>
        public const byte DeviceCurrents = 0x09;
        /// <summary>
        /// 0x0A  Energia [kWh]  
        /// </summary>
        public const byte DeviceEnergy = 0x0A;
        /// <summary>
        /// 0x0B – Czas pracy urządzenia [s]
        /// </summary>
        public const byte DeviceOperationTime = 0x0B;

        /// <summary>
        /// 0x0C – LowVoltageAlarmTresh
        /// </summary>
        public const byte LowVoltageAlarmTresh = 0x0C;
        /// <summary>
        /// 0x0D – Maska zdarzeń do wysłania
        /// </summary>
        public const byte EventsToSendMask = 0x0D;
        /// <summary>
        /// 0x0E – Stan/zakres licznika-subsystemu jeden 
        /// </summary>
        public const byte Cnt1 = 0x0E;
        /// <summary>
        /// 0x0F – Stan/zakres licznika-subsystemu drugi
        /// </summary>
        public const byte Cnt2 = 0x0F;
        /// <summary>
        /// 0x10 – Inkrementator licznika-subsystemu jeden  
        /// </summary>
        public const byte IncCnt1 = 0x10;
        /// <summary>
        /// 0x11 – Inkrementator licznika-subsystemu drugi
        /// </summary>
        public const byte IncCnt2 = 0x11;
        /// <summary>
        /// 0x12 Jednostka licznika-subsystemu jeden
        /// </summary>
        public const byte Cnt1Unit = 0x12;
        /// <summary>
        /// 0x13 Jednostka licznika-subsystemu drugi
        /// </summary>
        public const byte Cnt2Unit = 0x13;
        /// <summary>
        /// 0x14 Gatunek licznika-subsystemu jeden
        /// </summary>
        public const byte Cnt1Uid = 0x14;
        /// <summary>
        /// 0x15 Gatunek licznika-subsystemu drugi
        /// </summary>
        public const byte Cnt2Uid = 0x15;
        /// <summary>
        /// 0x16 Rejestr idetyfikating wykonywania testów w urządzeniu
        /// </summary>
        public const byte DeviceTest = 0x16;
        /// <summary>
        /// 0x17 Wersja Bootloadera
        /// </summary>
        public const byte DeviceBootloaderVersion = 0x17;
        /// <summary>
        /// 0x18 – NumberOfChanges
        /// </summary>
        public const byte NumberOfChanges = 0x18;
        /// <summary>
        /// 0x19 – Test Input indkator
        /// </summary>
        public const byte TestInputsCounterAtTransmission = 0x19;
        /// <summary>
        /// 0x1A – Bufor próbek
        /// </summary>
        public const byte SamplesBuffer = 0x1A;

        /// <summary>
        /// 0x20 – Kod PIN karty SIM M2M/GSM/BYT
        /// </summary>
        public const byte GsmPinCode = 0x20;
        /// <summary>
        /// 0x21 – Kod PUK karty SIM M2M/GSM/BYT
        /// </summary>
        public const byte GsmPukCode = 0x21;
        /// <summary>
        /// 0x22 – Kod IMEI karty GSM
        /// </summary>
        public const byte GsmImei = 0x22;
        /// <summary>
        /// 0x23 – Kod ICCID karty SIM M2M/GSM/BYT
        /// </summary>
        public const byte GsmIccid = 0x23;
        /// <summary>
        /// 0x24 – Stan modemu GSM
        /// </summary>
        public const byte GsmState = 0x24;
        /// <summary>
        /// 0x25 – Liczba błędów w komunikacji z modemem GSM
        /// </summary>
        public const byte GsmErrors = 0x25;
        /// <summary>
        /// 0x26 – Siła sygnału GSM
        /// </summary>
        public const byte GsmRssi = 0x26;
        /// <summary>
        /// 0x27 – Informacje o bieżącym obszarze sygnału GSM
        /// </summary>
        public const byte GsmLacCid = 0x27;
        /// <summary>
        /// 0x28 – Limit miesięczny SMSów
        /// </summary>
        public const byte GsmMonthlySmsLimit = 0x28;
        /// <summary>
        /// 0x29 – Liczba SMSów wysłanych w bieżącym miesiącu
        /// </summary>
        public const byte GsmNumberOfSmsSentInMonth = 0x29;
        /// <summary>
        /// 0x2A – Liczba numerów telefonów powiadamianych w przypadku zdarzeń
        /// </summary>
        public const byte GsmNumberOfPhones = 0x2A;
        /// <summary>
        /// 0x2B – Numer telefonu A
        /// </summary>
        public const byte GsmPhoneNumber1 = 0x2B;
        /// <summary>
        /// 0x2C – Nazwa numeru telefonu A
        /// </summary>
        public const byte GsmPhoneName1 = 0x2C;
        /// <summary>
        /// 0x2D – Numer telefonu B
        /// </summary>
        public const byte GsmPhoneNumber2 = 0x2D;
        /// <summary>
        /// 0x2E – Nazwa numeru telefonu B
        /// </summary>
        public const byte GsmPhoneName2 = 0x2E;
        /// <summary>
        /// 0x2F – Numer telefonu C
        /// </summary>
        public const byte GsmPhoneNumber3 = 0x2F;
        /// <summary>
        /// 0x30 – Nazwa numeru telefonu C
        /// </summary>
        public const byte GsmPhoneName3 = 0x30;
        /// <summary>
        /// 0x31 – Numer telefonu D
        /// </summary>
        public const byte GsmPhoneNumber4 = 0x31;
        /// <summary>
        /// 0x32 – Nazwa numeru telefonu D
        /// </summary>
        public const byte GsmPhoneName4 = 0x32;
        /// <summary>
        /// 0x33 – Konfiguracja pasm częstotliwości modemu GSM
        /// </summary>
        public const byte GsmBand = 0x33;
        /// <summary>
        /// 0x34 – Status transmisji GSM
        /// </summary>
        public const byte GsmTransmissionStatus = 0x34;
        /// <summary>
        /// 0x35 – Licznik transmisji GSM
        /// </summary>
        public const byte GsmTransmissionCounter = 0x35;
        /// <summary>
        /// 0x36 – Licznik wymuszony transmisji GSM
        /// </summary>
        public const byte GsmForcedTransmissionCounter = 0x36;
        /// <summary>
        /// 0x37 – Licznik nieudanych transmisji GSM
        /// </summary>
        public const byte GsmFailedTransmissionCounter = 0x37;
        /// <summary>
        /// 0x38 – Liczba retransmisji dla pojedyńczej transmisji danych GSM
        /// </summary>
        public const byte GsmNumberOfRetransmissions = 0x38;
        /// <summary>
        /// 0x39 – Błąd modemu GSM który nie został jeszcze przesłany
        /// </summary>
        public const byte GsmCurrentErrors = 0x39;

        /// <summary>
        /// 0x40 – Nazwa Punktu Dostępu (APN)
        /// </summary>
        public const byte GprsApnName = 0x40;
        /// <summary>
        /// 0x41 – Nazwa użytkownika APN
        /// </summary>
        public const byte GprsApnUsername = 0x41;
        /// <summary>
        /// 0x42 – Hasło użytkownika APN
        /// </summary>
        public const byte GprsApnPassword = 0x42;
        /// <summary>
        /// 0x43 – Limit czasu transmisji GPRS
        /// </summary>
        public const byte GprsTransmissionTimeout = 0x43;
        /// <summary>
        /// 0x44 – Liczba serwerów do połączenia (1-4)
        /// </summary>
        public const byte GprsNumberOfServers = 0x44;
        /// <summary>
        /// 0x45 – Adres serwera A
        /// </summary>
        public const byte GprsServer1 = 0x45;
        /// <summary>
        /// 0x46 – Port TCP/IP serwera A
        /// </summary>
        public const byte GprsServer1Port = 0x46;
        /// <summary>
        /// 0x47 – Adres serwera B
        /// </summary>
        public const byte GprsServer2 = 0x47;
        /// <summary>
        /// 0x48 – Port TCP/IP dla serwera B
        /// </summary>
        public const byte GprsServer2Port = 0x48;
        /// <summary>
        /// 0x49 – Adres serwera C
        /// </summary>
        public const byte GprsServer3 = 0x49;
        /// <summary>
        /// 0x4A – Port TCP/IP dla serwera C
        /// </summary>
        public const byte GprsServer3Port = 0x4A;
        /// <summary>
        /// 0x4B – Adres serwera D
        /// </summary>
        public const byte GprsServer4 = 0x4B;
        /// <summary>
        /// 0x4C – Port TCP/IP dla serwera D
        /// </summary>
        public const byte GprsServer4Port = 0x4C;
        /// <summary>
        /// 0x4D – Lokalny adres TCP/IP albo adres ciągłego połączenia TCP
        /// </summary>
        public const byte GprsLocalIpAddr = 0x4D;
        /// <summary>
        /// 0x4E – Przesłane bajtów przez TCP/IP
        /// </summary>
        public const byte GprsTotalBytesSend = 0x4E;
        /// <summary>
        /// 0x4F – Odebranych bajtów przez TCP/IP
        /// </summary>
        public const byte GprsTotalBytesRcvd = 0x4F;
        /// <summary>
        /// 0x50 – Adres IP dla aktualizacji serwera
        /// </summary>
        public const byte GprsProgServer = 0x50;
        /// <summary>
        /// 0x51 – Port TCP/IP dla aktualizacji serwera
        /// </summary>
        public const byte GprsProgServerPort = 0x51;

        /// <summary>
        /// 0x60 – Data i czas liczydła
        /// </summary>
        public const byte Rtc = 0x60;
        /// <summary>
        /// 0x61 – Start logowania kolejnych próbek odczytu
        /// </summary>
        public const byte StartTime = 0x61;
        /// <summary>
        /// 0x62 – Okres transmisji danych na serwer
        /// </summary>
        public const byte TransmissionClock = 0x62;
        /// <summary>
        /// 0x63 – Okres pomiarów
        /// </summary>
        public const byte MeasuringClock = 0x63;
        /// <summary>
        /// 0x64 – Liczba próbek do odczytu
        /// </summary>
        public const byte NumberOfSamples = 0x64;
        /// <summary>
        /// LogError
        /// </summary>
        public const byte EventsDetails = 0xFF;

    }
}
