/*
 * Converts incoming meter reads (IRead objects with typed read data) into local Read entities and
 * bulk-inserts the new ones into a SQL Server Compact database. OnReflect indexes the reads
 * already held in Model.Read by measurement point id, read type id and measurement date.
 * OnFindInReflection uses that index, so an incoming read that matches a stored one takes the
 * stored Id. OnCollectionToDictionary passes each read of a collection to AddToDictionary, which
 * converts the read and its diagnostic, gas, heat divisor, heat meter, water, alarm and parameter
 * data into child entities and stores the pair in the inherited Dictionary. OnSaveDictionary then
 * takes the entries whose Id is still Guid.Empty, gives them new ids, fills one DataTable per
 * destination table and writes them with SqlCeBulkCopy, reporting progress through
 * Model.ProgressObject. Measurement points are resolved through Model.MeasurementPointReflection
 * at every stage, so reads whose point it cannot resolve match no stored read.
 */
using Torroza.Models;
using Torroza.Models.Reads;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using Torroza.Assets.Languages;
using ErikEJ.SqlCe;
using AT.Models.Devices;
using AT.Models.Parameters;
using System.Data.Entity;
using DateTime = System.DateTime;

namespace Torroza.Database.Local.Reflections
{
    /// <summary>
    /// Keeps two views of reads: Reflection indexes what the model already stores, and the
    /// inherited Dictionary holds the converted reads waiting to be saved, keyed by the incoming
    /// IRead object.
    /// </summary>
    public class Read : ReflectionBase<Local.Read>
    {
        /// <summary>
        /// Словарь отражений
        /// MeasurementPointId
        ///     Reads
        ///         ReadType
        ///             MeasurementDate
        /// </summary>
        public Dictionary<Guid, Dictionary<int, Dictionary<DateTime, List<Guid>>>> Reflection;

        #region Constructors and Destructor

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Read(Model model)
            : base(model)
        {
            // The index starts empty, so OnFindInReflection can be called before OnReflect has
            // run; it then finds nothing and returns Guid.Empty.
            Reflection = new Dictionary<Guid, Dictionary<int, Dictionary<DateTime, List<Guid>>>>();
        }

        /// <summary>
        /// Деструктор класса
        /// </summary>
        ~Read()
        {
            // The finalizer path passes false, so the nested dictionaries are only dereferenced,
            // not cleared, and the base class also receives false.
            Dispose(false);
        }

        /// <summary>
        /// Освобождает неуправляемые и (при необходимости) управляемые ресурсы
        /// </summary>
        /// <param name="disposing">
        /// Истина, чтобы освободить ресурсы управляемой и неуправляемой; ложно 
        /// освобождать только неуправляемые ресурсы.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Clearing the nested dictionaries touches managed objects, so it happens only on an
            // explicit dispose and not from the finalizer.
            if (disposing)
            {
                Reflection?.Clear();
            }
            // The field is nulled in both paths; OnReflect can still rebuild it later because it
            // allocates a fresh dictionary instead of reusing this one.
            Reflection = null;

            // Base cleanup runs last, after this class has released its own index.
            base.Dispose(disposing);
        }

        #endregion Constructors and Destructor

        #region protected methods

        /// <summary>
        /// Метод реализующий поиск Id в отражении по объекту IRead, если IRead не указан выводится исключение
        /// </summary>
        /// <param name="obj">Объект IRead</param>
        /// <returns>Id считывания</returns>
        protected override Guid OnFindInReflection(object obj)
        {
            // A null argument is rejected before any lookup work starts.
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Any object that is not an IRead is rejected; the exception message is just the
            // parameter name.
            if (!(obj is IRead))
            {
                throw new ArgumentException(nameof(obj));
            }

            IRead iRead = (IRead)obj;
            // The index is keyed by MeasurementPoint_Id, not by the point object, so the point is
            // first translated to its stored Guid; a Guid.Empty result short-circuits the whole
            // lookup.
            Guid measurementPointId = Model.MeasurementPointReflection.FindInReflection(iRead.MeasurementPoint);
            // Each level is checked with ContainsKey, so a missing point, read type or date yields
            // Guid.Empty instead of a KeyNotFoundException; the ReadType enum is cast to int
            // because OnReflect keys that level by ReadType_Id.
            if (measurementPointId != Guid.Empty && Reflection.ContainsKey(measurementPointId)
                && Reflection[measurementPointId].ContainsKey((int)iRead.ReadType)
                && Reflection[measurementPointId][(int)iRead.ReadType].ContainsKey(iRead.MeasurementDate))
            {
                // When several stored reads share one point, type and date, the first id in the
                // list is returned; a list [A, B] gives A, and an empty list would give Guid.Empty
                // through FirstOrDefault.
                return Reflection[measurementPointId][(int)iRead.ReadType][iRead.MeasurementDate].FirstOrDefault();
            }
            // Guid.Empty is the 'not stored yet' signal that OnAddToDictionary puts into the new
            // read's Id and that OnSaveDictionary filters on.
            return Guid.Empty;
        }

        /// <summary>
        /// Метод создающий отражения записей
        /// </summary>
        protected override void OnReflect()
        {
            // The index is rebuilt from scratch on every call, so it reflects only what Model.Read
            // holds now and nothing from a previous build.
            Reflection?.Clear();
            Reflection = new Dictionary<Guid, Dictionary<int, Dictionary<DateTime, List<Guid>>>>();
            // Model.Read is grouped three times: by MeasurementPoint_Id, then by ReadType_Id
            // within each point, then by MeasurementDate. Each date maps to the ids of all reads
            // with that combination. For example, reads id1 and id2 (point P, type 1, date D) and
            // id3 (P, type 2, D) give P → {1 → {D → [id1, id2]}, 2 → {D → [id3]}}.
            Model.Read.GroupBy(e => e.MeasurementPoint_Id).ToList().ForEach(item =>
               {
                   Dictionary<int, Dictionary<DateTime, List<Guid>>> subDictionary = new Dictionary<int, Dictionary<DateTime, List<Guid>>>();
                   item.GroupBy(e => e.ReadType_Id).ToList().ForEach(item2 =>
                   {
                       Dictionary<DateTime, List<Guid>> subDictionary2 = new Dictionary<DateTime, List<Guid>>();
                       item2.GroupBy(e => e.MeasurementDate).ToList().ForEach(item3 =>
                       {
                           // Add cannot hit a duplicate key here, because GroupBy yields each date
                           // once within a type group.
                           subDictionary2.Add(item3.Key, item3.Select(e => e.Id).ToList());
                       });
                       // Only non-empty levels are attached, so every branch of the index ends in
                       // at least one id.
                       if (subDictionary2.Any())
                       {
                           subDictionary.Add(item2.Key, subDictionary2);
                       }
                   });
                   if (subDictionary.Any())
                   {
                       Reflection.Add(item.Key, subDictionary);
                   }
               });
       

            // ReflectionBasic
            ReflectionBasic?.Clear();
            // ReflectionBasic maps each read Id to the list of Model.Read rows that carry that Id,
            // and it is rebuilt together with the three-level index.
            ReflectionBasic = new Dictionary<Guid, List<Local.Read>>();
            // Grouping by Id, rather than calling ToDictionary directly, lets several rows with
            // the same Id share one entry instead of throwing.
            Model.Read.GroupBy(e => e.Id).ToList().ForEach(item =>
                ReflectionBasic.Add(item.Key, item.ToList()));
        }

