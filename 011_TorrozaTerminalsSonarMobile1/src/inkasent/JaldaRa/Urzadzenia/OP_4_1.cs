using System;
using System.Collections.Generic;
using JaldaRa.Parametry;
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;
using System.Runtime.CompilerServices;
using Torroza.Terminals.SonarMobile1.Devices;

namespace Torroza.Terminals.SonarMobile1.inkasent.JaldaRa.Urzadzenia
{
    /// <summary>
    /// Klasa reprezentuje wodomierz OP_4.1
    /// </summary>
    [Serializable]
    public class OP_4_1 : Urządzenie
    {
        #region Rejestry

        /// <summary>
        /// Rozmiary poszczególnych rejestrów
        /// </summary>
        public static byte[] RozmiarRejestru = new byte[] { };

        /// <summary>
        /// Nazwy poszczególnych rejestrów
        /// </summary>
        private static string[] NazwyRejestrów = new string[] {};

        public override byte[] DostępneRejestryRamkiWmbus => new byte[] { };

        #endregion

        /// <summary>
        /// Each instance gets its own empty parameter list.
        /// </summary>
        public OP_4_1()
        {           

            Parametry = new ListaParametrów();     

            // Both firmware bytes start at 26. A subclass constructor runs after this one and can
            // overwrite them, as OP_4_2 does.
            Sw1 = 26;
            Sw2 = 26;

            TypImpulsowania = TypImpulsowania.Impulsowanie_1;
        }

        /// <summary>
        /// Sizes and names come from static arrays shared by all instances. Both arrays are empty,
        /// so no register has a size or a name here.
        /// </summary>
        public override byte[] RozmiaryRejestrów => RozmiarRejestru;

        public override string[] ListaRejestrów => NazwyRejestrów;

        /// <summary>
        /// Manufacturer code, medium, device type and hardware byte are fixed per class. Only the
        /// firmware bytes and the pulse type can be set.
        /// </summary>
        public override string KodProducenta => "AT";

        public override TypMedium TypMedium => TypMedium.Wodomierz;

        public override TypUrządzenia TypUrządzenia => TypUrządzenia.OP_4_1;

        /// <summary>
        /// This auto-property override keeps its own storage, separate from any storage in the base
        /// class.
        /// </summary>
        public override TypImpulsowania TypImpulsowania { get; set; }

        public override byte Hw => 7;
        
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
        /// <returns></returns>
        public override byte[] PobierzTabliceDoZapisu() => null;

        /// <summary>
        /// Zwraca tablicę potrzebną do zapisu rejestru CFG dla określonego czasu wysyłania wmbus
        /// </summary>
        /// <param name="sekund"></param>
        /// <returns></returns>
        public override byte[] PobierzTabliceDoZapisuRamkiCfg(byte sekund) => null;

        /// <summary>
        /// Zwraca tablicę potrzebną do wyłączenia modułu
        /// </summary>
        /// <returns></returns>
        public override byte[] PobierzTabliceDoZapisuRamkiWyłączenie() => null;

        /// <summary>
        /// Zwraca tablicę z zapisem potrzebnym do odczytu parametrów
        /// </summary>
        /// <returns></returns>
        public override byte[] PobierzTabliceDoOdczytu() => null;

        /// <summary>
        /// Dekoduje konkretne parametry odebrane z liczników (na podstawie tablicy hashują)
        /// Odczyty z ramki danych oms
        /// </summary>
        /// <param name="ht"></param>
        public override void DekodujParametry(Dictionary<byte, byte[]> ht) { }

        /// <summary>
        /// Zwraca nazwę parametru na podstawie numeru
        /// </summary>
        /// <param name="NrRejestru"></param>
        /// <returns></returns>
        public override string PobierzNazwęParametru(byte NrRejestru) => string.Empty;
        
        /// <summary>
        /// Dekoduje dane odebrane z liczników dla konkretnego parametru
        /// </summary>
        /// <param name="NrRejestru"></param>
        /// <param name="Dane"></param>
        public override void DekodujParametr(byte NrRejestru, byte[] Dane) {}

        /// <summary>
        /// Dodaje parametr do zapisywania w liczniku
        /// </summary>
        /// <param name="NrRejestru"></param>
        /// <param name="Wartość"></param>
        public override void DodajParametrDoZapisu(byte NrRejestru, object Wartość)
        {
             
        }


        /// <summary>
        /// Funkcja odpowiedzialna za dekodowanie odebranych danych i przypisanie ich do odpowiednich zmiennych parametrów.
        /// </summary>
        /// <param name="data">Odebrane dane z liczników bez kontroli sumy crc.</param>
        public override void DekodujDaneOdbebrane(byte[] data) { }

        /// <summary>
        /// Sprawdza czy parametr jest tylko do odczytu
        /// </summary>
        /// <param name="NrRejestru"></param>
        /// <returns></returns>
        public override bool ParametrTylkoDoOdczytu(byte NrRejestru) => false;

