/*
 * Holds one monthly history entry as an Odczyt, which pairs a reading date with a volume, and
 * converts it to and from a six-byte register image. Both constructors set Urządzenie and
 * NrRejestru first, because the name lookup and the volume conversion both go through the device.
 * DekodujWartość reads a month byte and a four-byte pulse count. ToByteArray writes the same
 * layout back, starting with the month.
 */
using System;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrObjętośćMiesięczna5B : Parametr
    {
        public override Object Wartość
        {
            get;
            set;
        }

        public ParametrObjętośćMiesięczna5B() : base() { }

        public ParametrObjętośćMiesięczna5B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }

        public ParametrObjętośćMiesięczna5B(Urządzenie urządzenie, byte nrRejestru, Object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            try
            {
                // The exact-type test means an object whose runtime type is not exactly Odczyt
                // falls through to the fixed default image below.
                if (Wartość != null && Wartość.GetType() == typeof(Odczyt))
                {
                    byte[] data = new byte[6];
                    Odczyt wartość = Wartość as Odczyt;
                    data[0] = (byte)wartość.DataOdczytu.Month;
                    // Pulse bytes start right after the month byte, at offset 1. The pulse array
                    // is computed from the volume using the device's TypImpulsowania.
                    Impulsowanie.PobierzTablicęImpulsów(wartość.ObjętośćOdczytana, Urządzenie.TypImpulsowania).CopyTo(data, 1);
                    return data;
                }
                return new byte[] { 0x01, 0x01, 0x00, 0x00, 0x00, 0x00 };
            }
            catch (Exception)
            {
                // Any exception during encoding yields null instead of an array, so callers must
                // check for it.
                return null;
            }
        }

        public override string ToString()
        {
            if (Wartość != null && Wartość.GetType() == typeof(Odczyt))
            {
                return Wartość.ToString();
            }
            else
            {
                return InkasentLang.Language.GetString(363);
            }
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // The year is fixed at 255 here, so the date check and PobierzDatęOdczytu take
                // only the month from the record.
                byte rokZLicznika = 255, miesiącZLicznika = data[0];//UWAGA ten miesiąc i rok to wartości odczytane z zapisanych danych - używane TYLKO do wyliczenia daty
                if (Odczyt.CzyDataHistoriiMiesięcznejPoprawna(rokZLicznika, miesiącZLicznika) == false)
                {
                    BłądDekodowania = true;
                    return;
                }

                DateTime dataODczytu = Odczyt.PobierzDatęOdczytu(rokZLicznika, miesiącZLicznika);
                // PobierzDatęOdczytu can return DateTime.MinValue even after the check above
                // passes, so that value is also treated as a decoding failure.
                if (dataODczytu == DateTime.MinValue)
                {
                    BłądDekodowania = true;
                    return;
                }

                // Bytes 1 to 4 form a little-endian 32-bit pulse count; for example 0x10 0x27 0x00
                // 0x00 gives 10000. A record shorter than five bytes throws and lands in the
                // catch.
                decimal objętość = Impulsowanie.ObliczObjętość((data[1] | (data[2] << 8) | (data[3] << 16) | (data[4] << 24)), Urządzenie.TypImpulsowania);
                Wartość = new Odczyt(dataODczytu, objętość);
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }
    }
}