        /// <summary>
        /// Метод ищет и возвращает объект, если нет выводится исключение
        /// </summary>
        /// <param name="obj">Объект IRead</param>
        /// <returns>Объект считывания</returns>
        protected override Local.Read OnFindInDictionary(object obj)
        {
            // Null and non-IRead arguments are rejected in the same way as in OnFindInReflection.
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            if (!(obj is IRead))
            {
                throw new ArgumentException(nameof(obj));
            }

            IRead iRead = (IRead)obj;

            // The IRead object itself is the key, so a lookup matches only an entry added under an
            // equal key. A miss returns null rather than throwing.
            return Dictionary.ContainsKey(iRead) ? Dictionary[iRead] : null;
        }

        /// <summary>
        /// Метод добавляет объект в коллекцию, если объект преобразуется в другой объект то ссылка для него 
        /// в объекте параметра меняется В МЕТОДЕ, а не после вызова метода В ВЫЗЫВАЮЩЕМ методе
        /// </summary>
        /// <param name="obj">IRead добавляемый объект</param>
        /// <returns>Local.Read связанный объект</returns>
        protected override Local.Read OnAddToDictionary(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            if (!(obj is IRead))
            {
                throw new ArgumentException(nameof(obj));
            }

            // From here on the argument is known to be a non-null IRead.
            IRead iRead = (IRead)obj;
            // A non-null result means this IRead is already pending in the dictionary, which leads
            // to the duplicate error in the else branch.
            Local.Read read = FindInDictionary(iRead);
            if (read == null)
            {
                // The point entity is attached as a navigation property for now; OnSaveDictionary
                // later replaces it with a plain MeasurementPoint_Id before writing rows.
                Local.MeasurementPoint measurementPoint = Model.MeasurementPointReflection.FindInDictionary(iRead.MeasurementPoint);

                // Id comes from the stored-read index. A read matching an existing point, type and
                // date reuses that row's Id, while a new read gets Guid.Empty, which marks it for
                // insertion in OnSaveDictionary. SystemDate records the local time of conversion,
                // not of saving.
                read = new Local.Read
                {
                    Id = FindInReflection(iRead),
                    MeasurementDate = iRead.MeasurementDate,
                    SystemDate = DateTime.Now,
                    ReadType_Id = (int)iRead.ReadType,
                    MeasurementPoint = measurementPoint,
                    SureReading = iRead.SureReading,
                    HasAlarmsStandingMeters = iRead.HasAlarmsStandingMeters                    
                };

                #region Transfer read to readData

                // Child data is converted only for reads with no stored match (Id still
                // Guid.Empty) that carry data. A matched read keeps only its header fields, and
                // OnSaveDictionary skips it anyway.
                if (read.Id == Guid.Empty && iRead.Data != null && iRead.Data.Any())
                {
                    // One IReadData item can implement several of these interfaces, so the checks
                    // are independent ifs, not else-ifs, and one item may fill more than one
                    // child.
                    foreach (IReadData iReadData in iRead.Data)
                    {
                        //diagnostic
                        if (iReadData is IDiagnosticRead iDiagnosticRead)
                        {
                            // Diagnostic data is a single reference: if several items supply it,
                            // the last one in iRead.Data overwrites the earlier ones.
                            read.DiagnosticRead = ConvertDiagnosticRead(iDiagnosticRead);
                        }

                        //gas
                        if (iReadData is IGasMeterRead iGasMeterRead)
                        {
                            // Gas data is also a single reference, with the same last-one-wins
                            // rule.
                            read.GasMeterRead = ConvertGasMeterRead(iGasMeterRead);
                        }

                        //heatDivisor
                        if (iReadData is IHeatDivisorRead iHeatDivisorRead)
                        {
                            // Heat divisor data accumulates: each matching item adds another row
                            // to the read's collection.
                            HeatDivisorRead heatDivisorRead = ConvertHeatDivisorRead(iHeatDivisorRead);
                            read.HeatDivisorRead.Add(heatDivisorRead);
                        }

                        //heatMeter
                        if (iReadData is IHeatMeterRead iHeatMeterRead && read.HeatMeterRead == null)
                        {
                            // Unlike diagnostic, gas and water data, only the first heat meter
                            // item is kept, because the condition requires HeatMeterRead to still
                            // be null.
                            read.HeatMeterRead = ConvertHeatMeterRead(iHeatMeterRead);
                        }

                        //water
                        if (iReadData is IWaterMeterRead iWaterMeterRead)
                        {
                            // Water data follows the last-one-wins rule of the other single parts.
                            read.WaterMeterRead = ConvertWaterMeterRead(iWaterMeterRead);
                        }

                        //alarm
                        if (iReadData is IAlarmRead iAlarmRead)
                        {
                            // Alarms accumulate like heat divisor rows, each carrying Guid.Empty
                            // as Id until saving assigns one.
                            read.AlarmRead.Add(ConvertAlarmRead(iAlarmRead));
                        }


                        if (iReadData is IReadParameter iReadParameter)
                        {
                            // Each IReadParameter item becomes one ReadAdditionalData row, whose
                            // Id is also left empty for OnSaveDictionary to fill.
                            read.ReadAdditionalData.Add(ConvertReadAdditionalData(iReadParameter));
                        }
                    }
                }

                #endregion Transfer read to readData

                // The read is stored under the incoming IRead object; OnSaveDictionary casts this
                // key back to IRead to resolve the measurement point again.
                Dictionary.Add(iRead, read);
            }
            else
            {
                // Adding the same IRead twice throws InvalidDataException with a localized message
                // built from the device type name, the radio number, the measurement date and the
                // read type name. The point is cast to IDevice and to IWmbusDevice to obtain these
                // values.
                throw new InvalidDataException(String.Format(LanguageManager.Current.GetString("ReadAlreadyExistsError"),
                       LanguageManager.Current.GetString(((IDevice)iRead.MeasurementPoint).Type.ToString()), ((IWmbusDevice)iRead.MeasurementPoint).RadioNumber, iRead.MeasurementDate, LanguageManager.Current.GetString(iRead.ReadType.ToString())));
            }

            // Only the newly built read reaches this return; the duplicate path has already
            // thrown.
            return read;
        }

