/*
 * Builds unexecuted queries that join each meter read to its device-specific detail row and its
 * measurement point, and provides helpers for heat divisor read settings, inspection records and
 * nozzle numbers. Every view method inner-joins Read to one detail set on Read_Id and to
 * MeasurementPoint on MeasurementPoint_Id. It then projects the shared point and address fields
 * plus that device's own fields into a view object, which also keeps the three source entities.
 * Because the queries come back as IQueryable, callers can add filters, sorting or paging that are
 * translated into the same database query. The inspection Insert and Update methods each call
 * SaveChanges at once, MergeVariant chains them in a fixed order, and the nozzle checks count only
 * records not marked deleted.
 */
using System;
using System.Linq;
using Torroza.Database.Local.Views;
using Torroza.Models.ComputerWorkstation;
using Torroza.Models.Inspection;
using Torroza.Models.ReadModel;
using Torroza.Models.Routes;
using Torroza.Models.TechStick.PassportSetup;
using Torroza.Models.TechStick.Users;

namespace Torroza.Database.Local
{
    public partial class Model : Entities
    {

        #region Views

        #region ColdWaterV2

        /// <summary>
        /// Показания водосчетчиков
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewColdWaterV2Read> GetViewColdWaterV2Reads()
        {
            // Both Join calls are inner joins. A Read with no ColdWaterV2Read row, or whose
            // MeasurementPoint_Id matches no point, drops out, and a Read appears once for each
            // matching detail row. The anonymous types carry Read, MeterRead and MeasurementPoint
            // from one join to the next so the final Select can reach all three. Local and Owner
            // are read through the point's AddressNode navigation inside the query. RadioNumber
            // falls back to 0 when the point has none, so a stored 0 and a missing number look the
            // same in the view.
            return Read.Include("AlarmRead")
                    .Join(ColdWaterV2Read, o => o.Id, m => m.Read_Id, (o, m) => new { Read = o, MeterRead = m })
                    .Join(MeasurementPoint, v => v.Read.MeasurementPoint_Id, o => o.Id,
                          (v, o) => new { v.Read, v.MeterRead, MeasurementPoint = o })
                    .Select(c => new ViewColdWaterV2Read
                    {
                        Id = c.Read.Id,
                        DeviceTypeId = c.MeasurementPoint.DeviceType_Id,
                        DeviceModel = (byte)c.MeasurementPoint.DeviceModel_Id,
                        LocationTypeId = c.MeasurementPoint.Location_Id,
                        MeasuredValueId = c.MeasurementPoint.MeasuredValue_Id,
                        ReadTypeId = c.Read.ReadType_Id,
                        Local = c.MeasurementPoint.AddressNode.Name,
                        MeasuredDate = c.Read.MeasurementDate,
                        MeasurementPointName = c.MeasurementPoint.Name,
                        Note = c.MeasurementPoint.Comment,
                        Owner = c.MeasurementPoint.AddressNode.Owner,
                        RadioNumber = c.MeasurementPoint.RadioNumber ?? 0,
                        AddressNode = c.MeasurementPoint.AddressNode,
                        Indication = c.MeterRead.Indication,
                        AccountingPeriodStartDate = c.MeterRead.AccountingPeriodStartDate,
                        SealRemovalDateTime = c.MeterRead.SealRemovalDate,
                        AnodeConsumption =
                            c.MeterRead.AnodeConsumption.HasValue
                                ? c.MeterRead.AnodeConsumption.Value
                                : (double?)null,
                        AccountingPeriodTypeId =
                            c.MeterRead.AccountingPeriodType_Id != null
                                ? c.MeterRead.AccountingPeriodType_Id.Value
                                : (int?)null,
                        PreviousAccountingPeriodIndication =
                            c.MeterRead.PreviousAccountingPeriodIndication,
                        PreviousAccountingPeriodAnodeConsumption =
                            c.MeterRead.PreviousAccountingAnodeConsumption.HasValue
                                ? (double)
                                  c.MeterRead.PreviousAccountingAnodeConsumption
                                : (double?)null,
                        Read = c.Read,
                        MeasurementPoint = c.MeasurementPoint,
                        MeterRead = c.MeterRead
                    });
        }

        #endregion
        #region ColdWaterReedRelay

        /// <summary>
        /// Показания водосчетчиков с герконом
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewColdWaterReedRelayRead> GetViewColdWaterReedRelayReads()
        {
            // Uses the same join chain and the same common point fields as the ColdWaterV2 query,
            // but against ColdWaterReedRelayRead. This view has no anode consumption fields. From
            // the detail row it takes only the indication, period start, seal removal date, period
            // type and previous period indication. AccountingPeriodTypeId is passed through as is:
            // a null type id stays null rather than getting a default the way RadioNumber does, so
            // consumers must handle the missing case themselves.
            return Read.Include("AlarmRead")
                    .Join(ColdWaterReedRelayRead, o => o.Id, m => m.Read_Id, (o, m) => new { Read = o, MeterRead = m })
                    .Join(MeasurementPoint, v => v.Read.MeasurementPoint_Id, o => o.Id,
                          (v, o) => new { v.Read, v.MeterRead, MeasurementPoint = o })
                    .Select(c => new ViewColdWaterReedRelayRead
                    {
                        Id = c.Read.Id,
                        DeviceTypeId = c.MeasurementPoint.DeviceType_Id,
                        DeviceModel = (byte)c.MeasurementPoint.DeviceModel_Id,
                        LocationTypeId = c.MeasurementPoint.Location_Id,
                        MeasuredValueId = c.MeasurementPoint.MeasuredValue_Id,
                        ReadTypeId = c.Read.ReadType_Id,
                        Local = c.MeasurementPoint.AddressNode.Name,
                        MeasuredDate = c.Read.MeasurementDate,
                        MeasurementPointName = c.MeasurementPoint.Name,
                        Note = c.MeasurementPoint.Comment,
                        Owner = c.MeasurementPoint.AddressNode.Owner,
                        RadioNumber = c.MeasurementPoint.RadioNumber ?? 0,
                        AddressNode = c.MeasurementPoint.AddressNode,
                        Indication = c.MeterRead.Indication,
                        AccountingPeriodStartDate = c.MeterRead.AccountingPeriodStartDate,
                        SealRemovalDateTime = c.MeterRead.SealRemovalDate,
                        AccountingPeriodTypeId =
                            c.MeterRead.AccountingPeriodType_Id != null
                                ? c.MeterRead.AccountingPeriodType_Id.Value
                                : (int?)null,
                        PreviousAccountingPeriodIndication =
                            c.MeterRead.PreviousAccountingPeriodIndication,
                        Read = c.Read,
                        MeasurementPoint = c.MeasurementPoint,
                        MeterRead = c.MeterRead
                    });
        }

