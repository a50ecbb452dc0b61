/*
 * Mirrors measurement readings between the import models and the local SQL CE database. OnReflect
 * indexes the readings already held in Model.Read by measurement point, read type and measurement
 * date, and OnFindInReflection uses that index to give an incoming IRead the Id of a stored
 * reading or Guid.Empty. OnCollectionToDictionary passes each incoming reading to AddToDictionary,
 * which builds a Read entity with its meter, alarm, diagnostic and parameter children and keys it
 * by the IRead in the inherited Dictionary. OnSaveDictionary then bulk-inserts only the entities
 * whose Id is still Guid.Empty into Read and its child tables, and reports progress through
 * Model.ProgressObject. An empty index gives every reading Guid.Empty, so each one would be
 * treated as new and saved.
 */
using ErikEJ.SqlCe;
using Torroza.Assets.Languages;
using Torroza.Models;
using Torroza.Models.Reads;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Torroza.Database.Local.Reflections
{
    /// <summary>
    /// Редактирование данных в базе данных - список выполненных измерений
    /// </summary>
    public class Read : ReflectionBase<Torroza.Database.Local.Read>
    {

        /// <summary>
        /// ключ - собственный идентификатор
        /// </summary>
        public Dictionary<Guid, Dictionary<int, Dictionary<DateTime, List<Guid>>>> Reflection;

        /// <summary>
        /// инициализация
        /// </summary>
        /// <param name="model">данные</param>
        public Read(Model model) : base(model)
        {
            // Starts empty, and OnReflect replaces it with the index built from Model.Read. The
            // keys run measurement point Id, then read type Id, then measurement date. Each date
            // ends in the Ids of the stored readings that share all three keys.
            Reflection = new Dictionary<Guid, Dictionary<int, Dictionary<DateTime, List<Guid>>>>();
        }

        /// <summary>
        /// Деструктор
        /// </summary>
        ~Read()
        {
            // The finalizer passes false, so Reflection is dropped without being cleared and the
            // base class is told that this is not an explicit Dispose call.
            this.Dispose(false);
        }

        /// <summary>
        /// Освобождает все ресурсы, используемые объектом <see cref="Read"/>.
        /// </summary>
        public new void Dispose()
        {
            // Declared with new, so it hides the base method rather than overriding it. Only a
            // call made through a Read reference lands here. A call through a ReflectionBase
            // reference reaches the base version and leaves Reflection in place.
            this.Dispose(true);
        }

        /// <summary>
        /// Освобождает все ресурсы, используемые объектом <see cref="Read"/>.
        /// </summary>
        /// <param name="disposing">false, если освобождаются неуправляемые ресурсы</param>
        public new void Dispose(bool disposing)
        {
            // Only an explicit disposal empties the nested dictionaries; when called from the
            // finalizer they are left to the garbage collector.
            if (disposing)
            {
                if (Reflection != null) { Reflection.Clear(); }
            }
            // Reflection is set to null on both paths. After disposal, OnFindInReflection throws
            // NullReferenceException for any item whose measurement point resolves to a non-empty
            // Id, while OnReflect would simply build a new index.
            Reflection = null;
            // The base disposal runs last, after this class has released its own index.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Поиск в отображении по объекту
        /// </summary>
        /// <param name="obj">объект</param>
        protected override Guid OnFindInReflection(object obj)
        {
            // Both guards run before any lookup: null gives ArgumentNullException, and any object
            // that does not implement IRead gives ArgumentException naming the parameter.
            if (obj == null) { throw new ArgumentNullException("obj"); }
            if (!(obj is IRead)) { throw new ArgumentException("obj"); }

            IRead item = (IRead)obj;

            // формирование ключа элемента
            Guid measurementPoint = Model.MeasurementPointReflection.FindInReflection(item.MeasurementPoint);

            //поиск пары ключ - значение по ключу

            //счетчик больше не уникален, показание может привязан к помещению или абоненту
            if (measurementPoint != Guid.Empty && Reflection.ContainsKey(measurementPoint) && Reflection[measurementPoint].ContainsKey((int)item.ReadType) && Reflection[measurementPoint][(int)item.ReadType].ContainsKey(item.MeasurementDate))
            {
                // Several stored readings can share point, type and date, and the first Id in the
                // list wins. For example, if point P with read type 2 on date D holds the Ids A
                // and B, the result is A. The date must equal the stored MeasurementDate exactly,
                // ticks included, because the innermost key is a DateTime.
                return Reflection[measurementPoint][(int)item.ReadType][item.MeasurementDate].FirstOrDefault();
            }
            // Reached when the point cannot be resolved (MeasurementPointReflection gives
            // Guid.Empty) or when any of the three keys is missing. OnAddToDictionary and
            // OnSaveDictionary treat an entity carrying Guid.Empty as not yet stored.
            return Guid.Empty;
        }

        /// <summary>
        /// Формирует отражение в памяти
        /// </summary>
        protected override void OnReflect()
        {
            // полностью очищает данные
            if (Reflection != null) { Reflection.Clear(); }
            // The whole index is rebuilt from Model.Read on each call, so readings stored since
            // the last call become visible only after OnReflect runs again.
            Reflection = new Dictionary<Guid, Dictionary<int, Dictionary<DateTime, List<Guid>>>>();

            // заполнение данных отображения ключей и данных
            Model.Read.GroupBy(e => e.MeasurementPoint_Id).ToList().ForEach(item =>
            {
                // Each level is filled completely before it is attached to its parent. Readings
                // are grouped by MeasurementPoint_Id, then by ReadType_Id, then by
                // MeasurementDate.
                var subDictionary = new Dictionary<int, Dictionary<DateTime, List<Guid>>>();
                item.GroupBy(e => e.ReadType_Id).ToList().ForEach(item2 =>
                {
                    var subDictionary2 = new Dictionary<DateTime, List<Guid>>();
                    item2.GroupBy(e => e.MeasurementDate).ToList().ForEach(item3 =>
                    {
                        // Add cannot meet a duplicate key here, because each date arrives once as
                        // a group key. Every reading of that point, type and date adds its Id to
                        // the list.
                        subDictionary2.Add(item3.Key, item3.Select(e => e.Id).ToList());

                    });

                    // Only non-empty levels are attached, so a point key present in Reflection
                    // always leads to at least one read type with at least one date entry.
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

            // полностью очищает данные
            if (this.ReflectionBasic != null) { this.ReflectionBasic.Clear(); }
            // ReflectionBasic maps each stored reading's Id to the entities carrying that Id. It
            // is rebuilt in the same call, from a second pass over Model.Read.
            this.ReflectionBasic = new Dictionary<Guid, List<Torroza.Database.Local.Read>>();

            // заполнение данных отображения ключей и данных
            Model.Read.GroupBy(e => e.Id).ToList().ForEach(item => this.ReflectionBasic.Add(item.Key, item.ToList()));
        }

        /// <summary>
        /// Поиск в данных по объекту
        /// </summary>
        /// <param name="obj">объект</param>
        protected override Torroza.Database.Local.Read OnFindInDictionary(object obj)
        {
            if (obj == null) { throw new ArgumentNullException("obj"); }
            if (!(obj is IRead)) { throw new ArgumentException("obj"); }

            IRead item = (IRead)obj;

            // The match depends on how the inherited Dictionary compares its IRead keys. A miss
            // returns null, which OnAddToDictionary takes as the signal to create an entity.
            return this.Dictionary.ContainsKey(item)? this.Dictionary[item]: null;
        }

        /// <summary>
        /// Добавление объекта в данные
        /// </summary>
        /// <param name="obj">объект</param>
        protected override Torroza.Database.Local.Read OnAddToDictionary(object obj)
        {
            if (obj == null) { throw new ArgumentNullException("obj"); }
            if (!(obj is IRead)) { throw new ArgumentException("obj"); }

            IRead item = (IRead)obj;

            //если такого объекта еще нет, то формируется объект для вставки и сопоставление
            var read = FindInDictionary(item);
            // A null result means this IRead is not yet in the inherited Dictionary, so a new Read
            // entity is built for it; an existing entry leads to the exception in the else branch.
            if (read == null)
            {
                // The navigation property points at the measurement point entity found through
                // MeasurementPointReflection. OnSaveDictionary later replaces it with the plain
                // MeasurementPoint_Id before writing rows.
                var measurementPoint = Model.MeasurementPointReflection.FindInDictionary(item.MeasurementPoint);
                // Id comes from FindInReflection. A stored reading's Id marks the entity as
                // already in the database, so OnSaveDictionary skips it; Guid.Empty marks it as
                // new. SystemDate records the local time at which the entity was built, not the
                // measurement time.
                read = new Torroza.Database.Local.Read
                {
                    Id = FindInReflection(item),
                    MeasurementDate = item.MeasurementDate,
                    SystemDate = DateTime.Now,
                    ReadType_Id = (int)item.ReadType,
                    MeasurementPoint = measurementPoint,
                    SureReading = item.SureReading,
                    HasAlarmsStandingMeters = item.HasAlarmsStandingMeters
                };

                // Child data is converted only for new readings. A reading that is already stored
                // keeps just its header fields and gains no children.
                if (read.Id == Guid.Empty && item.Data != null && item.Data.Any())
                {
                    foreach (var data in item.Data)
                    {
                        // Each element is tested against every data interface in turn, so one
                        // object implementing several of them fills several parts. Diagnostic, gas
                        // and water data keep only the last matching element.
                        if (data is IDiagnosticRead) { read.DiagnosticRead = ConvertDiagnosticRead((IDiagnosticRead)data); }
                        if (data is IGasMeterRead) { read.GasMeterRead = ConvertGasMeterRead((IGasMeterRead)data); }
                        // Heat divisor data accumulates: every matching element adds one
                        // HeatDivisorRead, so three divisor elements give three rows in
                        // HeatDivisorRead on save.
                        if (data is IHeatDivisorRead) 
                        {
                            var item1 = ConvertHeatDivisorRead((IHeatDivisorRead)data);
                            read.HeatDivisorRead.Add(item1);
                        }
                        // Unlike the other single-valued parts, heat meter data keeps the first
                        // matching element. Later ones are ignored because HeatMeterRead is no
                        // longer null.
                        if (data is IHeatMeterRead && read.HeatMeterRead == null)
                        {
                            read.HeatMeterRead = ConvertHeatMeterRead((IHeatMeterRead)data);
                        }
                        if (data is IWaterMeterRead) { read.WaterMeterRead = ConvertWaterMeterRead((IWaterMeterRead)data); }
                        // Alarms accumulate like heat divisor data, one AlarmRead per matching
                        // element, each with Guid.Empty until save assigns its Id.
                        if (data is IAlarmRead) { read.AlarmRead.Add(ConvertAlarmRead((IAlarmRead)data)); }
                        // Every IReadParameter element becomes its own ReadAdditionalData row,
                        // which also gets its Id only at save.
                        if (data is IReadParameter) 
                        {
                            read.ReadAdditionalData.Add(ConvertReadAdditionalData((IReadParameter)data));
                        }
                    }
                }

                // Keyed by the incoming IRead, so an equal key added later reaches the else branch
                // instead.
                Dictionary.Add(item, read);
            }
            else
            {
                // A duplicate raises InvalidDataException with a localized message built from the
                // measurement point type, its radio number, the measurement date and the read
                // type. Nothing is added, and OnCollectionToDictionary stops at this reading.
                Exception e = new InvalidDataException(
                 string.Format(
                 LanguageManager.Current.GetString("ReadAlreadyExistsError", false),
                 LanguageManager.Current.GetString(item.MeasurementPoint.Type.ToString(), false),
                 item.MeasurementPoint.RadioNumber,
                 item.MeasurementDate,
                 LanguageManager.Current.GetString(item.ReadType.ToString(), false)
                 ));
                throw e;
            }

            // Returns the entity that was just stored in Dictionary; the else branch never gets
            // here.
            return read;
        }

        /// <summary>
        /// Сохранение данных
        /// </summary>
        protected override void OnSaveDictionary()
        {
            // tDate equals DateTime(1,1,1); alarm occurrence dates equal to it are written as NULL
            // below.
            var tDate = new DateTime(1, 1, 1);
            // ReadTotal counts only the entities still carrying Guid.Empty, that is, readings not
            // found in the index when they were added. Entities that carry a stored Id are never
            // written.
            this.Model.ProgressObject.ReadTotal = this.Dictionary != null ? this.Dictionary.Count(e => e.Value.Id == Guid.Empty) : 0;
            int i = 0;
            // k is the number of readings per bulk write. Up to 100000 new readings, k equals
            // ReadTotal, so a single flush happens inside the loop when the last reading is
            // reached. Above that, k = ReadTotal / 10000 + 1: for 250000 readings, k = 25 + 1 =
            // 26, so the tables are flushed after every 26th reading.
            int k = this.Model.ProgressObject.ReadTotal > 100000 ? this.Model.ProgressObject.ReadTotal / 10000 + 1 : this.Model.ProgressObject.ReadTotal;
            // With nothing to save, no tables are built, nothing is written, and the progress
            // object only receives ReadTotal = 0.
            if (this.Model.ProgressObject.ReadTotal > 0)
            {

                //Подготовка блоков данных для выполнения быстрой массовой вставкм
                System.Data.DataTable dt = new System.Data.DataTable();
                // dt gathers the header rows for the Read table, one per new reading, with a
                // column for each of the entity's own fields.
                dt.Columns.Add(new DataColumn("Id", typeof(Guid)));
                dt.Columns.Add(new DataColumn("MeasurementDate", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("SystemDate", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("ReadType_Id", typeof(int)));
                dt.Columns.Add(new DataColumn("MeasurementPoint_Id", typeof(Guid)));
                dt.Columns.Add(new DataColumn("SureReading", typeof(bool)));
                dt.Columns.Add(new DataColumn("HasAlarmsStandingMeters", typeof(bool)));

                // dt2 holds water meter values, keyed only by Read_Id; each reading adds at most
                // one row.
                System.Data.DataTable dt2 = new System.Data.DataTable();
                dt2.Columns.Add(new DataColumn("Read_Id", typeof(Guid)));
                dt2.Columns.Add(new DataColumn("Volume", typeof(decimal)));
                dt2.Columns.Add(new DataColumn("ReverseVolume", typeof(decimal)));
                dt2.Columns.Add(new DataColumn("ManufacturerNumber", typeof(string)));

                // dt3 holds alarms, several per reading, each with its own Id as well as Read_Id.
                System.Data.DataTable dt3 = new System.Data.DataTable();
                dt3.Columns.Add(new DataColumn("Id", typeof(Guid)));
                dt3.Columns.Add(new DataColumn("Read_Id", typeof(Guid)));
                dt3.Columns.Add(new DataColumn("Count", typeof(int)));
                dt3.Columns.Add(new DataColumn("Duration", typeof(int)));
                dt3.Columns.Add(new DataColumn("Volume", typeof(decimal)));
                dt3.Columns.Add(new DataColumn("AlarmType_Id", typeof(int)));
                dt3.Columns.Add(new DataColumn("FirstOccurrence", typeof(DateTime)));
                dt3.Columns.Add(new DataColumn("LastOccurrence", typeof(DateTime)));
                dt3.Columns.Add(new DataColumn("IsActive", typeof(bool)));
                dt3.Columns.Add(new DataColumn("IsStored", typeof(bool)));

                // dt4 holds diagnostic data, at most one row per reading.
                System.Data.DataTable dt4 = new System.Data.DataTable();
                dt4.Columns.Add(new DataColumn("Read_Id", typeof(Guid)));
                dt4.Columns.Add(new DataColumn("BatteryTimeLeft", typeof(long)));
                dt4.Columns.Add(new DataColumn("DeviceDate", typeof(DateTime)));
                dt4.Columns.Add(new DataColumn("ManufacturerCode", typeof(string)));
                dt4.Columns.Add(new DataColumn("Afc", typeof(decimal)));
                dt4.Columns.Add(new DataColumn("Rssi", typeof(int)));
                dt4.Columns.Add(new DataColumn("BatteryVoltage", typeof(decimal)));
                dt4.Columns.Add(new DataColumn("BatteryWorkTime", typeof(long)));
                dt4.Columns.Add(new DataColumn("ErrorCode", typeof(int)));

                // dt5 holds gas meter values, at most one row per reading.
                System.Data.DataTable dt5 = new System.Data.DataTable();
                dt5.Columns.Add(new DataColumn("Read_Id", typeof(Guid)));
                dt5.Columns.Add(new DataColumn("Volume", typeof(decimal)));
                dt5.Columns.Add(new DataColumn("VolumeCorrected", typeof(decimal)));
                dt5.Columns.Add(new DataColumn("Energy", typeof(decimal)));
                dt5.Columns.Add(new DataColumn("VolumeTariff1", typeof(decimal)));
                dt5.Columns.Add(new DataColumn("VolumeTariff2", typeof(decimal)));

                // dt6 holds heat divisor values. A reading may add several rows, all sharing its
                // Read_Id and none with an Id of its own.
                System.Data.DataTable dt6 = new System.Data.DataTable();
                dt6.Columns.Add(new DataColumn("Read_Id", typeof(Guid)));
                dt6.Columns.Add(new DataColumn("Indication", typeof(long)));
                dt6.Columns.Add(new DataColumn("AverageCurrentTemperature", typeof(float)));
                dt6.Columns.Add(new DataColumn("PreviousAccountingPeriodIndication", typeof(long)));
                dt6.Columns.Add(new DataColumn("PreviousAccountingAverageTemperature", typeof(decimal)));
                dt6.Columns.Add(new DataColumn("SealRemovalDate", typeof(DateTime)));
                dt6.Columns.Add(new DataColumn("AccountingPeriodStartDate", typeof(DateTime)));
                dt6.Columns.Add(new DataColumn("AccountingPeriodType_Id", typeof(byte)));

                // dt8 holds heat meter values, at most one row per reading.
                System.Data.DataTable dt8 = new System.Data.DataTable();
                dt8.Columns.Add(new DataColumn("Read_Id", typeof(Guid)));
                dt8.Columns.Add(new DataColumn("Volume", typeof(decimal)));
                dt8.Columns.Add(new DataColumn("Energy", typeof(decimal)));
                dt8.Columns.Add(new DataColumn("FlowTemperature", typeof(decimal)));
                dt8.Columns.Add(new DataColumn("ReturnTemperature", typeof(decimal)));
                dt8.Columns.Add(new DataColumn("Volume1", typeof(decimal)));
                dt8.Columns.Add(new DataColumn("Volume2", typeof(decimal)));
                dt8.Columns.Add(new DataColumn("Flow", typeof(decimal)));
                dt8.Columns.Add(new DataColumn("ClientNumber", typeof(long)));
                dt8.Columns.Add(new DataColumn("ManufacturerNumber", typeof(long)));
                dt8.Columns.Add(new DataColumn("HeatMeterReadType_Id", typeof(int)));


                // dt7 holds additional parameters, several per reading, each with its own Id.
                System.Data.DataTable dt7 = new System.Data.DataTable();
                dt7.Columns.Add(new DataColumn("Id", typeof(Guid)));
                dt7.Columns.Add(new DataColumn("Read_Id", typeof(Guid)));
                dt7.Columns.Add(new DataColumn("ParameterType_Id", typeof(int)));
                dt7.Columns.Add(new DataColumn("Value", typeof(string)));
                dt7.Columns.Add(new DataColumn("ValueType_Id", typeof(byte)));
                dt7.Columns.Add(new DataColumn("Unit_Id", typeof(byte)));
                dt7.Columns.Add(new DataColumn("DevicePath", typeof(string)));
                dt7.Columns.Add(new DataColumn("Tariff", typeof(byte)));
                dt7.Columns.Add(new DataColumn("SiPrefix_Id", typeof(int)));

                //проверка есть элемент из списка
                if (Dictionary != null)
                {


                //Формирование блока данных для выполнения быстрой массовой вставки
                foreach (var item in Dictionary.Where(e => e.Value.Id == Guid.Empty))
                {
                    //проверка прерывания
                    if (!this.Model.AllowImportEvent.WaitOne(0))
                    {
                        // When AllowImportEvent is not signalled, the import is being interrupted.
                        // AllowDisposeEvent is signalled and the method returns without writing
                        // the rows gathered since the last flush and without a final progress
                        // update.
                        this.Model.AllowDisposeEvent.Set();
                        return;
                    }

                    // The measurement point is looked up again from the IRead key, so its Id can
                    // be written as a plain foreign key.
                    var measurementPoint = Model.MeasurementPointReflection.FindInDictionary(((IRead)item.Key).MeasurementPoint);

                    //заполнение данных об объекте
                    item.Value.Id = Guid.NewGuid();
                    // The new Id assigned just above must exist before any row is built, because
                    // every child row copies it into Read_Id. The navigation reference is cleared
                    // and the key column filled instead, with Guid.Empty when the point is not
                    // found.
                    item.Value.MeasurementPoint = null;
                    item.Value.MeasurementPoint_Id = measurementPoint != null ? measurementPoint.Id : Guid.Empty;

                    var row = dt.NewRow();

                    row["Id"] = item.Value.Id;
                    row["MeasurementDate"] = item.Value.MeasurementDate;
                    row["SystemDate"] = item.Value.SystemDate;
                    row["ReadType_Id"] = item.Value.ReadType_Id;
                    row["MeasurementPoint_Id"] = item.Value.MeasurementPoint_Id;
                    // Nullable fields become DBNull.Value when null. The cast to object lets both
                    // branches of the conditional share one type.
                    row["SureReading"] = item.Value.SureReading == null ? (object)System.DBNull.Value : item.Value.SureReading;
                    row["HasAlarmsStandingMeters"] = item.Value.HasAlarmsStandingMeters == null ? (object)System.DBNull.Value : item.Value.HasAlarmsStandingMeters;

                    dt.Rows.Add(row);
                        System.Data.DataRow row2;

                    // Each child table receives rows only for the parts the reading actually has.
                    // A reading with no child data adds a single row to dt and nothing else.
                    if (item.Value.WaterMeterRead != null)
                    {
                        row2 = dt2.NewRow();
                        row2["Read_Id"] = item.Value.Id;
                        row2["Volume"] = item.Value.WaterMeterRead.Volume == null ? (object)System.DBNull.Value : item.Value.WaterMeterRead.Volume;
                        row2["ReverseVolume"] = item.Value.WaterMeterRead.ReverseVolume == null ? (object)System.DBNull.Value : item.Value.WaterMeterRead.ReverseVolume;
                        row2["ManufacturerNumber"] = item.Value.WaterMeterRead.ManufacturerNumber == null ? (object)System.DBNull.Value : item.Value.WaterMeterRead.ManufacturerNumber;

                        dt2.Rows.Add(row2);
                    }

                    if (item.Value.AlarmRead != null && item.Value.AlarmRead.Any())
                    {
                        foreach (var alarm in item.Value.AlarmRead)
                        {
                            // Each alarm gets its Id here, at save time, replacing the Guid.Empty
                            // set by ConvertAlarmRead.
                            alarm.Id = Guid.NewGuid();

                            row2 = dt3.NewRow();
                            row2["Id"] = alarm.Id;
                            row2["Read_Id"] = item.Value.Id;
                            row2["Count"] = alarm.Count == null ? (object)System.DBNull.Value : alarm.Count;
                            row2["Duration"] = alarm.Duration == null ? (object)System.DBNull.Value : alarm.Duration;
                            row2["Volume"] = alarm.Volume == null ? (object)System.DBNull.Value : alarm.Volume;
                            row2["AlarmType_Id"] = alarm.AlarmType_Id;
                            // Left unset when null, so the column keeps the DataColumn default,
                            // which is DBNull.
                            if (alarm.IsActive != null) { row2["IsActive"] = alarm.IsActive; }
                            if (alarm.IsStored != null) { row2["IsStored"] = alarm.IsStored; }
                            // A FirstOccurrence or LastOccurrence equal to DateTime(1,1,1) is
                            // treated as "no value" and stored as NULL, just like a null one.
                            row2["FirstOccurrence"] = alarm.FirstOccurrence == null || alarm.FirstOccurrence == tDate ? (object)System.DBNull.Value : alarm.FirstOccurrence;
                            row2["LastOccurrence"] = alarm.LastOccurrence == null || alarm.LastOccurrence == tDate ? (object)System.DBNull.Value : alarm.LastOccurrence;

                            dt3.Rows.Add(row2);
                        }
                    }

                    if (item.Value.DiagnosticRead != null)
                    {
                        row2 = dt4.NewRow();
                        row2["Read_Id"] = item.Value.Id;
                        row2["BatteryTimeLeft"] = item.Value.DiagnosticRead.BatteryTimeLeft == null ? (object)System.DBNull.Value : item.Value.DiagnosticRead.BatteryTimeLeft;
                        row2["DeviceDate"] = item.Value.DiagnosticRead.DeviceDate == null ? (object)System.DBNull.Value : item.Value.DiagnosticRead.DeviceDate;
                        row2["ManufacturerCode"] = item.Value.DiagnosticRead.ManufacturerCode;
                        row2["Afc"] = item.Value.DiagnosticRead.Afc == null ? (object)System.DBNull.Value : item.Value.DiagnosticRead.Afc;
                        row2["Rssi"] = item.Value.DiagnosticRead.Rssi == null ? (object)System.DBNull.Value : item.Value.DiagnosticRead.Rssi;

                        row2["BatteryVoltage"] = item.Value.DiagnosticRead.BatteryVoltage == null ? (object)System.DBNull.Value : item.Value.DiagnosticRead.BatteryVoltage;
                        row2["BatteryWorkTime"] = item.Value.DiagnosticRead.BatteryWorkTime == null ? (object)System.DBNull.Value : item.Value.DiagnosticRead.BatteryWorkTime;
                        row2["ErrorCode"] = item.Value.DiagnosticRead.ErrorCode == null ? (object)System.DBNull.Value : item.Value.DiagnosticRead.ErrorCode;

                        dt4.Rows.Add(row2);
                    }

                    if (item.Value.GasMeterRead != null)
                    {
                        row2 = dt5.NewRow();
                        row2["Read_Id"] = item.Value.Id;
                        row2["Volume"] = item.Value.GasMeterRead.Volume == null ? (object)System.DBNull.Value : item.Value.GasMeterRead.Volume;
                        row2["VolumeCorrected"] = item.Value.GasMeterRead.VolumeCorrected == null ? (object)System.DBNull.Value : item.Value.GasMeterRead.VolumeCorrected;
                        row2["Energy"] = item.Value.GasMeterRead.Energy == null ? (object)System.DBNull.Value : item.Value.GasMeterRead.Energy;
                        row2["VolumeTariff1"] = item.Value.GasMeterRead.VolumeTariff1 == null ? (object)System.DBNull.Value : item.Value.GasMeterRead.VolumeTariff1;
                        row2["VolumeTariff2"] = item.Value.GasMeterRead.VolumeTariff2 == null ? (object)System.DBNull.Value : item.Value.GasMeterRead.VolumeTariff2;

                        dt5.Rows.Add(row2);
                    }

                    if (item.Value.HeatDivisorRead != null)
                    {
                        foreach (var heatDivisorRead in item.Value.HeatDivisorRead)
                        {
                            row2 = dt6.NewRow();
                            row2["Read_Id"] = item.Value.Id;
                            // The accounting period type is stored as a byte id; the other divisor
                            // fields follow the same DBNull rule.
                            row2["AccountingPeriodType_Id"] = (byte)heatDivisorRead.AccountingPeriodType;
                            row2["AccountingPeriodStartDate"] = heatDivisorRead.AccountingPeriodStartDate == null ? (object)System.DBNull.Value : heatDivisorRead.AccountingPeriodStartDate;
                            row2["Indication"] = heatDivisorRead.Indication == null ? (object)System.DBNull.Value : heatDivisorRead.Indication;
                            row2["AverageCurrentTemperature"] = heatDivisorRead.AverageCurrentTemperature == null ? (object)System.DBNull.Value : heatDivisorRead.AverageCurrentTemperature;
                            row2["PreviousAccountingPeriodIndication"] = heatDivisorRead.PreviousAccountingPeriodIndication == null ? (object)System.DBNull.Value : heatDivisorRead.PreviousAccountingPeriodIndication;
                            row2["PreviousAccountingAverageTemperature"] = heatDivisorRead.PreviousAccountingAverageTemperature == null ? (object)System.DBNull.Value : heatDivisorRead.PreviousAccountingAverageTemperature;
                            row2["SealRemovalDate"] = heatDivisorRead.SealRemovalDate == null ? (object)System.DBNull.Value : heatDivisorRead.SealRemovalDate;

                            dt6.Rows.Add(row2);
                        }
                    }

                    if (item.Value.HeatMeterRead != null)
                    {
                        row2 = dt8.NewRow();
                            row2["Read_Id"] = item.Value.Id;
                            row2["Volume"] = item.Value.HeatMeterRead.Volume == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.Volume;
                            row2["Energy"] = item.Value.HeatMeterRead.Energy == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.Energy;
                            row2["FlowTemperature"] = item.Value.HeatMeterRead.FlowTemperature == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.FlowTemperature;
                            row2["ReturnTemperature"] = item.Value.HeatMeterRead.ReturnTemperature == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.ReturnTemperature;
                            row2["Volume1"] = item.Value.HeatMeterRead.Volume1 == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.Volume1;
                            row2["Volume2"] = item.Value.HeatMeterRead.Volume2 == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.Volume2;
                            row2["Flow"] = item.Value.HeatMeterRead.Flow == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.Flow;
                            row2["ClientNumber"] = item.Value.HeatMeterRead.ClientNumber == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.ClientNumber;
                            row2["ManufacturerNumber"] = item.Value.HeatMeterRead.ManufacturerNumber == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.ManufacturerNumber;
                            row2["HeatMeterReadType_Id"] = item.Value.HeatMeterRead.HeatMeterReadType_Id == null ? (object)System.DBNull.Value : item.Value.HeatMeterRead.HeatMeterReadType_Id;

                        dt8.Rows.Add(row2);
                    }

                    if (item.Value.ReadAdditionalData != null && item.Value.ReadAdditionalData.Any())
                    {
                        foreach (var parameterRead in item.Value.ReadAdditionalData)
                        {
                            // Parameter Ids are also created only here, in the same way as alarm
                            // Ids.
                            parameterRead.Id = Guid.NewGuid();

                            row2 = dt7.NewRow();
                            row2["Id"] = parameterRead.Id;
                            row2["Read_Id"] = item.Value.Id;
                            row2["ParameterType_Id"] = parameterRead.ParameterType_Id;
                            row2["Value"] = parameterRead.Value;
                            row2["ValueType_Id"] = parameterRead.ValueType_Id;
                            row2["Unit_Id"] = parameterRead.Unit_Id == null ? (object)System.DBNull.Value : parameterRead.Unit_Id;
                            row2["DevicePath"] = parameterRead.DevicePath == null ? (object)System.DBNull.Value : parameterRead.DevicePath;
                            row2["Tariff"] = parameterRead.Tariff == null ? (object)System.DBNull.Value : parameterRead.Tariff;
                            row2["SiPrefix_Id"] = parameterRead.SiPrefix_Id == null ? (object)System.DBNull.Value : parameterRead.SiPrefix_Id;

                            dt7.Rows.Add(row2);
                        }
                    }

                    // i counts the new readings processed so far. Every k-th one triggers a bulk
                    // write of all eight tables and a progress update.
                    if ((++i % k) == 0)
                    {
                        //выполенение массовой вставки блока данных из таблицы в основную таблицу
                            using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
                            {
                                // Read is written first and its child tables after it, so each
                                // header row is in the database before the rows that carry its Id
                                // in Read_Id. Each SqlCeBulkCopy is built from a connection string
                                // made from the data source path of Model.Connection.
                                sbc.DestinationTableName = "Read";
                                sbc.WriteToServer(dt);
                            }
                            // Clearing the rows after each write keeps a batch from being written
                            // twice and limits the tables to at most k readings.
                            dt.Rows.Clear();

                            using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
                            {
                                sbc.DestinationTableName = "WaterMeterRead";
                                sbc.WriteToServer(dt2);
                            }
                            dt2.Rows.Clear();

                            using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
                            {
                                sbc.DestinationTableName = "AlarmRead";
                                sbc.WriteToServer(dt3);
                            }
                            dt3.Rows.Clear();

                            using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
                            {
                                sbc.DestinationTableName = "DiagnosticRead";
                                sbc.WriteToServer(dt4);
                            }
                            dt4.Rows.Clear();

                            using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
                            {
                                sbc.DestinationTableName = "GasMeterRead";
                                sbc.WriteToServer(dt5);
                            }
                            dt5.Rows.Clear();

                            using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
                            {
                                sbc.DestinationTableName = "HeatDivisorRead";
                                sbc.WriteToServer(dt6);
                            }
                            dt6.Rows.Clear();

                            using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
                            {
                                sbc.DestinationTableName = "HeatMeterRead";
                                sbc.WriteToServer(dt8);
                            }
                            dt8.Rows.Clear();

                            using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", this.Model.Connection.DataSource)))
                            {
                                sbc.DestinationTableName = "ReadAdditionalData";
                                sbc.WriteToServer(dt7);
                            }
                            dt7.Rows.Clear();


                        //Обновление полоски прогресса
                            this.Model.ProgressObject.ReadCompleted = i;
                        // ReadCompleted is set to the running count rather than incremented, so it
                        // reflects all readings written so far.
                        this.Model.ProgressEvent();
                        }
                    }
            }

                //выполенение массовой вставки блока данных из таблицы в основную таблицу
                using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
            {
                    // The trailing write saves whatever is left after the last full batch. For
                    // 250000 readings with k = 26, the loop flushes 9615 batches of 26 (249990
                    // readings) and this write saves the last 10. When ReadTotal is at most
                    // 100000, the loop has already flushed everything and these writes receive
                    // empty tables.
                    sbc.DestinationTableName = "Read";
                    sbc.WriteToServer(dt);
                }
                dt.Rows.Clear();

                using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
            {
                    sbc.DestinationTableName = "WaterMeterRead";
                    sbc.WriteToServer(dt2);
                }
                dt2.Rows.Clear();

                using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
            {
                    sbc.DestinationTableName = "AlarmRead";
                    sbc.WriteToServer(dt3);
                }
                dt3.Rows.Clear();

                using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
            {
                    sbc.DestinationTableName = "DiagnosticRead";
                    sbc.WriteToServer(dt4);
                }
                dt4.Rows.Clear();

                using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
            {
                    sbc.DestinationTableName = "GasMeterRead";
                    sbc.WriteToServer(dt5);
                }
                dt5.Rows.Clear();

                using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
            {
                    sbc.DestinationTableName = "HeatDivisorRead";
                    sbc.WriteToServer(dt6);
                }
                dt6.Rows.Clear();

                using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
            {
                    sbc.DestinationTableName = "HeatMeterRead";
                    sbc.WriteToServer(dt8);
                }
                dt8.Rows.Clear();

                using (SqlCeBulkCopy sbc = new SqlCeBulkCopy(string.Format("Data Source = {0}", Model.Connection.DataSource)))
            {
                    sbc.DestinationTableName = "ReadAdditionalData";
                    sbc.WriteToServer(dt7);
                }
                dt7.Rows.Clear();

                //обновление полоски прогресса
                this.Model.ProgressObject.ReadCompleted = i;
            // The final progress event reports i, which equals ReadTotal when the loop ran to the
            // end.
            this.Model.ProgressEvent();

                //освобождение ресурсов
                dt3.Dispose();
            dt4.Dispose();
            dt.Dispose();
            dt2.Dispose();
                dt5.Dispose();
            }

        }

        /// <summary>
        /// Преобразование коллекций в данные
        /// </summary>
        /// <param name="obj">объект</param>
        protected override void OnCollectionToDictionary(object obj)
        {
            // Accepts only an IModelsCollection<IRead>; anything else fails before any reading is
            // added.
            if (obj == null) { throw new ArgumentNullException("obj"); }
            if (!(obj is IModelsCollection<IRead>)) { throw new ArgumentException("obj"); }

            var read = obj as IModelsCollection<IRead>;

            if (read.Any())
            {
                int i = 0;
                // k spaces progress events about one per hundredth of the collection. For 250
                // readings, k = 250 / 100 + 1 = 3, so events fire at the 3rd, 6th and every third
                // reading up to the 249th. For fewer than 100 readings, k is 1 and every reading
                // fires one.
                int k = read.Count() / 100 + 1;
                foreach (var item in read)
                {
                    // A duplicate reading throws from AddToDictionary and ends the loop; readings
                    // added before it stay in Dictionary.
                    AddToDictionary(item);
                    // ReadCompleted grows by one per reading regardless of the event spacing, so
                    // the count stays exact between events.
                    this.Model.ProgressObject.ReadCompleted += 1;
                    if ((++i % k) == 0) { this.Model.ProgressEvent(); }
                }
            }
        }

        /// <summary>
        /// Конвертирование параметра показания
        /// </summary>
        /// <param name="iAlarmRead">параметр показания для конвертирования</param>
        /// <returns>параметр показания</returns>
        private AlarmRead ConvertAlarmRead(IAlarmRead iAlarmRead)
        {
            if (iAlarmRead == null) { throw new ArgumentNullException("iAlarmRead"); }

            // Id is left empty and filled by OnSaveDictionary. Duration is stored as whole seconds
            // with the fraction cut off, so a TimeSpan of 90.7 seconds becomes 90. The AlarmType
            // enum is stored as its int value.
            return new AlarmRead
            {
                Id = Guid.Empty,
                Count = iAlarmRead.Count,
                Duration = iAlarmRead.Duration == null ? (int?)null : (int)iAlarmRead.Duration.Value.TotalSeconds,
                Volume = iAlarmRead.Volume,
                AlarmType_Id = (int)iAlarmRead.AlarmType,
                FirstOccurrence = iAlarmRead.FirstOcurence,
                LastOccurrence = iAlarmRead.LastOcurence,
                IsActive = iAlarmRead.IsActive,
                IsStored = iAlarmRead.IsStored
        };
        }

        /// <summary>
        /// Конвертирование диагностических данных показания
        /// </summary>
        /// <param name="iDiagnosticRead">диагностические данные показания</param>
        /// <returns>диагностические данные показания</returns>
        private DiagnosticRead ConvertDiagnosticRead(IDiagnosticRead iDiagnosticRead)
        {
            if (iDiagnosticRead == null) { throw new ArgumentNullException("iDiagnosticRead"); }

            // Both battery spans become seconds. BatteryTimeLeft passes through int before
            // widening to long, so two days give 172800; BatteryWorkTime is cast straight to long.
            // The remaining fields are copied as they are.
            return new DiagnosticRead { BatteryTimeLeft = (long?)(int?)(iDiagnosticRead.BatteryTimeLeft == null ? (int?)null : (int)iDiagnosticRead.BatteryTimeLeft.Value.TotalSeconds), DeviceDate = iDiagnosticRead.DeviceDate, ManufacturerCode = iDiagnosticRead.ManufacturerCode, Afc = iDiagnosticRead.Afc, Rssi = iDiagnosticRead.Rssi, BatteryVoltage = iDiagnosticRead.BatteryVoltage, BatteryWorkTime = iDiagnosticRead.BatteryWorkTime == null ? (long?)null : (long)iDiagnosticRead.BatteryWorkTime.Value.TotalSeconds, ErrorCode = iDiagnosticRead.ErrorCode };
            }

        /// <summary>
        /// Конвертирование данных показаний счетчика газа
        /// </summary>
        /// <param name="iGasMeterRead">показаний счетчика газа</param>
        /// <returns>показания счетчика газа</returns>
        private GasMeterRead ConvertGasMeterRead(IGasMeterRead iGasMeterRead)
        {
            if (iGasMeterRead == null) { throw new ArgumentNullException("iGasMeterRead"); }

            // Gas meter fields map one to one, with no conversion.
            return new GasMeterRead { Volume = iGasMeterRead.Volume, VolumeCorrected = iGasMeterRead.VolumeCorrected, Energy = iGasMeterRead.Energy, VolumeTariff1 = iGasMeterRead.VolumeTariff1, VolumeTariff2 = iGasMeterRead.VolumeTariff2 };
        }

        /// <summary>
        /// Конвертирование данных показаний теплораспределителя
        /// </summary>
        /// <param name="iHeatDivisorRead">показаний теплораспределителя</param>
        /// <returns>показания теплораспределителя</returns>
        private HeatDivisorRead ConvertHeatDivisorRead(IHeatDivisorRead iHeatDivisorRead)
        {
            if (iHeatDivisorRead == null) { throw new ArgumentNullException("iHeatDivisorRead"); }

            // Indication and PreviousAccountingPeriodIndication pass through int? before widening
            // to long?, and the model's SealRemovalDateTime lands in SealRemovalDate.
            return new HeatDivisorRead { AccountingPeriodType = iHeatDivisorRead.AccountingPeriodType, AccountingPeriodStartDate = iHeatDivisorRead.AccountingPeriodStartDate, Indication = (long?)(int?)iHeatDivisorRead.Indication, AverageCurrentTemperature = iHeatDivisorRead.AverageCurrentTemperature, PreviousAccountingPeriodIndication = (long?)(int?)iHeatDivisorRead.PreviousAccountingPeriodIndication, PreviousAccountingAverageTemperature = iHeatDivisorRead.PreviousAccountingAverageTemperature, SealRemovalDate = iHeatDivisorRead.SealRemovalDateTime};
        }

        /// <summary>
        /// Конвертирование данных показаний теплосчетчика
        /// </summary>
        /// <param name="iHeatMeterRead">показания теплосчетчика</param>
        /// <returns>показания теплосчетчика</returns>
        private HeatMeterRead ConvertHeatMeterRead(IHeatMeterRead iHeatMeterRead)
        {
            if (iHeatMeterRead == null) { throw new ArgumentNullException("iHeatMeterRead"); }

            var result = new HeatMeterRead
            {
                Volume = iHeatMeterRead.Volume,
                Energy = iHeatMeterRead.Energy,
                FlowTemperature = iHeatMeterRead.FlowTemperature,
                ReturnTemperature = iHeatMeterRead.ReturnTemperature,
                Volume1 = iHeatMeterRead.Volume1,
                Volume2 = iHeatMeterRead.Volume2,
                Flow = iHeatMeterRead.Flow,
                ClientNumber = iHeatMeterRead.ClientNumber,
                ManufacturerNumber = iHeatMeterRead.ManufacturerNumber
            };
            // The type id is set only when the model has one. Otherwise HeatMeterReadType_Id keeps
            // the entity's initial value, which OnSaveDictionary writes as DBNull when it is null.
            if (iHeatMeterRead.HeatMeterReadType.HasValue)
            {
                result.HeatMeterReadType_Id = (int)iHeatMeterRead.HeatMeterReadType.Value;
            }
            return result;
        }

        /// <summary>
        /// Конвертирование параметра показания
        /// </summary>
        /// <param name="iReadAdditionalData">параметр показания для конвертирования</param>
        /// <returns>параметр показания</returns>
        private ReadAdditionalData ConvertReadAdditionalData(IReadParameter iReadAdditionalData)
        {
            if (iReadAdditionalData == null) { throw new ArgumentNullException("iReadAdditionalData"); }

            // The parameter's value is flattened to text with ValueToString. Its type, value type,
            // unit and SI prefix enums are stored as numeric ids, and Id stays empty until save.
            return new ReadAdditionalData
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
        }

        /// <summary>
        /// Конвертирование данных показаний расходомера
        /// </summary>
        /// <param name="iWaterMeterRead">показаний расходомера</param>
        /// <returns>показания расходомера</returns>
        private WaterMeterRead ConvertWaterMeterRead(IWaterMeterRead iWaterMeterRead)
        {
            if (iWaterMeterRead == null) { throw new ArgumentNullException("iWaterMeterRead"); }

            // The model's ReversVolume maps to the entity's ReverseVolume; the other two fields
            // are copied directly.
            return new WaterMeterRead { Volume = iWaterMeterRead.Volume, ReverseVolume = iWaterMeterRead.ReversVolume, ManufacturerNumber = iWaterMeterRead.ManufacturerNumber };
        }
    }
}