        /// <summary>
        /// Dekoduje alarmy odebrane z wodomierza
        /// </summary>
        /// <param name="alarmy"></param>
        /// <returns></returns>
        public override Awarie DekodujAlarmy(ushort alarmy) => null;

        /// <summary>
        /// Tworzy kopię urządzenia
        /// </summary>
        /// <returns></returns>
        public override Urządzenie UtwórzKopię() => null;

        /// <summary>
        /// Przetwarza parametr w odebranej danej
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="data"></param>
        /// <param name="ht"></param>
        /// <returns></returns>
        int ProcessParam(int pos, byte[] data, ref Dictionary<byte, byte[]> ht) => 0;

        /// <summary>
        /// Dodaj nowy odczyt objętości
        /// </summary>
        public void DodajAktualizujObjętość(decimal Objętość) {}

        /// <summary>
        /// Dodaj/Zaktualizuj numer fabryczny
        /// </summary>
        /// <param name="nr_fabryczny"></param>
        public void DodajAktualizujNrFabyczny(uint nr_fabryczny) {}

        /// <summary>
        /// Pobiera tablicę do zresetowania objętości
        /// </summary>
        /// <returns></returns>
        public override byte[] PobierzTablicęResetowaniaObjętości () => null;

        /// <summary>
        /// Dodaje wszystkie parametry do zapisu
        /// </summary>
        /// <param name="tablica"></param>
        public override void DodajParametryDoZapisu(Dictionary<byte, object> tablica) { }

        public override bool is16() => false;

        /// <summary>
        /// Zwraca true gdy przesyłany jest oms
        /// </summary>
        /// <returns></returns>
        public override bool isOms() => false;

        /// <summary>
        /// Oblicza czas pracy baterii
        /// </summary>
        public override double ObliczCzasPracyBaterii(int LiczbaBajówRamkiWmbus, int LiczbaDniPracyWMiesiacu, int LiczbaGodzinPracyWDniu, int MocCfg, int MocWmbus, int OkresCfg, int OkresWmbus) => 0;

        /// <summary>
        /// Tworzy urządzenie o danym kodzie producenta, typie nakładki i oprogramowaniu: OP_4_1 i OP_4_2, których fabryka
        /// JaldaRa nie zna, a pozostałe przez Urządzenie.UtwórzUrządzenie.
        /// </summary>
        public static new Urządzenie UtwórzUrządzenie(string kodProducenta, byte Hw, byte Sw)
        {
            foreach (var urządzenie in new OP_4_1[] { new OP_4_1(), new OP_4_2() })
            {
                if (urządzenie.KodProducenta == kodProducenta && urządzenie.Hw == Hw && urządzenie.Sw1 == Sw) return urządzenie;
            }
            return Urządzenie.UtwórzUrządzenie(kodProducenta, Hw, Sw);
        }

        /// <summary>
        /// Maps one module event to a general event type through EventMap. An event without an
        /// entry throws ArgumentOutOfRangeException, so every new event value needs a map entry.
        /// </summary>
        public static AT.Models.Events.Types ConvertToAlarmType(AT.Communication.Devices.MiveTro.Enums.Events eventType)
        {
            if (EventMap.TryGetValue(eventType, out var alarm))
            {
                return alarm;
            }

            throw new ArgumentOutOfRangeException(nameof(eventType));
        }

        /// <summary>
        /// Every key is a single bit, from 1 up to 131072 (bits 0 to 17), and every target value
        /// appears once, so the mapping is one-to-one. A combined value such as 1 | 2 = 3 has no
        /// entry and throws, so callers must split flags and convert them one at a time.
        /// </summary>
        private static readonly Dictionary<AT.Communication.Devices.MiveTro.Enums.Events, AT.Models.Events.Types> EventMap = new Dictionary<AT.Communication.Devices.MiveTro.Enums.Events, AT.Models.Events.Types>()
                                                                                                                               {
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)16384, (AT.Models.Events.Types)18 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)4, (AT.Models.Events.Types)4 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)1, (AT.Models.Events.Types)5 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)32, (AT.Models.Events.Types)1 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)16, (AT.Models.Events.Types)14 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)8, (AT.Models.Events.Types)15 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)256, (AT.Models.Events.Types)17 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)64, (AT.Models.Events.Types)0 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)2, (AT.Models.Events.Types)8 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)512, (AT.Models.Events.Types)16 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)128, (AT.Models.Events.Types)2 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)4096, (AT.Models.Events.Types)19 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)1024, (AT.Models.Events.Types)13 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)8192, (AT.Models.Events.Types)25 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)131072, (AT.Models.Events.Types)160 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)65536, (AT.Models.Events.Types)28 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)32768, (AT.Models.Events.Types)29 },
                                                                                                                                   { (AT.Communication.Devices.MiveTro.Enums.Events)2048, (AT.Models.Events.Types)6 }
                                                                                                                               };
    }
}