        #endregion
        #region ColdWaterBatteryEmitter

        /// <summary>
        /// Показания водосчетчиков с батарейкой в эмиттере
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewColdWaterBatteryEmitterRead> GetViewColdWaterBatteryEmitterReads()
        {
            // Same shape as the reed relay query, reading detail rows from
            // ColdWaterBatteryEmitterRead. A read counts here only if it has a row in that set, so
            // one read is listed under every device view whose detail set holds a row for its Id.
            // DeviceModel_Id is cast to byte for the view's DeviceModel field, as in the other
            // views. Filters added by a caller, for example on MeasuredDate, run inside the query
            // because nothing has been enumerated yet.
            return Read.Include("AlarmRead")
                    .Join(ColdWaterBatteryEmitterRead, o => o.Id, m => m.Read_Id, (o, m) => new { Read = o, MeterRead = m })
                    .Join(MeasurementPoint, v => v.Read.MeasurementPoint_Id, o => o.Id,
                          (v, o) => new { v.Read, v.MeterRead, MeasurementPoint = o })
                    .Select(c => new ViewColdWaterBatteryEmitterRead
                    {
                        Id = c.Read.Id,
                        DeviceTypeId = c.MeasurementPoint.DeviceType_Id,
                        DeviceModel = (byte)c.MeasurementPoint.DeviceModel_Id,
                        LocationTypeId = c.MeasurementPoint.Location_Id,
                        MeasuredValueId = c.MeasurementPoint.MeasuredValue_Id,
                        ReadTypeId = c.Read.ReadType_Id,
                        Local = c.MeasurementPoint.AddressNode.Name,
                        MeasuredDate = c.Read.MeasurementDate,
                        MeasurementPointName = c.MeasurementPoint.Name,
                        Note = c.MeasurementPoint.Comment,
                        Owner = c.MeasurementPoint.AddressNode.Owner,
                        RadioNumber = c.MeasurementPoint.RadioNumber ?? 0,
                        AddressNode = c.MeasurementPoint.AddressNode,
                        Indication = c.MeterRead.Indication,
                        AccountingPeriodStartDate = c.MeterRead.AccountingPeriodStartDate,
                        SealRemovalDateTime = c.MeterRead.SealRemovalDate,
                        AccountingPeriodTypeId =
                            c.MeterRead.AccountingPeriodType_Id != null
                                ? c.MeterRead.AccountingPeriodType_Id.Value
                                : (int?)null,
                        PreviousAccountingPeriodIndication =
                            c.MeterRead.PreviousAccountingPeriodIndication,
                        Read = c.Read,
                        MeasurementPoint = c.MeasurementPoint,
                        MeterRead = c.MeterRead
                    });
        }

        #endregion
        #region ColdWaterBatteryUsm

        /// <summary>
        /// Показания водосчетчиков с батарейкой в УСМ
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewColdWaterBatteryUsmRead> GetViewColdWaterBatteryUsmReads()
        {
            // Same join chain and projection as the battery emitter query, with
            // ColdWaterBatteryUsmRead as the detail set. The view again carries the Read,
            // MeasurementPoint and MeterRead entities alongside the flattened fields, so code that
            // needs a column not projected here can reach it through those references without
            // another query.
            return Read.Include("AlarmRead")
                    .Join(ColdWaterBatteryUsmRead, o => o.Id, m => m.Read_Id, (o, m) => new { Read = o, MeterRead = m })
                    .Join(MeasurementPoint, v => v.Read.MeasurementPoint_Id, o => o.Id,
                          (v, o) => new { v.Read, v.MeterRead, MeasurementPoint = o })
                    .Select(c => new ViewColdWaterBatteryUsmRead
                                     {
                                         Id = c.Read.Id,
                                         DeviceTypeId = c.MeasurementPoint.DeviceType_Id,
                                         DeviceModel = (byte)c.MeasurementPoint.DeviceModel_Id,
                                         LocationTypeId = c.MeasurementPoint.Location_Id,
                                         MeasuredValueId = c.MeasurementPoint.MeasuredValue_Id,
                                         ReadTypeId = c.Read.ReadType_Id,
                                         Local = c.MeasurementPoint.AddressNode.Name,
                                         MeasuredDate = c.Read.MeasurementDate,
                                         MeasurementPointName = c.MeasurementPoint.Name,
                                         Note = c.MeasurementPoint.Comment,
                                         Owner = c.MeasurementPoint.AddressNode.Owner,
                                         RadioNumber = c.MeasurementPoint.RadioNumber ?? 0,
                                         AddressNode = c.MeasurementPoint.AddressNode,
                                         Indication = c.MeterRead.Indication,
                                         AccountingPeriodStartDate = c.MeterRead.AccountingPeriodStartDate,
                                         SealRemovalDateTime = c.MeterRead.SealRemovalDate,
                                         AccountingPeriodTypeId =
                                             c.MeterRead.AccountingPeriodType_Id != null
                                                 ? c.MeterRead.AccountingPeriodType_Id.Value
                                                 : (int?)null,
                                         PreviousAccountingPeriodIndication =
                                             c.MeterRead.PreviousAccountingPeriodIndication,
                                         Read = c.Read,
                                         MeasurementPoint = c.MeasurementPoint,
                                         MeterRead = c.MeterRead
                                     });
        }

