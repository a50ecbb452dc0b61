/*
 * Keeps a named write profile: a device object whose parameter dictionary decides which registers
 * get written, plus the old pin as raw bytes. Each Zapis… flag is true only when that dictionary
 * holds the device's matching register number, so changing the dictionary changes the flags.
 * Zapisz turns the profile into a ProfilesDataSet with one PROFILE row and one PARAMETRY row per
 * parameter, and writes it as XML with schema to a .txt file. WczytajProfileZPlikówXml reads every
 * such file back, rebuilds the device from its stored type name, decodes the saved parameters,
 * re-adds the flagged registers and sorts the list by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldaRa.Urzadzenia;
using JaldaRa.Parametry;
using System.Data;
using System.IO;
using System.Reflection;

namespace JaldaRa.Profile
{
    /// <summary>
    /// Przechowuje informacje na temat profilu. Ustawienia urządzenia np.: nowy nr fabryczny, stan stary i nowy itp.
    /// </summary>
    [Serializable]
    public class Profil : IComparable
    { 
        /// <summary>
        /// Builds the profile's file path from the program path, e.g. Nazwa "Wod1" gives
        /// &lt;ŚcieżkaProgramu&gt;\Profile\Wod1.txt; without a name it is null, and Usuń then does
        /// nothing.
        /// </summary>
        public string NazwaPliku
        {
            get
            {
                if (Nazwa != null)
                    return ATCompactLib.Program.ŚcieżkaProgramu + "\\Profile\\" + Nazwa + ".txt";
                return null;
            }
        }

        public string Nazwa { get; set; }

        public string NazwaUrządzenia
        {
            get
            {
                if (Urządzenie != null)
                    return Urządzenie.NazwaUrządzenia;
                else
                    return "-";
            }
        }

        /// <summary>
        /// Without a device this reports 0 rather than throwing.
        /// </summary>
        public byte Hw
        {
            get
            {
                if (Urządzenie != null)
                {
                    return Urządzenie.Hw;
                }
                return 0;
            }
        }

        public Urządzenie Urządzenie { get; set; }

        public byte[] PinStary { get; set; }

        /// <summary>
        /// Reads the stored pin bytes as a big-endian uint; a profile with no old pin gives 0.
        /// </summary>
        public uint PinStaryUint32
        {
            get
            {
                if (PinStary != null)
                    return Conversion.ByteArrayToUInt32BE(this.PinStary);
                else
                    return 0;
            }
        }

        /// <summary>
        /// The new pin is read from the device's pin register parameter; 0 is returned when there
        /// is no device, no dictionary, no pin entry or a value of another type.
        /// </summary>
        public uint PinNowy
        {
            get
            {
                if (Urządzenie != null)
                {
                    if (Urządzenie.Parametry != null)
                    {
                        if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrPin))
                        {
                            object dane = Urządzenie.Parametry[Urządzenie.RejestrPin];
                            // The exact type check means a subclass of ParametrUInt32BE also falls
                            // through to 0.
                            if ((dane != null) && (dane.GetType() == typeof(ParametrUInt32BE)))
                            {
                                return (uint)((ParametrUInt32BE)dane).Wartość;
                            }
                        }
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Określa czy zapisany jest pin
        /// </summary>
        public bool ZapisPinu
        {
            // Only key presence counts here, so this can be true while PinNowy still returns 0.
            get
            {
                if (Urządzenie != null)
                {
                    if (Urządzenie.Parametry != null)
                    {
                        if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrPin))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Same pattern as ZapisPinu, for the volume register; the date, serial number and Cfg
        /// flags below differ only in the register they look up.
        /// </summary>
        public bool ZapisObjętości
        {
            get
            {
                if (Urządzenie != null)
                {
                    if (Urządzenie.Parametry != null)
                    {
                        if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrObjętość))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool ZapisDaty
        {
            get
            {
                if (Urządzenie != null)
                {
                    if (Urządzenie.Parametry != null)
                    {
                        if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrDaty))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool ZapisNrFabrycznego
        {
            get
            {
                if (Urządzenie != null)
                {
                    if (Urządzenie.Parametry != null)
                    {
                        if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrNrFabryczny))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool ZapisRamkiCfg
        {
            get
            {
                if (Urządzenie != null)
                {
                    if (Urządzenie.Parametry != null)
                    {
                        if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrCfg))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Określa czy urządzenie wyłączyło nakładkę
        /// </summary>
        public bool WyłączenieNakładki
        {
            // Passes through the device's own flag and reports false when no device is set.
            get
            {
                if (Urządzenie != null)
                {
                    if(Urządzenie.ZapisWyłączaNakładkę)
                        return true;
                }
                return false;
            }
        }

        public Profil()
        {
        }
        /// <summary>
        /// The byte array is stored as given. When a device is passed, its Parametry must already
        /// be set, because the date register lookup reads it directly.
        /// </summary>
        public Profil(string nazwa, Urządzenie urządzenie, byte[] staryPin)
        {
            this.Nazwa = nazwa;
            this.Urządzenie = urządzenie;
            this.PinStary = staryPin;
            if (Urządzenie != null)
            {
                if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrDaty))
                {
                    Urządzenie.Parametry[Urządzenie.RejestrDaty].Wartość = null;
                }
            }
        }

        /// <summary>
        /// The uint pin is turned into big-endian bytes, so PinStaryUint32 gives back the same
        /// number.
        /// </summary>
        public Profil(string nazwa, Urządzenie urządzenie, uint staryPin)
        {
            this.Nazwa = nazwa;
            this.Urządzenie = urządzenie;
            this.PinStary = Conversion.UInt32BEToByteArray(staryPin);
            if (Urządzenie != null)
            {
                if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrDaty))
                {
                    Urządzenie.Parametry[Urządzenie.RejestrDaty].Wartość = null;
                }
            }
        }

        /// <summary>
        /// Metoda pobiera listę bajtów do zapisania, aktualizuje ostatnią datę, oraz przesyła pozostałe dane
        /// </summary>
        /// <param name="Objętość"></param>
        /// <param name="NrWodomierza"></param> 
        /// <returns></returns>
        public byte[] PobierzTablicęDoZapisania(decimal Objętość, uint NrWodomierza)
        {
            // Only registers already in the dictionary are filled: the date is set to null, the
            // volume and serial number get the arguments. A missing entry is not added.
            if (Urządzenie != null)
            {
                if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrDaty))
                {
                    Urządzenie.Parametry[Urządzenie.RejestrDaty].Wartość = null;
                }
                if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrObjętość))
                {
                    Urządzenie.Parametry[Urządzenie.RejestrObjętość].Wartość = Objętość;
                }
                if (Urządzenie.Parametry.ContainsKey(Urządzenie.RejestrNrFabryczny))
                {
                    Urządzenie.Parametry[Urządzenie.RejestrNrFabryczny].Wartość = NrWodomierza;
                }
            }
            // This call needs a device; the null check above guards only the filling steps.
            return this.Urządzenie.PobierzTabliceDoZapisu();
        }

        /// <summary>
        /// Zwraca listę rejestrów, które będą zapisywane
        /// </summary>
        /// <returns></returns>
        public List<byte> PobierzListęZapisywanychRejestrów()
        {
            // Collects each parameter's own NrRejestru, then adds a flagged special register only
            // when no parameter reported that number, so there are no duplicates.
            List<byte> lista = new List<byte>();
            foreach (Parametr p in Urządzenie.Parametry.Values)
            {
                lista.Add(p.NrRejestru);
            }
            if ((this.ZapisDaty) && (!lista.Contains(this.Urządzenie.RejestrDaty)))
                lista.Add(this.Urządzenie.RejestrDaty);
            if ((this.ZapisNrFabrycznego) && (!lista.Contains(this.Urządzenie.RejestrNrFabryczny)))
                lista.Add(this.Urządzenie.RejestrNrFabryczny);
            if ((this.ZapisObjętości) && (!lista.Contains(this.Urządzenie.RejestrObjętość)))
                lista.Add(this.Urządzenie.RejestrObjętość);
            if ((this.ZapisPinu) && (!lista.Contains(this.Urządzenie.RejestrPin)))
                lista.Add(this.Urządzenie.RejestrPin);
            return lista;
        }

        public void Zapisz()
        {
            // Without a device the conversion returns null and nothing is written.
            ProfilesDataSet data = KonwertujProfilNaDs();
            if (data != null)
                data.WriteXml(NazwaPliku, XmlWriteMode.WriteSchema);
        }

        public void Usuń()
        {
            // A missing file, a null path and any delete error all leave the method silently.
            if (NazwaPliku != null && File.Exists(NazwaPliku))
            {
                try{
                    File.Delete(NazwaPliku);
                }
                catch(Exception)
                {
                }
            }
        }

        /// <summary>
        /// Culture-sensitive name comparison used by the sort after loading; x must have a non-null
        /// name.
        /// </summary>
        public static int CompareProfiles(Profil x, Profil y)
        {
            return x.Nazwa.CompareTo(y.Nazwa);
        }

        public override string ToString()
        {
            return Nazwa;
        }

        /// <summary>
        /// Loads profiles from the Profile folder beside the executing assembly and creates the
        /// folder when it is missing, so a first run gives an empty list.
        /// </summary>
        public static List<Profil> WczytajProfileZPlikówXml()
        {
            List<Profil> l = new List<Profil>();
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            // GetDirectoryName keeps the "file:\" prefix of the code base URI, which this strips
            // to get a local path.
            path = path.Replace("file:\\", "");

            path = string.Format("{0}\\Profile", path);
            if (!System.IO.Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string[] files = Directory.GetFiles(path, "*.txt");
            foreach (string s in files)
            {
                ProfilesDataSet data = GetProfileDataSetFromFile(s);
                if (data != null)
                {
                    System.IO.FileInfo file = new FileInfo(s);
                    // Replace removes every occurrence of the extension, e.g. "a.txt.txt" becomes
                    // "a", not "a.txt".
                    string fileName = file.Name.Replace(file.Extension, "");
                    Profil profil = KonwertujDsNaProfil(data, fileName);
                    // Files with no PROFILE row or an unknown device type give null and are
                    // skipped.
                    if (profil != null)
                        l.Add(profil);
                }
            }
            l.Sort(CompareProfiles);
            return l;
        }

        /// <summary>
        /// Metoda pobiera profil z pliku xml
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        private static ProfilesDataSet GetProfileDataSetFromFile(string FilePath)
        {
            // The schema is ignored while reading. Any exception goes to KonwertujPlikXml, so a
            // damaged file does not stop the loading loop.
            try
            {
                if (File.Exists(FilePath))
                {
                    ProfilesDataSet ds = new ProfilesDataSet();
                    ds.ReadXml(FilePath, XmlReadMode.IgnoreSchema);
                    return ds;
                }
                else
                { 
                    return null; 
                }
            }
            catch(Exception)
            { 
                return KonwertujPlikXml(FilePath);
            }
        }

        /// <summary>
        /// Returns an empty ProfilesDataSet. KonwertujDsNaProfil finds no PROFILE row in it and
        /// returns null, so the file is left out.
        /// </summary>
        private static ProfilesDataSet KonwertujPlikXml(string FilePath)
        {
            try
            {
                ProfilesDataSet ds = new ProfilesDataSet();
                return ds;
            }
            catch(Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Metoda służy do konwersji profilu do DataSetu. Profil można potem zapisać w pliku.
        /// </summary>
        /// <returns></returns>
        private ProfilesDataSet KonwertujProfilNaDs()
        {
            // PIN_STARY and PIN_NOWY are filled only when the pin register is written. SOFT gets
            // the device's Hw, and TYP gets its display name, which is later the only key for
            // rebuilding the device.
            ProfilesDataSet data = new ProfilesDataSet();
            if (Urządzenie != null)
            {
                ProfilesDataSet.PROFILERow prof = data.PROFILE.NewPROFILERow();
                prof.DATA = this.ZapisDaty;
                prof.NAZWA = this.Nazwa;
                prof.NR_FABRYCZNY = this.ZapisNrFabrycznego;
                prof.OBJĘTOŚĆ = this.ZapisObjętości;
                prof.PIN = ZapisPinu;
                if (this.ZapisPinu)
                {
                    prof.PIN_STARY = this.PinStary;
                    prof.PIN_NOWY = Conversion.UInt32BEToByteArray(this.PinNowy);
                }
                prof.SOFT = this.Urządzenie.Hw;
                prof.TYP = this.Urządzenie.NazwaUrządzenia;
                // The PROFILE row is added before the PARAMETRY rows that refer to it as their
                // parent.
                data.PROFILE.Rows.Add(prof);
                foreach (byte nr in Urządzenie.Parametry.Keys)
                {
                    // Each parameter is stored under its dictionary key as the bytes from its
                    // ToByteArray.
                    data.PARAMETRY.AddPARAMETRYRow(prof, nr, Urządzenie.Parametry[nr].ToByteArray());
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Metoda służy do konwertowania Ds na profil
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="nazwa"></param>
        /// <returns></returns>
        private static Profil KonwertujDsNaProfil(ProfilesDataSet ds, string nazwa)
        {
            // Only the first PROFILE row is used. A device name that UtwórzUrządzenie(string) does
            // not know, such as "-", gives null.
            if (ds != null)
                if (ds.PROFILE.Count > 0)
                {
                    ProfilesDataSet.PROFILERow prof = ds.PROFILE[0];
                    Urządzenie u = Urządzenie.UtwórzUrządzenie(prof.TYP);
                    if (u != null)
                    {
                        Profil p = new Profil(nazwa, u, prof.IsPIN_STARYNull() ? null : prof.PIN_STARY);
                        System.Collections.Generic.Dictionary<byte, byte[]> ht = new Dictionary<byte, byte[]>();
                        foreach (ProfilesDataSet.PARAMETRYRow par in prof.GetPARAMETRYRows())
                        {
                            // Dictionary.Add throws if two PARAMETRY rows carry the same register
                            // number.
                            ht.Add((byte)par.NR_PARAMETRU, par.WARTOŚĆ);
                        }

                        u.DekodujParametry(ht);

                        // The flags add placeholders: the date as null, the serial number as 0 and
                        // the volume as 0M. PobierzTablicęDoZapisania later fills the real serial
                        // number and volume.
                        if (prof.DATA)
                        {
                            p.Urządzenie.DodajParametrDoZapisu(p.Urządzenie.RejestrDaty, null);
                        }
                        if (prof.PIN)
                        {
                            // The new pin is read back as big-endian, matching how
                            // KonwertujProfilNaDs stored it.
                            p.Urządzenie.DodajParametrDoZapisu(p.Urządzenie.RejestrPin, Conversion.ByteArrayToUInt32BE(prof.PIN_NOWY));
                        }
                        if (prof.NR_FABRYCZNY)
                        {
                            p.Urządzenie.DodajParametrDoZapisu(p.Urządzenie.RejestrNrFabryczny, (uint)0);
                        }
                        if (prof.OBJĘTOŚĆ)
                        {
                            p.Urządzenie.DodajParametrDoZapisu(p.Urządzenie.RejestrObjętość, 0M);
                        }
                        return p;
                    }
                }
            return null;
        }

        /// <summary>
        /// Uses the same path rule as NazwaPliku, so it can check a name before a profile is saved
        /// under it.
        /// </summary>
        public static bool SprawdźCzyPlikIstnieje(string NazwaProfilu)
        {
            return File.Exists(ATCompactLib.Program.ŚcieżkaProgramu + "\\Profile\\" + NazwaProfilu + ".txt");
        }


        /// <summary>
        /// Compares by name; string.Compare puts a null name first, while a null obj throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            return string.Compare(this.ToString(), obj.ToString());
        }
    } 
}
