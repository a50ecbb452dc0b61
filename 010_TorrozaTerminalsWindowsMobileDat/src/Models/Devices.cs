/*
 * Wraps a device row of the route tree in a Device, builds a wireless M-Bus terminal object for it
 * from the row's device type, radio number and AES key, and writes that terminal's reads into the
 * typed DataSet as Read, ReadData, ReadAlarm and ReadAdditions rows. Manual reads (AddManualRead)
 * and radio reads (ReadRequestCompleted) both take their new read row from GetNewReadRow, which
 * hands out ids by advancing the Read table's first-column AutoIncrementSeed. The read-state flags
 * are nullable fields laid over the row's stored columns, so the row's values show until a read or
 * DeleteReads sets them. DeviceKey identifies a terminal by the first four bytes of its A field,
 * its manufacturer code and its Hw byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Exceptions;
using AT.Communication.Option.Extensions;
using AT.Communication.Protocols.BT1.Commands.Answers;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Platforms.DotNet.Cryptography;
using AT.Utils;
using System.Data;
using AT.Communication.Protocols.Wmbus.Data;
using EventTypes = AT.Models.Events.Types;
using ParameterTypes = AT.Models.Parameters.Types;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    /// <summary>
    /// A leaf of the route tree: its node type is always PunktPomiarowy and AddChildren adds
    /// nothing.
    /// </summary>
    public class Device : RouteElement<DataSet.DeviceRow>
    {
        /// <summary>
        /// Shared by all devices; a D2 event must be listed here or in _systemDeviceErrors to be
        /// saved. While it stays empty, only _systemDeviceErrors types get through.
        /// </summary>
        public static EventTypes[] AvaibleAlarms = new EventTypes[0];

        public static byte[] DefaultAes = new byte[16];

        /// <summary>
        /// Events of these types pass the first D2 filter even when IsStored is not true, and they
        /// are what marks a read as having a diagnostic alarm.
        /// </summary>
        private readonly EventTypes[] _systemDeviceEvents = new[] { EventTypes.ReaderStateOpenSwithing, EventTypes.TamperStateOpenSwitching, EventTypes.DamageOrTamperStateSwithing, EventTypes.Radio };
        /// <summary>
        /// Events of these types pass the second D2 filter whatever AvaibleAlarms holds, and they
        /// never count as device alarms.
        /// </summary>
        private readonly EventTypes[] _systemDeviceErrors = new[] { EventTypes.DamageOrTamperStateSwithing, EventTypes.Radio };

        private bool? _hasReads;
        public override bool HasReads
        {
            // While the backing field is null, the value comes from the row's HasReads column;
            // once assigned, the local value wins for the life of this object.
            get { return !_hasReads.HasValue ? DataRow.HasReads : _hasReads.Value; }
            set { _hasReads = value; }
        }

        private bool? _hasReadDeviceAlarm;
        public bool HasReadDeviceAlarm
        {
            // Falls back to the row's HasReadEvent column until a read or DeleteReads assigns a
            // value.
            get { return !_hasReadDeviceAlarm.HasValue ? DataRow.HasReadEvent : _hasReadDeviceAlarm.Value; }

            set { _hasReadDeviceAlarm = value; }
        }


        private bool? _hasReadDiagnosticAlarm;
        public bool HasReadDiagnosticAlarm
        {
            // Uses the same HasReadEvent column as HasReadDeviceAlarm, so both give the same
            // answer until one of them is assigned.
            get { return !_hasReadDiagnosticAlarm.HasValue ? DataRow.HasReadEvent : _hasReadDiagnosticAlarm.Value; }
            set { _hasReadDiagnosticAlarm = value; }
        }

        private bool? _hasReadErrors;
        public bool HasReadErrors
        {
            get { return !_hasReadErrors.HasValue ? DataRow.HasReadErrors : _hasReadErrors.Value; }
            set { _hasReadErrors = value; }
        }

        /// <summary>
        /// One device counts as 0 or 1 according to HasReadDeviceAlarm. The setter ignores its
        /// value, so DeleteReads assigning 0 changes nothing here.
        /// </summary>
        public override int ReadDeviceWithAlarmsCount
        {
            get
            {
                if (!HasReadDeviceAlarm)
                {
                    return 0;
                }
                return 1;
            }
            set { }
        }

        /// <summary>
        /// 0 or 1 according to HasReadErrors; the setter likewise ignores its value.
        /// </summary>
        public override int ReadDeviceWithErrorsCount
        {
            get
            {
                if (!HasReadErrors)
                {
                    return 0;
                }
                return 1;
            }
            set { }
        }

        /// <summary>
        /// Meter dates of decoded reads, pushed in processing order so the last one processed is on
        /// top. DeleteReads replaces it with an empty stack.
        /// </summary>
        public Stack<DateTime> DateTimeReads;

        /// <summary>
        /// Replaced by CreateWmbusDevice. Update, Route's duplicate check and Route.Find read its
        /// members without a null check.
        /// </summary>
        public TerminalDeviceBase WmbusDevice { get; set; }


        public MeterTypes MeterTypes
        {
            get { return (MeterTypes)DataRow.MeterType; }
        }

        public AT.Models.Devices.Types DeviceTypes
        {
            get { return (AT.Models.Devices.Types)DataRow.DeviceType; }
        }

        protected override void AddChildren()
        {
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            WmbusDevice = null;
        }

        public override NodeTypes Type
        {
            get { return NodeTypes.PunktPomiarowy; }
        }

        public override string Name
        {
            get { return DataRow.SerialNumber; }
        }

        public string Adres
        {
            get { return DataRow.Adres; }
        }

        public override string Description
        {
            get { return DataRow.SerialNumber; }
        }

        public string LongDescription
        {
            get { return String.Format("{0} - {1}", DataRow.SerialNumber, Adres); }
        }

        /// <summary>
        /// A typed row throws when read on a DBNull column, so the null check comes first.
        /// </summary>
        public string Location
        {
            get { return DataRow.IsLocationNull() ? null : DataRow.Location; }
        }

        public override NodeStates State
        {
            get { return !HasReads ? NodeStates.NotRead : NodeStates.Read; }
        }

        public int RadioNumber
        {
            get { return (int)DataRow.RadioNumber; }
        }

        /// <summary>
        /// The base constructor runs AddChildren and Initialize before this body, so WmbusDevice is
        /// still null during those calls. Creating the terminal here can throw the wrapped
        /// exception from GetWmbusDevice.
        /// </summary>
        public Device(RouteObject parent, DataSet.DeviceRow nodeRow)
            : base(parent, nodeRow)
        {
            DateTimeReads = new Stack<DateTime>();
            CreateWmbusDevice();
        }

        /// <summary>
        /// Disposes the old terminal before replacing it, so the new instance starts with nothing
        /// from the previous one.
        /// </summary>
        public void CreateWmbusDevice()
        {
            if (WmbusDevice != null)
            {
                WmbusDevice.Dispose();
            }
            WmbusDevice = GetWmbusDevice();
        }

        /// <summary>
        /// Gets a terminal from the DeviceBase factory for software type Bk, the row's device type
        /// and the row's AES key, or null when the key column is DBNull. Any failure is rethrown as
        /// a plain Exception naming the device type, including a result that is not a
        /// TerminalDeviceBase. The original exception is not kept as the inner exception.
        /// </summary>
        public TerminalDeviceBase GetWmbusDevice()
        {
            TerminalDeviceBase wmbusDevice = null;
            try
            {
                wmbusDevice = DeviceBase.GetDevice(SoftwareType.Bk, (AT.Models.Devices.Types)DataRow.DeviceType, new Aes(), DataRow.IsAesKeyNull() ? null : DataRow.AesKey) as TerminalDeviceBase;

                if (wmbusDevice == null)
                {
                    throw new NullReferenceException("Device is not Wmbus terminal");
                }

                wmbusDevice.RadioNumber = (uint)DataRow.RadioNumber;
                // FirstOrDefault leaves Sw at its default when the device lists no supported
                // software.
                wmbusDevice.Sw = wmbusDevice.SupportedSw.FirstOrDefault();
                if (!DataRow.IsAesKeyNull())
                {
                    wmbusDevice.AesKey = DataRow.AesKey;
                }
            }
            catch (Exception)
            {
                throw new Exception("Błąd tworzenia urządzenia (bk):" + (AT.Models.Devices.Types)DataRow.DeviceType);
            }

            return wmbusDevice;
        }

        /// <summary>
        /// Builds a new terminal when the row's device type no longer matches the current one or
        /// when the caller asks for it, then runs the base update.
        /// </summary>
        public void Update(bool createNewDevice)
        {
            if (WmbusDevice.Type != DeviceTypes || createNewDevice)
            {
                CreateWmbusDevice();
            }
            base.Update();
        }

        /// <summary>
        /// Builds a new terminal only when the row's DeviceType column was changed to a type other
        /// than the current terminal's, then runs the base update.
        /// </summary>
        public override void Update()
        {
            if (WmbusDevice.Type != DeviceTypes)
            {
                CreateWmbusDevice();
            }
            base.Update();
        }

        /// <summary>
        /// Copies the child read rows into a new list, so the caller can change the list without
        /// touching the table.
        /// </summary>
        public List<DataSet.ReadRow> GetReads()
        {
            return new List<DataSet.ReadRow>(DataRow.GetReadRows());
        }

        /// <summary>
        /// Stores one read of the given type, with meter and system dates set to now and no alarms
        /// or errors. An additions row is added only if there is a fault id, a note id or a
        /// non-empty note. A manufacturer number is stored as NumerFabryczny with device path "1",
        /// and a value as AktualnyStanLicznika in M3 with path "1.1".
        /// </summary>
        public void AddManualRead(int? employeeId, int? faultId, int? noteId, ReadTypes readType, string note, string manufacturerNumber, decimal? manualReadValue)
        {
            var readRow = GetNewReadRow(readType);
            // The row is already in the Read table at this point, because GetNewReadRow added it.
            readRow.BeginEdit();

            if (employeeId.HasValue)
            {
                readRow.Employee_Id = employeeId.Value;
            }

            readRow.MeterDate = DateTime.Now;
            readRow.SystemDate = DateTime.Now;
            readRow.HasDeviceAlarm = false;
            readRow.HasDiagnosticAlarm = false;
            readRow.HasError = false;

            readRow.EndEdit();

            if (faultId.HasValue || noteId.HasValue || !String.IsNullOrEmpty(note))
            {
                AddNewReadAdditions(readRow, faultId, noteId, note);
            }

            if (!String.IsNullOrEmpty(manufacturerNumber))
            {
                AddNewReadDataRow(readRow, new Alphanumeric(ParameterTypes.NumerFabryczny, manufacturerNumber, "1"));
            }
            if (manualReadValue.HasValue)
            {
                AddNewReadDataRow(readRow, new Numeric(ParameterTypes.AktualnyStanLicznika, manualReadValue.Value, null, Units.M3, "1.1"));
            }


            // The device-level alarm and error flags go back to false even if earlier radio reads
            // had set them.
            HasReads = true;
            HasReadDeviceAlarm = false;
            HasReadDiagnosticAlarm = false;
            HasReadErrors = false;

            base.Update();
        }

        /// <summary>
        /// Decodes first, then calls Update, which builds a new terminal only if the row's device
        /// type has changed.
        /// </summary>
        public void ReadRequestCompleted(int? employeeId)
        {
            DecodeReadsAlreadyDecoded(employeeId);
            Update();
        }

        /// <summary>
        /// Does nothing when there is no terminal. Reads are fetched with the current time and
        /// handled in order of ReadTypes. Each read gets a row, its non-Unknown parameters, and a
        /// push of its meter date onto DateTimeReads.
        /// </summary>
        private void DecodeReadsAlreadyDecoded(int? employeeId)
        {
            if (WmbusDevice == null)
            {
                return;
            }

            var reads = WmbusDevice.GetReads(DateTime.Now);


            foreach (var read in reads.OrderBy(ob => ob.Type))
            {
                var readRow = GetNewReadRow(read.Type);
                readRow.BeginEdit();
                if (employeeId.HasValue)
                {
                    readRow.Employee_Id = employeeId.Value;
                }
                readRow.MeterDate = read.ReadDate;
                readRow.SystemDate = DateTime.Now;

                // A read that is not SureReading is stored as uncertain.
                readRow.IsUncertain = !read.SureReading;

                readRow.EndEdit();
                DateTimeReads.Push(read.ReadDate);
                HasReads = true;

                foreach (ParameterBase parameter in read.Parameters.Where(e => e.Type != ParameterTypes.Unknown))
                {
                    AddNewReadDataRow(readRow, parameter);
                }

                // Only D2 reads get events, RSSI, AFC and the manufacturer code.
                if (read.Type == ReadTypes.D2)
                {
                    if (read.Events != null && read.Events.Any())
                    {
                        // Two filters run in turn. First, an event is kept if IsStored is true or
                        // its type is in _systemDeviceEvents. Second, it is kept only if its type
                        // is in AvaibleAlarms or _systemDeviceErrors. With AvaibleAlarms empty: a
                        // Radio event passes even when not stored, a ReaderStateOpenSwithing event
                        // passes the first filter but fails the second, and a stored event of any
                        // other type fails the second.
                        var eventsToAssign = read.Events.ToArray()
                                                    .Where(alarm => (alarm.IsStored.HasValue && alarm.IsStored.Value) || _systemDeviceEvents.Contains(alarm.Type))
                                                    .ToArray()
                                                    .Where(alarm => AvaibleAlarms.Contains(alarm.Type) || _systemDeviceErrors.Contains(alarm.Type))
                                                    .ToList();

                        eventsToAssign.ForEach(alarm => AddNewReadAlarmDataRow(readRow, alarm));


                        // A device alarm is any saved event outside both system arrays; a
                        // diagnostic alarm is any saved event in _systemDeviceEvents. The
                        // device-level flags are only raised here, never cleared.
                        readRow.HasDeviceAlarm = eventsToAssign.Any(a => !_systemDeviceEvents.Contains(a.Type) && !_systemDeviceErrors.Contains(a.Type));
                        readRow.HasDiagnosticAlarm = eventsToAssign.Any(a => _systemDeviceEvents.Contains(a.Type));
                        if (readRow.HasDeviceAlarm) HasReadDeviceAlarm = true;
                        if (readRow.HasDiagnosticAlarm) HasReadDiagnosticAlarm = true;
                    }
                    // RSSI, AFC and the manufacturer code come from the terminal, not from the
                    // read, so every D2 read in one batch gets the same values.
                    if (WmbusDevice.Rssi.HasValue)
                    {
                        var rssi = new Numeric(ParameterTypes.Rssi, WmbusDevice.Rssi.Value);
                        AddNewReadDataRow(readRow, rssi);
                    }
                    if (WmbusDevice.Afc.HasValue)
                    {
                        var afc = new Numeric(ParameterTypes.Afc, WmbusDevice.Afc.Value);
                        AddNewReadDataRow(readRow, afc);
                    }
                    if (!String.IsNullOrEmpty(WmbusDevice.ManufacturerCode))
                    {
                        var mf = new Alphanumeric(ParameterTypes.ManufacturerCodeOReadedFromReadirect, WmbusDevice.ManufacturerCode);
                        AddNewReadDataRow(readRow, mf);
                    }
                }
            }
            base.Update();
        }

        /// <summary>
        /// Takes the Id from the first column's AutoIncrementSeed, adds the row to the table at
        /// once, and moves the seed past it: a seed of 5 gives Id 5 and leaves the seed at 6. The
        /// alarm, uncertainty and error flags start false.
        /// </summary>
        private DataSet.ReadRow GetNewReadRow(ReadTypes readType)
        {
            var readRow = DataSet.Read.NewReadRow();
            readRow.BeginEdit();

            readRow.Id = (int)DataSet.Read.Columns[0].AutoIncrementSeed;
            readRow.ReadType_Id = (byte)readType;
            readRow.RouteRow = DataRow.RouteRow;
            readRow.DeviceRow = DataRow;
            readRow.SystemDate = DateTime.Now;
            readRow.HasDeviceAlarm = false;
            readRow.HasDiagnosticAlarm = false;
            readRow.IsUncertain = false;
            readRow.HasError = false;
            readRow.EndEdit();

            DataSet.Read.Rows.Add(readRow);
            DataSet.Read.Columns[0].AutoIncrementSeed = readRow.Id + 1;
            return readRow;
        }

        /// <summary>
        /// The route id comes from this device's route row, and the read is linked both by relation
        /// and by Read_Id.
        /// </summary>
        private void AddNewReadAdditions(DataSet.ReadRow readRow, int? faultId, int? noteId, string note)
        {
            if (readRow == null)
            {
                throw new ArgumentNullException("readRow");
            }
            var readAdditionsRow = DataSet.ReadAdditions.NewReadAdditionsRow();

            readAdditionsRow.BeginEdit();
            readAdditionsRow.ReadRow = readRow;
            readAdditionsRow.Route_Id = DataRow.RouteRow.Id;
            readAdditionsRow.Read_Id = readRow.Id;
            if (faultId.HasValue)
            {
                readAdditionsRow.Fault_Id = faultId.Value;
            }
            if (noteId.HasValue)
            {
                readAdditionsRow.Note_Id = noteId.Value;
            }
            readAdditionsRow.Note = note;
            readAdditionsRow.EndEdit();

            DataSet.ReadAdditions.Rows.Add(readAdditionsRow);
        }

        /// <summary>
        /// Quietly does nothing when the read row or the parameter is null. Tariff, unit, prefix
        /// and billing period are set only when the parameter has them; otherwise the columns stay
        /// unset.
        /// </summary>
        private void AddNewReadDataRow(DataSet.ReadRow readRow, ParameterBase parameter)
        {
            if (readRow == null || parameter == null)
            {
                return;
            }
            var readDataRow = DataSet.ReadData.NewReadDataRow();
            readDataRow.BeginEdit();
            readDataRow.Read_Id = readRow.Id;
            readDataRow.Route_Id = DataRow.RouteRow.Id;
            readDataRow.Type = (byte)parameter.Type;
            readDataRow.Value = parameter.ValueToString();
            readDataRow.ValueType = (byte)parameter.ValueType;
            readDataRow.DevicePath = parameter.DevicePath;
            if (parameter.Tariff.HasValue)
            {
                readDataRow.Tariff = parameter.Tariff.Value;
            }
            if (parameter.Unit.HasValue)
            {
                readDataRow.Unit = (byte)parameter.Unit.Value;
            }
            if (parameter.Prefix.HasValue)
            {
                readDataRow.Prefix = (short)parameter.Prefix.Value;
            }

            if (parameter.BillingPeriodType.HasValue)
            {
                readDataRow.BillingPeriodType = (byte)parameter.BillingPeriodType.Value;
            }
            readDataRow.EndEdit();
            DataSet.ReadData.Rows.Add(readDataRow);
        }

        /// <summary>
        /// Quietly does nothing on null input. Optional event fields are copied only when present,
        /// and Duration is kept as whole seconds by truncation: 90.7 s is stored as 90.
        /// </summary>
        private void AddNewReadAlarmDataRow(DataSet.ReadRow readRow, IEvent alarm)
        {
            if (readRow == null || alarm == null)
            {
                return;
            }

            var alarmRow = DataSet.ReadAlarm.NewReadAlarmRow();
            alarmRow.BeginEdit();
            alarmRow.Read_Id = readRow.Id;
            alarmRow.ReadRow = readRow;
            alarmRow.Route_Id = DataRow.RouteRow.Id;
            alarmRow.Type = (int)alarm.Type;
            alarmRow.DevicePath = alarm.DevicePath;
            if (alarm.IsCurrent.HasValue)
            {
                alarmRow.IsCurrent = alarm.IsCurrent.Value;
            }
            alarmRow.IsDeviceAlarm = alarm.IsDeviceAlarm;
            alarmRow.IsService = alarm.IsService;
            alarmRow.Occurred = alarm.Occurred;
            if (alarm.IsStored.HasValue)
            {
                alarmRow.IsStored = alarm.IsStored.Value;
            }
            if (alarm.Count.HasValue)
            {
                alarmRow.Count = alarm.Count.Value;
            }
            if (alarm.Duration.HasValue)
            {
                alarmRow.Duration = (long)alarm.Duration.Value.TotalSeconds;
            }
            if (alarm.FirstOccurence.HasValue)
            {
                alarmRow.FirstOcurence = alarm.FirstOccurence.Value;
            }
            if (alarm.LastOccurence.HasValue)
            {
                alarmRow.LastOcurence = alarm.LastOccurence.Value;
            }
            if (alarm.Volume.HasValue)
            {
                alarmRow.Volume = alarm.Volume.Value;
            }

            alarmRow.EndEdit();
            DataSet.ReadAlarm.Rows.Add(alarmRow);
        }

        /// <summary>
        /// Clears the cached flags and counts, starts a new date stack and a new terminal, then
        /// runs the base update.
        /// </summary>
        public void DeleteReads()
        {
            HasReads = false;
            HasReadDeviceAlarm = false;
            HasReadDiagnosticAlarm = false;
            HasReadErrors = false;
            ReadDeviceCount = 0;
            ReadDeviceWithAlarmsCount = 0;
            ReadDeviceWithErrorsCount = 0;
            DateTimeReads = new Stack<DateTime>();
            CreateWmbusDevice();
            base.Update();
        }
    }

    /// <summary>
    /// Two keys are equal when the first four A-field bytes (as a UInt32), the manufacturer code
    /// and Hw all match. A-field bytes past index 3 are not compared.
    /// </summary>
    public class DeviceKey : IEquatable<DeviceKey>
    {
        public byte[] AField { get; private set; }
        public string MField { get; private set; }
        public byte Hw { get; private set; }

        private readonly uint _aField;

        public DeviceKey(TerminalDeviceBase device)
            : this(device.AField, device.ManufacturerCode, device.Hw)
        {

        }

        public DeviceKey(byte[] aField, string mField, byte hw)
        {
            Hw = hw;
            MField = mField;
            AField = aField;
            // BitConverter needs at least four bytes from index 0, reads them in machine byte
            // order, and throws on a shorter or null array.
            _aField = BitConverter.ToUInt32(aField, 0);
        }

        public override bool Equals(object obj)
        {
            return obj is DeviceKey && Equals(obj as DeviceKey);
        }

        public override int GetHashCode()
        {
            // Only the A-field number goes into the hash, so keys that differ only in manufacturer
            // code or Hw share a hash but are still unequal.
            return (int)_aField;
        }

        public bool Equals(DeviceKey other)
        {
            if (other == null)
            {
                return false;
            }
            if (_aField != other._aField)
            {
                return false;
            }
            if (MField != other.MField)
            {
                return false;
            }
            return Hw == other.Hw;
        }
    }
}
