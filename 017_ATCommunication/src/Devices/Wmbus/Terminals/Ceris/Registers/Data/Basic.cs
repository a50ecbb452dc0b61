/*
 * Holds a flat set of device values as plain properties: numbers kept at the unsigned width of
 * each property type, a DeviceStatus, and eight DateTime properties. Every DateTime setter passes
 * the value through DateTimeExtension.ToLocalTime before storing it, so the getter returns the
 * converted value rather than the one assigned. No property validates its value or depends on
 * another, so whatever fills the object decides what it holds.
 */
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    public class Basic
    {



        /// <summary>
        /// Written only through the dataCzas setter. An object whose dataCzas was never assigned
        /// keeps default(DateTime), which has not been through ToLocalTime.
        /// </summary>
        private DateTime _dataCzas;
        public DateTime dataCzas
        {
            get
            {
                return _dataCzas;
            }
            set
            {
                _dataCzas = DateTimeExtension.ToLocalTime(value);
            }
        }
        /// <summary>
        /// Reads and writes _bilans, which is declared further down with the other backing fields;
        /// the order of members in the class does not matter in C#.
        /// </summary>
        public DateTime bilans
        {
            get
            {
                return _bilans;
            }
            set
            {
                _bilans = DateTimeExtension.ToLocalTime(value);
            }
        }
        public DeviceStatus Status { get; set; }
        public byte bateria { get; set; }
        public byte softMajor { get; set; }
        public byte softMinor { get; set; }
        public ushort tlb { get; set; }
        public UInt32 rb { get; set; }
        public ushort tl { get; set; }
        public ushort ths { get; set; }
        public ushort tlm { get; set; }
        public ushort tlnocm { get; set; }
        public ushort tldzienm { get; set; }
        public ushort thsm { get; set; }
        public byte dzienTHSminM { get; set; }
        public byte miesiacTHSminM { get; set; }
        public byte dzienTHSmaxM { get; set; }
        public byte miesiacTHSmaxM { get; set; }
        public byte dzienTHS8M { get; set; }
        public byte miesiacTHS8M { get; set; }
        public ushort czasTHS8M { get; set; }
        public ushort thsminm { get; set; }
        public ushort thsmaxm { get; set; }
        public UInt32 rm { get; set; }                       //32 bits
        public UInt32 rwm { get; set; }
        public UInt32 lwm { get; set; }
        public UInt32 rnocm { get; set; }
        public UInt32 rdzienm { get; set; }
        public UInt32 r1cm { get; set; }
        public UInt32 l1cm { get; set; }
        public UInt32 l2cm { get; set; }
        public UInt32 l0cm { get; set; }
        /// <summary>
        /// Backing fields for bilans above and for the date properties below. Assigning one of
        /// these fields directly inside the class skips the ToLocalTime conversion that each setter
        /// applies.
        /// </summary>
        private DateTime _dataRlk;
        private DateTime _bilans;
        private DateTime _dataProg;
        private DateTime _dataPlomba;
        private DateTime _dataRadiator;
        public DateTime dataRLK
        {
            get
            {
                return _dataRlk;
            }
            set
            {
                _dataRlk = DateTimeExtension.ToLocalTime(value);
            }
        }
        public DateTime dataProg
        {
            get
            {
                return _dataProg;
            }
            set
            {
                _dataProg = DateTimeExtension.ToLocalTime(value);
            }
        }
        public DateTime dataPlomba
        {
            get
            {
                return _dataPlomba;
            }
            set
            {
                _dataPlomba = DateTimeExtension.ToLocalTime(value);
            }
        }
        public DateTime dataRadiator
        {
            get
            {
                return _dataRadiator;
            }
            set
            {
                _dataRadiator = DateTimeExtension.ToLocalTime(value);
            }
        }

        private DateTime _dataRuch;


        /// <summary>
        /// dataRuch and dataOstatniRuch follow the same rule: assigning converts the value, and
        /// reading returns the stored, already converted value.
        /// </summary>
        public DateTime dataRuch
        {
            get
            {
                return _dataRuch;
            }
            set
            {
                _dataRuch = DateTimeExtension.ToLocalTime(value);
            }
        }

        private DateTime _dataOstatniRuch;

        public DateTime dataOstatniRuch
        {
            get
            {
                return _dataOstatniRuch;
            }
            set
            {
                _dataOstatniRuch = DateTimeExtension.ToLocalTime(value);
            }
        }
        public byte liczbaPrzemieszczenia { get; set; }
    }
}
