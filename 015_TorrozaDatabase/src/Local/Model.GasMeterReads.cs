/*
 * Builds a query that flattens each gas meter reading into one view row, joining the read, its
 * meter values and its measurement point. The query is deferred, so callers can add filters or
 * paging before it runs against the database.
 */
namespace Torroza.Database.Local
{
    using System.Linq;
    using Torroza.Database.Local.Views;


    public partial class Model : Entities
    {

        /// <summary>
        /// Each row carries flattened columns plus the Read, MeasurementPoint and AddressNode
        /// objects themselves.
        /// </summary>
        public IQueryable<ViewGasMeterRead> GetViewGasMeterReads()
        {
            // Both joins are inner joins. A read with no matching GasMeterRead row, or whose
            // MeasurementPoint_Id matches no point, produces no row.
            return Read.Include("AlarmRead")
                   .Join(this.GasMeterRead, i => i.Id, o => o.Read_Id, (i, o) => new { Read = i, MeterRead = o })
                   .Join(MeasurementPoint, i => i.Read.MeasurementPoint_Id, o => o.Id, (i, o) => new { i.Read, i.MeterRead, MeasurementPoint = o })
                   .Select(e => new ViewGasMeterRead()
                   {
                       Id = e.Read.Id,
                       DeviceTypeId = e.MeasurementPoint.DeviceType_Id,
                       DeviceModel = (byte)e.MeasurementPoint.DeviceModel_Id,
                       LocationTypeId = e.MeasurementPoint.Location_Id,
                       MeasuredValueId = e.MeasurementPoint.MeasuredValue_Id,
                       ReadTypeId = e.Read.ReadType_Id,

                       Local = e.MeasurementPoint.AddressNode.Name,
                       MeasuredDate = e.Read.MeasurementDate,
                       MeasurementPointName = e.MeasurementPoint.Name,
                       Note = e.MeasurementPoint.Comment,
                       Owner = e.MeasurementPoint.AddressNode.Owner,
                       RadioNumber = e.MeasurementPoint.RadioNumber,
                       AddressNode = e.MeasurementPoint.AddressNode,

                       Volume = e.MeterRead.Volume,
                       VolumeCorrected = e.MeterRead.VolumeCorrected,
                       Energy = e.MeterRead.Energy,
                       VolumeTariff1 = e.MeterRead.VolumeTariff1,
                       VolumeTariff2 = e.MeterRead.VolumeTariff2,

                       Read = e.Read,
                       MeasurementPoint = e.MeasurementPoint
                   });

        }
    }
}