        #endregion

        #region HeatDivisor

        /// <summary>
        /// Показания тепловычислителей
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewHeatDivisorRead> GetViewHeatDivisorReads()
        {
            // Heat divisor reads add two temperatures to the common fields.
            // AverageCurrentTemperature and the previous period's average are each checked with
            // HasValue first, so a null stays null and only a present value is converted to
            // double. For example, a stored 21 gives 21.0, and a null gives null rather than 0.
            // Note that the view field is named PreviousAccountingPeriodAverageTemperature while
            // the source column is PreviousAccountingAverageTemperature.
            return Read.Include("AlarmRead")
                    .Join(HeatDivisorRead, o => o.Id, m => m.Read_Id, (o, m) => new { Read = o, MeterRead = m })
                    .Join(MeasurementPoint, v => v.Read.MeasurementPoint_Id, o => o.Id,
                          (v, o) => new { v.Read, v.MeterRead, MeasurementPoint = o })
                    .Select(c => new ViewHeatDivisorRead
                                     {
                                         Id = c.Read.Id,
                                         DeviceTypeId = c.MeasurementPoint.DeviceType_Id,
                                         DeviceModel = (byte)c.MeasurementPoint.DeviceModel_Id,
                                         LocationTypeId = c.MeasurementPoint.Location_Id,
                                         MeasuredValueId = c.MeasurementPoint.MeasuredValue_Id,
                                         ReadTypeId = c.Read.ReadType_Id,
                                         Local = c.MeasurementPoint.AddressNode.Name,
                                         MeasuredDate = c.Read.MeasurementDate,
                                         MeasurementPointName = c.MeasurementPoint.Name,
                                         Note = c.MeasurementPoint.Comment,
                                         Owner = c.MeasurementPoint.AddressNode.Owner,
                                         RadioNumber = c.MeasurementPoint.RadioNumber ?? 0,
                                         AddressNode = c.MeasurementPoint.AddressNode,
                                         Indication = c.MeterRead.Indication,
                                         AccountingPeriodStartDate = c.MeterRead.AccountingPeriodStartDate,
                                         SealRemovalDateTime = c.MeterRead.SealRemovalDate,
                                         AverageCurrentTemperature =
                                             c.MeterRead.AverageCurrentTemperature.HasValue
                                                 ? (double)c.MeterRead.AverageCurrentTemperature
                                                 : (double?)null,
                                         AccountingPeriodTypeId =
                                             c.MeterRead.AccountingPeriodType_Id != null
                                                 ? c.MeterRead.AccountingPeriodType_Id.Value
                                                 : (int?)null,
                                         PreviousAccountingPeriodIndication =
                                             c.MeterRead.PreviousAccountingPeriodIndication,
                                         PreviousAccountingPeriodAverageTemperature =
                                             c.MeterRead.PreviousAccountingAverageTemperature.HasValue
                                                 ? (double)
                                                   c.MeterRead.PreviousAccountingAverageTemperature
                                                 : (double?)null,
                                         Read = c.Read,
                                         MeasurementPoint = c.MeasurementPoint,
                                         MeterRead = c.MeterRead
                                     });
        }

        #endregion
        #region Impulse

        /// <summary>
        /// Показания импульсов
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewImpulseRead> GetViewImpulseReads()
        {
            // Written in query syntax, but the two join clauses are the same inner joins as the
            // method chains above. Only reads having both an ImpulseRead row and an existing
            // measurement point are returned. Here c is the read, m the detail row and c1 the
            // measurement point throughout the projection.
            return from c in Read
                   join m in ImpulseRead on c.Id equals m.Read_Id
                   join c1 in MeasurementPoint on c.MeasurementPoint_Id equals c1.Id
                   select new ViewImpulseRead
                              {
                                  // Common fields come from the read (Id, ReadTypeId,
                                  // MeasuredDate) and from the point and its address node. For
                                  // example, a point with a null RadioNumber and a detail row
                                  // whose AccountingPeriodType_Id is 3 yields RadioNumber 0 and
                                  // AccountingPeriodTypeId 3. Impulse reads add no fields beyond
                                  // the common set.
                                  Id = c.Id,
                                  DeviceTypeId = c1.DeviceType_Id,
                                  DeviceModel = (byte)c1.DeviceModel_Id,
                                  LocationTypeId = c1.Location_Id,
                                  MeasuredValueId = c1.MeasuredValue_Id,
                                  ReadTypeId = c.ReadType_Id,
                                  Local = c1.AddressNode.Name,
                                  MeasuredDate = c.MeasurementDate,
                                  MeasurementPointName = c1.Name,
                                  Note = c1.Comment,
                                  Owner = c1.AddressNode.Owner,
                                  RadioNumber = c1.RadioNumber ?? 0,
                                  AddressNode = c1.AddressNode,
                                  Indication = m.Indication,
                                  AccountingPeriodStartDate = m.AccountingPeriodStartDate,
                                  SealRemovalDateTime = m.SealRemovalDate,
                                  AccountingPeriodTypeId =
                                      m.AccountingPeriodType_Id != null
                                          ? m.AccountingPeriodType_Id.Value
                                          : (int?)null,
                                  PreviousAccountingPeriodIndication =
                                      m.PreviousAccountingPeriodIndication,
                                  Read = c,
                                  MeasurementPoint = c1,
                                  MeterRead = m
                              };
        }

