/*
 * Builds a deferred query over alarm records whose type is enabled in the current settings,
 * joining each alarm to its read and that read's measurement point and projecting the three into
 * one view row.
 */
using System.Linq;
using AT.Models.Events;
using Torroza.Database.Local.Views;
using Torroza.Assets.Settings;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {
        public IQueryable<ViewAlarmRead> GetViewAlarmReads()
        {
            // The enum values become ints so they can be matched against AlarmType_Id; the list is
            // captured now, so later settings changes do not alter the returned query.
            var avalaibleAlarms = SettingsManager.Current.AvailableAlarms.Select(s => (int)s).ToList();
            // Joining with the list works as a filter: an empty list yields no rows. All joins are
            // inner, so an alarm lacking a read or point is dropped.
            return from a in AlarmRead.Join(avalaibleAlarms, x => x.AlarmType_Id, y => y, (x, y) => x)
                   join i in Read on a.Read_Id equals i.Id
                   join o in MeasurementPoint on i.MeasurementPoint_Id equals o.Id
                   select new ViewAlarmRead
                   {
                       // Id is the read's id; the alarm's own id goes in AlarmId.
                       Id = i.Id,
                       DeviceTypeId = o.DeviceType_Id,
                       DeviceModel = (byte)o.DeviceModel_Id,
                       LocationTypeId = o.Location_Id,
                       MeasuredValueId = o.MeasuredValue_Id,
                       ReadTypeId = i.ReadType_Id,
                       Local = o.AddressNode.Name,
                       MeasuredDate = i.MeasurementDate,
                       MeasurementPointName = o.Name,
                       Note = o.Comment,
                       Owner = o.AddressNode.Owner,
                       RadioNumber = o.RadioNumber,
                       AddressNode = o.AddressNode,
                       AlarmType = (AT.Models.Events.Types)(a.AlarmType_Id),
                       AlarmId = a.Id,
                       DurationTotalSeconds = a.Duration.Value,
                       Count = a.Count,
                       Volume = a.Volume,
                       FirstOcurence = a.FirstOccurrence,
                       LastOcurence = a.LastOccurrence,
                       Read = i,
                       MeasurementPoint = o,
                       IsActive = a.IsActive,
                       IsStored = a.IsStored
                   };
        }
    }
}
