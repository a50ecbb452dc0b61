/*
 * Builds a queryable, flattened view of water meter reads by joining each water meter read row to
 * its read and that read's measurement point, and projecting fields from all three into a
 * ViewWaterMeterRead.
 */
using System.Data.SqlServerCe;
using System.Linq;

using Torroza.Models.Routes;
using Torroza.Database.Local.Views;
using System.Data.Entity;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {
        /// <summary>
        /// Returns a deferred query, so nothing runs until the caller enumerates it.
        /// </summary>
        public IQueryable<ViewWaterMeterRead> GetViewWaterMeterReads()
        {
            // Both joins are inner joins, so water meter reads with no matching read, or reads
            // with no matching measurement point, are left out of the result.
            return from i in WaterMeterRead
                   join o in Read.Include(e => e.AlarmRead) on i.Read_Id equals o.Id
                   join e in MeasurementPoint.Include(w => w.AddressNode) on o.MeasurementPoint_Id equals e.Id
                   select new ViewWaterMeterRead
                   {
                       // Id is taken from the read, not from the water meter read row. A null
                       // HasAlarmsStandingMeters becomes false.
                       Id = o.Id,
                       DeviceTypeId = e.DeviceType_Id,
                       DeviceModel = (byte)e.DeviceModel_Id,
                       LocationTypeId = e.Location_Id,
                       MeasuredValueId = e.MeasuredValue_Id,
                       ReadTypeId = o.ReadType_Id,
                       Local = e.AddressNode.Name,
                       MeasuredDate = o.MeasurementDate,
                       MeasurementPointName = e.Name,
                       Note = e.Comment,
                       Owner = e.AddressNode.Owner,
                       RadioNumber = e.RadioNumber,
                       AddressNode = e.AddressNode,
                       HasAlarmsStandingMeters = o.HasAlarmsStandingMeters.HasValue && o.HasAlarmsStandingMeters.Value,
                       WatermeterNumber = i.ManufacturerNumber,
                       Volume = i.Volume,
                       ReverseVolume = i.ReverseVolume,

                       Read = o,
                       MeasurementPoint = e
                   };
        }
    }
}