        /// <summary>
        /// Writes each pending read whose Id is still Guid.Empty, with its child rows, into the
        /// database through SqlCeBulkCopy. Rows are flushed in chunks of partSize reads and once
        /// more after the loop, and the method stops early when the import event is no longer set.
        /// </summary>
        protected override void OnSaveDictionary()
        {
            // DateTime(1, 1, 1) equals the default DateTime value; alarm occurrence dates equal to
            // it are written as NULL below.
            DateTime emptyDateTime = new DateTime(1, 1, 1);
            // Only reads without a stored match count toward the total; a null Dictionary gives 0,
            // which skips the whole save.
            Model.ProgressObject.ReadTotal = Dictionary?.Count(e => e.Value.Id == Guid.Empty) ?? 0;
            // savedCount counts reads processed in this call and drives both chunk flushing and
            // progress reporting.
            int savedCount = 0;
            // Above 100000 new reads, a chunk is total / 10000 + 1 reads, so 250000 gives 26.
            // Otherwise a chunk equals the total: with 500 reads the in-loop flush fires once, on
            // the 500th read, and the final block then writes tables that were just emptied.
            var partSize = Model.ProgressObject.ReadTotal > 100000 ? Model.ProgressObject.ReadTotal / 10000 + 1 : Model.ProgressObject.ReadTotal;
            if (Model.ProgressObject.ReadTotal > 0) //Если есть новые данные чтения
            {
                // Each DataTable mirrors the columns of one destination table. SqlCeBulkCopy is
                // given no column mappings here, so these names, types and column order are what
                // it writes.
                DataTable dataTableRead = new DataTable();
                dataTableRead.Columns.Add(new DataColumn("Id", dataType: typeof(Guid)));
                dataTableRead.Columns.Add(new DataColumn("MeasurementDate", dataType: typeof(DateTime)));
                dataTableRead.Columns.Add(new DataColumn("SystemDate", dataType: typeof(DateTime)));
                dataTableRead.Columns.Add(new DataColumn("ReadType_Id", dataType: typeof(int)));
                dataTableRead.Columns.Add(new DataColumn("MeasurementPoint_Id", dataType: typeof(Guid)));
                dataTableRead.Columns.Add(new DataColumn("SureReading", dataType: typeof(Boolean)));
                dataTableRead.Columns.Add(new DataColumn("HasAlarmsStandingMeters", dataType: typeof(Boolean)));

                // Child tables carry Read_Id to link each row to its parent row in the Read table.
                DataTable dataTableWaterMeterRead = new DataTable();
                dataTableWaterMeterRead.Columns.Add(new DataColumn("Read_Id", dataType: typeof(Guid)));
                dataTableWaterMeterRead.Columns.Add(new DataColumn("Volume", dataType: typeof(decimal)));
                dataTableWaterMeterRead.Columns.Add(new DataColumn("ReverseVolume", dataType: typeof(decimal)));
                dataTableWaterMeterRead.Columns.Add(new DataColumn("ManufacturerNumber", dataType: typeof(string)));

                // Alarm rows have their own Id column because one read can own several alarms.
                DataTable dataTableAlarmRead = new DataTable();
                dataTableAlarmRead.Columns.Add(new DataColumn("Id", dataType: typeof(Guid)));
                dataTableAlarmRead.Columns.Add(new DataColumn("Read_Id", dataType: typeof(Guid)));
                dataTableAlarmRead.Columns.Add(new DataColumn("Count", dataType: typeof(int)));
                dataTableAlarmRead.Columns.Add(new DataColumn("Duration", dataType: typeof(int)));
                dataTableAlarmRead.Columns.Add(new DataColumn("Volume", dataType: typeof(decimal)));
                dataTableAlarmRead.Columns.Add(new DataColumn("AlarmType_Id", dataType: typeof(int)));
                dataTableAlarmRead.Columns.Add(new DataColumn("FirstOccurrence", dataType: typeof(DateTime)));
                dataTableAlarmRead.Columns.Add(new DataColumn("LastOccurrence", dataType: typeof(DateTime)));
                dataTableAlarmRead.Columns.Add(new DataColumn("IsActive", dataType: typeof(Boolean)));
                dataTableAlarmRead.Columns.Add(new DataColumn("IsStored", dataType: typeof(Boolean)));

                // Battery times arrive as whole seconds from ConvertDiagnosticRead and go into
                // long columns.
                DataTable dataTableDiagnostic = new DataTable();
                dataTableDiagnostic.Columns.Add(new DataColumn("Read_Id", dataType: typeof(Guid)));
                dataTableDiagnostic.Columns.Add(new DataColumn("BatteryTimeLeft", dataType: typeof(long)));
                dataTableDiagnostic.Columns.Add(new DataColumn("DeviceDate", dataType: typeof(DateTime)));
                dataTableDiagnostic.Columns.Add(new DataColumn("ManufacturerCode", dataType: typeof(String)));
                dataTableDiagnostic.Columns.Add(new DataColumn("Afc", dataType: typeof(Decimal)));
                dataTableDiagnostic.Columns.Add(new DataColumn("Rssi", dataType: typeof(Int32)));
                dataTableDiagnostic.Columns.Add(new DataColumn("BatteryVoltage", dataType: typeof(Decimal)));
                dataTableDiagnostic.Columns.Add(new DataColumn("BatteryWorkTime", dataType: typeof(long)));
                dataTableDiagnostic.Columns.Add(new DataColumn("ErrorCode", dataType: typeof(Int32)));

                DataTable dataTableGasMeter = new DataTable();
                dataTableGasMeter.Columns.Add(new DataColumn("Read_Id", dataType: typeof(Guid)));
                dataTableGasMeter.Columns.Add(new DataColumn("Volume", dataType: typeof(Decimal)));
                dataTableGasMeter.Columns.Add(new DataColumn("VolumeCorrected", dataType: typeof(Decimal)));
                dataTableGasMeter.Columns.Add(new DataColumn("Energy", dataType: typeof(Decimal)));
                dataTableGasMeter.Columns.Add(new DataColumn("VolumeTariff1", dataType: typeof(Decimal)));
                dataTableGasMeter.Columns.Add(new DataColumn("VolumeTariff2", dataType: typeof(Decimal)));

                // Accounting period type goes into a byte column, matching the byte cast applied
                // when the row is filled.
                DataTable dataTableHeatDivisor = new DataTable();
                dataTableHeatDivisor.Columns.Add(new DataColumn("Read_Id", dataType: typeof(Guid)));
                dataTableHeatDivisor.Columns.Add(new DataColumn("Indication", dataType: typeof(long)));
                dataTableHeatDivisor.Columns.Add(new DataColumn("AverageCurrentTemperature", dataType: typeof(Single)));
                dataTableHeatDivisor.Columns.Add(new DataColumn("PreviousAccountingPeriodIndication", dataType: typeof(long)));
                dataTableHeatDivisor.Columns.Add(new DataColumn("PreviousAccountingAverageTemperature", dataType: typeof(Decimal)));
                dataTableHeatDivisor.Columns.Add(new DataColumn("SealRemovalDate", dataType: typeof(DateTime)));
                dataTableHeatDivisor.Columns.Add(new DataColumn("AccountingPeriodStartDate", dataType: typeof(DateTime)));
                dataTableHeatDivisor.Columns.Add(new DataColumn("AccountingPeriodType_Id", dataType: typeof(byte)));

                DataTable dataTableHeatMeter = new DataTable();
                dataTableHeatMeter.Columns.Add(new DataColumn("Read_Id", dataType: typeof(Guid)));
                dataTableHeatMeter.Columns.Add(new DataColumn("Volume", dataType: typeof(Decimal)));
                dataTableHeatMeter.Columns.Add(new DataColumn("Energy", dataType: typeof(Decimal)));
                dataTableHeatMeter.Columns.Add(new DataColumn("FlowTemperature", dataType: typeof(Decimal)));
                dataTableHeatMeter.Columns.Add(new DataColumn("ReturnTemperature", dataType: typeof(Decimal)));
                dataTableHeatMeter.Columns.Add(new DataColumn("Volume1", dataType: typeof(Decimal)));
                dataTableHeatMeter.Columns.Add(new DataColumn("Volume2", dataType: typeof(Decimal)));
                dataTableHeatMeter.Columns.Add(new DataColumn("Flow", dataType: typeof(Decimal)));
                dataTableHeatMeter.Columns.Add(new DataColumn("ClientNumber", dataType: typeof(long)));
                dataTableHeatMeter.Columns.Add(new DataColumn("ManufacturerNumber", dataType: typeof(long)));
                dataTableHeatMeter.Columns.Add(new DataColumn("HeatMeterReadType_Id", dataType: typeof(int)));
                dataTableHeatMeter.Columns.Add(new DataColumn("Unit", dataType: typeof(string)));

                // Additional-data rows also get their own Id, because a read can carry many
                // parameters.
                DataTable dataTableReadAdditionalData = new DataTable();
                dataTableReadAdditionalData.Columns.Add(new DataColumn("Id", dataType: typeof(Guid)));
                dataTableReadAdditionalData.Columns.Add(new DataColumn("Read_Id", dataType: typeof(Guid)));
                dataTableReadAdditionalData.Columns.Add(new DataColumn("ParameterType_Id", dataType: typeof(int)));
                dataTableReadAdditionalData.Columns.Add(new DataColumn("Value", dataType: typeof(string)));
                dataTableReadAdditionalData.Columns.Add(new DataColumn("ValueType_Id", dataType: typeof(byte)));
                dataTableReadAdditionalData.Columns.Add(new DataColumn("Unit_Id", dataType: typeof(Byte)));
                dataTableReadAdditionalData.Columns.Add(new DataColumn("DevicePath", dataType: typeof(string)));
                dataTableReadAdditionalData.Columns.Add(new DataColumn("Tariff", dataType: typeof(Byte)));
                dataTableReadAdditionalData.Columns.Add(new DataColumn("SiPrefix_Id", dataType: typeof(int)));

                if (Dictionary != null)
                {
                    // Only reads still holding Guid.Empty are written; those matched to stored
                    // rows when they were added are skipped.
                    foreach (KeyValuePair<object, Local.Read> item in Dictionary.Where(e => e.Value.Id == Guid.Empty))
                    {
                        // WaitOne(0) polls the event without blocking. When the import event is
                        // not set, AllowDisposeEvent is signalled and the method returns at once:
                        // rows buffered since the last chunk flush are not written, and
                        // ReadCompleted keeps its last chunk value.
                        if (!Model.AllowImportEvent.WaitOne(0))
                        {
                            Model.AllowDisposeEvent.Set();
                            return;
                        }

                        #region filling tables 

                        // The point is resolved from the original IRead key because the read's
                        // navigation property is cleared just below.
                        Local.MeasurementPoint point = Model.MeasurementPointReflection.FindInDictionary(((IRead)item.Key).MeasurementPoint);

                        // The fresh Id is written onto the entity, so the Read row and each child
                        // row below share it as Id and Read_Id.
                        item.Value.Id = Guid.NewGuid();
                        // The navigation reference is dropped and replaced by its raw key; an
                        // unresolved point is written as Guid.Empty.
                        item.Value.MeasurementPoint = null;
                        item.Value.MeasurementPoint_Id = point?.Id ?? Guid.Empty;

                        DataRow dataRowRead = dataTableRead.NewRow();
                        dataRowRead["Id"] = item.Value.Id;
                        dataRowRead["MeasurementDate"] = item.Value.MeasurementDate;
                        dataRowRead["SystemDate"] = item.Value.SystemDate;
                        dataRowRead["ReadType_Id"] = item.Value.ReadType_Id;
                        dataRowRead["MeasurementPoint_Id"] = item.Value.MeasurementPoint_Id;
                        // Empty nullable values become DBNull.Value; the (object) cast gives both
                        // branches of the conditional a common type.
                        dataRowRead["SureReading"] = item.Value.SureReading.HasValue ? item.Value.SureReading : (object)DBNull.Value;
                        dataRowRead["HasAlarmsStandingMeters"] = item.Value.HasAlarmsStandingMeters.HasValue ? item.Value.HasAlarmsStandingMeters : (object)DBNull.Value;
                        dataTableRead.Rows.Add(dataRowRead);

                        // A water row is added only when the read has water data; reads of other
                        // meter kinds leave this table untouched.
                        if (item.Value.WaterMeterRead != null)
                        {
                            DataRow dataRowWaterMeterRead = dataTableWaterMeterRead.NewRow();
                            dataRowWaterMeterRead["Read_Id"] = item.Value.Id;
                            dataRowWaterMeterRead["Volume"] = item.Value.WaterMeterRead.Volume.HasValue ? item.Value.WaterMeterRead.Volume : (object)DBNull.Value;
                            dataRowWaterMeterRead["ReverseVolume"] = item.Value.WaterMeterRead.ReverseVolume.HasValue ? item.Value.WaterMeterRead.ReverseVolume : (object)DBNull.Value;
                            // Reference-type values fall back to DBNull through ?? instead of a
                            // HasValue check.
                            dataRowWaterMeterRead["ManufacturerNumber"] = item.Value.WaterMeterRead.ManufacturerNumber ?? (object)DBNull.Value;
                            dataTableWaterMeterRead.Rows.Add(dataRowWaterMeterRead);
                        }

                        if (item.Value.AlarmRead != null && item.Value.AlarmRead.Any())
                        {
                            foreach (Local.AlarmRead iAlarmRead in item.Value.AlarmRead)
                            {                                
                                // Each alarm gets a new Id here, replacing the Guid.Empty it
                                // received during conversion.
                                iAlarmRead.Id = Guid.NewGuid();
                                DataRow dataRowAlarmRead = dataTableAlarmRead.NewRow();
                                dataRowAlarmRead["Id"] = iAlarmRead.Id;
                                dataRowAlarmRead["Read_Id"] = item.Value.Id;
                                dataRowAlarmRead["Count"] = iAlarmRead.Count.HasValue ? iAlarmRead.Count : (object)DBNull.Value;
                                dataRowAlarmRead["Duration"] = iAlarmRead.Duration.HasValue ? iAlarmRead.Duration : (object)DBNull.Value;
                                dataRowAlarmRead["Volume"] = iAlarmRead.Volume.HasValue ? iAlarmRead.Volume : (object)DBNull.Value;
                                dataRowAlarmRead["AlarmType_Id"] = iAlarmRead.AlarmType_Id;
                                // IsActive and IsStored are assigned only when present; otherwise
                                // the column keeps the new row's default, which is DBNull because
                                // no DefaultValue is set on these columns.
                                if (iAlarmRead.IsActive.HasValue)
                                    dataRowAlarmRead["IsActive"] = iAlarmRead.IsActive;
                                if (iAlarmRead.IsStored.HasValue)
                                    dataRowAlarmRead["IsStored"] = iAlarmRead.IsStored;
                                // A missing date and a date equal to DateTime(1, 1, 1) are both
                                // written as NULL.
                                dataRowAlarmRead["FirstOccurrence"] = iAlarmRead.FirstOccurrence.HasValue && iAlarmRead.FirstOccurrence != emptyDateTime ? iAlarmRead.FirstOccurrence : (object)DBNull.Value;
                                dataRowAlarmRead["LastOccurrence"] = iAlarmRead.LastOccurrence.HasValue && iAlarmRead.LastOccurrence != emptyDateTime ? iAlarmRead.LastOccurrence : (object)DBNull.Value;
                                dataTableAlarmRead.Rows.Add(dataRowAlarmRead);
                            }
                        }

                        // At most one diagnostic row is written per read, because the read holds a
                        // single DiagnosticRead reference.
                        if (item.Value.DiagnosticRead != null)
                        {
                            DataRow dataRowDiagnostic = dataTableDiagnostic.NewRow();
                            dataRowDiagnostic["Read_Id"] = item.Value.Id;
                            dataRowDiagnostic["BatteryTimeLeft"] = item.Value.DiagnosticRead.BatteryTimeLeft.HasValue ? item.Value.DiagnosticRead.BatteryTimeLeft : (object)DBNull.Value;
                            dataRowDiagnostic["DeviceDate"] = item.Value.DiagnosticRead.DeviceDate.HasValue ? item.Value.DiagnosticRead.DeviceDate : (object)DBNull.Value;
                            dataRowDiagnostic["ManufacturerCode"] = item.Value.DiagnosticRead.ManufacturerCode;
                            dataRowDiagnostic["Afc"] = item.Value.DiagnosticRead.Afc.HasValue ? item.Value.DiagnosticRead.Afc : (object)DBNull.Value;
                            dataRowDiagnostic["Rssi"] = item.Value.DiagnosticRead.Rssi.HasValue ? item.Value.DiagnosticRead.Rssi : (object)DBNull.Value;
                            dataRowDiagnostic["BatteryVoltage"] = item.Value.DiagnosticRead.BatteryVoltage.HasValue ? item.Value.DiagnosticRead.BatteryVoltage : (object)DBNull.Value;
                            dataRowDiagnostic["BatteryWorkTime"] = item.Value.DiagnosticRead.BatteryWorkTime.HasValue ? item.Value.DiagnosticRead.BatteryWorkTime : (object)DBNull.Value;
                            dataRowDiagnostic["ErrorCode"] = item.Value.DiagnosticRead.ErrorCode.HasValue ? item.Value.DiagnosticRead.ErrorCode : (object)DBNull.Value;
                            dataTableDiagnostic.Rows.Add(dataRowDiagnostic);
                        }

                        // The gas row mirrors the five gas values, with each empty value written
                        // as NULL.
                        if (item.Value.GasMeterRead != null)
                        {
                            DataRow dataGasMeter = dataTableGasMeter.NewRow();
                            dataGasMeter["Read_Id"] = item.Value.Id;
                            dataGasMeter["Volume"] = item.Value.GasMeterRead.Volume.HasValue ? item.Value.GasMeterRead.Volume : (object)DBNull.Value;
                            dataGasMeter["VolumeCorrected"] = item.Value.GasMeterRead.VolumeCorrected.HasValue ? item.Value.GasMeterRead.VolumeCorrected : (object)DBNull.Value;
                            dataGasMeter["Energy"] = item.Value.GasMeterRead.Energy.HasValue ? item.Value.GasMeterRead.Energy : (object)DBNull.Value;
                            dataGasMeter["VolumeTariff1"] = item.Value.GasMeterRead.VolumeTariff1.HasValue ? item.Value.GasMeterRead.VolumeTariff1 : (object)DBNull.Value;
                            dataGasMeter["VolumeTariff2"] = item.Value.GasMeterRead.VolumeTariff2.HasValue ? item.Value.GasMeterRead.VolumeTariff2 : (object)DBNull.Value;
                            dataTableGasMeter.Rows.Add(dataGasMeter);
                        }

                        if (item.Value.HeatDivisorRead != null)
                        {
                            // Each heat divisor entry becomes its own row under the same Read_Id.
                            foreach (Local.HeatDivisorRead iHeatDivisorRead in item.Value.HeatDivisorRead)
                            {
                                DataRow dataRowHeatDevisorRead = dataTableHeatDivisor.NewRow();
                                dataRowHeatDevisorRead["Read_Id"] = item.Value.Id;
                                // The accounting period enum is cast to byte to fit the
                                // AccountingPeriodType_Id column.
                                dataRowHeatDevisorRead["AccountingPeriodType_Id"] = (byte)iHeatDivisorRead.AccountingPeriodType;
                                // Date values are boxed explicitly on both sides of the
                                // conditional so that its two branches have the same type.
                                dataRowHeatDevisorRead["AccountingPeriodStartDate"] = iHeatDivisorRead.AccountingPeriodStartDate.HasValue ? (object)iHeatDivisorRead.AccountingPeriodStartDate : (object)DBNull.Value;
                                dataRowHeatDevisorRead["Indication"] = iHeatDivisorRead.Indication.HasValue ? iHeatDivisorRead.Indication : (object)DBNull.Value;
                                dataRowHeatDevisorRead["AverageCurrentTemperature"] = iHeatDivisorRead.AverageCurrentTemperature.HasValue ? iHeatDivisorRead.AverageCurrentTemperature : (object)DBNull.Value;
                                dataRowHeatDevisorRead["PreviousAccountingPeriodIndication"] = iHeatDivisorRead.PreviousAccountingPeriodIndication.HasValue ? iHeatDivisorRead.PreviousAccountingPeriodIndication : (object)DBNull.Value;
                                dataRowHeatDevisorRead["PreviousAccountingAverageTemperature"] = iHeatDivisorRead.PreviousAccountingAverageTemperature.HasValue ? iHeatDivisorRead.PreviousAccountingAverageTemperature : (object)DBNull.Value;
                                dataRowHeatDevisorRead["SealRemovalDate"] = iHeatDivisorRead.SealRemovalDate.HasValue ? (object)iHeatDivisorRead.SealRemovalDate : (object)DBNull.Value;
                                dataTableHeatDivisor.Rows.Add(dataRowHeatDevisorRead);
                            }
                        }

                        // At most one heat meter row is written per read, because conversion keeps
                        // only the first heat meter item.
                        if (item.Value.HeatMeterRead != null)
                        {
                            DataRow dataRowHeatMeterRead = dataTableHeatMeter.NewRow();
                            dataRowHeatMeterRead["Read_Id"] = item.Value.Id;
                            dataRowHeatMeterRead["Volume"] = item.Value.HeatMeterRead.Volume.HasValue ? item.Value.HeatMeterRead.Volume : (object)DBNull.Value;
                            dataRowHeatMeterRead["Energy"] = item.Value.HeatMeterRead.Energy.HasValue ? item.Value.HeatMeterRead.Energy : (object)DBNull.Value;
                            dataRowHeatMeterRead["FlowTemperature"] = item.Value.HeatMeterRead.FlowTemperature.HasValue ? item.Value.HeatMeterRead.FlowTemperature : (object)DBNull.Value;
                            dataRowHeatMeterRead["ReturnTemperature"] = item.Value.HeatMeterRead.ReturnTemperature.HasValue ? item.Value.HeatMeterRead.ReturnTemperature : (object)DBNull.Value;
                            dataRowHeatMeterRead["Volume1"] = item.Value.HeatMeterRead.Volume1.HasValue ? item.Value.HeatMeterRead.Volume1 : (object)DBNull.Value;
                            dataRowHeatMeterRead["Volume2"] = item.Value.HeatMeterRead.Volume2.HasValue ? item.Value.HeatMeterRead.Volume2 : (object)DBNull.Value;
                            dataRowHeatMeterRead["Flow"] = item.Value.HeatMeterRead.Flow.HasValue ? item.Value.HeatMeterRead.Flow : (object)DBNull.Value;
                            dataRowHeatMeterRead["ClientNumber"] = item.Value.HeatMeterRead.ClientNumber.HasValue ? item.Value.HeatMeterRead.ClientNumber : (object)DBNull.Value;
                            dataRowHeatMeterRead["ManufacturerNumber"] = item.Value.HeatMeterRead.ManufacturerNumber.HasValue ? item.Value.HeatMeterRead.ManufacturerNumber : (object)DBNull.Value;
                            dataRowHeatMeterRead["HeatMeterReadType_Id"] = item.Value.HeatMeterRead.HeatMeterReadType_Id.HasValue ? item.Value.HeatMeterRead.HeatMeterReadType_Id : (object)DBNull.Value;
                            dataRowHeatMeterRead["Unit"] = item.Value.HeatMeterRead.Unit ?? (object)DBNull.Value;
                            dataTableHeatMeter.Rows.Add(dataRowHeatMeterRead);
                        }

                        if (item.Value.ReadAdditionalData != null && item.Value.ReadAdditionalData.Any())
                        {
                            foreach (Local.ReadAdditionalData iReadAdditionalData in item.Value.ReadAdditionalData)
                            {                             
                                // Like alarms, each additional-data row gets a fresh Id here.
                                iReadAdditionalData.Id = Guid.NewGuid();
                                DataRow dataRowAdditionalReadData = dataTableReadAdditionalData.NewRow();
                                dataRowAdditionalReadData["Id"] = iReadAdditionalData.Id;
                                dataRowAdditionalReadData["Read_Id"] = item.Value.Id;
                                dataRowAdditionalReadData["ParameterType_Id"] = iReadAdditionalData.ParameterType_Id;
                                // Value and ValueType_Id are written without a null check; Value
                                // holds the text produced by ValueToString during conversion.
                                dataRowAdditionalReadData["Value"] = iReadAdditionalData.Value;
                                dataRowAdditionalReadData["ValueType_Id"] = iReadAdditionalData.ValueType_Id;
                                dataRowAdditionalReadData["Unit_Id"] = iReadAdditionalData.Unit_Id.HasValue ? iReadAdditionalData.Unit_Id : (object)DBNull.Value;
                                dataRowAdditionalReadData["DevicePath"] = iReadAdditionalData.DevicePath ?? (object)DBNull.Value;
                                dataRowAdditionalReadData["Tariff"] = iReadAdditionalData.Tariff.HasValue ? iReadAdditionalData.Tariff : (object)DBNull.Value;
                                dataRowAdditionalReadData["SiPrefix_Id"] = iReadAdditionalData.SiPrefix_Id.HasValue ? iReadAdditionalData.SiPrefix_Id : (object)DBNull.Value;
                                dataTableReadAdditionalData.Rows.Add(dataRowAdditionalReadData);
                            }
                        }

                        #endregion filling tables

                        // A flush happens whenever savedCount reaches a multiple of partSize: with
                        // partSize 26, after reads 26, 52, 78 and so on.
                        if ((++savedCount) % partSize == 0)
                        {
                            // Each table is written with its own SqlCeBulkCopy on a connection
                            // string built from the model's data source. Read goes first, so its
                            // Ids are already in the Read table when child rows that carry them as
                            // Read_Id are inserted.
                            using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                            {
                                cpy.DestinationTableName = "Read";
                                cpy.WriteToServer(dataTableRead);
                            }
                            // Rows are cleared right after each write, so the next chunk starts
                            // empty and no row is written twice.
                            dataTableRead.Rows.Clear();

                            using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                            {
                                cpy.DestinationTableName = "WaterMeterRead";
                                cpy.WriteToServer(dataTableWaterMeterRead);
                            }
                            dataTableWaterMeterRead.Rows.Clear();

                            using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                            {
                                cpy.DestinationTableName = "AlarmRead";
                                cpy.WriteToServer(dataTableAlarmRead);
                            }
                            dataTableAlarmRead.Rows.Clear();

                            using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                            {
                                cpy.DestinationTableName = "DiagnosticRead";
                                cpy.WriteToServer(dataTableDiagnostic);
                            }
                            dataTableDiagnostic.Rows.Clear();

                            using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                            {
                                cpy.DestinationTableName = "GasMeterRead";
                                cpy.WriteToServer(dataTableGasMeter);
                            }
                            dataTableGasMeter.Rows.Clear();

                            using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                            {
                                cpy.DestinationTableName = "HeatDivisorRead";
                                cpy.WriteToServer(dataTableHeatDivisor);
                            }
                            dataTableHeatDivisor.Rows.Clear();

                            using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                            {
                                cpy.DestinationTableName = "HeatMeterRead";
                                cpy.WriteToServer(dataTableHeatMeter);
                            }
                            dataTableHeatMeter.Rows.Clear();

                            using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                            {
                                cpy.DestinationTableName = "ReadAdditionalData";
                                cpy.WriteToServer(dataTableReadAdditionalData);
                            }
                            dataTableReadAdditionalData.Rows.Clear();

                            // Progress is published only per flushed chunk, with ReadCompleted set
                            // to the number of reads processed so far.
                            Model.ProgressObject.ReadCompleted = savedCount;
                            Model.ProgressEvent();
                        }
                    }
                }

                #region Save tables to database

                // After the loop, whatever the last partial chunk left in the tables is written in
                // the same parent-first order; tables already emptied by an in-loop flush are
                // written with no rows.
                using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                {
                    cpy.DestinationTableName = "Read";
                    cpy.WriteToServer(dataTableRead);
                    dataTableRead.Rows.Clear();
                }

                using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                {
                    cpy.DestinationTableName = "WaterMeterRead";
                    cpy.WriteToServer(dataTableWaterMeterRead);
                    dataTableWaterMeterRead.Rows.Clear();
                }

                using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                {
                    cpy.DestinationTableName = "AlarmRead";
                    cpy.WriteToServer(dataTableAlarmRead);
                    dataTableAlarmRead.Rows.Clear();
                }

                using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                {
                    cpy.DestinationTableName = "DiagnosticRead";
                    cpy.WriteToServer(dataTableDiagnostic);
                    dataTableDiagnostic.Rows.Clear();
                }

                using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                {
                    cpy.DestinationTableName = "GasMeterRead";
                    cpy.WriteToServer(dataTableGasMeter);
                    dataTableGasMeter.Rows.Clear();
                }

                using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                {
                    cpy.DestinationTableName = "HeatDivisorRead";
                    cpy.WriteToServer(dataTableHeatDivisor);
                    dataTableHeatDivisor.Rows.Clear();
                }

                using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                {
                    cpy.DestinationTableName = "HeatMeterRead";
                    cpy.WriteToServer(dataTableHeatMeter);
                    dataTableHeatMeter.Rows.Clear();
                }

                using (SqlCeBulkCopy cpy = new SqlCeBulkCopy($"Data Source = {Model.Connection.DataSource}"))
                {
                    cpy.DestinationTableName = "ReadAdditionalData";
                    cpy.WriteToServer(dataTableReadAdditionalData);
                    dataTableReadAdditionalData.Rows.Clear();
                }

                #endregion Save tables to database

                // The final progress report sets ReadCompleted to the count of reads processed in
                // this call.
                Model.ProgressObject.ReadCompleted = savedCount;
                Model.ProgressEvent();

                // These tables are disposed once their final rows have been written.
                dataTableAlarmRead.Dispose();
                dataTableDiagnostic.Dispose();
                dataTableRead.Dispose();
                dataTableWaterMeterRead.Dispose();
                dataTableGasMeter.Dispose();
            }
        }

