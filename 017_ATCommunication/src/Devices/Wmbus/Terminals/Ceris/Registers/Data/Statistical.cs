using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    /// <summary>
    /// Statystyki z okresu ostatniego 28dniowego pomiaru.
    /// </summary>
    public class Statistical
    {
        /// <summary>
        /// LTHS - licznik TH 
        /// </summary>
        public byte Ac { get; set; }

        /// <summary>
        /// cz³on licznika THS
        /// </summary>
        public byte Aths { get; set; }

        /// <summary>
        /// THS w okresie pomiarowym w minutach
        /// </summary>
        public ushort Ths { get; set; }

        /// <summary>
        /// najgorszy przypadek[minuty]
        /// </summary>
        public ushort ThsPom { get; set; }

        public ushort Trs { get; set; }

        /// <summary>
        /// TL w okresie pomiarowym w minutach
        /// </summary>
        public ushort Tl { get; set; }

        public uint RIntegralPart { get; set; }

        /// <summary>
        /// cz³on czu³o¿ci licznika( rz¹d dzies¹ty wartoœci czu³oœci wyra¿ony w dm )
        /// </summary>
        public ushort Path { get; set; }

        /// <summary>
        /// cz³on czu³o¿ci licznika( rz¹d setny wartoœci czu³oœci wyra¿ony w dm )
        /// </summary>
        public ushort RFractionPart { get; set; }

        public ushort AtRs { get; set; }   

        /// <summary>
        /// Kód czujnika zewnêtrznego.
        /// </summary>
        public ushort kc { get; set; }

        /// <summary>
        /// Kod miernika
        /// </summary>
        public ushort kq { get; set; }

        /// <summary>
        /// liczba cykli obserwacji z okresu maksymalnego poboru ciep³a
        /// </summary>
        public byte n { get; set; }

        /// <summary>
        /// £¹czna liczba cykli obserwacji
        /// </summary>
        public byte rm { get; set; }

        /// <summary>
        /// Pocz¹tek uszkodzenia w okresie 28dniowy
        /// </summary>
        public uint LTHS28B { get; set; }

        /// <summary>
        /// Pocz¹tek uszkodzenia w okresie 33dniowy
        /// </summary>
        public uint LTHS33B { get; set; }

        /// <summary>
        /// Pocz¹tek uszkodzenia w okresie 38dniowy
        /// </summary>
        public uint LTHS38B { get; set; }

        /// <summary>
        /// Pocz¹tek uszkodzenia w okresie 50dniowy
        /// </summary>
        public uint LTHS50B { get; set; }

        /// <summary>
        /// Restart licznika uszkodzeñ w przerwie technologicznej w okresie 28dniowy
        /// </summary>
        public uint R28B { get; set; }

        /// <summary>
        /// Restart licznika uszkodzeñ w przerwie technologicznej w okresie 33dniowy
        /// </summary>
        public uint R33B { get; set; }

        /// <summary>
        /// Restart licznika uszkodzeñ w przerwie technologicznej w okresie 38dniowy
        /// </summary>
        public uint R38B { get; set; }

        /// <summary>
        /// Restart licznika uszkodzeñ w przerwie technologicznej w okresie 50dniowy
        /// </summary>
        public uint R50B { get; set; }

        /// <summary>
        /// LWB - liczba wyst¹pieñ uszkodzenia
        /// </summary>
        public uint LWB { get; set; }

        /// <summary>
        /// £¹czna ilosc resetowañ licznika uszkodzeñ podczas restartowania miernika
        /// </summary>
        public uint RWB { get; set; }

        /// <summary>
        /// Data wyst¹pienia najdluzszego uszkodzenia
        /// </summary>
        public DateTime dataTHS8B { get; set; }

        /// <summary>
        /// Dlugoœæ THS w sekundach
        /// </summary>
        public uint CzasTHS8B { get; set; }

        /// <summary>
        /// Uszkodzenia miesieczne
        /// </summary>
        public uint LTHS28M { get; set; }
        /// <summary>
        /// These counters are uint like LTHS28M, so they are not limited to the 65535 of the ushort
        /// minute fields above.
        /// </summary>
        public uint LTHS33M { get; set; }
        public uint LTHS38M { get; set; }
        public uint LTHS50M { get; set; }
        public uint R28M { get; set; }
        public uint R33M { get; set; }
        public uint R38M { get; set; }
        public uint R50M { get; set; }

        /// <summary>
        /// Czas RH w poszczególnych okresach w minutach 
        /// </summary>
        public uint RHOkres1 { get; set; }
        /// <summary>
        /// RH period times are uint minutes. The TL and THS period times below are ushort, so they
        /// cannot exceed 65535 minutes, about 45.5 days.
        /// </summary>
        public uint RHOkres2 { get; set; }
        public uint RHOkres3 { get; set; }
        public uint RHOkres4 { get; set; }

        /// <summary>
        /// Czas TL    
        /// </summary>
        public ushort TLHOkres1 { get; set; }
        /// <summary>
        /// ushort minutes, capped at 65535, which is more than a 28-day period of 40320 minutes.
        /// </summary>
        public ushort TLHOkres2 { get; set; }
        public ushort TLHOkres3 { get; set; }
        public ushort TLHOkres4 { get; set; }

        /// <summary>
        /// Czas THS
        /// </summary>
        public ushort THSHOkres1 { get; set; }
        public ushort THSHOkres2 { get; set; }
        public ushort THSHOkres3 { get; set; }
        public ushort THSHOkres4 { get; set; }

        /// <summary>
        /// These backing fields are written only by the DataO setters, so they always hold the
        /// converted value and never the raw one.
        /// </summary>
        private DateTime _dataO1;
        private DateTime _dataO2;
        private DateTime _dataO3;
        private DateTime _dataO4;

        /// <summary>
        /// Data O1
        /// </summary>
        public DateTime DataO1
        {
            get { return _dataO1; }
            // Values are stored after passing through DateTimeExtension.ToLocalTime, so reading
            // DataO1 back can differ from what was assigned. dataTHS8B above is stored exactly as
            // given.
            set { _dataO1 = DateTimeExtension.ToLocalTime(value); }
        }

        /// <summary>
        /// Data O2
        /// </summary>
        public DateTime DataO2
        {
            get { return _dataO2; }
            // Same conversion on assignment as DataO1.
            set { _dataO2 = DateTimeExtension.ToLocalTime(value); }
        }

        /// <summary>
        /// Data O3
        /// </summary>
        public DateTime DataO3
        {
            get { return _dataO3; }
            // Same conversion on assignment as DataO1.
            set { _dataO3 = DateTimeExtension.ToLocalTime(value); }
        }

        /// <summary>
        /// Data O4
        /// </summary>
        public DateTime DataO4
        {
            get { return _dataO4; }
            // Same conversion on assignment as DataO1.
            set { _dataO4 = DateTimeExtension.ToLocalTime(value); }
        }
    }
}
