/*
 * Decodes a register made of one day byte followed by four-byte impulse counters, turns the
 * counters into volumes, and shows them as a list of timestamped monthly volume entries.
 * DekodujWartość builds a double array: element 0 is the raw day byte and the remaining elements
 * are volumes. ToString combines that day with the reference time stored by setDateTime, so
 * setDateTime must be called before ToString for the labels to be correct. ToByteArray returns
 * null, so this value is only read from the device and never written.
 */
using System;
using System.Text;
using JaldaRa.Urzadzenia;
using JaldaRa.Rejestry;

namespace JaldaRa.Parametry
{
    [Serializable]
    public class Parametr2CapacityHistoryXXB : Parametr
    {
        /// <summary>
        /// Reference time used to label the entries; only setDateTime sets it and only ToString
        /// reads it.
        /// </summary>
        DateTime dt;

        public override object Wartość { get; set; }

        public Parametr2CapacityHistoryXXB() : base() { }
        public Parametr2CapacityHistoryXXB(Urządzenie urządzenie, byte nrRejestru, byte[] dane)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            DekodujWartość(dane);
        }
        public Parametr2CapacityHistoryXXB(Urządzenie urządzenie, byte nrRejestru, object Wartość)
        {
            Urządzenie = urządzenie;
            NrRejestru = nrRejestru;
            NazwaParametru = Urządzenie.PobierzNazwęParametru(NrRejestru);
            this.Wartość = Wartość;
        }

        public override byte[] ToByteArray() { return null; }
        public override string ToString()
        {
            int dayPivot;
            int dayStart;
            string rowString;
            DateTime dtOrg = dt;

            // Day of month of the reference time; it is compared with the day byte to decide
            // whether the first label falls in the reference month or in the month before.
            dayStart = dt.Day;
            
            if (Wartość != null)
            {
                StringBuilder stringBuilder = new StringBuilder();
                string newLineFlag = "";
                int index = 0;

                foreach (double val in (double[])Wartość)
                {
                    if( index == 0 )
                    {
                        dayPivot = (int)val;
                        if (dayPivot == 255)
                        {
                            dayPivot = 1;
                        }

                        // A day byte beyond the length of dt's month, for example 31 in a 30-day
                        // month, is taken as that month's last day; a day byte of 0 as day 1.
                        dayPivot = Math.Max(1, Math.Min(dayPivot, DateTime.DaysInMonth(dtOrg.Year, dtOrg.Month)));
                        dtOrg = new DateTime(dtOrg.Year, dtOrg.Month, dayPivot, dtOrg.Hour, dtOrg.Minute, dtOrg.Second, dtOrg.Millisecond, dtOrg.Kind);
                        // When the reference day has reached or passed the day byte, the newest
                        // period moves forward a month so that the first label below still lands
                        // in the reference month. Example: reference day 20 and day byte 15 give
                        // day 15 of the next month, and the first entry is then labelled day 14 of
                        // the reference month.
                        if( dayStart >= dayPivot)
                        {
                            dtOrg = dtOrg.AddMonths(1);
                        }
                    }
                    else
                    {
                        // Each volume steps one month back from the previous pivot and then one
                        // day back, so it is labelled with the last second of the day before the
                        // day byte. The AddDays(1) after printing restores the pivot day for the
                        // next step.
                        dtOrg = dtOrg.AddMonths(-1);
                        dtOrg = dtOrg.AddDays(-1);
                        dtOrg = new DateTime(dtOrg.Year, dtOrg.Month, dtOrg.Day, 23, 59, 59, dtOrg.Millisecond, dtOrg.Kind);

                        // Dates use the current culture's format, while volumes always use three
                        // decimals and the invariant culture.
                        rowString = dtOrg + " - " + val.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + " m³";

                        stringBuilder.Append(newLineFlag);
                        stringBuilder.Append(rowString);
                        newLineFlag = "\n";
                        dtOrg = dtOrg.AddDays(1);
                    }
                    index++;
                }
                return stringBuilder.ToString();
            }
            return "-";


        }

        public override void DekodujWartość(byte[] data)
        {
            try
            {
                // Bytes after the first are read only in whole four-byte groups, and a trailing
                // group of fewer than four bytes is ignored. Example: 9 bytes give 2 volumes and
                // an array of length 3. An empty array throws at data[0], which only sets the
                // error flag.
                int listLen = (data.Length - 1) / 4;
                double[] arrayList = new double[listLen + 1];

                arrayList[0] = data[0] & 0xff;

                for (int index = 0; index < listLen; index++ )
                {
                    // The counter is little-endian: the byte at the lowest offset is the least
                    // significant.
                    int impulsy = (data[index * 4 + 4] & 0xff) << 24 | (data[index * 4 + 3] & 0xff) << 16 | (data[index * 4 + 2] & 0xff) << 8 | (data[index * 4 + 1] & 0xff);
                    arrayList[index + 1] = (double)Impulsowanie.ObliczObjętość(impulsy, Urządzenie.TypImpulsowania);
                }

                Wartość = arrayList;

                BłądDekodowania = false;
            }
            catch (Exception)
            {
                BłądDekodowania = true;
            }
        }

        public void setDateTime(DateTime iDT)
        {
            dt = iDT;
        }
    }
}
