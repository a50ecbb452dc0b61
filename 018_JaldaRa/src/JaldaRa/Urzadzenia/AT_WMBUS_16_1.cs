using System;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje moduł wodomierza AT-WMBUS-16-1 na protokole 16
    /// (fabryka dla "APA", WATERMETER i Sw 5; numery i rozmiary rejestrów jak RegisterCodes i rejestry
    /// sterownika AT_Wmbus_16_1 w AT.Communication, parametry z klas JaldaRa.Parametry o tych rozmiarach)
    /// </summary>
    [Serializable]
    public class AT_WMBUS_16_1 : UrządzenieBazowe
    {
        #region Rejestry

        /// <summary>
        /// Rozmiary poszczególnych rejestrów, indeksowane numerem rejestru
        /// </summary>
        public static byte[] RozmiarRejestru = UtwórzRozmiary();

        /// <summary>
        /// Nazwy poszczególnych rejestrów, indeksowane numerem rejestru
        /// </summary>
        private static string[] NazwyRejestrów = UtwórzNazwy();

        /// <summary>
        /// Sizes in bytes of each register's data, not counting the register number byte. A zero
        /// entry marks an unknown register, and ProcessParam ends parsing when it meets one.
        /// </summary>
        private static byte[] UtwórzRozmiary()
        {
            // 256 entries, so any byte register number indexes the array without a bounds check.
            var rozmiary = new byte[256];
            rozmiary[0x10] = 4;
            rozmiary[0x80] = rozmiary[0x81] = rozmiary[0x82] = rozmiary[0x83] = rozmiary[0x84] = 10;
            rozmiary[0x85] = 11;
            rozmiary[0x86] = rozmiary[0x87] = 10;
            rozmiary[0x88] = 11;
            rozmiary[0x89] = rozmiary[0x8A] = 9;
            rozmiary[0x8B] = rozmiary[0x8C] = 6;
            // 0x8D is left at 0, so a frame that contains it is parsed only up to that register.
            rozmiary[0x8E] = 7;
            rozmiary[0x8F] = 11;
            rozmiary[0xFE] = 4;
            return rozmiary;
        }

        /// <summary>
        /// Entries left null are read as an empty name through PobierzNazwęParametru.
        /// </summary>
        private static string[] UtwórzNazwy()
        {
            var nazwy = new string[256];
            nazwy[0x10] = "Objętość";
            nazwy[0x80] = "Zdarzenie: pole magnetyczne";
            nazwy[0x81] = "Zdarzenie: silne oświetlenie";
            nazwy[0x82] = "Zdarzenie: zdjęcie nakładki";
            nazwy[0x83] = "Zdarzenie: brak przepływu";
            nazwy[0x84] = "Zdarzenie: przepływ minimalny";
            nazwy[0x85] = "Zdarzenie: przepływ maksymalny";
            nazwy[0x86] = "Zdarzenie: przepływ wsteczny";
            nazwy[0x87] = "Zdarzenie: wyciek";
            nazwy[0x88] = "Zdarzenie: reset procesora";
            nazwy[0x89] = "Zdarzenie: błąd wskazówki";
            nazwy[0x8A] = "Zdarzenie: niskie napięcie baterii";
            nazwy[0x8B] = "Zdarzenie: czas pracy ponad żywotność baterii";
            nazwy[0x8C] = "Zdarzenie: przekroczenie energii baterii";
            nazwy[0x8E] = "Zdarzenie: błąd dostępu";
            nazwy[0x8F] = "Zdarzenie: wykonanie instrukcji";
            nazwy[0xFE] = "Zegar";
            return nazwy;
        }

        #endregion

        public AT_WMBUS_16_1()
        {
            Parametry = new ListaParametrów();

            Sw1 = 5;
            Sw2 = 5;

            // Protocol 16 modules default to Impulsowanie_1. Derived classes that set another
            // value do so after this constructor has run.
            TypImpulsowania = TypImpulsowania.Impulsowanie_1;
        }

        public override byte[] RozmiaryRejestrów => RozmiarRejestru;

        public override string[] ListaRejestrów => NazwyRejestrów;

        public override string KodProducenta => "APA";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.AT_WMBUS_16_1;

        /// <summary>
        /// The WATERMETER type value cast to a byte. AT_WMBUS_17, AT_WMBUS_18AH, AT_WMBUS_18BH and
        /// AT_WMBUS_19 keep this Hw and differ only in Sw.
        /// </summary>
        public override byte Hw => (byte)TypUrządzenia.WATERMETER;

        /// <summary>
        /// Dekoduje dane odebrane z liczników dla konkretnego parametru i zapisuje go w Parametry
        /// (zastępując poprzedni parametr tego rejestru). Zdarzenia 0x80–0x8F: [0] pierwsze wystąpienie,
        /// [1] ostatnie, dalej licznik, czas trwania albo objętość według rejestru.
        /// </summary>
        public override void DekodujParametr(byte NrRejestru, byte[] Dane)
        {
            Parametr parametr;
            // Every case needs a nonzero size in RozmiarRejestru; otherwise ProcessParam stops
            // before that register and its case never runs.
            switch (NrRejestru)
            {
                case 0x10:
                    parametr = new ParametrObjętość(this, NrRejestru, Dane);
                    break;
                case 0x80:
                case 0x81:
                case 0x82:
                case 0x83:
                    parametr = new Parametr2Event00_10B(this, NrRejestru, Dane);
                    break;
                case 0x84:
                case 0x86:
                case 0x87:
                    parametr = new Parametr2Event04_10B(this, NrRejestru, Dane);
                    break;
                case 0x85:
                    parametr = new Parametr2Event05_11B(this, NrRejestru, Dane);
                    break;
                case 0x88:
                    parametr = new Parametr2Event08_11B(this, NrRejestru, Dane);
                    break;
                case 0x89:
                    parametr = new Parametr2Event09_9B(this, NrRejestru, Dane);
                    break;
                case 0x8A:
                    parametr = new Parametr2Event10_9B(this, NrRejestru, Dane);
                    break;
                case 0x8B:
                case 0x8C:
                    parametr = new Parametr2Event12_6B(this, NrRejestru, Dane);
                    break;
                case 0x8E:
                    parametr = new Parametr2Event14_7B(this, NrRejestru, Dane);
                    break;
                case 0x8F:
                    parametr = new Parametr2Event15_11B(this, NrRejestru, Dane);
                    break;
                case 0xFE:
                    parametr = new Parametr2DateF4B(this, NrRejestru, Dane);
                    break;
                default:
                    // A register without a case leaves Parametry unchanged.
                    return;
            }
            // Assigning by register number replaces the parameter decoded earlier for the same
            // register.
            Parametry[NrRejestru] = parametr;
        }

        /// <summary>
        /// Zwraca true - moduł pracuje na protokole 16 wersji
        /// </summary>
        public override bool is16() => true;
    }
}
