/*
 * Extends the Model context with query helpers that turn stored reads into view objects. The
 * diagnostic and additional-data methods return deferred IQueryable results, so nothing runs until
 * the caller enumerates them. The alarm method reads the available alarm list from
 * SettingsManager.Current when it is called, not when its query runs. The file also declares the
 * delegate types used for Model's events.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using AT.Models;
using AT.Models.Events;
using Torroza.Assets.Settings;
using Torroza.Database.Local.Views;
using Torroza.Models.Routes;
using Types = AT.Models.Events.Types;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {
        /// <summary>
        /// Inner joins drop any read that has no DiagnosticRead row or no matching
        /// MeasurementPoint, and a read with several diagnostic rows appears once per row. The Read
        /// and MeasurementPoint entities are carried along so callers can reach fields that are not
        /// copied into the view.
        /// </summary>
        public IQueryable<ViewDiagnosticRead> GetViewDiagnosticReads()
        {
            return from i in Read
                   join o in DiagnosticRead on i.Id equals o.Read_Id
                   join mp in MeasurementPoint on i.MeasurementPoint_Id equals mp.Id
                   select new ViewDiagnosticRead
                   {
                       Id = i.Id,
                       DeviceTypeId = mp.DeviceType_Id,
                       DeviceModel = (byte)mp.DeviceModel_Id,
                       LocationTypeId = mp.Location_Id,
                       MeasuredValueId = mp.MeasuredValue_Id,
                       ReadTypeId = i.ReadType_Id,
                       Local = mp.AddressNode.Name,
                       MeasuredDate = i.MeasurementDate,
                       MeasurementPointName = mp.Name,
                       Note = mp.Comment,
                       Owner = mp.AddressNode.Owner,
                       RadioNumber = mp.RadioNumber,
                       AddressNode = mp.AddressNode,

                       BatterySecondLeft = o.BatteryTimeLeft,
                       DeviceDate = o.DeviceDate,
                       ManufacturerCode = o.ManufacturerCode,
                       Afc = o.Afc,
                       Rssi = o.Rssi,
                       BatteryVoltage = o.BatteryVoltage,
                       BatteryWorkSecond = o.BatteryWorkTime,
                       ErrorCode = o.ErrorCode,

                       Read = i,
                       MeasurementPoint = mp
                   };
        }
        public IQueryable<ViewAlarm> GetViewAlarms()
        {
            // ToList copies the setting into a list, so later changes to AvailableAlarms do not
            // alter the returned query.
            var ids = SettingsManager.Current.AvailableAlarms.Select(s => (int)s).ToList();

            // The join keeps only alarms whose type is in the list, and a type listed twice would
            // return each of its alarms twice.
            return AlarmRead.Join(ids, x => x.AlarmType_Id, y => y, (x, y) => x)
                .Select(e => new ViewAlarm
                {
                    Read_Id = e.Read_Id,
                    AlarmType = (Types)e.AlarmType_Id,
                    FirstOccurrence = e.FirstOccurrence,
                    LastOccurrence = e.LastOccurrence
                });
        }

        public IQueryable<ReadAdditionalData> GetViewDiagnosticAdditionalData(Guid readId, AT.Models.Parameters.Types[] parametersTypes)
        {
            // A null array returns null rather than an empty query, so callers must check for it.
            // An empty array returns a query with no rows.
            if (parametersTypes == null)
                return null;

            var parametersTypesId = parametersTypes.Select(s => (int)s);
            
            return ReadAdditionalData.Where(e => e.Read_Id == readId && parametersTypesId.Contains(e.ParameterType_Id));
        }

        public delegate void CollectionChangedEventHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e);
        public delegate void DisposingEventHandler(Model sender);
        public delegate void AddModelsSetBeginEventHandler(Model sender);
        public delegate void AddModelsSetEndEventHandler(Model sender);
        public delegate void ProgressEventHandler(Model sender, Progress progress);
    }
}
