using System;
using System.Collections.Generic;
using JaldaRa.Parametry;
using JaldaRa.Rejestry;
using JaldaRa.Enum;

namespace JaldaRa.Urzadzenia
{
    /// <summary>
    /// Base for every supported radio module. Subclasses supply register numbers, sizes and
    /// encoding; this class adds the shared lookups, alarm reading and the factories that pick a
    /// model from maker and version codes.
    /// </summary>
    [Serializable]
    public abstract class Urządzenie
    {
        #region Pola i właściwości abstrakcyjne

        /// <summary>
        /// Kod producenta
        /// Dla AT_WMBUS to kod producenta ASCII - "APA"
        /// </summary>
        public abstract string KodProducenta
        {
            get;
        }

        /// <summary>
        /// Lista opisów rejestrów urządzenia
        /// </summary> 
        public abstract string[] ListaRejestrów
        {
            get;
        }

        /// <summary>
        /// Zwraca typ medium
        /// </summary>
        public abstract TypMedium TypMedium
        {
            get;
        }

        /// <summary>
        /// Zwraca typ urządzenia
        /// </summary>
        public abstract TypUrządzenia TypUrządzenia
        {
            get;
        }

        /// <summary>
        /// Jednostka impulsowania zapisana w modułach, Impulsowanie określa co ile czasu i wg jakiego algorytmu zapisuje ramki.
        /// </summary>
        public abstract TypImpulsowania TypImpulsowania
        {
            get;
            set;
        }

        /// <summary>
        /// Hw
        /// </summary>
        public abstract byte Hw
        {
            get;
        }

        /// <summary>
        /// Soft 1
        /// </summary>
        public abstract byte Sw1
        {
            get;
            set;
        }

        /// <summary>
        /// Soft 2
        /// </summary>
        public abstract byte Sw2
        {
            get;
            set;
        }
        
        /// <summary>
        /// Określa czy użytkownik chcę zapisać bit wyłączający nakładkę w urządzeniu.
        /// </summary>
        public abstract bool ZapisWyłączaNakładkę
        {
            get;
        }

        /// <summary>
        /// Register number under which the meter volume is kept in Parametry; profiles overwrite
        /// this entry with the volume to program.
        /// </summary>
        public abstract byte RejestrObjętość
        {
            get;
        }

        /// <summary>
        /// Register number whose value PobierzAwarie casts to ushort and passes to DekodujAlarmy,
        /// so the stored value must be a ushort.
        /// </summary>
        public abstract byte RejestrAwarii
        {
            get;
        }

        /// <summary>
        /// Register number for the date; profiles clear its value so the date is filled in at write
        /// time.
        /// </summary>
        public abstract byte RejestrDaty
        {
            get;
        }

        /// <summary>
        /// Register number for the factory number; profiles overwrite it with the meter number
        /// given at write time.
        /// </summary>
        public abstract byte RejestrNrFabryczny
        {
            get;
        }

        /// <summary>
        /// Register number of the PIN; Profil reads it only when the stored parameter is a
        /// ParametrUInt32BE.
        /// </summary>
        public abstract byte RejestrPin
        {
            get;
        }

        /// <summary>
        /// Register number of the CFG frame; its presence in Parametry is what marks a profile as
        /// writing the CFG frame.
        /// </summary>
        public abstract byte RejestrCfg
        {
            get;
        }

        /// <summary>
        /// Register number of the control register.
        /// </summary>
        public abstract byte RejestrSterowanie
        {
            get;
        }

        #endregion

        #region Metody Abstrakcyjne

        /// <summary>
        /// Zwraca nazwę parametru na podstawie nr rejestru
        /// </summary>
        /// <param name="NrRejestru"></param>
        /// <returns></returns>
        public abstract string PobierzNazwęParametru(byte NrRejestru);

        /// <summary>
        /// Zwraca "Słownik" tablic do zapisu. Numer rejestru (klucz) jest powiązany z tablicą do zapisania.
        /// </summary>
        /// <returns></returns>
        public abstract byte[] PobierzTabliceDoZapisu();


        /// <summary>
        /// Zwraca "Słownik" tablic do odczytu. Numer rejestru (klucz) jest powiązany z tablicą do zapisania.
        /// </summary>
        /// <returns></returns>
        public abstract byte[] PobierzTabliceDoOdczytu();
        
        /// <summary>
        /// Dekoduje odebrane dane
        /// </summary>
        /// <param name="ht"></param>
        public abstract void DekodujParametry(Dictionary<byte, byte[]> ht);

