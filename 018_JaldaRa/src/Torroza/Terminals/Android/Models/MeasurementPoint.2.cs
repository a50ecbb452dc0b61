/*
 * Builds a measurement point from one device row of the DataSetIS dataset, or creates a new device
 * row in that dataset from an existing point. The row-based constructor chooses a read kind from
 * the meter type and PARAM1, then for each child read row adds a base read, any logged history
 * reads and any device type mismatch. Each failing read row becomes one entry in the error list,
 * and the constructor carries on with the next row. The copying constructor fills a fresh row from
 * another point, route and address node, then appends it to the Device table. The private helpers
 * decode history byte blocks into logged reads and map meter types to measured values and back.
 */
using JaldaRa.Parametry;
using Torroza.Models.Models.Errors;
using Torroza.Models.Reads;
using IRead = Torroza.Models.Reads.IRead;
using Helper = AT.Models.Devices.Helper;
using Torroza.Models.Routes;
using Torroza.Terminal.Android.Enum;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using AT.Models.Devices;
using AT.Models.Reads;
using Torroza.Terminals.Android.Classes;
using Torroza.Terminals.Android.Devices;
using Torroza.Terminals.Android.Properties;
using Error = Torroza.Terminals.Android.Classes.Error;

namespace Torroza.Terminals.Android.Models
{
    /// <summary>
    ///     Punkt pomiarowy
    /// </summary>
    public class MeasurementPoint : DataRowModelBase<DataSetIS.DeviceRow>, IMeasurementPoint, IWmbusDevice, IDevice, IErrors
    {
        #region Propertise

        /// <summary>
        ///     Kultura w którym zdekodowane zostaną dane
        /// </summary>
        public CultureInfo ConvertCulture = CultureInfo.InvariantCulture;

        /// <summary>
        ///     Kolekcja wszystkich niepowodzeń
        /// </summary>
        private List<IError> _errors = new List<IError>();

        /// <summary>
        ///     Kolekcja błędnych rozpoznań numerów radiowych
        /// </summary>
        private List<IDeviceInconsistency> _deviceInconsistences = new List<IDeviceInconsistency>();

        /// <summary>
        ///     Kolekcja niepowodzeń
        /// </summary>
        public IEnumerable<IError> Errors => _errors;

        /// <summary>
        /// Holds at most one entry per radio number, because AddDeviceInconsistency drops any later
        /// mismatch for a number already stored.
        /// </summary>
        public IEnumerable<IDeviceInconsistency> DeviceInconsistences => _deviceInconsistences;

        /// <summary>
        ///     Zwraca true, jeśli wystąpiły niepowodzenia
        /// </summary>
        public bool HasErrors => Errors != null && Errors.Any();

        /// <summary>
        /// Both lists are created at declaration and again in the row-based constructor, so the
        /// null check only matters if something clears them.
        /// </summary>
        public bool HasDeviceInconsistences => DeviceInconsistences != null && DeviceInconsistences.Any();

        /// <summary>
        ///     Nazwa punktu pomiarowego
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Numer radiowy
        /// </summary>
        public UInt32 RadioNumber { get; set; }

        /// <summary>
        ///     Typ urządzenia
        /// </summary>
        public AT.Models.Devices.Types Type { get; set; }

        /// <summary>
        ///     Model urządzenia
        /// </summary>
        public Enum Model { get; set; }

        /// <summary>
        ///     Rodzaj pomiaru
        /// </summary>
        public MeasuredValue MeasuredValue { get; set; }

        /// <summary>
        ///     Numer licznika
        /// </summary>
        public string MeterNumber { get; set; }

        /// <summary>
        ///     Węzeł w strukturze drzewa
        /// </summary>
        public IAddressNode AddressNode { get; set; }

        /// <summary>
        ///     Lokalizacja
        /// </summary>
        public LocationTypes Location { get; set; }

        /// <summary>
        ///     Klucz dla licznika AES
        /// </summary>
        public byte[] AesKey { get; set; }

        /// <summary>
        ///     Odczyty
        /// </summary>
        public ICollection<IRead> Reads { get; set; }

        /// <summary>
        ///     Informacja, czy jest to punkt pomiarowy głównego wodomierza
        /// </summary>
        public bool MainMeter { get; set; }