        #endregion
        #region ElectricMeter

        /// <summary>
        /// Показания счетчиков электроэнергии
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewElectricMeterRead> GetViewElectricMeterReads()
        {
            // Electric meter reads are joined the same way, but the period fields come from an
            // averaging period rather than an accounting period. The detail row's
            // AveragePeriodType_Id and PreviousAveragePeriodIndication fill AveragePeriodTypeId
            // and PreviousAveragePeriodIndication, and no AccountingPeriodTypeId is set in this
            // view.
            return from c in Read
                   join m in ElectricMeterRead on c.Id equals m.Read_Id
                   join c1 in MeasurementPoint on c.MeasurementPoint_Id equals c1.Id
                   select new ViewElectricMeterRead
                              {
                                  // AveragePeriodTypeId keeps null when the detail row has no
                                  // averaging period type, matching how the other views treat
                                  // their accounting period type.
                                  Id = c.Id,
                                  DeviceTypeId = c1.DeviceType_Id,
                                  DeviceModel = (byte)c1.DeviceModel_Id,
                                  LocationTypeId = c1.Location_Id,
                                  MeasuredValueId = c1.MeasuredValue_Id,
                                  ReadTypeId = c.ReadType_Id,
                                  Local = c1.AddressNode.Name,
                                  MeasuredDate = c.MeasurementDate,
                                  MeasurementPointName = c1.Name,
                                  Note = c1.Comment,
                                  Owner = c1.AddressNode.Owner,
                                  RadioNumber = c1.RadioNumber ?? 0,
                                  AddressNode = c1.AddressNode,
                                  Indication = m.Indication,
                                  AccountingPeriodStartDate = m.AccountingPeriodStartDate,
                                  SealRemovalDateTime = m.SealRemovalDate,
                                  AveragePeriodTypeId =
                                      m.AveragePeriodType_Id != null
                                          ? m.AveragePeriodType_Id.Value
                                          : (int?)null,
                                  PreviousAveragePeriodIndication =
                                      m.PreviousAveragePeriodIndication,
                                  Read = c,
                                  MeasurementPoint = c1,
                                  MeterRead = m
                              };
        }

        #endregion
        #region Gas

        /// <summary>
        /// Показания газовых приборов учета
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewGasRead> GetViewGasReads()
        {
            // Gas reads use the same inner joins against GasRead and project only the common
            // fields plus accounting period data. There is no device-specific extra field, so this
            // view has the same set of assigned fields as the impulse view.
            return from c in Read
                   join m in GasRead on c.Id equals m.Read_Id
                   join c1 in MeasurementPoint on c.MeasurementPoint_Id equals c1.Id
                   select new ViewGasRead
                              {
                                  // The nested Local and Owner values come from c1.AddressNode in
                                  // the same query. AddressNode itself is also assigned, so a
                                  // consumer can reach further address data from the view.
                                  Id = c.Id,
                                  DeviceTypeId = c1.DeviceType_Id,
                                  DeviceModel = (byte)c1.DeviceModel_Id,
                                  LocationTypeId = c1.Location_Id,
                                  MeasuredValueId = c1.MeasuredValue_Id,
                                  ReadTypeId = c.ReadType_Id,
                                  Local = c1.AddressNode.Name,
                                  MeasuredDate = c.MeasurementDate,
                                  MeasurementPointName = c1.Name,
                                  Note = c1.Comment,
                                  Owner = c1.AddressNode.Owner,
                                  RadioNumber = c1.RadioNumber ?? 0,
                                  AddressNode = c1.AddressNode,
                                  Indication = m.Indication,
                                  AccountingPeriodStartDate = m.AccountingPeriodStartDate,
                                  SealRemovalDateTime = m.SealRemovalDate,
                                  AccountingPeriodTypeId =
                                      m.AccountingPeriodType_Id != null
                                          ? m.AccountingPeriodType_Id.Value
                                          : (int?)null,
                                  PreviousAccountingPeriodIndication =
                                      m.PreviousAccountingPeriodIndication,
                                  Read = c,
                                  MeasurementPoint = c1,
                                  MeterRead = m
                              };
        }

        #endregion
        #region Generator