        /// <summary>
        /// Decodes one register from its raw bytes.
        /// </summary>
        public abstract void DekodujParametr(byte NrRejestru, byte[] Dane);

        /// <summary>
        /// Dodaje parametry do zapisu. Klucz to numer rejestru, wartość to dane do zapisania 
        /// </summary>
        /// <param name="tablica"></param>
        public abstract void DodajParametryDoZapisu(Dictionary<byte, object> tablica);
        /// <summary>
        /// Adds one register value to the write set; Profil passes null for the date, a uint for
        /// the PIN and factory number, and a decimal for the volume.
        /// </summary>
        public abstract void DodajParametrDoZapisu(byte NrRejestru, object Wartość);

        /// <summary>
        /// Zwraca ramki do zapisu tylko ramki CFG
        /// </summary>
        /// <returns></returns> 
        public abstract byte[] PobierzTabliceDoZapisuRamkiCfg(byte sekund);

        /// <summary>
        /// Zwraca ramki do zapisu ramki wymuszającej zapis wyłączenia nakładki
        /// </summary>
        /// <returns></returns>
        public abstract byte[] PobierzTabliceDoZapisuRamkiWyłączenie();

        /// <summary>
        /// Dekoduje odpowiedź wyłączenia wodomierza
        /// </summary>
        /// <param name="data"></param>
        public abstract void DekodujDaneOdbebrane(byte[] data);

        /// <summary>
        /// Metoda określa czy można przekazywać wartość tylko w trybie do odczytu
        /// </summary>
        /// <param name="NrRejestru"></param>
        /// <returns></returns>
        public abstract bool ParametrTylkoDoOdczytu(byte NrRejestru);

        /// <summary>
        /// Turns the raw alarm register into lists of alarm and information texts.
        /// </summary>
        public abstract Awarie DekodujAlarmy(ushort alarmy);

        /// <summary>
        /// Returns an independent instance of the same model, so edits to one do not change the
        /// other.
        /// </summary>
        public abstract Urządzenie UtwórzKopię();

        /// <summary>
        /// Frame that zeroes the volume counter on the device.
        /// </summary>
        public abstract byte[] PobierzTablicęResetowaniaObjętości();

        /// <summary>
        /// Zwraca listę dostępnych do odczytu rejestrów poprzez wmbus
        /// </summary>
        public abstract byte[] DostępneRejestryRamkiWmbus
        {
            get;
        }

        /// <summary>
        /// Zwraca tablicę rozmiarów wszystkich rejestrów
        /// </summary>
        public abstract byte[] RozmiaryRejestrów
        {
            get;
        }

        /// <summary>
        /// Oblicza przewidywany czas pracy baterii
        /// </summary>
        /// <param name="LiczbaBajówRamkiWmbus">Liczba bajtów przesyłana wmbusem</param>
        /// <param name="LiczbaDniPracyWMiesiacu">Ile dni w miesiącu wodomierz nadaje porzez wmbus</param>
        /// <param name="LiczbaGodzinPracyWDniu">Ile godzin w dniu urządzenie nadaje poprzez wmbus</param>
        /// <param name="MocCfg">Pobór prądu podczas nadawania No PL</param>
        /// <param name="MocWmbus">Pobór prądu podczas nadawania PL</param>
        /// <param name="OkresCfg">Przerwa pomiędzy ramkami kfg</param>
        /// <param name="OkresWmbus">Przerwa pomiędzy ramkami wmbus (PL)</param> 
        /// <returns></returns>
        public abstract double ObliczCzasPracyBaterii(int LiczbaBajówRamkiWmbus, int LiczbaDniPracyWMiesiacu, int LiczbaGodzinPracyWDniu, int MocCfg, int MocWmbus, int OkresCfg, int OkresWmbus);

        /// <summary>
        /// Zwraca true jeżeli urządzenie pracuje na moim protokole 16 wersji
        /// </summary>
        /// <returns></returns>
        public abstract bool is16();

        /// <summary>
        /// Zwraca true jeżeli urządzenie pracuje na protokole omswmbus
        /// </summary>
        /// <returns></returns>
        public abstract bool isOms();
        #endregion

        #region Pola i właściwości
        
        /// <summary>
        /// Returns an empty Awarie when there are no parameters or no alarm register, so callers
        /// never get null. An empty Awarie has null Alarmy and Informacje lists.
        /// </summary>
        public Awarie PobierzAwarie()
        {
            if (Parametry != null)
            {
                if (Parametry.ContainsKey(RejestrAwarii))
                    return DekodujAlarmy((ushort)Parametry[RejestrAwarii].Wartość);
            }
            return new Awarie(); 
        }

