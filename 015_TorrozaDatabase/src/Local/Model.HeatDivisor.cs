/*
 * Builds, without running it, a query that joins each read with its heat divisor rows and its
 * measurement point and projects one ViewHeatDivisorRead per pair. The joins are inner, so reads
 * without a heat divisor row drop out, and a read with rows for two period types appears twice.
 * The query runs only when the caller enumerates it.
 */
using System.Linq;
using Torroza.Database.Local.Views;

namespace Torroza.Database.Local
{
    public partial class Model
    {
        /// <summary>
        /// Heat divisor reads for the reads panel: Model.6.cs's query (another program's copy) fitted to this
        /// program's ViewHeatDivisorRead.
        /// </summary>
        public IQueryable<ViewHeatDivisorRead> GetViewHeatDivisorReads() =>
            from i in Read.Include("AlarmRead")
            join o in HeatDivisorRead on i.Id equals o.Read_Id
            join p in MeasurementPoint on i.MeasurementPoint_Id equals p.Id
            select new ViewHeatDivisorRead
            {
                // Casts to nullable types let the columns fit the view's fields; Local and Owner
                // come through the optional address node, and in the database query a missing node
                // gives null.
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
                Indication = (int?)o.Indication,
                AccountingPeriodStartDate = o.AccountingPeriodStartDate,
                SealRemovalDateTime = o.SealRemovalDate,
                AverageCurrentTemperature = (double?)o.AverageCurrentTemperature,
                AccountingPeriodTypeId = o.AccountingPeriodType_Id,
                PreviousAccountingPeriodIndication = (int?)o.PreviousAccountingPeriodIndication,
                PreviousAccountingPeriodAverageTemperature = (double?)o.PreviousAccountingAverageTemperature,
                AddressNode = p.AddressNode,
                Read = i,
                MeasurementPoint = p,
            };
    }
}
