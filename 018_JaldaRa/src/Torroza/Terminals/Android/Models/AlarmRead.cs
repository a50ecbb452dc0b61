/*
 * Holds the alarm details of one read: type, duration, count, volume, first and last occurrence,
 * and stored and active flags. The constructor passes the read to ReadData and sets nothing else,
 * so every property keeps its default until set.
 */
using DataSetIS;
using DataSetIS.DataSetISTableAdapters;
using System;

using Id = Torroza.Assets.Languages.LanguageManager;
using AT;
using AT.Models.Events;
using Torroza.Models.Reads;
using Torroza.Models.Interfaces;
using Torroza.Models.SimpleObjects;
using Torroza.Terminals.Android.Classes;
using Torroza.Terminals.Android.Enums;
using Torroza.Models.Routes;
using static Schema;

namespace Torroza.Terminals.Android.Models
{
    public class AlarmRead
        : ReadData, IAlarmRead
    {
        public Types AlarmType { get; set; }
        public TimeSpan? Duration { get; set; }
        public int? Count { get; set; }
        public decimal? Volume { get; set; }
        public DateTime? FirstOcurence { get; set; }
        public DateTime? LastOcurence { get; set; }
        public bool? IsStored { get; set; }
        public bool? IsActive { get; set; }

        public AlarmRead(IRead read)
            : base(read)
        {
        }
    }
}
