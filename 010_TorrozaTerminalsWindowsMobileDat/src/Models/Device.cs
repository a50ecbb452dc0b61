/*
 * Wraps a dataset device row as a route element and keeps a terminal device object built from the
 * row's device type, radio number and AES key. Read and alarm flags live in nullable fields that
 * fall back to row columns until something sets them. Reads enter the dataset in two ways:
 * AddManualRead, or ReadRequestCompleted, which takes decoded reads from the terminal device and
 * writes Read, ReadData and ReadAlarm rows. DeleteReads resets the flags and replaces the terminal
 * device. Every new Read row takes its id from the Read table's first column seed, which is then
 * advanced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Reads;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Platforms.Cryptography;
using DateTime = System.DateTime;
using Torroza.Terminals.WindowsMobile.Database.Models;
using DataSet = Torroza.Terminals.WindowsMobile.Database.DataSet;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public class Device : RouteElement<DataSet.DeviceRow>
    {
        /// <summary>
        /// Shared by every Device. It is the second alarm filter in DecodeReadsAlreadyDecoded, so
        /// anything added here applies to all devices from the next decode on.
        /// </summary>
        public static AT.Models.Events.Types[] AvaibleAlarms = new AT.Models.Events.Types[] { };
        public static byte[] DefaultAes = new byte[16];

        /// <summary>
        /// Null means the row's HasReads column is used. Once set, later changes to the row are no
        /// longer seen.
        /// </summary>
        private bool? _hasReads;
        public override bool HasReads
        {
            get
            {
                if (!_hasReads.HasValue)
                {
                    return DataRow.HasReads;
                }
                else
                {
                    return _hasReads.Value;
                }
            }
            set
            {
                _hasReads = value;
            }
        }

        /// <summary>
        /// Falls back to the row's HasReadEvent column until set, the same column the diagnostic
        /// flag uses.
        /// </summary>
        private bool? _hasReadDeviceAlarm;
        public bool HasReadDeviceAlarm
        {
            get
            {
                if (!_hasReadDeviceAlarm.HasValue)
                {
                    return DataRow.HasReadEvent;
                }
                else
                {
                    return _hasReadDeviceAlarm.Value;
                }
            }
            set
            {
                _hasReadDeviceAlarm = value;
            }
        }

        private bool? _hasReadDiagnosticAlarm;
        public bool HasReadDiagnosticAlarm
        {
            get
            {
                if (!_hasReadDiagnosticAlarm.HasValue)
                {
                    return DataRow.HasReadEvent;
                }
                else
                {
                    return _hasReadDiagnosticAlarm.Value;
                }
            }
            set
            {
                _hasReadDiagnosticAlarm = value;
            }
        }

        /// <summary>
        /// Null means the row's HasReadErrors column decides. The shown code only ever sets this to
        /// false.
        /// </summary>
        private bool? _hasReadErrors;
        public bool HasReadErrors
        {
            get
            {
                if (!_hasReadErrors.HasValue)
                {
                    return DataRow.HasReadErrors;
                }
                else
                {
                    return _hasReadErrors.Value;
                }
            }
            set
            {
                _hasReadErrors = value;
            }
        }

        /// <summary>
        /// The setter discards its value, so the count is always 0 or 1 and follows
        /// HasReadDeviceAlarm alone.
        /// </summary>
        public override int ReadDeviceWithAlarmsCount
        {
            get
            {
                return HasReadDeviceAlarm ? 1 : 0;
            }
            set { }
        }

        /// <summary>
        /// Like the alarms count, this ignores assignments and reflects only HasReadErrors.
        /// </summary>
        public override int ReadDeviceWithErrorsCount
        {
            get
            {
                return HasReadErrors ? 1 : 0;
            }
            set { }
        }

        /// <summary>
        /// Replaced by CreateWmbusDevice; code that keeps a reference to the old object holds a
        /// disposed device after that.
        /// </summary>
        public TerminalDeviceBase WmbusDevice { get; set; }

        public MeterTypes MeterTypes
        {
            get
            {
                return (MeterTypes) DataRow.MeterType;
            }
        }

        public AT.Models.Devices.Types DeviceTypes
        {
            get
            {
                return (AT.Models.Devices.Types) DataRow.DeviceType;
            }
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
            get
            {
                return NodeTypes.PunktPomiarowy;
            }
        }

        public override string Name
        {
            get
            {
                return DataRow.SerialNumber;
            }
        }

        public string Adres
        {
            get
            {
                return DataRow.Adres;
            }
        }

        public override string Description
        {
            get
            {
                return DataRow.SerialNumber;
            }
        }

        public string LongDescription
        {
            get
            {
                return string.Format("{0} - {1}", DataRow.SerialNumber, Adres);
            }
        }

        public string Location
        {
            get
            {
                return DataRow.IsLocationNull() ? null : DataRow.Location;
            }
        }

        /// <summary>
        /// Only Read or NotRead come from here, chosen by HasReads; PartialRead and ErrorRead are
        /// never returned for a device.
        /// </summary>
        public override NodeStates State
        {
            get
            {
                return
                    HasReads ? NodeStates.Read :
                    NodeStates.NotRead;
            }
        }

        public int RadioNumber { get { return (int)DataRow.RadioNumber; } }

        /// <summary>
        /// Events in this list pass the first alarm filter even when not stored, and any kept one
        /// marks the read as a diagnostic alarm. LowBatteryState is also in the error list below.
        /// </summary>
        private readonly AT.Models.Events.Types[] _systemDeviceEvents = new AT.Models.Events.Types[]
        {
            AT.Models.Events.Types.DeviceRemoved,
            AT.Models.Events.Types.LowBatteryState
        };

        private readonly AT.Models.Events.Types[] _systemDeviceErrors = new AT.Models.Events.Types[]
        {
            AT.Models.Events.Types.LowBatteryState
        };

        /// <summary>
        /// One meter date is pushed for each decoded read, so the newest read date is on top.
        /// DeleteReads replaces the stack with an empty one.
        /// </summary>
        public Stack<DateTime> DateTimeReads;

        /// <summary>
        /// The terminal device is built at once, so a row whose device type gives no terminal
        /// device makes the constructor throw.
        /// </summary>
        public Device(RouteObject parent, DataSet.DeviceRow nodeRow)
            :
            base(parent, nodeRow)
        {
            DateTimeReads = new Stack<DateTime>();
            CreateWmbusDevice();
        }

        /// <summary>
        /// The old device is disposed before it is replaced, so any state it held, such as pending
        /// reads, is dropped.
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
        /// Builds a client-side device for the row's type with a new Aes instance and the row key,
        /// or null when the key column is null. A result that is not a TerminalDeviceBase throws.
        /// Any failure here, that one included, is replaced by a plain Exception naming the device
        /// type, and the inner exception is not kept.
        /// </summary>
        public TerminalDeviceBase GetWmbusDevice()
        {
            TerminalDeviceBase device = null;
            try
            {
                device = DeviceBase.GetDevice(SoftwareType.Client, (AT.Models.Devices.Types) DataRow.DeviceType, new Aes(),
                    DataRow.IsAesKeyNull() ? null : DataRow.AesKey) as TerminalDeviceBase;

                if (device == null)
                {
                    throw new NullReferenceException("Device is not Wmbus terminal");
                }

                device.RadioNumber = (uint) DataRow.RadioNumber;
                // Takes the first software version the device reports; the order of SupportedSw
                // decides which.
                device.Sw = device.SupportedSw.FirstOrDefault();
                if (!DataRow.IsAesKeyNull())
                {
                    device.AesKey = DataRow.AesKey;
                }
            }
            catch (Exception)
            {
                throw new Exception("Błąd tworzenia urządzenia (bk):" + DataRow.DeviceType);
            }
            return device;
        }
        /// <summary>
        /// Passing true forces a fresh terminal device even when the type is unchanged, for example
        /// after the AES key or radio number on the row was edited.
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
        /// Rebuilds the terminal device only when the row's device type no longer matches it, so
        /// edits to key or radio number are not applied here.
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
        /// Returns a new list, so changes to the list leave the row's children untouched.
        /// </summary>
        public List<DataSet.ReadRow> GetReads()
        {
            return new List<DataSet.ReadRow>(DataRow.GetReadRows());
        }

        /// <summary>
        /// Creates one Read row of the given type with both dates set to now and every alarm and
        /// error flag false. A ReadAdditions row is added only when there is a fault id, a note id
        /// or a non-empty note. The manufacturer number is stored as MeasurementDeviceNumber at
        /// path "1", and the value as Volume in m3 at path "1.1".
        /// </summary>
        public void AddManualRead(int? employeeId, int? faultId, int? noteId, ReadTypes readType, string note, string manufacturerNumber, decimal? manualReadValue)
        {
            DataSet.ReadRow readRow = GetNewReadRow(readType);

            #region readRow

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

            #endregion

            if (faultId.HasValue || noteId.HasValue || !string.IsNullOrEmpty(note))
            {
                AddNewReadAdditions(readRow, faultId, noteId, note);
            }

            if (!string.IsNullOrEmpty(manufacturerNumber))
            {
                AddNewReadDataRow(readRow,
                new Alphanumeric(AT.Models.Parameters.Types.MeasurementDeviceNumber,
                                 manufacturerNumber, "1"));
            }

            if (manualReadValue != null)
            {
                AddNewReadDataRow(readRow,
                new Numeric(AT.Models.Parameters.Types.Volume, manualReadValue.Value,
                            null, AT.Models.Parameters.Units.M3, "1.1", null));
            }

            // These set the cached flags, which then win over the row columns. Alarm flags left by
            // earlier decoded reads are cleared too.
            HasReads = true;
            HasReadDeviceAlarm = false;
            HasReadDiagnosticAlarm = false;
            HasReadErrors = false;

            base.Update();
        }

        /// <summary>
        /// Writes the decoded reads first and then calls the override Update, which calls
        /// base.Update again and rebuilds the device only if the type changed.
        /// </summary>
        public void ReadRequestCompleted(int? employeeId)
        {
            DecodeReadsAlreadyDecoded(employeeId);
            Update();
        }

        /// <summary>
        /// Without a terminal device nothing is written and base.Update is skipped. Otherwise each
        /// ReadData becomes its own Read row.
        /// </summary>
        private void DecodeReadsAlreadyDecoded(int? employeeId)
        {
            if (WmbusDevice == null)
            {
                return;
            }
            ReadData[] reads;

            try
            {
                reads = WmbusDevice.GetReads(DateTime.Now);
            }
            catch (Exception e)
            {
                e.ToString();
                throw;
            }

            // Sorting by read type makes row ids rise in ReadTypes order within one call.
            foreach (var readData in reads.OrderBy(ob => ob.Type))
            {
                #region read
                DataSet.ReadRow readRow = GetNewReadRow(readData.Type);

                #region readRow

                readRow.BeginEdit();

                if (employeeId.HasValue)
                {
                    readRow.Employee_Id = employeeId.Value;
                }

                readRow.MeterDate = readData.ReadDate;
                readRow.SystemDate = DateTime.Now;
                // A reading the device does not mark as sure is stored as uncertain.
                readRow.IsUncertain = !readData.SureReading;

                readRow.EndEdit();
                DateTimeReads.Push(readData.ReadDate);
                HasReads = true;
                #endregion

                #region parameters
                // Mute parameters are never stored; every other parameter becomes a ReadData row.
                foreach (var parameter in readData.Parameters.Where(e => e.Type != AT.Models.Parameters.Types.Mute))
                {
                    AddNewReadDataRow(readRow, parameter);
                }
                #endregion

                #region alarms
                // Only Alarm reads carry events. RSSI, AFC and manufacturer code are added to that
                // row even when there are no events.
                if (readData.Type == ReadTypes.Alarm)
                {
                    if (readData.Events != null && readData.Events.Any())
                    {
                        var result = readData.Events.ToArray();

                        #region result
                        // First filter: an alarm passes when IsStored is true, or when its type is
                        // a system event whatever IsStored says. A null IsStored counts as not
                        // stored. Example: DeviceRemoved with IsStored null passes here but is
                        // dropped by the second filter unless AvaibleAlarms holds it.
                        result =
                            result.Where(alarm => (alarm.IsStored != null && alarm.IsStored.Value) || _systemDeviceEvents.Contains(alarm.Type)).ToArray();
                        // Second filter: of those, keep only alarms that are in AvaibleAlarms or
                        // in the system error list. With AvaibleAlarms empty, only the battery
                        // error survives.
                        result =
                            result.Where(alarm => AvaibleAlarms.Contains(alarm.Type) || _systemDeviceErrors.Contains(alarm.Type)).ToArray();
                        #endregion

                        var resultList = result.ToList();
                        resultList.ForEach(alarm => AddNewReadAlarmDataRow(readRow, alarm));
                        // A device alarm is any kept alarm outside both system lists. A diagnostic
                        // alarm is any system event. The battery error appears in both system
                        // lists and so count as diagnostic.
                        readRow.HasDeviceAlarm = resultList.Any(a => !_systemDeviceEvents.Contains(a.Type) && !_systemDeviceErrors.Contains(a.Type));
                        readRow.HasDiagnosticAlarm = resultList.Any(a => _systemDeviceEvents.Contains(a.Type));
                        // The device flags are only ever raised here, never cleared, so one alarm
                        // read keeps them true until DeleteReads or AddManualRead resets them.
                        if (readRow.HasDeviceAlarm) HasReadDeviceAlarm = true;
                        if (readRow.HasDiagnosticAlarm) HasReadDiagnosticAlarm = true;
                    }

                    var rssi = this.WmbusDevice.Rssi;

                    if (rssi != null)
                    {
                        var numericValue = new Numeric(AT.Models.Parameters.Types.Rssi, this.WmbusDevice.Rssi.Value, null);
                        AddNewReadDataRow(readRow, numericValue);
                    }

                    var afc = this.WmbusDevice.Afc;
                    if (afc != null)
                    {
                        var numericValue = new Numeric(AT.Models.Parameters.Types.Afc, this.WmbusDevice.Afc.Value, null);
                        AddNewReadDataRow(readRow, numericValue);
                    }
                    var manufacturerCode = this.WmbusDevice.ManufacturerCode;
                    if (!string.IsNullOrEmpty(manufacturerCode))
                    {
                        // The manufacturer code is stored as the transmission device's manufacturer code.
                        var alphaValue = new Alphanumeric(AT.Models.Parameters.Types.TransmissionDeviceManufacturerCode, manufacturerCode, null);
                        AddNewReadDataRow(readRow, alphaValue);
                    }
                }

                #endregion

                #endregion
            }
            // Runs once, after every row for this batch has been added.
            base.Update();
        }

        /// <summary>
        /// The Read row is added to its table before it is returned, so callers edit a row that is
        /// already attached. Example: a seed of 10 gives id 10 and leaves the seed at 11 for the
        /// next row.
        /// </summary>
        private DataSet.ReadRow GetNewReadRow(ReadTypes readType)
        {
            var newRead = DataSet.Read.NewReadRow();
            newRead.BeginEdit();
            newRead.Id = (int) DataSet.Read.Columns[0].AutoIncrementSeed;
            newRead.ReadType_Id = (byte) readType;
            newRead.RouteRow = DataRow.RouteRow;
            newRead.DeviceRow = DataRow;
            newRead.SystemDate = DateTime.Now;
            newRead.HasDeviceAlarm = false;
            newRead.HasDiagnosticAlarm = false;
            newRead.IsUncertain = false;
            newRead.HasError = false;
            newRead.EndEdit();
            DataSet.Read.Rows.Add(newRead);
            this.DataSet.Read.Columns[0].AutoIncrementSeed = newRead.Id + 1;
            return newRead;
        }

        /// <summary>
        /// A null readRow throws here, while the data and alarm helpers below just return. Note is
        /// assigned even when it is null or empty.
        /// </summary>
        private void AddNewReadAdditions(DataSet.ReadRow readRow, int? faultId, int? noteId, string note)
        {
            if (readRow == null)
            {
                throw new ArgumentNullException("readRow");
            }

            var newReadAdditions = DataSet.ReadAdditions.NewReadAdditionsRow();
            newReadAdditions.BeginEdit();
            newReadAdditions.ReadRow = readRow;
            newReadAdditions.Route_Id = DataRow.RouteRow.Id;
            newReadAdditions.Read_Id = readRow.Id;
            if (faultId.HasValue) newReadAdditions.Fault_Id = faultId.Value;
            if (noteId.HasValue) newReadAdditions.Note_Id = noteId.Value;
            newReadAdditions.Note = note;
            newReadAdditions.EndEdit();
            DataSet.ReadAdditions.Rows.Add(newReadAdditions);
        }

        /// <summary>
        /// A null row or parameter is skipped without error. Value is stored as text, and the
        /// optional columns are filled only when the parameter has them.
        /// </summary>
        private void AddNewReadDataRow(DataSet.ReadRow readRow, ParameterBase parameter)
        {
            if (readRow == null || parameter == null)
            {
                return;
            }

            var newReadData = DataSet.ReadData.NewReadDataRow();
            newReadData.BeginEdit();
            newReadData.Read_Id = readRow.Id;
            newReadData.Route_Id = DataRow.RouteRow.Id;
            newReadData.Type = (byte) parameter.Type;
            newReadData.Value = parameter.ValueToString();
            newReadData.ValueType = (byte) parameter.ValueType;
            newReadData.DevicePath = parameter.DevicePath;

            if (parameter.Tariff != null)
            {
                newReadData.Tariff = parameter.Tariff.Value;
            }

            if (parameter.Unit != null)
            {
                newReadData.Unit = (byte) parameter.Unit.Value;
            }

            if (parameter.Prefix != null)
            {
                newReadData.Prefix = (short) parameter.Prefix.Value;
            }

            if (parameter.BillingPeriodType != null)
            {
                newReadData.BillingPeriodType = (byte) parameter.BillingPeriodType.Value;
            }

            newReadData.EndEdit();
            DataSet.ReadData.Rows.Add(newReadData);
        }

        /// <summary>
        /// The alarm row takes the read id and the route id from this device's route. Optional
        /// event fields are copied only when present.
        /// </summary>
        private void AddNewReadAlarmDataRow(DataSet.ReadRow readRow, IEvent alarm)
        {
            if (readRow == null || alarm == null)
            {
                return;
            }

            var newReadAlarm = DataSet.ReadAlarm.NewReadAlarmRow();
            newReadAlarm.BeginEdit();
            newReadAlarm.Read_Id = readRow.Id;
            newReadAlarm.ReadRow = readRow;
            newReadAlarm.Route_Id = DataRow.RouteRow.Id;

            newReadAlarm.Type = (int) alarm.Type;
            newReadAlarm.DevicePath = alarm.DevicePath;

            if (alarm.IsCurrent != null)
            {
                newReadAlarm.IsCurrent = alarm.IsCurrent.Value;
            }

            newReadAlarm.IsDeviceAlarm = alarm.IsDeviceAlarm;
            newReadAlarm.IsService = alarm.IsService;
            newReadAlarm.Occurred = alarm.Occurred;

            if (alarm.IsStored != null)
            {
                newReadAlarm.IsStored = alarm.IsStored.Value;
            }
            if (alarm.Count != null)
            {
                newReadAlarm.Count = alarm.Count.Value;
            }
            if (alarm.Duration != null)
            {
                // Stores whole seconds: the cast truncates, so 90.7 seconds becomes 90.
                newReadAlarm.Duration = (long) alarm.Duration.Value.TotalSeconds;
            }
            if (alarm.FirstOccurenceStartDate != null)
            {
                newReadAlarm.FirstOcurence = alarm.FirstOccurenceStartDate.Value;
            }
            if (alarm.LastOccurenceStartDate != null)
            {
                newReadAlarm.LastOcurence = alarm.LastOccurenceStartDate.Value;
            }

            if (alarm.Volume != null)
            {
                newReadAlarm.Volume = alarm.Volume.Value;
            }

            newReadAlarm.EndEdit();
            DataSet.ReadAlarm.Rows.Add(newReadAlarm);
        }

        /// <summary>
        /// Clears the cached flags, which then override the row columns, resets the counts, and
        /// starts a new date stack. It also rebuilds the terminal device, discarding anything the
        /// old one held.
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
}
