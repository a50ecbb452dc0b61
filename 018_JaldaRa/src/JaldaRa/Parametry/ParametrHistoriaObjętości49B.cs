/*
 * Holds a twelve-month volume history and converts it to and from a 49-byte frame: byte 0 is a
 * month, followed by twelve 4-byte little-endian impulse counts, one per calendar month. Unlike
 * the 50-byte form there is no day byte. Decoding passes day 255 to the Odczyt date helpers and
 * takes every date from the slot's month alone. Volumes become impulses and back again through the
 * device's impulse type.
 */
using JaldaRa.Enum;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;
using InkasentLang;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class ParametrHistoriaObjętości49B : Parametr
    {
        public override object Wartość { get; set; }
        /// <summary>
        /// Raw frame given to the byte constructor, stored before decoding.
        /// </summary>
        byte[] DaneOdebrane;
        public ParametrHistoriaObjętości49B()
        {
        }

        public ParametrHistoriaObjętości49B(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            this.DaneOdebrane = dane;
            DekodujWartość(dane);
        }

        public ParametrHistoriaObjętości49B(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray()
        {
            try
            {
                byte[] mess = new byte[49];
                if (this.Wartość != null && this.Wartość.GetType() == typeof(List<Odczyt>) && (this.Wartość as List<Odczyt>).Count > 0)
                {
                    List<Odczyt> odczyty = this.Wartość as List<Odczyt>;
                    DateTime lastDate = odczyty[0].DataOdczytu;
                    foreach (Odczyt odczyt in odczyty)
                    {
                        // Offset by month: December gives (12 - 1) * 4 + 1 = 45, so bytes 45 to
                        // 48, the last of the 49.
                        int i = (odczyt.DataOdczytu.Month - 1) * 4 + 1;
                        JaldaRa.Rejestry.Impulsowanie.PobierzTablicęImpulsów(odczyt.ObjętośćOdczytana, Urządzenie.TypImpulsowania).CopyTo(mess, i);

                        if (odczyt.DataOdczytu.CompareTo(lastDate) > 0)
                        {
                            lastDate = odczyt.DataOdczytu;
                        }
                    }

                    // Byte 0 is the month of the latest reading; no day is sent.
                    mess[0] = (byte)lastDate.Month;
                }
                else
                {
                    // A null, non-list or empty value produces month 1 and zero counts.
                    mess[0] = 0x01;
                }

                return mess;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ToString()
        {
            if (this.Wartość != null && this.Wartość.GetType() == typeof(List<Odczyt>))
            {
                StringBuilder sb = new StringBuilder();
                foreach (Odczyt o in (List<Odczyt>)Wartość)
                {
                    sb.AppendLine(o.ToString());
                }
                return sb.ToString();
            }
            else
                return "-";
        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                int iDay = 255;
                Wartość = new List<Odczyt>();

                byte lastMonth = data[0];

                // The received month is only validated here, together with day 255; the loop below
                // does not use it.
                if (Odczyt.CzyDataHistoriiMiesięcznejPoprawna((byte)iDay, lastMonth) == false)
                {
                    BłądDekodowania = true;
                    return;
                }

                for (int i = 0; i < 12; i++)
                {
                    // Slot i is read as month i + 1. A MinValue date stops decoding with the error
                    // flag set and the partial list left in place.
                    DateTime dataOdczytu = Odczyt.PobierzDatęOdczytu(255, (byte)(i + 1));
                    if (dataOdczytu == DateTime.MinValue)
                    {
                        BłądDekodowania = true;
                        return;
                    }

                    int a = 1 + (i * 4);
                    // Same little-endian assembly as the 50-byte form, shifted one byte earlier
                    // because the header is one byte.
                    decimal objetosc = Impulsowanie.ObliczObjętość((data[a + 3] << 24 | data[a + 2] << 16 | data[a + 1] << 8 | data[a]), Urządzenie.TypImpulsowania);

                    (Wartość as List<Odczyt>).Add(new Odczyt(dataOdczytu, objetosc));
                }
                //przesortowanie
                Wartość = (Wartość as List<Odczyt>).OrderBy(e => e.DataOdczytu).ToList();
            }
            catch (Exception)
            {
                // Reached for short frames, a null frame, or a missing device when the impulse
                // type is read.
                BłądDekodowania = true;
            }
        }
    }
}