        /// <summary>
        /// Adds each read of an IModelsCollection&lt;IRead&gt; through AddToDictionary and advances
        /// Model.ProgressObject.ReadCompleted by one per read, raising progress events at
        /// intervals.
        /// </summary>
        protected override void OnCollectionToDictionary(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Anything other than a collection of IRead is rejected with the parameter name as
            // message.
            if (!(obj is IModelsCollection<IRead>))
            {
                throw new ArgumentException(nameof(obj));
            }

            IModelsCollection<IRead> iReads = obj as IModelsCollection<IRead>;
            // An empty collection adds nothing and raises no progress event.
            if (iReads.Any())
            {
                int count = 0;
                // Events fire about every hundredth of the collection: 250 reads give partCount 3,
                // so an event follows reads 3, 6, 9 and so on; below 100 reads partCount is 1 and
                // each read raises an event.
                int partCount = iReads.Count() / 100 + 1;
                foreach (IRead iRead in iReads)
                {
                    // AddToDictionary throws for an IRead already added; the exception leaves the
                    // loop, and the reads before it stay added and counted.
                    AddToDictionary(iRead);
                    // ReadCompleted is incremented from its current value, so it continues from
                    // whatever an earlier step left there rather than restarting at zero.
                    Model.ProgressObject.ReadCompleted = Model.ProgressObject.ReadCompleted + 1;
                    if ((++count) % partCount == 0) Model.ProgressEvent();
                }
            }
        }