        /// <summary>
        ///     Uwagi
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Neither constructor here assigns the coordinates, so they stay null unless a caller sets
        /// them.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }

        /// <summary>
        ///     Punkt pomiarowy głównego wodomierza (pole jest wypełniane, kiedy MainMeter jest prawdą)
        /// </summary>
        public IMeasurementPoint MainMeasurementPoint { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        ///     Inicjalizuje nową instancję klasy <see cref="MeasurementPoint" />
        ///     Na podstawie wiersza z bazy danych AirTools
        /// </summary>
        /// <param name="deviceRow">Wiersz z tabeli urządzenia</param>
        /// <param name="addressNode">Węzeł drzewa do którego urządzenie będzie przypisane</param>
        public MeasurementPoint(DataSetIS.DeviceRow deviceRow, IAddressNode addressNode)
            : base(deviceRow)
        {
            // The field initializers already set these three values; the row-based constructor
            // sets them again before any read is parsed.
            ConvertCulture = CultureInfo.InvariantCulture;
            _errors = new List<IError>();
            _deviceInconsistences = new List<IDeviceInconsistency>();
            AddressNode = addressNode;
            // TYP_URZ is cast straight to the enum, so a stored value with no matching member
            // keeps its number and no error is raised.
            Type = (AT.Models.Devices.Types)deviceRow.TYP_URZ;
            // A null PARAM1 counts as 0. For a water meter this gives ColdWaterVolume, and any
            // nonzero PARAM1 (for example 1) gives HotWaterVolume. An unknown meter type throws
            // here, outside any try, so the exception leaves the constructor.
            MeasuredValue = GetMeasuredValue((MeterTypes)deviceRow.TYP_MIERNIKA, deviceRow.IsPARAM1Null() == true ? 0 : deviceRow.PARAM1);
            RadioNumber = deviceRow.NR_RADIOWY;
            AesKey = deviceRow.AES;
            Comments = deviceRow.IsUWAGINull() != true
                    ? deviceRow.UWAGI
                    : "";
            Reads = new List<IRead>();
            // Only water, heat cost allocator and heat meter points load reads; a GasVolume point
            // keeps an empty Reads list.
            if (MeasuredValue == MeasuredValue.ColdWaterVolume || MeasuredValue == MeasuredValue.HotWaterVolume)
            {
                var readWatermeterRows = deviceRow.GetReadWatermeterRows().ToList();
                foreach (var readWatermeterRow in readWatermeterRows)
                {
                    try
                    {
                        // The type check runs only when the manufacturer code, SOFT, overlay type
                        // and device type are all present. If TypeHelper returns null for the
                        // factor-based type, no comparison is made.
                        if (readWatermeterRow.IsKOD_PRODUCENTANull() != true && readWatermeterRow.IsSOFTNull() != true && readWatermeterRow.IsTYP_NAKŁADKINull() != true && readWatermeterRow.IsTYP_URZNull() != true)
                        {
                            var typeByFactor = TypeHelper.GetDeviceType(readWatermeterRow.KOD_PRODUCENTA, readWatermeterRow.TYP_NAKŁADKI.Value, readWatermeterRow.SOFT.Value);
                            var typeByDevice = readWatermeterRow.IsTYP_URZNull() == false ? (AT.Models.Devices.Types?)readWatermeterRow.TYP_URZ : null;
                            if (typeByDevice != null && typeByFactor != null)
                            {
                                if (typeByDevice != typeByFactor)
                                {
                                    // Uses the read row's own radio number, and .Value throws on a
                                    // null one. That exception lands in the catch blocks below, so
                                    // the row is logged as an error and no read is added for it.
                                    AddDeviceInconsistency(readWatermeterRow.NR_RADIOWY.Value, typeByDevice.Value, typeByFactor.Value);
                                }
                            }
                        }

                        // The base read is added before the logged history is parsed, so a later
                        // failure in the same row still leaves this read in Reads.
                        var read = new ReadWatermeter(readWatermeterRow, this);
                        Reads.Add(read);
                        // History is decoded only when the manufacturer code, SOFT and overlay
                        // type are present and at least one of HIST_OBJ and OBJ_MIESIĘCZNA is
                        // non-null.
                        if (readWatermeterRow.IsKOD_PRODUCENTANull() != true &&
                            readWatermeterRow.IsSOFTNull() != true && readWatermeterRow.IsTYP_NAKŁADKINull() != true)
                        {
                            if (readWatermeterRow.IsHIST_OBJNull() != true ||
                                readWatermeterRow.IsOBJ_MIESIĘCZNANull() != true)
                            {
                                GetWaterMeterLoggedReads(readWatermeterRow);
                            }
                        }
                    }
                    catch (ParseRowException e)
                    {
                        // A ParseRowException is stored with its message only; any other
                        // exception, below, is also kept as the inner exception. Each error is
                        // keyed by the upper-cased table name and the device row ID.
                        _errors?.Add(new Error(Resources.AT_TableWatermeterReads?.ToUpper(), deviceRow.ID, e.Message, null));
                    }
                    catch (Exception e)
                    {
                        _errors?.Add(new Error(Resources.AT_TableWatermeterReads?.ToUpper(), deviceRow.ID, e.Message, e));
                    }
                }
            }
            else if (MeasuredValue == MeasuredValue.HeatEnergyCosts)
            {
                foreach (var readHeatCostAllocatorRow in deviceRow.GetReadHeatCostAllocatorRows().ToList())
                {
                    try
                    {
                        // SOFT values 1 and 4 mark the row as multiFunction, which only stops the
                        // monthly logged read below.
                        var multiFunction = (readHeatCostAllocatorRow.IsSOFTNull() != true && (readHeatCostAllocatorRow.SOFT == 1 ||
                                                                                               readHeatCostAllocatorRow.SOFT == 4));
                        // Same type consistency check as for water meter rows, using the heat cost
                        // allocator row's columns.
                        if (readHeatCostAllocatorRow.IsKOD_PRODUCENTANull() != true &&
                            readHeatCostAllocatorRow.IsSOFTNull() != true && readHeatCostAllocatorRow.IsTYP_NAKŁADKINull() != true && readHeatCostAllocatorRow.IsTYP_URZNull() != true)
                        {
                            var typeByFactor = TypeHelper.GetDeviceType(readHeatCostAllocatorRow.KOD_PRODUCENTA, readHeatCostAllocatorRow.TYP_NAKŁADKI.Value, readHeatCostAllocatorRow.SOFT.Value);
                            var typeByDevice = readHeatCostAllocatorRow.IsTYP_URZNull() == false ? (AT.Models.Devices.Types?)readHeatCostAllocatorRow.TYP_URZ : null;
                            if (typeByDevice != null && typeByFactor != null)
                            {
                                if (typeByDevice != typeByFactor)
                                {
                                    AddDeviceInconsistency(readHeatCostAllocatorRow.NR_RADIOWY.Value, typeByDevice.Value,
                                        typeByFactor.Value);
                                }
                            }
                        }

                        // As with water meters, the base read is added first and survives a
                        // failure in the logged reads that follow.
                        var read = new ReadHeatCostAllocator(readHeatCostAllocatorRow, this);
                        Reads.Add(read);
                        if (readHeatCostAllocatorRow.IsKOD_PRODUCENTANull() != true &&
                            readHeatCostAllocatorRow.IsSOFTNull() != true)
                        {
                            // Holds the yearly logged read, if one is made, so the monthly check
                            // can look at how many data entries it produced.
                            ReadHeatCostAllocatorLogged readHeatCost = null;
                            if (readHeatCostAllocatorRow.IsPOMIAR_POPRZEDNI_OKRESNull() != true)
                            {
                                readHeatCost = new ReadHeatCostAllocatorLogged(readHeatCostAllocatorRow, this, BillingPeriodType.Year);
                                Reads.Add(readHeatCost);
                            }
                            // The monthly read is added only when the monthly column is present,
                            // the row is not multiFunction, and the yearly read is missing or
                            // holds at most one entry. With a yearly Data.Count of 3 the monthly
                            // read is skipped; with a count of 1 both are added.
                            if (readHeatCostAllocatorRow.IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRESNull() != true && !multiFunction)
                            {
                                if (readHeatCost == null || readHeatCost.Data.Count <= 1)
                                {
                                    readHeatCost = new ReadHeatCostAllocatorLogged(readHeatCostAllocatorRow, this, BillingPeriodType.Month);
                                    Reads.Add(readHeatCost);
                                }
                            }
                            // Runs whenever the manufacturer code and SOFT are present, whether or
                            // not a yearly or monthly read was added.
                            GetHeatCostAllocatorLoggedReads(readHeatCostAllocatorRow);
                        }
                    }
                    catch (ParseRowException e)
                    {
                        _errors?.Add(new Error(Resources.AT_TableHeatDivisorReads?.ToUpper(), deviceRow.ID, e.Message, null));
                    }
                    catch (Exception e)
                    {
                        _errors?.Add(new Error(Resources.AT_TableHeatDivisorReads?.ToUpper(), deviceRow.ID, e.Message, e));
                    }
                }
            }
            else if (MeasuredValue == MeasuredValue.HeatEnergyConsumption)
            {
                // Each heat meter row can give up to four reads: heat, cooling, last month and
                // selected date.
                foreach (var readHeatMeterRow in deviceRow.GetReadHeatMeterRows().ToList())
                {
                    try
                    {
                        if (readHeatMeterRow.IsKOD_PRODUCENTANull() != true && readHeatMeterRow.IsSOFTNull() != true && readHeatMeterRow.IsTYP_NAKŁADKINull() != true && readHeatMeterRow.IsTYP_URZNull() != true)
                        {
                            var typeByFactor = TypeHelper.GetDeviceType(readHeatMeterRow.KOD_PRODUCENTA, readHeatMeterRow.TYP_NAKŁADKI.Value, readHeatMeterRow.SOFT.Value);
                            var typeByDevice = readHeatMeterRow.IsTYP_URZNull() == false ? (AT.Models.Devices.Types?)readHeatMeterRow.TYP_URZ : null;
                            if (typeByDevice != null && typeByFactor != null)
                            {
                                if (typeByDevice != typeByFactor)
                                {
                                    AddDeviceInconsistency(readHeatMeterRow.NR_RADIOWY.Value, typeByDevice.Value, typeByFactor.Value);
                                }
                            }
                        }

                        // The heat read is always added; the cooling read below is added only when
                        // the cooling energy column is non-null.
                        var read = new ReadHeatMeter(readHeatMeterRow, this, HeatMeterReadTypes.HeatMeasurement);
                        Reads.Add(read);
                        if (readHeatMeterRow.IsPOMIAR_ENERGIA_CHLODUNull() != true)
                        {
                            var coolingRead = new ReadHeatMeter(readHeatMeterRow, this, HeatMeterReadTypes.CoolingMeasurement);
                            Reads.Add(coolingRead);
                        }
                        // Logged heat reads need the manufacturer code and SOFT but, unlike the
                        // check above, not the overlay type.
                        if (readHeatMeterRow.IsKOD_PRODUCENTANull() != true && readHeatMeterRow.IsSOFTNull() != true)
                        {
                            if (readHeatMeterRow.IsENERGIA_OSTATNI_MIESIĄCNull() != true)
                            {
                                // The boolean picks the last-month value (true) or the
                                // selected-date value (false) from the same row.
                                var readHeat = new ReadHeatMeterLogged(readHeatMeterRow, this, true);
                                Reads.Add(readHeat);
                            }
                            if (readHeatMeterRow.IsENERGIA_WYBRANA_DATANull() != true)
                            {

                                var readHeat = new ReadHeatMeterLogged(readHeatMeterRow, this, false);
                                Reads.Add(readHeat);
                            }
                        }
                    }
                    catch (ParseRowException e)
                    {
                        _errors?.Add(new Error(Resources.AT_TableHeatMeterReads?.ToUpper(), deviceRow.ID, e.Message, null));
                    }
                    catch (Exception e)
                    {
                        _errors?.Add(new Error(Resources.AT_TableHeatMeterReads?.ToUpper(), deviceRow.ID, e.Message, e));
                    }
                }
            }

            // Model and Name are set after every read is built, so the reads above received this
            // instance while both were still unset. MODEL_URZ is cast to byte before the lookup.
            Model = Helper.GetTypeModel(Type, (byte)deviceRow.MODEL_URZ);
            // The name is the radio number as text, for example "1234".
            Name = $"{deviceRow.NR_RADIOWY}";
        }

        /// <summary>
        /// Copies another point into a new Device row made from the dataset, filling its columns
        /// and linking it to the route and address node. Reads are not copied.
        /// </summary>
        public MeasurementPoint(Route route, IMeasurementPoint measurementPointToAdd, IAddressNode addressNode, DataSetIS dataSet)
            : base(dataSet.Device.NewDeviceRow())
        {
            // The row has already been created by the base call when these checks run; a failed
            // check throws before the row is added to the table.
            if (measurementPointToAdd == null)
            {
                throw new ArgumentNullException(nameof(measurementPointToAdd));
            }
            if (route == null)
            {
                throw new ArgumentNullException(nameof(route));
            }
            if (addressNode == null)
            {
                throw new ArgumentNullException(nameof(addressNode));
            }

            AddressNode = addressNode;
            Name = measurementPointToAdd.Name;
            RadioNumber = measurementPointToAdd.RadioNumber;
            Type = measurementPointToAdd.Type;
            MeasuredValue = measurementPointToAdd.MeasuredValue;
            MeterNumber = measurementPointToAdd.MeterNumber;
            Location = measurementPointToAdd.Location;
            Model = measurementPointToAdd.Model;
            MainMeter = measurementPointToAdd.MainMeter;
            Comments = measurementPointToAdd.Comments;
            // Starts with an empty collection; the source point's reads are left behind.
            Reads = new System.Collections.ObjectModel.Collection<IRead>();

            Row.NR_RADIOWY = RadioNumber;
            // GetMeterType maps both water values to Water, so PARAM1 must hold the hot/cold
            // choice: 0 for cold, 1 for hot. Reading the row back through GetMeasuredValue then
            // gives the same MeasuredValue again.
            Row.TYP_MIERNIKA = (byte)GetMeterType(MeasuredValue);
            if (MeasuredValue == MeasuredValue.ColdWaterVolume)
            {
                Row.PARAM1 = 0;
            }
            else if (MeasuredValue == MeasuredValue.HotWaterVolume)
            {
                Row.PARAM1 = 1;
            }
            // The model is turned back into the stored column through the Helper.GetTypeModel
            // overload that takes the type and the model.
            Row.MODEL_URZ = Helper.GetTypeModel(Type, Model);
            Row.LOKALIZACJA = (byte)Location;
            Row.TYP_URZ = (short)Type;
            Row.RouteRow = route.Row;
            Row.TRASA = route.Row.ID;
            // A building node sets BUDYNEK and a local node sets LOKAL. A staircase sets BUDYNEK
            // from its parent, but only if that parent is an AddressNodeBuilding. Any other node
            // type leaves both columns unset.
            if (addressNode.Type == AddressNodeTypes.Building)
            {
                Row.BUDYNEK = ((AddressNodeBuilding)addressNode).Row.ID;
            }
            else if (addressNode.Type == AddressNodeTypes.Local)
            {
                Row.LOKAL = ((AddressNodePlace)addressNode).Row.ID;
            }
            else if (addressNode.Type == AddressNodeTypes.Staircase)
            {
                var building = addressNode.Parent as AddressNodeBuilding;
                if (building != null)
                {
                    Row.BUDYNEK = building.Row.ID;
                }
            }
            Row.UWAGI = Comments;
            Row.AES = measurementPointToAdd.AesKey;
            // The row joins the Device table only after all its columns are filled.
            dataSet.Device.Rows.Add(Row);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Decodes the first 16 bytes of HIST_POM_MC into eight 16-bit values with the low byte
        /// first, indexed 0 to 7. For example, bytes 0x10 and 0x02 give 0x0210 = 528 at index 0.
        /// </summary>
        private void GetHeatCostAllocatorLoggedReads(DataSetIS.ReadHeatCostAllocatorRow readRow)
        {
            // An array shorter than 16 bytes throws IndexOutOfRangeException, which the
            // constructor records as an error for that row.
            if (readRow.IsHIST_POM_MCNull() != true)
            {
                var bHistPomMc = readRow.HIST_POM_MC;
                for (var addrHistPomMc = 0; addrHistPomMc < 16; addrHistPomMc += 2)
                {
                    var readHeat = new ReadHeatCostAllocatorLogged(readRow, this, addrHistPomMc / 2, bHistPomMc[addrHistPomMc] & 0xffu | (bHistPomMc[addrHistPomMc + 1] & 0xffu) << 8);
                    Reads.Add(readHeat);
                }
            }
        }

        /// <summary>
        /// Picks a decoder from the device that the manufacturer code, overlay type and SOFT
        /// describe. OMS and APT_WMBUS_NA_1 devices read fixed 8-byte records, is16 devices read a
        /// text history, and the rest read a text history or the monthly volumes. Each path adds
        /// ReadWatermeterLogged entries to Reads.
        /// </summary>
        private void GetWaterMeterLoggedReads(DataSetIS.ReadWatermeterRow readRow)
        {
            // Without the overlay type or SOFT no device can be built, so the method adds nothing.
            if (readRow.IsTYP_NAKŁADKINull() || readRow.TYP_NAKŁADKI == null || readRow.IsSOFTNull() || readRow.SOFT == null)
            {
                return;
            }

            // A null device means the factory knows no matching device, and no history is added.
            var device = JaldaRa.Urzadzenia.Urządzenie.UtwórzUrządzenie(readRow.KOD_PRODUCENTA, (byte)readRow.TYP_NAKŁADKI.Value, (byte)readRow.SOFT.Value);
            if (device == null)
            {
                return;
            }

            // The meter serial number, or null, is passed to every logged read made below.
            long? sn = readRow.IsNR_MIERNIKANull() != true ? readRow.NR_MIERNIKA : (long?)null;
            if (device.isOms() || device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.APT_WMBUS_NA_1)
            {
                if (readRow.IsHIST_OBJNull() != true)
                {
                    var bHistObj = readRow.HIST_OBJ;
                    // The pulse setting is decoded into the device before any volume is decoded; a
                    // null column is treated as 0.
                    var bImpulsowanie = readRow.IsIMPULSOWANIENull() == true ? (byte)0 : Convert.ToByte(readRow.IMPULSOWANIE);
                    device.TypImpulsowania = JaldaRa.Rejestry.Impulsowanie.DekodujRejestr(bImpulsowanie);
                    var recordField = new byte[4];
                    // HIST_OBJ holds 8-byte records: a 4-byte date followed by a 4-byte volume.
                    // The record count is Length / 8, so a 20-byte array yields 2 records and its
                    // last 4 bytes are ignored. recordField is reused, and each Array.Copy overwrites
                    // all four of its bytes.
                    for (var i = 0; i < (bHistObj.Length / 8); i++)
                    {
                        Array.Copy(bHistObj, i * 8, recordField, 0, recordField.Length);
                        JaldaRa.Parametry.Parametr tmpParam = new JaldaRa.Parametry.Parametr2DateF4B(device, 128, recordField);
                        // A record whose date fails to decode is skipped whole. One whose volume
                        // fails is skipped too, but later records are still read.
                        if (tmpParam.BłądDekodowania != true)
                        {
                            var histDate = (DateTime)tmpParam.Wartość;

                            // decode Volume
                            Array.Copy(bHistObj, i * 8 + 4, recordField, 0, recordField.Length);
                            tmpParam = new JaldaRa.Parametry.ParametrObjętość(device, 144, recordField);
                            if (tmpParam.BłądDekodowania != true)
                            {
                                // The decoded value is converted with ConvertCulture, which is the
                                // invariant culture unless a caller changes it.
                                var read = new ReadWatermeterLogged(this, Convert.ToDecimal(tmpParam.Wartość, ConvertCulture), sn, histDate);
                                Reads.Add(read);
                            }
                        }
                    }
                    // For these device kinds OBJ_MIESIĘCZNA is never read, even when HIST_OBJ is
                    // null.
                    return;
                }
            }
            else
            {
                if (device.is16())
                {
                    if (readRow.IsHIST_OBJNull() != true)
                    {
                        var bImpulsowanie = readRow.IsIMPULSOWANIENull() == true ? (byte)0 : Convert.ToByte(readRow.IMPULSOWANIE);
                        device.TypImpulsowania = JaldaRa.Rejestry.Impulsowanie.DekodujRejestr(bImpulsowanie);
                        // This decoder needs the overlay time as its reference date. Without it a
                        // ParseRowException is thrown, and the base read added by the constructor
                        // is kept.
                        var decodeHist = new JaldaRa.Parametry.Parametr2CapacityHistoryXXB(device, 127, readRow.HIST_OBJ);
                        if (readRow.IsCZAS_NAKLADKINull() != true && readRow.CZAS_NAKLADKI != null)
                            decodeHist.setDateTime((DateTime)readRow.CZAS_NAKLADKI);
                        else
                            throw new ParseRowException(Resources.AT_NoDateForOverlay);

                        // Each non-empty line reads as "date - volume unit". The date text is
                        // parsed with the current culture, and only the first word after " - " is
                        // kept as the volume. For example, "<date> - 12.345 m3" gives 12.345.
                        foreach (string historyLine in decodeHist.ToString().Split('\n'))
                        {
                            // Any() skips only empty lines, such as the one after a trailing
                            // newline; a line without " - " would fail at parts[1].
                            if (historyLine.Any())
                            {
                                var parts = Regex.Split(historyLine, " - ");
                                var date = Convert.ToDateTime(parts[0]);
                                var volume = parts[1].Split(' ')[0];
                                var read = new ReadWatermeterLogged(this, Convert.ToDecimal(volume, ConvertCulture), sn, date);
                                Reads.Add(read);
                            }
                        }
                        return;
                    }
                }
                else
                {
                    if (readRow.IsHIST_OBJNull() != true)
                    {
                        // AT_WMBUS_04 must have its pulse setting decoded first. If IMPULSOWANIE
                        // is missing, the row fails with a message that includes its radio number.
                        if (device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.AT_WMBUS_04)
                        {
                            if (readRow.IsIMPULSOWANIENull() != true && readRow.IMPULSOWANIE != null)
                            {
                                var impulsowanie = Convert.ToByte(readRow.IMPULSOWANIE.Value);
                                device.DekodujParametr(18, new[] { impulsowanie });
                            }
                            else
                            {
                                throw new ParseRowException(string.Format(Resources.AT_NoPulsingForOverlay, readRow.NR_RADIOWY));
                            }
                        }

                        // The device date register is set from the overlay time if present,
                        // otherwise from the read date. If both are missing the row fails.
                        if (readRow.IsCZAS_NAKLADKINull() != true)
                        {
                            device.DodajParametrDoZapisu(device.RejestrDaty, Convert.ToDateTime(readRow.CZAS_NAKLADKI));
                        }
                        else if (readRow.IsDATA_ODCZYTUNull() != true)
                        {
                            device.DodajParametrDoZapisu(device.RejestrDaty, Convert.ToDateTime(readRow.DATA_ODCZYTU));
                        }
                        else
                        {
                            throw new ParseRowException(Resources.AT_NoReadDateAndOverlayDate);
                        }

                        string history;
                        // Dekodowanie historii odczytów AT_WMBUS_01 i 07
                        if (device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.AT_WMBUS_01 || device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.AT_WMBUS_07)
                        {
                            // AT_WMBUS_01 and AT_WMBUS_07 use the 49-byte history decoder, which
                            // here gets no reference date or explicit decode call.
                            history = new JaldaRa.Parametry.ParametrHistoriaObjętości49B(device, 6, readRow.HIST_OBJ).ToString();
                        }
                        else // Dekodowanie historii odczytów dla pozostałych
                        {
                            // The generic decoder needs its reference date set and DekodujWartość
                            // called before ToString produces the history text.
                            var tmpHist = new JaldaRa.Parametry.ParametrHistoriaObjętości(device, 6, readRow.HIST_OBJ);

                            if (readRow.IsCZAS_NAKLADKINull() != true && readRow.CZAS_NAKLADKI != null)
                                tmpHist.setDateTime((DateTime)readRow.CZAS_NAKLADKI);
                            else if (readRow.IsDATA_ODCZYTUNull() != true && readRow.DATA_ODCZYTU != null)
                                tmpHist.setDateTime((DateTime)readRow.DATA_ODCZYTU);
                            else
                                throw new ParseRowException(Resources.AT_NoReadDateAndOverlayDate);

                            tmpHist.DekodujWartość(readRow.HIST_OBJ);
                            history = tmpHist.ToString();
                        }

                        foreach (var historyLine in history.Split('\n'))
                        {
                            // Lines of five characters or fewer are skipped here, while the is16
                            // branch skips only empty lines.
                            if (historyLine.Count() > 5)
                            {
                                var parts = Regex.Split(historyLine, " - ");
                                var date = Convert.ToDateTime(parts[0]);
                                var volume = parts[1].Split(' ')[0];
                                var read = new ReadWatermeterLogged(this, Convert.ToDecimal(volume, ConvertCulture), sn, date);
                                Reads.Add(read);
                            }
                        }
                        // Once HIST_OBJ has been decoded, the monthly volumes are ignored even if
                        // OBJ_MIESIĘCZNA is also present.
                        return;
                    }
                    // Reached only when HIST_OBJ is null, so monthly volumes are the fallback
                    // history for these devices.
                    if (readRow.IsOBJ_MIESIĘCZNANull() != true)
                    {
                        if (device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.AT_WMBUS_04)
                        {
                            if (readRow.IsIMPULSOWANIENull() != true && readRow.IMPULSOWANIE != null)
                            {
                                var impulsowanie = Convert.ToByte(readRow.IMPULSOWANIE);
                                device.DekodujParametr(18, new[] { impulsowanie });
                            }
                            else
                                throw new ParseRowException(string.Format(Resources.AT_NoPulsingForOverlay, readRow.NR_RADIOWY));
                        }
                        // volume is reassigned inside the loop below. That does not change the
                        // iteration, because Split has already produced the array being walked.
                        var volume = new JaldaRa.Parametry.ParametrObjętośćMiesięczna(device, 5, readRow.OBJ_MIESIĘCZNA).ToString();
                        foreach (string historyLine in volume.Split('\n'))
                        {
                            if (historyLine.Count() > 5)
                            {
                                var parts = Regex.Split(historyLine, " - ");
                                var date = Convert.ToDateTime(parts[0]);
                                volume = parts[1].Split(' ')[0];
                                var read = new ReadWatermeterLogged(this, Convert.ToDecimal(volume, ConvertCulture), sn, date);
                                Reads.Add(read);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the stored meter type to a measured value. For Water, PARAM1 0 gives cold water and
        /// any other value gives hot water, so 2 also counts as hot. An unknown type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private MeasuredValue GetMeasuredValue(MeterTypes meterType, int param1)
        {
            switch (meterType)
            {
                case MeterTypes.Gas:
                    return MeasuredValue.GasVolume;
                case MeterTypes.Heat:
                    return MeasuredValue.HeatEnergyConsumption;
                case MeterTypes.HeatCostAllocator:
                    return MeasuredValue.HeatEnergyCosts;
                case MeterTypes.Water:
                    if (param1 == 0)
                    {
                        return MeasuredValue.ColdWaterVolume;
                    }
                    else
                    {
                        return MeasuredValue.HotWaterVolume;
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(meterType));
            }
        }

        /// <summary>
        /// Reverses GetMeasuredValue, but both water values become Water, so the hot/cold choice
        /// has to be stored separately in PARAM1.
        /// </summary>
        private MeterTypes GetMeterType(MeasuredValue measuredValue)
        {
            switch (measuredValue)
            {
                case MeasuredValue.ColdWaterVolume:
                    return MeterTypes.Water;
                case MeasuredValue.HotWaterVolume:
                    return MeterTypes.Water;
                case MeasuredValue.GasVolume:
                    return MeterTypes.Gas;
                case MeasuredValue.HeatEnergyConsumption:
                    return MeterTypes.Heat;
                case MeasuredValue.HeatEnergyCosts:
                    return MeterTypes.HeatCostAllocator;
                default:
                    throw new ArgumentOutOfRangeException(nameof(measuredValue));
            }
        }

        /// <summary>
        /// Records a device type mismatch only the first time a radio number is seen, so later
        /// mismatches for the same number are dropped even if their types differ. The stored type
        /// is passed to the DeviceInconsistency constructor after the expected type, the reverse of
        /// this method's parameter order.
        /// </summary>
        private void AddDeviceInconsistency(uint radioNumber, AT.Models.Devices.Types iss, AT.Models.Devices.Types shouldBe)
        {
            if (_deviceInconsistences != null && _deviceInconsistences.All(e => e.RadioNumber != radioNumber))
            {
                _deviceInconsistences.Add(new DeviceInconsistency(radioNumber, shouldBe, iss));
            }
        }

        #endregion
    }
}