        /// <summary>
        /// Sets both software bytes together, because the model is chosen from the software
        /// version.
        /// </summary>
        public void SetSw(byte sw1, byte sw2)
        {
            Sw1 = sw1;
            Sw2 = sw2;
        }

        /// <summary>
        /// Zwraca impulsowanie w l/imp
        /// </summary>
        public decimal Impulsowanie
        {
            get
            {
                return JaldaRa.Rejestry.Impulsowanie.PobierzImpulsowanie(TypImpulsowania);
            }
        }

        /// <summary>
        /// Zwraca impulsowanie w m3/imp
        /// </summary>
        public decimal ImpulsowanieM3
        {
            get
            {
                // Litres per pulse divided by 1000, e.g. 2.5 l/imp gives 0.0025 m³/imp.
                return JaldaRa.Rejestry.Impulsowanie.PobierzImpulsowanie(TypImpulsowania) / 1000;
            }
        }

        public uint NrRadiowy
        {
            get;
            set;
        }

        /// <summary>
        /// Returns null when the model has no pulse register; ZmieńImpulsowanie then does nothing.
        /// </summary>
        public virtual byte? RejestrImpulsowanie
        {
            get
            {
                return null;
            }
        }

        public ListaParametrów Parametry
        {
            get; set;
        }

        public string NazwaUrządzenia
        {
            get
            {
                // Only these models have a display name. The others, including AT_WMBUS_17_2,
                // show "-", and the string factory cannot rebuild them from that name.
                switch(TypUrządzenia)
                {
                    case TypUrządzenia.AT_WMBUS_01:
                        return "AT-WMBUS-01";
                    case TypUrządzenia.AT_WMBUS_07:
                        return "AT-WMBUS-07"; 
                    case TypUrządzenia.AT_WMBUS_08:
                        return "AT-WMBUS-08";
                    case TypUrządzenia.AT_WMBUS_08_2:
                        return "AT-WMBUS-08-2";
                    case TypUrządzenia.AT_WMBUS_04:
                        return "AT-WMBUS-04";
                    case TypUrządzenia.AT_WMBUS_12:
                        return "AT-WMBUS-12";
                    case TypUrządzenia.AT_WMBUS_09:
                        return "AT-WMBUS-09";
                    case TypUrządzenia.AT_WMBUS_10:
                        return "AT-WMBUS-10";
                    case TypUrządzenia.AT_WMBUS_11:
                        return "AT-WMBUS-11";
                    case TypUrządzenia.AMX_03:
                        return "Gazomierz AMX03";
                    default:
                        return "-";
                }
            }
        } 
        #endregion

        #region Konstruktory

        public Urządzenie()
        { 
        }
        #endregion

        #region Metody statyczne (tworzące urządzenia)