        #endregion protected methods

        #region private methods

        /// <summary>
        /// Конвертация IAlarmRead в AlarmRead
        /// </summary>
        /// <param name="iAlarmRead">IAlarmRead</param>
        /// <returns>AlarmRead</returns>
        private AlarmRead ConvertAlarmRead(IAlarmRead iAlarmRead)
        {
            // Each converter rejects a null source with ArgumentNullException.
            if (iAlarmRead == null)
            {
                throw new ArgumentNullException(nameof(iAlarmRead));
            }
            // Duration is stored as whole seconds: a TimeSpan of 90.7 seconds becomes 90, because
            // the cast to int drops the fraction, and a null duration stays null. FirstOcurence
            // and LastOcurence feed FirstOccurrence and LastOccurrence, and Id stays Guid.Empty
            // until OnSaveDictionary assigns one.
            AlarmRead alarmRead = new AlarmRead
            {
                Id = Guid.Empty,
                Count = iAlarmRead.Count,
                Duration = iAlarmRead.Duration == null? null:(int?)iAlarmRead.Duration.Value.TotalSeconds,
                Volume = iAlarmRead.Volume,
                AlarmType_Id = (int)iAlarmRead.AlarmType,
                FirstOccurrence = iAlarmRead.FirstOcurence,
                LastOccurrence = iAlarmRead.LastOcurence,
                IsActive = iAlarmRead.IsActive,
                IsStored = iAlarmRead.IsStored
            };

            return alarmRead;
        }

