namespace AT.Communication.Protocols.Wmbus.Parameters
{
    /// <summary>
    /// Zbiór wszystkich możliwych kodów VIFE.
    /// </summary>
    public enum VifeCombinableTypes
    {
        /// <summary>
        /// Przekroczona ilość bajtów DIFE
        /// </summary>
        VIFE_RECORD_ERROR_TOO_MANY_DIFES = 0x01,
        /// <summary>
        /// Storage number nie jest zaimplementowany
        /// </summary>
        VIFE_RECORD_ERROR_STORAGE_NUMBER_NOT_IMPLEMENTED = 0x02,
        /// <summary>
        /// Unit number nie jest zaimplementowany
        /// </summary>
        VIFE_RECORD_ERROR_UNIT_NUMBER_NOT_IMPLEMENTED = 0x03,
        /// <summary>
        /// Tariff number nie jest zaimplementowany
        /// </summary>
        VIFE_RECORD_ERROR_TARIFF_NUMBER_NOT_IMPLEMENTED = 0x04,
        /// <summary>
        /// FUNCTION NUMBER nie jest zaimplementowany
        /// </summary>
        VIFE_RECORD_ERROR_FUNCTION_NOT_IMPLEMENTED = 0x05,
        /// <summary>
        /// Klasa danych nie jest zaimplementowany
        /// </summary>
        VIFE_RECORD_ERROR_DATA_CLASS_NOT_IMPLEMENTED = 0x06,
        /// <summary>
        /// Rozmiar danych nie jest zaimplementowany
        /// </summary>
        VIFE_RECORD_ERROR_DATA_SIZE_NOT_IMPLEMENTED = 0x07,
        /// <summary>
        /// Zbyt dużo bajtów VIFE
        /// </summary>
        VIFE_RECORD_ERROR_TOO_MANY_VIFES = 11,
        /// <summary>
        /// Illegal VIF-Group 
        /// </summary>
        VIFE_RECORD_ERROR_ILLEGAL_VIF_GROUP = 12,
        /// <summary>
        /// Illegal VIF-Exponent
        /// </summary>
        VIFE_RECORD_ERROR_ILLEGAL_VIF_EXPOTENT = 13,
        /// <summary>
        /// Niezgodność VIF-DIF
        /// </summary>
        VIFE_RECORD_ERROR_VIF_DIF_MISMATCH = 14,
        /// <summary>
        /// Akcja nie jest zaimplementowana
        /// </summary>
        VIFE_RECORD_ERROR_UNIMPLEMENTED_ACTION = 15,
        /// <summary>
        /// Brak danych - ciąg 1111
        /// </summary>
        VIFE_RECORD_ERROR_NO_DATA_AVAILABLE_UNDEFINED_VALUE = 21,
        /// <summary>
        /// Przekroczenie danych
        /// </summary>
        VIFE_RECORD_ERROR_DATA_OVERFLOW = 22,
        /// <summary>
        /// Niedomiar danych
        /// </summary>
        VIFE_RECORD_ERROR_DATA_UNDERFLOW = 23,        
        /// <summary>
        /// Błąd danych
        /// </summary>
        VIFE_RECORD_ERROR_DATA_ERROR = 24,
        /// <summary>
        /// Przedwczesny koniec rekordu
        /// </summary>
        VIFE_RECORD_ERROR_PREMATURE_END_OF_RECORD = 28,