        /// <summary>
        /// Picks the model from the maker code (compared case-insensitively) plus the hardware and
        /// software bytes. Returns null for any combination not listed, including every "FLO"
        /// device, so callers must check for null. kodProducenta must not be null.
        /// </summary>
        public static Urządzenie UtwórzUrządzenie(string kodProducenta, byte Hw, byte Sw)
        {
            if (kodProducenta.ToUpper() == "APT")
            {
                // For "APT" the hardware byte is read directly as a TypUrządzenia value, and the
                // software byte is ignored.
                return UtwórzUrządzenie((TypUrządzenia)Hw);
            }
            else if (kodProducenta.ToUpper() == "AMX" && Hw == 3)
            {
                return new AMX_03();
            }
            else if (kodProducenta.ToUpper() == "FLO")
            {
            }
            else if (kodProducenta.ToUpper() == "APA")
            {
                // For "APA" the hardware byte picks the family and the software byte picks the
                // exact model.
                switch ((TypUrządzenia)Hw)
                {
                    case TypUrządzenia.WATERMETER:
                        if (Sw == 5) return new AT_WMBUS_16_1();
                        else if (Sw == 6) return new AT_WMBUS_17();
                        else if (Sw == 8) return new SOLVODEX_NA_1();
                        else if (Sw == 9) return new AT_WMBUS_18AH();
                        else if (Sw == 10) return new AT_WMBUS_18BH();
                        else if (Sw == 11) return new SOLVODEX_NA_2();
                        else if (Sw == 12) return new SOLVODEX_NA_3();
                        else if (Sw == 13) return new SOLVODEX_NA_4();
                        else if (Sw == 14) return new SOLVODEX_NA_5();
                        else if (Sw == 17) return new SOLVODEX_NA_6();
                        else if (Sw == 18) return new AT_WMBUS_19();
                        else if (Sw == 20) return new APT_WMBUS_NA_1();
                        else return null;
                    case TypUrządzenia.SOLVODEX_NA_1:
                        if (Sw == 1) return new ULTRIMIS();
                        else
                            return null;
                    default:
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// A numeric type maps straight to a class. Nieznane_Urządzenie and any unlisted value give
        /// null.
        /// </summary>
        public static Urządzenie UtwórzUrządzenie(TypUrządzenia TypUrządzenia)
        {
            switch (TypUrządzenia)
            {
                case TypUrządzenia.AT_WMBUS_01:
                    return new AT_WMBUS_01();
                case TypUrządzenia.AT_WMBUS_07:
                    return new AT_WMBUS_07();
                case TypUrządzenia.AT_WMBUS_08:
                    return new AT_WMBUS_08();
                case TypUrządzenia.AT_WMBUS_08_2:
                    return new AT_WMBUS_08_2();
                case TypUrządzenia.AT_WMBUS_04:
                    return new AT_WMBUS_04();
                case TypUrządzenia.AMX_03:
                    return new AMX_03();
                case TypUrządzenia.AT_WMBUS_09:
                    return new AT_WMBUS_09();
                case TypUrządzenia.AT_WMBUS_10:
                    return new AT_WMBUS_10();
                case TypUrządzenia.AT_WMBUS_11:
                    return new AT_WMBUS_11();
                case TypUrządzenia.AT_WMBUS_17_2:
                    return new AT_WMBUS_17_2();
                case TypUrządzenia.Nieznane_Urządzenie:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rebuilds a device from the name stored in a profile file. It must accept the names
        /// NazwaUrządzenia produces, otherwise the saved profile is dropped on load. "AT-WMBUS-12"
        /// and unknown names return null.
        /// </summary>
        public static Urządzenie UtwórzUrządzenie(string Typ)
        {
            switch (Typ)
            {
                case "AT-WMBUS-01":
                    return new AT_WMBUS_01();
                case "AT-WMBUS-07":
                    return new AT_WMBUS_07();
                case "AT-WMBUS-08":
                    return new AT_WMBUS_08();
                case "AT-WMBUS-08-2":
                    return new AT_WMBUS_08_2();
                case "AT-WMBUS-09":
                    return new AT_WMBUS_09();
                case "AT-WMBUS-10":
                    return new AT_WMBUS_10(); 
                case "AT-WMBUS-04":
                    return new AT_WMBUS_04();
                case "AT-WMBUS-11":
                    return new AT_WMBUS_11();
                case "Gazomierz AMX03":
                    return new AMX_03();
                case "AT-WMBUS-12":
                default:
                    return null;
            }

        }

        public override string ToString()
        {
            return NazwaUrządzenia;
        }

        /// <summary>
        /// Zwraca tablicę urządzeń.
        /// </summary>
        /// <returns></returns>
        public static Urządzenie[] Urządzenia()
        {
            // List of models offered when a device is chosen by hand. The newer APA models and
            // AMX_03 are not in it.
            return new Urządzenie[] { new AT_WMBUS_01(), new AT_WMBUS_04(), new AT_WMBUS_07(), new AT_WMBUS_08(), new AT_WMBUS_09(), new AT_WMBUS_10(), new AT_WMBUS_11() };
        }

        #endregion

        public void ZmieńImpulsowanie(TypImpulsowania typImpulsowania)
        {
            ZmieńImpulsowanie((byte)typImpulsowania);
        }
        /// <summary>
        /// Replaces the pulse-unit parameter instead of changing it, so there is never a second
        /// entry for that register. Parametry must not be null when the model has a pulse register.
        /// </summary>
        public void ZmieńImpulsowanie(byte impuslowanie)
        {
            if (RejestrImpulsowanie != null)
            {
                if (Parametry.ContainsKey((byte)RejestrImpulsowanie))
                {
                    Parametry.Remove((byte)RejestrImpulsowanie);
                }
                Parametry.Add((byte)RejestrImpulsowanie, new ParametrImpulsowanie(this, (byte)RejestrImpulsowanie, impuslowanie));
            }
        }
    } 
}
