/*
 * Holds a twelve-month volume history for a device register and converts it to and from a 50-byte
 * frame. Byte 0 is a day of month, byte 1 is a month, and twelve 4-byte little-endian impulse
 * counts follow, one slot per calendar month. The byte constructor stamps the reference time dt
 * before decoding, because decoding uses that moment to decide which year each month falls in,
 * unless the device's date register supplies a date. Encoding places each Odczyt by its month and
 * converts volume to impulses with the device's impulse type. ToString lists one reading per line.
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
    public class ParametrHistoriaObjętości : Parametr
    {
        public override object Wartość { get; set; }
        /// <summary>
        /// Reference moment for placing decoded months in a year. The byte constructor sets it from
        /// DateTime.Now and setDateTime can change it; the other constructors leave it at
        /// DateTime's default.
        /// </summary>
        DateTime dt;

        public ParametrHistoriaObjętości()
        {
        }

        public ParametrHistoriaObjętości(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            this.Urządzenie = urządzenie;
            this.NrRejestru = nrRejestru;
            this.NazwaParametru = this.Urządzenie.PobierzNazwęParametru(this.NrRejestru);
            // Must come before DekodujWartość, which reads dt to choose the year.
            dt = DateTime.Now;
            DekodujWartość(dane);
        }

        public ParametrHistoriaObjętości(Urządzenie urządzenie, byte nrRejestru, object Wartość)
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
                // Two header bytes plus twelve 4-byte slots; any slot with no reading stays zero.
                byte[] mess = new byte[50];
                if (this.Wartość != null && this.Wartość.GetType() == typeof(List<Odczyt>) && (this.Wartość as List<Odczyt>).Count > 0)
                {
                    List<Odczyt> odczyty = this.Wartość as List<Odczyt>;
                    DateTime lastDate = odczyty[0].DataOdczytu;
                    Boolean notUtcOffset = true;
                    int lastDay = lastDate.Day;
                    foreach (Odczyt odczyt in odczyty)
                    {
                        // Slot offset by month: March gives (3 - 1) * 4 + 2 = 10, so bytes 10 to
                        // 13. Two readings in the same month share a slot, and the later one in
                        // the list wins.
                        int i = (odczyt.DataOdczytu.Month - 1) * 4 + 2;
                        JaldaRa.Rejestry.Impulsowanie.PobierzTablicęImpulsów(odczyt.ObjętośćOdczytana, Urządzenie.TypImpulsowania).CopyTo(mess, i);

                        if (odczyt.DataOdczytu.CompareTo(lastDate) > 0)
                        {
                            lastDate = odczyt.DataOdczytu;
                        }
                        
                        // A reading on a different day of month than the first one clears the
                        // flag, which makes byte 0 become 0xFF below.
                        if(lastDay != odczyt.DataOdczytu.Day)
                        {
                            notUtcOffset = false;
                        }
                    }

                    if (notUtcOffset)
                    {
                        mess[0] = (byte)lastDay;
                    }
                    else
                    {
                        mess[0] = 0xFF;
                    }
                    mess[1] = (byte)lastDate.Month;
                }
                else
                {
                    // A null, non-list or empty value still yields 50 bytes, with header 1/1 and
                    // all counts zero.
                    mess[0] = 0x01;
                    mess[1] = 0x01;
                }

                return mess;
            }
            catch (Exception)
            {
                // Reached if any step throws, for example when an impulse array does not fit at
                // its offset.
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
                Wartość = new List<Odczyt>();

                byte day = data[0];
                byte lastMonth = data[1];

                // Step one day past the last stored date; if that day is not yet before the
                // current day, it must belong to the previous year.
                DateTime lastDate = Odczyt.PobierzDatę(day, lastMonth, dt.Year);
                lastDate = lastDate.AddDays(1);
                if (lastMonth > dt.Month || (lastMonth == dt.Month && day >= dt.Day))
                {
                    lastDate = Odczyt.PobierzDatę(day, lastMonth, dt.Year - 1);
                    lastDate = lastDate.AddDays(1);
                }
                // A DateTime read from the device's date register replaces the computed date; any
                // failure here keeps the computed one.
                try
                {
                    lastDate = (DateTime)Urządzenie.Parametry[Urządzenie.RejestrDaty].Wartość;
                }
                catch (Exception)
                {
                }

                for (int i = 0; i < 12; i++)
                {
                    // A MinValue date marks a decoding error and ends the loop, leaving the
                    // readings added so far unsorted in Wartość.
                    DateTime dataOdczytu = Odczyt.PobierzDatęOdczytu(day, (byte)(i + 1), lastDate);
                    if (dataOdczytu == DateTime.MinValue)
                    {
                        BłądDekodowania = true;
                        return;
                    }

                    int a = 2 + (i * 4);
                    // Little-endian count: bytes 10 27 00 00 give 0x2710 = 10000 impulses, and a
                    // top byte of 0x80 or more makes the int negative. The device's impulse type
                    // turns the count into a volume.
                    decimal objetosc = Impulsowanie.ObliczObjętość((data[a + 3] << 24 | data[a + 2] << 16 | data[a + 1] << 8 | data[a]), Urządzenie.TypImpulsowania);

                    (Wartość as List<Odczyt>).Add(new Odczyt(dataOdczytu, objetosc));
                }
                //przesortowanie
                Wartość = (Wartość as List<Odczyt>).OrderBy(e => e.DataOdczytu).ToList();
            }
            catch (Exception eksc)
            {
                string.Format("{0}", eksc);
                // A frame shorter than 50 bytes ends up here through an index error.
                BłądDekodowania = true;
            }
        }

        /// <summary>
        /// Only affects later DekodujWartość calls; readings already decoded are not recomputed.
        /// </summary>
        public void setDateTime(DateTime iDT)
        {
            dt = iDT;
        }
    }
}
