using System;
using System.Collections.Generic;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Wspólna część modułów tworzonych przez fabryki Urządzenia (AT_WMBUS_01 … ULTRIMIS), w formie OP_4_1.
    /// Moduł podaje swoją tożsamość (kod producenta, Hw, Sw, typ, medium, protokół); moduł z rejestrami
    /// podaje ich rozmiary, nazwy i parametr każdego rejestru (DekodujParametr).
    /// </summary>
    [Serializable]
    public abstract class UrządzenieBazowe : Urządzenie
    {
        #region Rejestry

        /// <summary>
        /// Moduł bez opisanych rejestrów: żaden rejestr nie ma rozmiaru ani nazwy.
        /// </summary>
        private static readonly byte[] BrakRozmiarów = new byte[] { };

        private static readonly string[] BrakNazw = new string[] { };

        public override byte[] DostępneRejestryRamkiWmbus => new byte[] { };

        /// <summary>
        /// Rozmiary rejestrów, indeksowane numerem rejestru; 0 - rejestr nieznany.
        /// </summary>
        public override byte[] RozmiaryRejestrów => BrakRozmiarów;

        /// <summary>
        /// Nazwy rejestrów, indeksowane numerem rejestru.
        /// </summary>
        public override string[] ListaRejestrów => BrakNazw;

        #endregion

        public override TypImpulsowania TypImpulsowania { get; set; }

        public override byte Sw1 { get; set; }

        public override byte Sw2 { get; set; }

        public override bool ZapisWyłączaNakładkę => false;

        #region Rejestry

        public override byte RejestrObjętość => throw new NotImplementedException();

        public override byte RejestrAwarii => throw new NotImplementedException();

        public override byte RejestrDaty => throw new NotImplementedException();

        public override byte RejestrNrFabryczny => throw new NotImplementedException();

        public override byte RejestrPin => throw new NotImplementedException();

        public override byte RejestrCfg => throw new NotImplementedException();

        public override byte RejestrSterowanie => throw new NotImplementedException();

        /// <summary>
        /// A null value here means the module has no pulse-setting register.
        /// </summary>
        public override byte? RejestrImpulsowanie => null;

        #endregion

        /// <summary>
        /// Zwraca tablicę z zapisem potrzebnym do zapisu wszystkich parametrów
        /// </summary>
        public override byte[] PobierzTabliceDoZapisu() => null;

        /// <summary>
        /// Zwraca tablicę potrzebną do zapisu rejestru CFG dla określonego czasu wysyłania wmbus
        /// </summary>
        public override byte[] PobierzTabliceDoZapisuRamkiCfg(byte sekund) => null;

        /// <summary>
        /// Zwraca tablicę potrzebną do wyłączenia modułu
        /// </summary>
        public override byte[] PobierzTabliceDoZapisuRamkiWyłączenie() => null;

        /// <summary>
        /// Zwraca tablicę z zapisem potrzebnym do odczytu parametrów
        /// </summary>
        public override byte[] PobierzTabliceDoOdczytu() => null;

        /// <summary>
        /// Dekoduje konkretne parametry odebrane z liczników (na podstawie tablicy hashują):
        /// każdy rejestr przez DekodujParametr.
        /// </summary>
        public override void DekodujParametry(Dictionary<byte, byte[]> ht)
        {
            foreach (var rejestr in ht)
            {
                DekodujParametr(rejestr.Key, rejestr.Value);
            }
        }

        /// <summary>
        /// Zwraca nazwę parametru na podstawie numeru (pusty tekst dla rejestru bez nazwy)
        /// </summary>
        public override string PobierzNazwęParametru(byte NrRejestru)
        {
            return NrRejestru < ListaRejestrów.Length ? ListaRejestrów[NrRejestru] ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// Dekoduje dane odebrane z liczników dla konkretnego parametru; moduł bez rejestrów nie dodaje nic.
        /// </summary>
        public override void DekodujParametr(byte NrRejestru, byte[] Dane) { }

        /// <summary>
        /// Dodaje parametr do zapisywania w liczniku
        /// </summary>
        public override void DodajParametrDoZapisu(byte NrRejestru, object Wartość)
        {

        }

        /// <summary>
        /// Funkcja odpowiedzialna za dekodowanie odebranych danych i przypisanie ich do odpowiednich zmiennych parametrów.
        /// Dane to kolejne rejestry: numer rejestru, a za nim tyle bajtów, ile podaje RozmiaryRejestrów.
        /// </summary>
        /// <param name="data">Odebrane dane z liczników bez kontroli sumy crc.</param>
        public override void DekodujDaneOdbebrane(byte[] data)
        {
            var ht = new Dictionary<byte, byte[]>();
            int pos = 0;
            while (pos < data.Length)
            {
                pos = ProcessParam(pos, data, ref ht);
            }
            DekodujParametry(ht);
        }

        /// <summary>
        /// Sprawdza czy parametr jest tylko do odczytu
        /// </summary>
        public override bool ParametrTylkoDoOdczytu(byte NrRejestru) => false;

        /// <summary>
        /// Dekoduje alarmy odebrane z wodomierza
        /// </summary>
        public override Awarie DekodujAlarmy(ushort alarmy) => null;

        /// <summary>
        /// Tworzy kopię urządzenia
        /// </summary>
        public override Urządzenie UtwórzKopię() => null;

        /// <summary>
        /// Przetwarza parametr w odebranej danej: rejestr o numerze data[pos] i jego dane trafiają do ht.
        /// Rejestr bez rozmiaru (także wypełniacz 0xFF) albo urwane dane kończą przetwarzanie.
        /// </summary>
        /// <returns>pozycja następnego rejestru</returns>
        int ProcessParam(int pos, byte[] data, ref Dictionary<byte, byte[]> ht)
        {
            byte nrRejestru = data[pos];
            int rozmiar = nrRejestru < RozmiaryRejestrów.Length ? RozmiaryRejestrów[nrRejestru] : 0;
            if (rozmiar == 0 || pos + 1 + rozmiar > data.Length)
            {
                return data.Length;
            }
            var dane = new byte[rozmiar];
            Array.Copy(data, pos + 1, dane, 0, rozmiar);
            ht[nrRejestru] = dane;
            return pos + 1 + rozmiar;
        }

        /// <summary>
        /// Dodaj nowy odczyt objętości
        /// </summary>
        public void DodajAktualizujObjętość(decimal Objętość) { }

        /// <summary>
        /// Dodaj/Zaktualizuj numer fabryczny
        /// </summary>
        public void DodajAktualizujNrFabyczny(uint nr_fabryczny) { }

        /// <summary>
        /// Pobiera tablicę do zresetowania objętości
        /// </summary>
        public override byte[] PobierzTablicęResetowaniaObjętości() => null;

        /// <summary>
        /// Dodaje wszystkie parametry do zapisu
        /// </summary>
        public override void DodajParametryDoZapisu(Dictionary<byte, object> tablica) { }

        /// <summary>
        /// Zwraca true dla modułów na protokole 16 (rejestry zdarzeń 0x80–0x8F w dodatkowych parametrach)
        /// </summary>
        public override bool is16() => false;

        /// <summary>
        /// Zwraca true gdy przesyłany jest oms
        /// </summary>
        public override bool isOms() => false;

        /// <summary>
        /// Oblicza czas pracy baterii
        /// </summary>
        public override double ObliczCzasPracyBaterii(int LiczbaBajówRamkiWmbus, int LiczbaDniPracyWMiesiacu, int LiczbaGodzinPracyWDniu, int MocCfg, int MocWmbus, int OkresCfg, int OkresWmbus) => 0;
    }
}
