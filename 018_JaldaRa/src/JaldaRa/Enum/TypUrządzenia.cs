using System;
namespace JaldaRa.Enum
{
    /// <summary>
    /// Enum określający typ urządzenia z danego rodzaju medium (np. kod dla ciepłomierza LAPUŚ IMMO to 1, kod dla ciepłomierza AT_WMBUS_04 to 4).
    /// </summary>
    public enum TypUrządzenia
    {
        /// <summary>
        /// Nieznane urządzenie
        /// </summary>
        Nieznane_Urządzenie = 0,

        /// <summary>
        /// Rodzina LAPUŚ IMMO (AT_WMBUS_01)
        /// </summary>
        AT_WMBUS_01 = 1,

        /// <summary>
        /// Rodzina WODOMIERZ (AT_WMBUS_07)
        /// </summary>
        AT_WMBUS_07 = 2,

        /// <summary>
        /// Uniwersalny podzielnik (AT_WMBUS_08)
        /// </summary>
        AT_WMBUS_08 = 3,
        /// <summary>
        /// Uniwersalny podzielnik (AT_WMBUS_08)
        /// AT-WMBUS-08-2
        /// Używamy od Wersji 3.0.0
        /// - obsługujemy obie wersje modułów
        /// </summary>
        AT_WMBUS_08_2 = 15,




        /// <summary>
        /// Ciepłomierz (AT_WMBUS_04)
        /// </summary>
        AT_WMBUS_04 = 4,
        /// <summary>
        /// Gazomierz (AT_WMBUS_12)
        /// </summary>
        AT_WMBUS_12 = 5,
        /// <summary>
        /// Gazomierz (AMX_03) NP. Flonidan
        /// </summary>
        AMX_03 = 6,
        /// <summary>
        /// Wodomierz (WATERMETER) NP SMARTMeter 
        /// </summary>
        WATERMETER = 7,
        /// <summary>
        /// Cieplomierz  (AT_WMBUS_09)
        /// </summary>
        AT_WMBUS_09 = 9,
         /// <summary>
         /// Cieplomierz  (AT_WMBUS_10)
         /// </summary>
         AT_WMBUS_10 = 10,

        /// <summary>
        /// Cieplomierz  (AT_WMBUS_11)
        /// </summary>
        AT_WMBUS_11 = 11,
        /// <summary>
        /// Lampa (AT_WMBUS_16_1)
        /// </summary>
        AT_WMBUS_16_1 = 16,
        /// <summary>
        /// Kontroler klimatyzacji  (AT_WMBUS_17_2)
        /// </summary>
        AT_WMBUS_17_2 = 17,
        /// <summary>
        /// Kontroler klimatyzacji
        /// </summary>
        AT_WMBUS_17 = 18,
        /// <summary>
        /// Lampa dwukolorowa
        /// </summary>
        AT_WMBUS_19 = 19,
        /// <summary>
        /// Lampa 10x
        /// </summary>
        AT_WMBUS_18A = 20,
        /// <summary>
        /// Lampa 20x
        /// </summary>
        AT_WMBUS_18B = 21,
        /// <summary>
        /// Piecyk - orginalny protokół OMS - SOLVODEX_NA_1
        /// </summary>
        SOLVODEX_NA_1 = 22,
        /// <summary>
        /// Cieplomierz - orginalny protokół OMS - SOLVODEX_NA_2
        /// </summary>
        SOLVODEX_NA_2 = 23,
        /// <summary>
        /// Cieplomierz - orginalny protokół OMS - SOLVODEX_NA_3
        /// </summary>
        SOLVODEX_NA_3 = 24,
        /// <summary>
        /// Cieplomierz - orginalny protokół OMS - SOLVODEX_NA_4
        /// </summary>
        SOLVODEX_NA_4 = 25,
        /// <summary>
        /// czujnik temperatury - orginalny protokół OMS - SOLVODEX_NA_5
        /// </summary>
        SOLVODEX_NA_5 = 26,
        /// <summary>
        ///  - orginalny protokół OMS - SOLVODEX_NA_6
        /// </summary>
        SOLVODEX_NA_6 = 27,
        /// <summary>
        /// Ultrimis
        /// </summary>
        ULTRIMIS = 28,
        /// <summary>
        /// Inne Wyłączniki
        /// </summary>
        APT_WMBUS_NA_1 = 29,
        /// <summary>
        /// Wodomierz OP_4.1 (SonarMobile1)
        /// </summary>
        OP_4_1 = 30,
        /// <summary>
        /// Wodomierz OP_4.2 (SonarMobile1)
        /// </summary>
        OP_4_2 = 31
       
    }
}