        /// <summary>
        /// Конвертация IDiagnosticRead в DiagnosticRead
        /// </summary>
        /// <param name="iDiagnosticRead">IDiagnosticRead</param>
        /// <returns>DiagnosticRead</returns>
        private DiagnosticRead ConvertDiagnosticRead(IDiagnosticRead iDiagnosticRead)
        {
            if (iDiagnosticRead == null)
            {
                throw new ArgumentNullException(nameof(iDiagnosticRead));
            }

            // Both battery times are turned from TimeSpan into whole seconds, BatteryTimeLeft as
            // int and BatteryWorkTime as long; 1 day 2 hours becomes 93600. A null TimeSpan yields
            // null through ?., and the other fields are copied unchanged.
            DiagnosticRead diagnosticRead = new DiagnosticRead
            {
                BatteryTimeLeft = (int?)iDiagnosticRead.BatteryTimeLeft?.TotalSeconds,
                DeviceDate = iDiagnosticRead.DeviceDate,
                ManufacturerCode = iDiagnosticRead.ManufacturerCode,
                Afc = iDiagnosticRead.Afc,
                Rssi = iDiagnosticRead.Rssi,
                BatteryVoltage = iDiagnosticRead.BatteryVoltage,
                BatteryWorkTime = (long?)iDiagnosticRead.BatteryWorkTime?.TotalSeconds,
                ErrorCode = iDiagnosticRead.ErrorCode
            };
            return diagnosticRead;
        }

