using System;
using System.Globalization;

namespace JaldaRa.Rejestry
{ /// <summary>
/// Klasa służy do opisywania historii odczytów.
/// </summary>
    public class Odczyt : IComparable<Odczyt>
    { 
        /// <summary>
        /// Data wykonania odczytu
        /// </summary>
        public DateTime DataOdczytu
        {
            get;
            set;
        }
        /// <summary>
        /// Objętość odczytana
        /// </summary>
        public decimal ObjętośćOdczytana
        {
            get;
            set;
        }


        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="DataOdczytu">Data wykonania odczytu</param>
        /// <param name="Objętość">Objętość odczytana</param>
        public Odczyt(DateTime DataOdczytu, decimal Objętość)
        {
            this.DataOdczytu = DataOdczytu;
            this.ObjętośćOdczytana = Objętość;
        }

        public override string ToString()
        {
            // The volume is always written with a dot and 3 decimals, whatever the current culture
            // is.
            return string.Format("{0} - {1} m³", DataOdczytu, ObjętośćOdczytana.ToString("F3", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Metoda określa ostatnią datę zapisu archiwum miesięcznego. Ponieważ wodomierze zapisują archiwum miesięczne na pierwszy dzień każdego miesiąca
        /// zwrócona data będzie albo Dniem zapisu rejestru albo pierwszym dniem w następnym roku.
        /// Przykłady: Aktualna data to 21.03.2011, ostatni dzień miesiąca to 3, aktualny to 3, zwraca data 01.03.2011, 
        /// Przykład aktualna data to 21.02.2011 ostatni dzień zapisu 5 aktualny to 2 więc ostatnia data to 01.12.2010
        /// </summary>
        /// <param name="Day">Dzień miesiąca na który ustawione jest Archiwum miesięczne. Odczytywane z rejestru 0x1D - format xyzm m- dzień xyz - nrmiesiąca na pierwszy miesiąc roku</param>
        /// <param name="Month">Miesiąc zapisu rejestru z archiwum miesięcznego odczytywany z rejestru 0x1D - format xyzm m- dzień xyz - nrmiesiąca na pierwszy miesiąc roku</param>
        /// <returns>Ostatninia data zapisu rejestru</returns>
        public static DateTime PobierzDatęOdczytu(byte Day, byte Month)
        {
            return PobierzDatęOdczytu(Day, Month, DateTime.Now);
        }

        /// <summary>
        /// Pobiera datę odczytu stanu miesięcznego
        /// </summary>
        /// <param name="Day"></param>
        /// <param name="Month"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DateTime PobierzDatęOdczytu(byte Day, byte Month, DateTime dateTime)
        {
            // Takes the read date in the year of dateTime. If that date is still in the future, it
            // uses the previous year instead. Any exception, such as a month outside 1..12, gives
            // DateTime.MinValue.
            try
            {   //Ustawiam datę na aktualny rok
                DateTime dataAktualnaDlaDnia = PobierzDatę(Day, Month, dateTime.Year);
                if (dateTime.CompareTo(dataAktualnaDlaDnia) < 0)
                    dataAktualnaDlaDnia = PobierzDatę(Day, Month, dateTime.Year - 1);

                return dataAktualnaDlaDnia;
            }
            catch(Exception ex)
            {
                ex.ToString();
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Metoda określa czy data historii miesięcznej, którą przesłał użytkownik, jest prawidłowa
        /// Wodomierz zapisuje stan przy zmianie miesiąca. Użytkownik może nie wiedzieć jaki dzień wodomierz przyjmuje przy zmianie miesiąca
        /// Np.: 29 lutego, 30 czy 31. Aby skompensować tą wiadomość, wystarczy wydobyć stan objętości spod poprzedniego dnia.
        /// np.: Jeżeli dzień zmiany miesiąca to 31 a aktualna data i kasjer chce wydobyć stan z lutego i aktualna data to 12.03.2011, Metoda
        /// automatycznie pobierze archiwum z 30.02.2011 ponieważ to tego dnia jest przekazywana archiwum z miesiąca stycznia
        /// </summary>
        /// <param name="day">Dzień zmiany miesiąca (pola historia miesięczna w modułach</param>
        /// <param name="month">Miesiąc obejmujący rekord zapisany w danym dniu</param>
        /// <returns>Zwraca true jeżeli wszystko poszło ok, zwraca false jak coś poszło nie tak.</returns>
        public static bool CzyDataHistoriiMiesięcznejPoprawna(byte day, byte month)
        {
            // Moves to the month after the given one, carrying into the next year after December,
            // and returns true only if now is still before that day's end.
            int rok = DateTime.Now.Year;
            byte miesiacInkrementacja = (byte)(month +1);
            if (miesiacInkrementacja > 12)
            {
                rok = rok + 1;
                miesiacInkrementacja = 1;
            }
            
            DateTime NastępnyMiesiąc = PobierzDatę(day, miesiacInkrementacja, rok); 

            //Pobieram dostatnią datę obejmującą daną historię miesięczną
            if (DateTime.Now.CompareTo(NastępnyMiesiąc) < 0)
                return true;
            return false;
        }


        /// <summary>
        /// Clamps the day to the length of the month, e.g. day 31 in February 2011 becomes the
        /// 28th. Returns the last second of that day, 23:59:59. A month outside 1..12 throws.
        /// </summary>
        public static DateTime PobierzDatę(byte dzień, byte miesiac, Int32 rok)
        {
            DateTime tmp;
            tmp = new DateTime();
            if (DateTime.DaysInMonth(rok, miesiac) < dzień)
            {
                tmp = new DateTime(rok, miesiac, DateTime.DaysInMonth(rok, miesiac));
            }
            else
            {
                tmp = new DateTime(rok, miesiac, dzień);
            }
            return tmp.AddDays(1).Subtract(new TimeSpan(0, 0, 1));
        }

        /// <summary>
        /// Orders readings by date. A null reading sorts first.
        /// </summary>
        public int CompareTo(Odczyt other)
        {
            if (other == null)
                return 1;
            return DataOdczytu.CompareTo(other.DataOdczytu);
        }
    }
}