        /// <summary>
        /// Maksymalne odchylenia w %
        /// </summary>
        VIFE_RELATIVE_DEVIATION = 20,
        /// <summary>
        /// PATRZ VDE3899 zgodność z treścią standardową
        /// </summary>
        VIFE_STANDARD_CONFORM_DATA_CONTENT = 29,
        /// <summary>
        /// Kompaktowy profil z rejestrami Note: Next dife (and vif) denotes the register that is active at this data set!
        /// </summary>
        VIFE_COMPACT_PROFILE_WITH_REGISTERS = 30,
        /// <summary>
        /// Kompaktowy profil bez rejestrów
        /// </summary>
        VIFE_COMPACT_PROFILE_WITHOUT_REGISTERS = 31,
        /// <summary>
        /// na sekundę
        /// </summary>
        VIFE_PER_SEC = 32,
        /// <summary>
        /// Per minuta
        /// </summary>
        VIFE_PER_MIN = 33,
        /// <summary>
        /// Per godzina
        /// </summary>
        VIFE_PER_HOUR = 34,
        /// <summary>
        /// Per dzień
        /// </summary>
        VIFE_PER_DAY = 35,
        /// <summary>
        /// Per tydzień
        /// </summary>
        VIFE_PER_WEEK = 36,
        /// <summary>
        /// Per miesiąc
        /// </summary>
        VIFE_PER_MONTH = 37,
        /// <summary>
        /// Per rok
        /// </summary>
        VIFE_PER_YEAR = 38,
        /// <summary>
        /// Per rewolucji/pomiar
        /// </summary>
        VIFE_PER_REVOLUTION_MEASUREMENT = 39,
        /// <summary>
        /// przyrost na impuls wejściowy. z kanału 1
        /// </summary>
        VIFE_INCREMENT_PER_INPUT_PULSE_CHANNEL_1 = 40,
        /// <summary>
        /// przyrost na impuls wejściowy z kanału 2
        /// </summary>
        VIFE_INCREMENT_PER_INPUT_PULSE_CHANNEL_2 = 41,
        /// <summary>
        /// przyrost na impuls wyjściowy z kanału 1
        /// </summary>
        VIFE_INCREMENT_PER_OUTPUT_PULSE_CHANNEL_1 = 42,
        /// <summary>
        /// przyrost na impuls wyjściowy z kanału 2
        /// </summary>
        VIFE_INCREMENT_PER_OUTPUT_PULSE_CHANNEL_2 = 43,
        /// <summary>
        /// Na litr
        /// </summary>
        VIFE_PER_LITER = 44,
        /// <summary>
        /// Na metr sześcienny
        /// </summary>
        VIFE_PER_M3 = 45,
        /// <summary>
        /// na Kg
        /// </summary>
        VIFE_PER_KG = 46,
        /// <summary>
        /// na Kelvin/min 
        /// </summary>
        VIFE_PER_KELVIN = 47,
        /// <summary>
        /// na KWh
        /// </summary>
        VIFE_PER_KWH = 48,
        /// <summary>
        /// na GJ
        /// </summary>
        VIFE_PER_GJ = 49,
        /// <summary>
        /// na KW
        /// </summary>
        VIFE_PER_KW = 50,
        /// <summary>
        /// na Kelvin*L
        /// </summary>
        VIFE_PER_KELVIN_M_LITER = 51,
        /// <summary>
        /// na Volt
        /// </summary>
        VIFE_PER_VOLT = 52,
        /// <summary>
        /// na Ampere
        /// </summary>
        VIFE_PER_AMPERE = 53,
        /// <summary>
        /// mnożone przez sekundę
        /// </summary>
        VIFE_MUL_BY_SEC = 54,
        /// <summary>
        /// mnożone przez sekundę/Volt
        /// </summary>
        VIFE_MUL_BY_SEC_PER_VOLT = 55,
        /// <summary>
        /// mnożone przez sekundę/Ampera
        /// </summary>
        VIFE_MUL_BY_SEC_PER_AMPER = 56,
        /// <summary>
        /// wskazuje datę i czas. Typ G data (2 bajty),jeżeli VIFTYP nie jest typem D. 
        /// </summary>
        VIFE_START_DATE_TIME= 57,
        /// <summary>
        /// Niepoprawna sztuczka ! Na przykład 0.1 zostaje przywrócone poprzez multiplikację * 0.25 zostaje przywrócone poprzez multiplikację*5. Używane tylko w kodowania VIF. 
        /// </summary>
        VIFE_UNCORECTED_UNIT_OR_VALUE = 58,
        /// <summary>
        /// Całkowity, akumulujący pozytywny wkład (np. Odczyt kWh, cubic-meter) Zdefiniowany jako wektor okna SIM countering. 
        /// </summary>
        VIFE_ACCUMULATION_POSITIVE_CONTRIBUTION = 59,
        /// <summary>
        /// Całkowite, akumulujące, negatywne wkłady (np. do bilansowania energii) Zdefiniowany jako wektor okna SIM countering. 
        /// </summary>
        VIFE_ACCUMULATION_NEGATIVE_CONTRIBUTION = 60,
        /// <summary>
        /// Do obliczenia w docelowym systemie nieprzerwanego połączenia 
        /// </summary>
        VIFE_VALUE_AT_BASE_CONDITIONS = 62,
        /// <summary>
        /// obis deklaracja
        /// </summary>
        VIFE_OBIS_DECLARATION = 63,
        /// <summary>
        /// Dolna wartość graniczna
        /// </summary>
        VIFE_LOWER_VALUE_LIMIT = 64,
        /// <summary>
        /// Liczba przekroczeń dolnych wartości
        /// </summary>
        VIFE_NUMBER_OF_EXCEEDS_OF_LOWER_LIMIT = 65,
        /// <summary>
        /// Górna wartość graniczna
        /// </summary>
        VIFE_UPPER_VALUE_LIMIT = 72,
        /// <summary>
        /// Liczba przekroczeń górnych wartości
        /// </summary>
        VIFE_NUMBER_OF_EXCEEDS_OF_UPPER_LIMIT = 73,
        /// <summary>
        /// Data i czas pierwszego przekroczenia dolnej wartości
        /// </summary>
        VIFE_DATETIME_OF_BEGIN_OF_FIRST_OF_LOWER_LIMIT_EXCEED = 66,
        /// <summary>
        /// Data i czas zakończenia pierwszego przekroczenia dolnej wartości
        /// </summary>
        VIFE_DATETIME_OF_END_OF_FIRST_OF_LOWER_LIMIT_EXCEED = 67,
        /// <summary>
        /// Data i czas zakończenia ostatniego przekroczenia dolnej wartości
        /// </summary>
        VIFE_DATETIME_OF_BEGIN_OF_LAST_OF_LOWER_LIMIT_EXCEED = 70,
        /// <summary>
        /// Data i czas zakończenia ostatniego przekroczenia dolnej wartości
        /// </summary>
        VIFE_DATETIME_OF_END_OF_LAST_OF_LOWER_LIMIT_EXCEED = 71,
        /// <summary>
        /// Data i czas pierwszego przekroczenia górnej wartości
        /// </summary>
        VIFE_DATETIME_OF_BEGIN_OF_FIRST_OF_UPPER_LIMIT_EXCEED = 74,
        /// <summary>
        /// Data i czas zakończenia pierwszego przekroczenia górnej wartości
        /// </summary>
        VIFE_DATETIME_OF_END_OF_FIRST_OF_UPPER_LIMIT_EXCEED = 75,
        /// <summary>
        /// Data i czas początku ostatniego przekroczenia górnej wartości
        /// </summary>
        VIFE_DATETIME_OF_BEGIN_OF_LAST_OF_UPPER_LIMIT_EXCEED = 78,
        /// <summary>
        /// Data i czas zakończenia ostatniego przekroczenia górnej wartości
        /// </summary>
        VIFE_DATETIME_OF_END_OF_LAST_OF_UPPER_LIMIT_EXCEED = 79,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia dolnego poziomu w minutach 
        /// </summary>
        VIFE_DURATION_OF_FIRST_OF_LOWER_LIMIT_EXCEED_00 = 80,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia dolnego poziomu w godzinach
        /// </summary>
        VIFE_DURATION_OF_FIRST_OF_LOWER_LIMIT_EXCEED_01 = 81,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia dolnego poziomu w dniach
        /// </summary>
        VIFE_DURATION_OF_FIRST_OF_LOWER_LIMIT_EXCEED_10 = 82,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia dolnego poziomu w zastrzeżonych
        /// </summary>
        VIFE_DURATION_OF_FIRST_OF_LOWER_LIMIT_EXCEED_11 = 83,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia dolnego poziomu w minutach 
        /// </summary>
        VIFE_DURATION_OF_LAST_OF_LOWER_LIMIT_EXCEED_00 = 84,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia dolnego poziomu w godzinach
        /// </summary>
        VIFE_DURATION_OF_LAST_OF_LOWER_LIMIT_EXCEED_01 = 85,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia dolnego poziomu w dniach
        /// </summary>
        VIFE_DURATION_OF_LAST_OF_LOWER_LIMIT_EXCEED_10 = 86,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia dolnego poziomu w zastrzeżonych
        /// </summary>
        VIFE_DURATION_OF_LAST_OF_LOWER_LIMIT_EXCEED_11 = 87,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia górnego poziomu w minutach 
        /// </summary>
        VIFE_DURATION_OF_FIRST_OF_UPPER_LIMIT_EXCEED_00 = 88,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia górnego poziomu w godzinach
        /// </summary>
        VIFE_DURATION_OF_FIRST_OF_UPPER_LIMIT_EXCEED_01 = 89,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia górnego poziomu w dniach
        /// </summary>
        VIFE_DURATION_OF_FIRST_OF_UPPER_LIMIT_EXCEED_10 = 90,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia górnego poziomu w zastrzeżonych
        /// </summary>
        VIFE_DURATION_OF_FIRST_OF_UPPER_LIMIT_EXCEED_11 = 91,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia górnego poziomu w minutach 
        /// </summary>
        VIFE_DURATION_OF_LAST_OF_UPPER_LIMIT_EXCEED_00 = 92,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia górnego poziomu w godzinach
        /// </summary>
        VIFE_DURATION_OF_LAST_OF_UPPER_LIMIT_EXCEED_01 = 93,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia górnego poziomu w dniach
        /// </summary>
        VIFE_DURATION_OF_LAST_OF_UPPER_LIMIT_EXCEED_10 = 94,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia górnego poziomu w zastrzeżonych
        /// </summary>
        VIFE_DURATION_OF_LAST_OF_UPPER_LIMIT_EXCEED_11 = 95,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia poziomu w minutach 
        /// </summary>
        VIFE_DURATION_OF_FIRST_LIMIT_EXCEED_00 = 96,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia poziomu w godzinach
        /// </summary>
        VIFE_DURATION_OF_FIRST_LIMIT_EXCEED_01 = 97,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia poziomu w dniach
        /// </summary>
        VIFE_DURATION_OF_FIRST_LIMIT_EXCEED_10 = 98,
        /// <summary>
        /// Czas trwania pierwszego przekroczenia poziomu w zastrzeżonych
        /// </summary>
        VIFE_DURATION_OF_FIRST_LIMIT_EXCEED_11 = 99,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia poziomu w minutach 
        /// </summary>
        VIFE_DURATION_OF_LAST_LIMIT_EXCEED_00 = 100,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia poziomu w godzinach
        /// </summary>
        VIFE_DURATION_OF_LAST_LIMIT_EXCEED_01 = 101,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia poziomu w dniach
        /// </summary>
        VIFE_DURATION_OF_LAST_LIMIT_EXCEED_10 = 102,
        /// <summary>
        /// Czas trwania ostatniego przekroczenia poziomu w zastrzeżonych
        /// </summary>
        VIFE_DURATION_OF_LAST_LIMIT_EXCEED_11 = 103,
        /// <summary>
        /// Wartość trwania przekroczenia dolnej granicy powyżej
        /// </summary>
        VIFE_VALUE_DURING_LOWER_LIMIT_EXCEED = 104,
        /// <summary>
        /// Wartość trwania przekroczenia górnej granicy powyżej
        /// </summary>
        VIFE_VALUE_DURING_UPPER_LIMIT_EXCEED = 108,
        /// <summary>
        /// Wyciek wartości
        /// </summary>
        VIFE_LEAKAGE_VALUES = 105,        
        /// <summary>
        /// Przepełnienie wartości
        /// </summary>
        VIFE_OVERFLOW_VALUES = 109,
        /// <summary>
        /// Moment zakończenia pierwszego przekroczenia poziomu
        /// </summary>
        VIFE_DATETIME_OF_BEGIN_OF_FIRST_OF_LIMIT_EXCEED = 106,
        /// <summary>
        /// Moment zakończenia pierwszego przekroczenia poziomu
        /// </summary>
        VIFE_DATETIME_OF_END_OF_FIRST_OF_LIMIT_EXCEED = 107,
        /// <summary>
        /// Początek ostatniego przekroczenia poziomu
        /// </summary>
        VIFE_DATETIME_OF_BEGIN_OF_LAST_OF_LIMIT_EXCEED = 110,
        /// <summary>
        /// Koniec ostatniego przekroczenia poziomu
        /// </summary>
        VIFE_DATETIME_OF_END_OF_LAST_OF_LIMIT_EXCEED = 111,
        /// <summary>
        /// Mnożnik dla wartości 0.000001
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_0_000001 = 112,
        /// <summary>
        /// Mnożnik dla wartości 0.00001
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_0_00001 = 113,
        /// <summary>
        /// Mnożnik dla wartości 0.0001
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_0_0001 = 114,
        /// <summary>
        /// Mnożnik dla wartości 0.001
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_0_001 = 115,
        /// <summary>
        /// Mnożnik dla wartości 0.01
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_0_01 = 116,
        /// <summary>
        /// Mnożnik dla wartości 0.1
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_0_1 = 117,
        /// <summary>
        /// Mnożnik dla wartości 1
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_1 = 118,
        /// <summary>
        /// Mnożnik dla wartości 10
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_10 = 119,
        /// <summary>
        /// Dodatkowa wartość korygująca 0.001
        /// </summary>
        VIFE_ADDITIVE_CORRECTION_CONSTANT_0_001 = 120,
        /// <summary>
        /// Dodatkowa wartość korygująca 0.01
        /// </summary>
        VIFE_ADDITIVE_CORRECTION_CONSTANT_0_01 = 121,
        /// <summary>
        /// Dodatkowa wartość korygująca 0.1
        /// </summary>
        VIFE_ADDITIVE_CORRECTION_CONSTANT_0_1 = 122,
        /// <summary>
        /// Dodatkowa wartość korygująca 1
        /// </summary>
        VIFE_ADDITIVE_CORRECTION_CONSTANT_1 = 123,
        /// <summary>
        /// Rozszerzenie kodu VIFE
        /// </summary>
        VIFE_EXTENSION_OF_COMBINABLE_VIFE_CODE = 124,
        /// <summary>
        /// Mnożnik dla wartości 100
        /// </summary>
        VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_100 = 125,
        /// <summary>
        /// Wartość 
        /// </summary>
        VIFE_FUTURE_VALUE = 126,
        /// <summary>
        /// Kolejne VIFEy i dane są ścisle specyficzne w zależności od producenta 
        /// </summary>
        VIFE_NEXT_VIFES_AND_DATA_ARE_MANUFACTURER_SPECIFIC = 127,
        /// <summary>
        /// Phase 1 current (aritmetic mean of 200 ms) magnitude pomiaru
        /// </summary>
        VIFE_FC_AT_PHASE_L1 = 64513,
        /// <summary>
        /// Phase 2 current (aritmetic mean of 200 ms) magnitude pomiaru
        /// </summary>
        VIFE_FC_AT_PHASE_L2 = 64514,
        /// <summary>
        /// Phase 3 current (aritmetic mean of 200 ms) magnitude pomiaru
        /// </summary>
        VIFE_FC_AT_PHASE_L3 = 64515,
        /// <summary>
        /// current (aritmetic mean of 200 ms) magnitude pomiaru
        /// </summary>
        VIFE_FC_AT_NEUTRAL = 64516,
        /// <summary>
        /// napięcie between phase 1 current (aritmetic mean of 200 ms) magnitude pomiaru
        /// </summary>
        VIFE_FC_BETWEEN_PHASE_L1_L2 = 64517,
        /// <summary>
        /// napięcie between phase 2 current (aritmetic mean of 200 ms) magnitude pomiaru
        /// </summary>
        VIFE_FC_BETWEEN_PHASE_L2_L3 = 64518,
        /// <summary>
        /// napięcie between phase 3 current (aritmetic mean of 200 ms) magnitude pomiaru
        /// </summary>
        VIFE_FC_BETWEEN_PHASE_L3_L1 = 64519,
        /// <summary>
        /// Wartości bezwzględne summowane
        /// </summary>        
        VIFE_FC_ACUMULATION_OF_ABS_VALUE = 64528,
    }
}