        /// <summary>
        /// Конвертация IGasMeterRead в GasMeterRead
        /// </summary>
        /// <param name="iGasMeterRead">IGasMeterRead</param>
        /// <returns>GasMeterRead</returns>
        private GasMeterRead ConvertGasMeterRead(IGasMeterRead iGasMeterRead)
        {
            if (iGasMeterRead == null)
            {
                throw new ArgumentNullException(nameof(iGasMeterRead));
            }

            // Gas values are copied field for field, with no unit or type conversion.
            GasMeterRead gasMeterRead = new GasMeterRead
            {
                Volume = iGasMeterRead.Volume,
                VolumeCorrected = iGasMeterRead.VolumeCorrected,
                Energy = iGasMeterRead.Energy,
                VolumeTariff1 = iGasMeterRead.VolumeTariff1,
                VolumeTariff2 = iGasMeterRead.VolumeTariff2
            };
            return gasMeterRead;
        }

        /// <summary>
        /// Конвертация IHeatDevisorRead в HeatDevisorRead
        /// </summary>
        /// <param name="iHeatDivisorRead">IHeatDevisorRead</param>
        /// <returns>HeatDevisorRead</returns>
        private HeatDivisorRead ConvertHeatDivisorRead(IHeatDivisorRead iHeatDivisorRead)
        {
            if (iHeatDivisorRead == null)
            {
                throw new ArgumentNullException(nameof(iHeatDivisorRead));
            }

            // Indication and PreviousAccountingPeriodIndication are cast to int?, while the
            // temperatures, dates and period type are copied; SealRemovalDateTime feeds
            // SealRemovalDate.
            HeatDivisorRead heatDivisorRead = new HeatDivisorRead
            {
                AccountingPeriodType = iHeatDivisorRead.AccountingPeriodType,
                AccountingPeriodStartDate = iHeatDivisorRead.AccountingPeriodStartDate,
                Indication = (int?)iHeatDivisorRead.Indication,
                AverageCurrentTemperature = iHeatDivisorRead.AverageCurrentTemperature,
                PreviousAccountingPeriodIndication = (int?)iHeatDivisorRead.PreviousAccountingPeriodIndication,
                PreviousAccountingAverageTemperature = iHeatDivisorRead.PreviousAccountingAverageTemperature,
                SealRemovalDate = iHeatDivisorRead.SealRemovalDateTime
            };
            return heatDivisorRead;
        }

