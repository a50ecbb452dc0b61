/*
 * Result row of GetViewAlarms: the read, the alarm type and its optional first and last occurrence
 * times.
 */
using System;
using AT.Models.Events;

namespace Torroza.Database.Local.Views
{
    public class ViewAlarm
    {
        public Guid Read_Id;
        public Types AlarmType;
        public DateTime? FirstOccurrence;
        public DateTime? LastOccurrence;
    }
}