        /// <summary>
        /// Показания генераторов
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewGeneratorRead> GetViewGeneratorReads()
        {
            // Generator reads follow the gas query exactly, with GeneratorRead as the detail set.
            // A read without a GeneratorRead row does not appear here.
            return from c in Read
                   join m in GeneratorRead on c.Id equals m.Read_Id
                   join c1 in MeasurementPoint on c.MeasurementPoint_Id equals c1.Id
                   select new ViewGeneratorRead
                              {
                                  // The Read, MeasurementPoint and MeterRead entities are
                                  // projected along with the flattened values, so edits made
                                  // through them go to the entities behind the view rather than to
                                  // the view object.
                                  Id = c.Id,
                                  DeviceTypeId = c1.DeviceType_Id,
                                  DeviceModel = (byte)c1.DeviceModel_Id,
                                  LocationTypeId = c1.Location_Id,
                                  MeasuredValueId = c1.MeasuredValue_Id,
                                  ReadTypeId = c.ReadType_Id,
                                  Local = c1.AddressNode.Name,
                                  MeasuredDate = c.MeasurementDate,
                                  MeasurementPointName = c1.Name,
                                  Note = c1.Comment,
                                  Owner = c1.AddressNode.Owner,
                                  RadioNumber = c1.RadioNumber ?? 0,
                                  AddressNode = c1.AddressNode,
                                  Indication = m.Indication,
                                  AccountingPeriodStartDate = m.AccountingPeriodStartDate,
                                  SealRemovalDateTime = m.SealRemovalDate,
                                  AccountingPeriodTypeId =
                                      m.AccountingPeriodType_Id != null
                                          ? m.AccountingPeriodType_Id.Value
                                          : (int?)null,
                                  PreviousAccountingPeriodIndication =
                                      m.PreviousAccountingPeriodIndication,
                                  Read = c,
                                  MeasurementPoint = c1,
                                  MeterRead = m
                              };
        }

        #endregion
        #region Heating

        /// <summary>
        /// Показания отопления
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewHeatingRead> GetViewHeatingReads()
        {
            // Heating reads are joined the same way, with HeatingRead as the detail set, and use
            // the common accounting period projection.
            return from c in Read
                   join m in HeatingRead on c.Id equals m.Read_Id
                   join c1 in MeasurementPoint on c.MeasurementPoint_Id equals c1.Id
                   select new ViewHeatingRead
                              {
                                  // The period start, seal removal date and previous period
                                  // indication are copied straight from the detail row, with no
                                  // null handling, so their nullability matches the source
                                  // columns.
                                  Id = c.Id,
                                  DeviceTypeId = c1.DeviceType_Id,
                                  DeviceModel = (byte)c1.DeviceModel_Id,
                                  LocationTypeId = c1.Location_Id,
                                  MeasuredValueId = c1.MeasuredValue_Id,
                                  ReadTypeId = c.ReadType_Id,
                                  Local = c1.AddressNode.Name,
                                  MeasuredDate = c.MeasurementDate,
                                  MeasurementPointName = c1.Name,
                                  Note = c1.Comment,
                                  Owner = c1.AddressNode.Owner,
                                  RadioNumber = c1.RadioNumber ?? 0,
                                  AddressNode = c1.AddressNode,
                                  Indication = m.Indication,
                                  AccountingPeriodStartDate = m.AccountingPeriodStartDate,
                                  SealRemovalDateTime = m.SealRemovalDate,
                                  AccountingPeriodTypeId =
                                      m.AccountingPeriodType_Id != null
                                          ? m.AccountingPeriodType_Id.Value
                                          : (int?)null,
                                  PreviousAccountingPeriodIndication =
                                      m.PreviousAccountingPeriodIndication,
                                  Read = c,
                                  MeasurementPoint = c1,
                                  MeterRead = m
                              };
        }

        #endregion
        #region HotWaterNVsx

        /// <summary>
        /// Показания водосчетчиков горячей воды серии НВ (НВГ)
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewHotWaterNVsxRead> GetViewHotWaterNVsxReads()
        {
            // Hot water NV series reads use the query-syntax join against HotWaterNVsxRead. They
            // share the common accounting period projection and add no fields of their own.
            return from c in Read
                    join m in HotWaterNVsxRead on c.Id equals m.Read_Id
                    join c1 in MeasurementPoint on c.MeasurementPoint_Id equals c1.Id
                    select new ViewHotWaterNVsxRead
                               {
                                   // As in every view, Id is the Read's Id, not the detail row's,
                                   // so callers can look up the Read by this key.
                                   Id = c.Id,
                                   DeviceTypeId = c1.DeviceType_Id,
                                   DeviceModel = (byte)c1.DeviceModel_Id,
                                   LocationTypeId = c1.Location_Id,
                                   MeasuredValueId = c1.MeasuredValue_Id,
                                   ReadTypeId = c.ReadType_Id,
                                   Local = c1.AddressNode.Name,
                                   MeasuredDate = c.MeasurementDate,
                                   MeasurementPointName = c1.Name,
                                   Note = c1.Comment,
                                   Owner = c1.AddressNode.Owner,
                                   RadioNumber = c1.RadioNumber ?? 0,
                                   AddressNode = c1.AddressNode,
                                   Indication = m.Indication,
                                   AccountingPeriodStartDate = m.AccountingPeriodStartDate,
                                   SealRemovalDateTime = m.SealRemovalDate,
                                   AccountingPeriodTypeId =
                                       m.AccountingPeriodType_Id != null
                                           ? m.AccountingPeriodType_Id.Value
                                           : (int?)null,
                                   PreviousAccountingPeriodIndication =
                                       m.PreviousAccountingPeriodIndication,
                                   Read = c,
                                   MeasurementPoint = c1,
                                   MeterRead = m
                               };
        }

        #endregion
        #region HotWaterTelemetry

