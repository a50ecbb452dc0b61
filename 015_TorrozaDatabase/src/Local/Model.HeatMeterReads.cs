/*
 * Combines generic read records, their heat meter readings and the measurement points they belong
 * to into one flat, queryable view row per heat meter read.
 */
using System.Linq;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {
        /// <summary>
        /// Both joins are inner joins, so a read with no matching heat meter row or measurement
        /// point is left out. Nothing runs against the database until the result is enumerated.
        /// </summary>
        public IQueryable<Views.ViewHeatMeterRead> GetViewHeatMeterReads() =>
            from i in Read.Include("AlarmRead")
            join o in HeatMeterRead on i.Id equals o.Read_Id
            join p in MeasurementPoint on i.MeasurementPoint_Id equals p.Id
            select new Views.ViewHeatMeterRead
            {
                // Identity, date and read type come from the read, and device, location and
                // address data from the measurement point. Meter values come from the heat meter
                // row, whose type id is cast to the nullable enum.
                Id = i.Id,
                DeviceTypeId = p.DeviceType_Id,
                DeviceModel = (byte)p.DeviceModel_Id,
                LocationTypeId = p.Location_Id,
                MeasuredValueId = p.MeasuredValue_Id,
                ReadTypeId = i.ReadType_Id,
                Local = p.AddressNode.Name,
                MeasuredDate = i.MeasurementDate,
                MeasurementPointName = p.Name,
                Note = p.Comment,
                Owner = p.AddressNode.Owner,
                RadioNumber = p.RadioNumber,
                AddressNode = p.AddressNode,
                ClientNumber = o.ClientNumber,
                ManufacturerNumber = o.ManufacturerNumber,
                Volume = o.Volume,
                Energy = o.Energy,
                FlowTemperature = o.FlowTemperature,
                ReturnTemperature = o.ReturnTemperature,
                Volume1 = o.Volume1,
                Volume2 = o.Volume2,
                Flow = o.Flow,
                Unit = o.Unit,
                Read = i,
                MeasurementPoint = p,
                HeatMeterReadType = (Models.Reads.HeatMeterReadTypes?)o.HeatMeterReadType_Id,
            };
    }
}