        /// <summary>
        /// Конвертация IHeatMeterRead в HeatMeterRead
        /// </summary>
        /// <param name="iHeatMeterRead">IHeatMeterRead</param>
        /// <returns>HeatMeterRead</returns>
        private HeatMeterRead ConvertHeatMeterRead(IHeatMeterRead iHeatMeterRead)
        {
            if (iHeatMeterRead == null)
            {
                throw new ArgumentNullException(nameof(iHeatMeterRead));
            }
            // Heat meter values, including the Unit text, are copied directly onto the entity.
            HeatMeterRead heatMeter = new HeatMeterRead
            {
                Volume = iHeatMeterRead.Volume,
                Energy = iHeatMeterRead.Energy,
                Unit = iHeatMeterRead.Unit,
                FlowTemperature = iHeatMeterRead.FlowTemperature,
                ReturnTemperature = iHeatMeterRead.ReturnTemperature,
                Volume1 = iHeatMeterRead.Volume1,
                Volume2 = iHeatMeterRead.Volume2,
                Flow = iHeatMeterRead.Flow,
                ClientNumber = iHeatMeterRead.ClientNumber,
                ManufacturerNumber = iHeatMeterRead.ManufacturerNumber
            };
            // HeatMeterReadType_Id is set only when the source type has a value; otherwise it
            // stays unset, and OnSaveDictionary writes NULL when it has no value.
            if(iHeatMeterRead.HeatMeterReadType.HasValue)
                heatMeter.HeatMeterReadType_Id = (int)iHeatMeterRead.HeatMeterReadType;
            return heatMeter;
        }

        /// <summary>
        /// Конвертация IReadParameter в ReadAdditionalData
        /// </summary>
        /// <param name="iReadAdditionalData">IReadParameter</param>
        /// <returns>ReadAdditionalData</returns>
        private ReadAdditionalData ConvertReadAdditionalData(IReadParameter iReadAdditionalData)
        {
            if (iReadAdditionalData == null)
            {
                throw new ArgumentNullException(nameof(iReadAdditionalData));
            }
            // Parameter enums are flattened to numeric ids (type and prefix as int, value type and
            // unit as byte), and the value is stored as text from ValueToString, so parameters of
            // any value type fit the single Value column.
            ReadAdditionalData readAdditionalData = new ReadAdditionalData
            {
                Id = Guid.Empty,
                ParameterType_Id = (int)iReadAdditionalData.Parameter.Type,
                Value = iReadAdditionalData.Parameter.ValueToString(),
                DevicePath = iReadAdditionalData.Parameter.DevicePath,
                ValueType_Id = (byte)iReadAdditionalData.Parameter.ValueType,
                Unit_Id = (byte?)iReadAdditionalData.Parameter.Unit,
                Tariff = iReadAdditionalData.Parameter.Tariff,
                SiPrefix_Id = (int?)iReadAdditionalData.Parameter.Prefix
            };
            return readAdditionalData;
        }

        /// <summary>
        /// Copies the water volumes and manufacturer number into a new WaterMeterRead; ReversVolume
        /// on the source feeds ReverseVolume.
        /// </summary>
        private WaterMeterRead ConvertWaterMeterRead(IWaterMeterRead iWaterMeterRead)
        {
            if (iWaterMeterRead == null)
            {
                throw new ArgumentNullException(nameof(iWaterMeterRead));
            }

            return new WaterMeterRead
            {
                Volume = iWaterMeterRead.Volume,
                ReverseVolume = iWaterMeterRead.ReversVolume,
                ManufacturerNumber = iWaterMeterRead.ManufacturerNumber
            };
        }

        #endregion private methods
    }
}