        /// <summary>
        /// Показания телеметров горячей воды
        /// </summary>
        /// <returns></returns>
        public IQueryable<ViewHotWaterTelemetryRead> GetViewHotWaterTelemetryReads()
        {
            // The telemetry view is the widest: on top of the common fields it carries anode
            // consumption, several hot water return and reset temperatures, and the
            // HotWaterIncreased and HotWaterUnder values. It is still built from one inner join
            // against HotWaterTelemetryRead and one against MeasurementPoint.
            return from c in Read
                    join m in HotWaterTelemetryRead on c.Id equals m.Read_Id
                    join c1 in MeasurementPoint on c.MeasurementPoint_Id equals c1.Id
                    select new ViewHotWaterTelemetryRead
                               {
                                   // Each nullable temperature is checked with HasValue before the
                                   // cast to int, so a null column gives a null field instead of a
                                   // failed cast. For example, HotWaterReturnT of 55 gives 55, and
                                   // null gives null. The anode consumption pair follows the same
                                   // pattern with double. HotWaterIncreased and HotWaterUnder are
                                   // copied without conversion.
                                   Id = c.Id,
                                   DeviceTypeId = c1.DeviceType_Id,
                                   DeviceModel = (byte)c1.DeviceModel_Id,
                                   LocationTypeId = c1.Location_Id,
                                   MeasuredValueId = c1.MeasuredValue_Id,
                                   ReadTypeId = c.ReadType_Id,
                                   Local = c1.AddressNode.Name,
                                   MeasuredDate = c.MeasurementDate,
                                   MeasurementPointName = c1.Name,
                                   Note = c1.Comment,
                                   Owner = c1.AddressNode.Owner,
                                   RadioNumber = c1.RadioNumber ?? 0,
                                   AddressNode = c1.AddressNode,
                                   Indication = m.Indication,
                                   AccountingPeriodStartDate = m.AccountingPeriodStartDate,
                                   SealRemovalDateTime = m.SealRemovalDate,
                                   AnodeConsumption =
                                       m.AnodeConsumption.HasValue
                                           ? m.AnodeConsumption.Value
                                           : (double?)null,
                                   AccountingPeriodTypeId =
                                       m.AccountingPeriodType_Id != null
                                           ? m.AccountingPeriodType_Id.Value
                                           : (int?)null,
                                   PreviousAccountingPeriodIndication =
                                       m.PreviousAccountingPeriodIndication,
                                   PreviousAccountingPeriodAnodeConsumption =
                                       m.PreviousAccountingAnodeConsumption.HasValue
                                           ? (double)m.PreviousAccountingAnodeConsumption
                                           : (double?)null,
                                   HotWaterContainmentRoleTemp =
                                       m.HotWaterContainmentRoleTemp.HasValue
                                           ? (int)m.HotWaterContainmentRoleTemp
                                           : (int?)null,
                                   HotWaterReturnT =
                                       m.HotWaterReturnT.HasValue
                                           ? (int)m.HotWaterReturnT
                                           : (int?)null,
                                   HotWaterReturnTMax =
                                       m.HotWaterReturnTMax.HasValue
                                           ? (int)m.HotWaterReturnTMax
                                           : (int?)null,
                                   SecondAverageHotWaterReturnTMax =
                                       m.SecondAverageHotWaterReturnTMax.HasValue
                                           ? (int)m.SecondAverageHotWaterReturnTMax
                                           : (int?)null,
                                   SecondAverageHotWaterReturnT =
                                       m.SecondAverageHotWaterReturnT.HasValue
                                           ? (int)m.SecondAverageHotWaterReturnT
                                           : (int?)null,
                                   TResetHVSMaxTemp =
                                       m.TResetHVSMaxTemp.HasValue
                                           ? (int)m.TResetHVSMaxTemp
                                           : (int?)null,
                                   TResetHVSMinTemp =
                                       m.TResetHVSMinTemp.HasValue
                                           ? (int)m.TResetHVSMinTemp
                                           : (int?)null,
                                   HotWaterIncreased = m.HotWaterIncreased,
                                   HotWaterUnder = m.HotWaterUnder,
                                   Read = c,
                                   MeasurementPoint = c1,
                                   MeterRead = m
                               };
        }

        #endregion

        #endregion

        #region SelectParametrByMeasurementPoint

        /// <summary>
        /// Collects the read settings stored for one measurement point into a
        /// HeatDivisorDefaultParametrs. Unlike SelectParametrByMeasurementPointId, it fills
        /// OperationTime and the operation time range, and it expects both the point and a matching
        /// read setting to exist.
        /// </summary>
        public HeatDivisorDefaultParametrs SelectParametrByMeasurementPoint(Guid measurementPointId)
        {
            // First throws InvalidOperationException when no measurement point has this Id, so
            // callers must pass an existing point.
            var heatdivisor = MeasurementPoint.First(i => i.Id == measurementPointId);
            // The lookup goes through ReadSetting() and again uses First. A point with no read
            // setting therefore also ends in InvalidOperationException rather than returning
            // defaults. heatdivisor.Id equals measurementPointId here.
            var operationTime = ReadSetting().First(i => i.MeasurementPoint_Id == heatdivisor.Id);
            // A null OperationTime becomes 0. The read and operation date ranges are copied as
            // stored, and DataBaseDateTime is taken from this context. The point is wrapped in the
            // Routes model type through its constructor.
            var parametr = new HeatDivisorDefaultParametrs
                               {
                                   MeasurementPointId = new Models.Routes.MeasurementPoint(heatdivisor),
                                   OperationTime = operationTime.OperationTime ?? 0,
                                   DataBaseDateTime = DataBaseDateTime,
                                   ReadDateBegin = operationTime.ReadDateBegin,
                                   ReadDateEnd = operationTime.ReadDateEnd,
                                   OperationTimeBegin = operationTime.OperationTimeBegin,
                                   OperationTimeEnd = operationTime.OperationTimeEnd
                               };
            // The returned object is always newly created, and a missing point or setting never
            // reaches this line.
            return parametr;
        }

        /// <summary>
        /// A tolerant variant: it returns null instead of throwing when the point is missing. It
        /// also attaches the address node to the returned point. It leaves OperationTime and the
        /// operation time range unassigned, so they keep whatever HeatDivisorDefaultParametrs
        /// starts them with.
        /// </summary>
        public HeatDivisorDefaultParametrs SelectParametrByMeasurementPointId(Guid measurementPointId)
        {
            // The inner join with AddressNode means a point whose AddressNode_Id matches no
            // address node is treated the same as a missing point. FirstOrDefault then yields
            // null.
            var heatdivisor = MeasurementPoint.Where(i => i.Id == measurementPointId).
                Join(AddressNode, m => m.AddressNode_Id, v => v.Id, (m, v) => new
                                                                                  {
                                                                                      MeasurementPoint = m,
                                                                                      AddressNode = v
                                                                                  }).FirstOrDefault();
            // Reached only when both the point and its address node were found.
            if (heatdivisor != null)
            {
                // FirstOrDefault gives null when the point has no read setting, and the
                // initializer below checks for that.
                var operationTime = ReadSetting().FirstOrDefault(i => i.MeasurementPoint_Id == heatdivisor.MeasurementPoint.Id);
                // The object initializer sets AddressNode after the Routes constructor runs, so
                // the joined address node replaces whatever the constructor assigned.
                // ReadDateBegin and ReadDateEnd become null when there is no read setting.
                var d=new HeatDivisorDefaultParametrs
                {
                    MeasurementPointId =
                        new Models.Routes.MeasurementPoint(heatdivisor.MeasurementPoint) { AddressNode = heatdivisor.AddressNode },
                    DataBaseDateTime = DataBaseDateTime,
                    ReadDateBegin = operationTime == null ? null : operationTime.ReadDateBegin,
                    ReadDateEnd = operationTime == null ? null : operationTime.ReadDateEnd
                };
                // The result carries the point with its address node, the database time, and the
                // read date range when one exists.
                return d;
            }
            // Null signals that the point or its address node was not found, so callers must check
            // before use.
            return null;
        }

        #endregion

        #region GetMeasurementPoint&PassportSetupSocket

        /// <summary>
        /// Returns the measurement point paired with its address node through an inner join on
        /// AddressNode_Id. The result is null when the Id matches no point, or when the point's
        /// AddressNode_Id matches no address node.
        /// </summary>
        public MeasurementPointDSPair GetMeasurementPoint(Guid measurementPointId)
        {
            // The Where clause on the primary key limits the join to at most one point, and
            // FirstOrDefault runs the query and takes that single pair.
            return MeasurementPoint.Where(i => i.Id == measurementPointId).
                Join(AddressNode, m => m.AddressNode_Id, v => v.Id, (m, v) => new MeasurementPointDSPair
                                                                                  {
                                                                                      MeasurementPoint = m,
                                                                                      AddressNode = v
                                                                                  }).FirstOrDefault();
        }

        #endregion


        #region Inspection

        #region InspectionType

        /// <summary>
        /// Adds a new inspection type and commits it right away.
        /// </summary>
        public void InsertInspectionType(InspectionType inspectionType)
        {
            // AddObject puts the entity into the context in the Added state. It is written to the
            // database only by the SaveChanges below.
            InspectionType.AddObject(inspectionType);
            // SaveChanges commits everything pending in this context, not only this entity, so
            // other tracked edits are saved at the same time.
            SaveChanges();
        }

        /// <summary>
        /// Copies the given object's values onto the inspection type with the same key that this
        /// context already tracks, then saves.
        /// </summary>
        public void UpdateInspectionType(InspectionType inspectionType)
        {
            // ApplyCurrentValues needs an entity with the same key to be tracked by this context
            // already, for example one loaded earlier through it. It copies scalar properties
            // only, so navigation properties set on the argument are not applied.
            InspectionType.ApplyCurrentValues(inspectionType);
            // Commits the copied values together with any other pending changes in the context.
            SaveChanges();
        }

        #endregion

        #region InspectionGroups

        /// <summary>
        /// Adds and immediately saves an inspection group, following the same
        /// AddObject-then-SaveChanges order as the other inserts.
        /// </summary>
        public void InsertInspectionGroups(InspectionGroups inspectionGroups)
        {
            InspectionGroups.AddObject(inspectionGroups);
            SaveChanges();
        }

        /// <summary>
        /// Updates a tracked inspection group from the given object's scalar values and saves at
        /// once.
        /// </summary>
        public void UpdateInspectionGroups(InspectionGroups inspectionGroups)
        {
            InspectionGroups.ApplyCurrentValues(inspectionGroups);
            SaveChanges();
        }

        #endregion

        #region InspectionForm

        /// <summary>
        /// Adds and immediately saves an inspection form.
        /// </summary>
        public void InsertInspectionForm(InspectionForm inspectionForm)
        {
            InspectionForm.AddObject(inspectionForm);
            SaveChanges();
        }

        /// <summary>
        /// Applies the given form's scalar values onto the tracked form with the same key, then
        /// saves.
        /// </summary>
        public void UpdateInspectionForm(InspectionForm inspectionForm)
        {
            InspectionForm.ApplyCurrentValues(inspectionForm);
            SaveChanges();
        }

        #endregion

        #region InspectionElement

        /// <summary>
        /// Adds and immediately saves an inspection element.
        /// </summary>
        public void InsertInspectionElement(InspectionElement inspectionElement)
        {
            InspectionElement.AddObject(inspectionElement);
            SaveChanges();
        }

        /// <summary>
        /// Applies the given element's scalar values onto the tracked element with the same key,
        /// then saves.
        /// </summary>
        public void UpdateInspectionElement(InspectionElement inspectionElement)
        {
            InspectionElement.ApplyCurrentValues(inspectionElement);
            SaveChanges();
        }

        #endregion

        #region InspectionVariant

        /// <summary>
        /// Adds and immediately saves an inspection variant.
        /// </summary>
        public void InsertInspectionVariant(InspectionVariant inspectionVariant)
        {
            InspectionVariant.AddObject(inspectionVariant);
            SaveChanges();
        }

        /// <summary>
        /// Applies the given variant's scalar values onto the tracked variant with the same key,
        /// then saves. MergeVariant relies on this method for both of its variants.
        /// </summary>
        public void UpdateInspectionVariant(InspectionVariant inspectionVariant)
        {
            InspectionVariant.ApplyCurrentValues(inspectionVariant);
            SaveChanges();
        }

        #endregion

        #region InspectionVariantValue

        /// <summary>
        /// Adds and immediately saves a variant value.
        /// </summary>
        public void InsertInspectionVariantValue(InspectionVariantValue inspectionVariantValue)
        {
            InspectionVariantValue.AddObject(inspectionVariantValue);
            SaveChanges();
        }

        /// <summary>
        /// Applies the given variant value's scalar values onto its tracked copy, then saves.
        /// UpdateInspectionVariantValues calls this once for each moved value.
        /// </summary>
        public void UpdateInspectionVariantValue(InspectionVariantValue inspectionVariantValue)
        {
            InspectionVariantValue.ApplyCurrentValues(inspectionVariantValue);
            SaveChanges();
        }

        #endregion

        #region MergeVariant

        /// <summary>
        /// Folds target into forward. Forward takes over target's continuation and all of target's
        /// values, and target is then soft-deleted through its IsDeleted flag. For example, if
        /// forward points to element A and target to element B, forward ends up pointing to B, and
        /// every value that belonged to target now belongs to forward. Each step commits through
        /// its own SaveChanges, in the order shown.
        /// </summary>
        public void MergeVariant(InspectionVariant forward, InspectionVariant target)
        {
            // Forward inherits where target leads next, replacing forward's own next element.
            forward.NextElementId = target.NextElementId;
            // The ended flag travels with the next element so the two stay consistent on forward.
            forward.IsNextEnded = target.IsNextEnded;
            // Forward is saved before any values move, so its new continuation is stored first.
            UpdateInspectionVariant(forward);
            // Moves every value from target to forward. The arguments are in to-then-from order:
            // forward.Id first, target.Id second.
            UpdateInspectionVariantValues(forward.Id, target.Id);
            // Marking target deleted comes only after its values have been moved away from it.
            target.IsDeleted = true;
            // Saves target's IsDeleted flag. The row stays in the database as a soft delete.
            UpdateInspectionVariant(target);
        }

        /// <summary>
        /// Reassigns every variant value whose InspectionVariantId equals fromvariantId to
        /// toVariantId, saving each one separately. If both Ids are the same, the values are saved
        /// without any real change.
        /// </summary>
        public void UpdateInspectionVariantValues(Guid toVariantId, Guid fromvariantId)
        {
            // ToList loads the matching values up front, so the loop works on a fixed list while
            // each item is changed and saved. The loaded items are tracked by this context, which
            // is what ApplyCurrentValues in the update call needs.
            foreach (InspectionVariantValue item in InspectionVariantValue.Where(i => i.InspectionVariantId == fromvariantId).ToList())
            {
                // Changing the foreign key on the tracked item is what SaveChanges later writes
                // out.
                item.InspectionVariantId = toVariantId;
                // Each item triggers its own SaveChanges. With n values, that is n separate saves.
                UpdateInspectionVariantValue(item);
            }
        } 
        #endregion

        #endregion

        #region AddressNodeNozzle

        /// <summary>
        /// Reports whether the address node already has a nozzle with this number that is not
        /// marked deleted, for example before a new nozzle is added.
        /// </summary>
        public bool CheckAddressNodeNozzle(string nozzleNumber, Guid addressNodeId)
        {
            // Any runs as an existence query. Deleted nozzles are ignored, so a deleted nozzle's
            // number counts as free.
            return AddressNodeNozzle.Any(
                i => i.AddressNode_Id == addressNodeId && i.NozzleNumber == nozzleNumber && !i.IsDeleted);
        }

        /// <summary>
        /// Same check, but it leaves out the nozzle whose Id is passed in, for use when editing an
        /// existing nozzle.
        /// </summary>
        public bool CheckAddressNodeNozzle(string nozzleNumber, Guid addressNodeId, Guid id)
        {
            // The i.Id != id condition stops a nozzle from conflicting with itself. For example,
            // renaming nozzle X to its current number returns false here, while the first overload
            // would return true.
            return AddressNodeNozzle.Any(
                i => i.AddressNode_Id == addressNodeId && i.NozzleNumber == nozzleNumber && !i.IsDeleted && i.Id != id);
        }

        #endregion
    }
}
