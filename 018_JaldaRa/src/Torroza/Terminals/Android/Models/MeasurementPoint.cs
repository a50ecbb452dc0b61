/*
 * Builds an in-memory measurement point from a device row of the terminal's dataset, or creates a
 * new device row from another measurement point. The row-based constructor maps the meter type to
 * a MeasuredValue. It then walks the child read rows for water meters, heat cost allocators or
 * heat meters, turns each into read objects in Reads, and decodes logged history through the
 * JaldaRa device and parameter classes. Along the way it compares the stored device type and meter
 * number with what the read data implies, and records one inconsistency per kind and radio number.
 * A failure on a single read row is caught and stored in Errors, so the remaining rows still load.
 */
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Models.Models.Errors;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Terminals.Android.Classes;
using Torroza.Terminals.Android.Enum;
using Torroza.Terminal.Android.Enum;
using DataSetIS = Torroza.Terminals.Android.Datasets.DataSetIS;
using Torroza.Models.Routes;
using Torroza.Models;

namespace Torroza.Terminals.Android.Models
{
    /// <summary>
    /// Wraps one DeviceRow: the row passed to the base constructor is the one the second
    /// constructor later writes through Row and adds to the dataset.
    /// </summary>
    public class MeasurementPoint : DataRowModelBase<DataSetIS.DeviceRow>, IMeasurementPoint
    {
        #region Fields

        /// <summary>
        /// Culture for every Convert.ToDecimal on decoded volume text, so "12.5" parses with a dot
        /// whatever the device locale; dates are still parsed by Convert.ToDateTime with the
        /// current culture.
        /// </summary>
        public System.Globalization.CultureInfo ConvertCulture = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Per-read-row failures collected by the first constructor's catch blocks and exposed
        /// read-only through Errors.
        /// </summary>
        private List<IError> _errors = new List<IError>();

        /// <summary>
        /// Holds at most one DeviceTypeInconsistency and one DeviceMeterNumberInconsistency per
        /// radio number, a rule kept by the two Add methods at the end of the class.
        /// </summary>
        private List<IDeviceInconsistency> _deviceInconsistences = new List<IDeviceInconsistency>();
        #endregion Fields

        #region Properties

        public IEnumerable<IError> Errors
        {
            get { return _errors; }
        }

        public IEnumerable<IDeviceInconsistency> DeviceInconsistences
        {
            get { return _deviceInconsistences; }
        }

        /// <summary>
        /// True only when at least one read row failed; the null check guards the backing list.
        /// </summary>
        public bool HasErrors
        {
            get { return Errors != null && Errors.Any(); }
        }

        public bool HasDeviceInconsistences
        {
            get { return DeviceInconsistences != null && DeviceInconsistences.Any(); }
        }


        public string Name { get; set; }

        public uint RadioNumber { get; set; }

        /// <summary>
        /// Set from TYP_URZ in the first constructor; together with MODEL_URZ it selects Model
        /// through Helper.GetTypeModel.
        /// </summary>
        public Types Type { get; set; }

        /// <summary>
        /// Held as System.Enum; the second constructor turns it back into a row value with
        /// Helper.GetTypeModel(Type, Model).
        /// </summary>
        public System.Enum Model { get; set; }

        /// <summary>
        /// Decides which read table the first constructor walks: the water, heat cost allocator and
        /// heat branches exclude each other, and Gas loads no reads at all.
        /// </summary>
        public MeasuredValue MeasuredValue { get; set; }

        public string MeterNumber { get; set; }

        public IAddressNode AddressNode { get; set; }

        public LocationTypes Location { get; set; }

        public Byte[] AesKey { get; set; }

        /// <summary>
        /// Filled with current and logged reads of every kind in the order they are built; the
        /// second constructor starts it empty.
        /// </summary>
        public ICollection<IRead> Reads { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public bool MainMeter { get; set; }

        public string Comments { get; set; }

        public IMeasurementPoint MainMeasurementPoint { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Loads the point from an existing row. Errors from individual read rows are swallowed
        /// into Errors, but an unknown TYP_MIERNIKA throws from GetMeasuredValue before any read is
        /// built and reaches the caller.
        /// </summary>
        public MeasurementPoint(DataSetIS.DeviceRow deviceRow, IAddressNode addressNode) : base (deviceRow)
        {
            _errors = new List<IError>();

            _deviceInconsistences = new List<IDeviceInconsistency>();

            AddressNode = addressNode;

            Type = (Types)deviceRow.TYP_URZ;

            // A null PARAM1 counts as 0, so a water meter without it becomes WaterCold.
            MeasuredValue = GetMeasuredValue((MeterTypes)deviceRow.TYP_MIERNIKA, deviceRow.IsPARAM1Null() ? 0 : deviceRow.PARAM1);

            MeterNumber = (!deviceRow.IsNR_MIERNIKANull()) ? deviceRow.NR_MIERNIKA : string.Empty;

            RadioNumber = deviceRow.NR_RADIOWY;

            AesKey = deviceRow.AES;

            Comments = !deviceRow.IsUWAGINull() ? deviceRow.UWAGI : "";

            Reads = new List<IRead>();

            if (MeasuredValue == MeasuredValue.WaterCold || MeasuredValue == MeasuredValue.WaterHot)
            {
                // ToList snapshots the child rows before iterating; each iteration has its own
                // try, so one bad row adds an error and the loop moves on.
                foreach (DataSetIS.ReadWatermeterRow readRow in deviceRow.GetReadWatermeterRows().ToList())
                {
                    try
                    {
                        #region Manufacturer number inconsistence veryfication

                        // The type check runs only when all inputs are present: manufacturer code,
                        // overlay type and software give the type implied by the reading, and
                        // TYP_URZ gives the stored one.
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsTYP_NAKŁADKINull() &&
                            !readRow.IsTYP_URZNull())
                        {
                            Types? typeIS = Torroza.Terminals.Android.Devices.TypeHelper.GetDeviceType(readRow.KOD_PRODUCENTA,
                                readRow.TYP_NAKŁADKI.Value, readRow.SOFT.Value);

                            Types? typeSap = !readRow.IsTYP_URZNull()
                                ? (Types?)readRow.TYP_URZ
                                : null;

                            // A mismatch is passed with the stored type first and the derived type
                            // second; AddDeviceTypeInconsistency keeps only the first one per
                            // radio number.
                            if (typeSap.HasValue && typeIS.HasValue && typeSap != typeIS)
                            {
                                AddDeviceTypeInconsistency(readRow.NR_RADIOWY.Value, typeSap.Value, typeIS.Value);
                            }
                        } 

                        #endregion

                        // The current read is added before logged history is decoded, so if
                        // decoding throws, this read stays in Reads while the row's error is also
                        // stored.
                        ReadWatermeter waterMeterRead = new ReadWatermeter(readRow, this);

                        Reads.Add(waterMeterRead);

                        // History is decoded only for rows carrying one of the two history blobs;
                        // GetWaterMeterLoggedReads rechecks overlay type and software itself.
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsTYP_NAKŁADKINull())
                        {
                            if (!readRow.IsHIST_OBJNull() || !readRow.IsOBJ_MIESIĘCZNANull())
                            {
                                GetWaterMeterLoggedReads(readRow);
                            }
                        }

                        // Takes the last WaterMeterRead in the read's Data, or null when Data is
                        // null or holds none.
                        WaterMeterRead loggedRead =
                            (WaterMeterRead)
                                waterMeterRead.Data?.LastOrDefault(d => d is WaterMeterRead);

                        #region Manufacturer number inconsistence veryfication

                        // A missing NR_MIERNIKA on the device row compares as an empty string, so
                        // any non-empty manufacturer number then counts as a mismatch: an empty
                        // device number against a logged "123" records an inconsistency with ""
                        // passed as iss and "123" as shouldBe.
                        if (loggedRead != null && !string.IsNullOrEmpty(loggedRead.ManufacturerNumber))
                        {
                            string isMeterNumber = !deviceRow.IsNR_MIERNIKANull()
                                ? deviceRow.NR_MIERNIKA
                                : string.Empty;

                            if (isMeterNumber != loggedRead.ManufacturerNumber)
                            {
                                AddDeviceMeterNumberInconsistency(readRow.NR_RADIOWY.Value, isMeterNumber,
                                    loggedRead.ManufacturerNumber);
                            }
                        } 

                        #endregion
                    }
                    catch (ParseRowException ex)
                    {
                        // A ParseRowException is stored without an inner exception, while the
                        // catch below keeps the exception object; both are tagged with the
                        // uppercased localized table name and the device row ID.
                        _errors?.Add(new Error(LanguageManager.String("AT_TableWatermeterReads")?.ToUpper(), deviceRow.ID, ex.Message, null));
                    }
                    catch (Exception ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableWatermeterReads")?.ToUpper(), deviceRow.ID, ex.Message, ex));
                    }
                }
            }
            else if (MeasuredValue == MeasuredValue.HeatCostAllocator)
            {
                foreach (DataSetIS.ReadHeatCostAllocatorRow readRow in deviceRow.GetReadHeatCostAllocatorRows().ToList())
                {
                    try
                    {
                        // True only for a non-null SOFT of 1 or 4; it blocks the monthly fallback
                        // read below.
                        bool isEulerHCA = (readRow.IsSOFTNull() == false) &&
                            (readRow.SOFT == 1 || readRow.SOFT == 4);

                        #region Manufacturer number inconsistence veryfication

                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsTYP_NAKŁADKINull() &&
                            !readRow.IsTYP_URZNull())
                        {
                            Types? typeIS = Torroza.Terminals.Android.Devices.TypeHelper.GetDeviceType(readRow.KOD_PRODUCENTA,
                                readRow.TYP_NAKŁADKI.Value, readRow.SOFT.Value);

                            Types? typeSap = !readRow.IsTYP_URZNull()
                                ? (Types?) readRow.TYP_URZ
                                : null;

                            if (typeSap.HasValue && typeIS.HasValue && typeSap != typeIS)
                            {
                                AddDeviceTypeInconsistency(readRow.NR_RADIOWY.Value, typeSap.Value, typeIS.Value);
                            }
                        } 

                        #endregion

                        ReadHeatCostAllocator hcaRead = new ReadHeatCostAllocator(readRow, this);

                        Reads.Add(hcaRead);

                        // Logged reads need manufacturer code and software; unlike the water
                        // branch, TYP_NAKŁADKI is not required here.
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
                        {
                            ReadHeatCostAllocatorLogged hcaReadLastUnit = null;


                            // A filled POMIAR_POPRZEDNI_OKRES yields a read with the Unit billing
                            // period.
                            if (!readRow.IsPOMIAR_POPRZEDNI_OKRESNull())
                            {
                                hcaReadLastUnit = new ReadHeatCostAllocatorLogged(readRow, this, AT.Models.Reads.BillingPeriodType.Unit);

                                Reads.Add(hcaReadLastUnit);
                            }

                            // The Month read is a fallback, built only when there is no Unit read
                            // or the Unit read's Data holds one item or none, and never when
                            // isEulerHCA is true. For example, a Unit read with 3 data items
                            // suppresses it, while one with 1 item does not, so both end up in
                            // Reads.
                            if (!readRow.IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRESNull() && !isEulerHCA)
                            {
                                if (hcaReadLastUnit == null || hcaReadLastUnit.Data.Count <= 1)
                                {
                                    hcaReadLastUnit = new ReadHeatCostAllocatorLogged(readRow, this, AT.Models.Reads.BillingPeriodType.Month);

                                    Reads.Add(hcaReadLastUnit);
                                }
                            }

                            // Per-month history from HIST_POM_MC is appended after the period
                            // reads.
                            GetHeatCostAllocatorLoggedReads(readRow);
                        }
                    }
                    catch (ParseRowException ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableHeatDivisorReads")?.ToUpper(), deviceRow.ID, ex.Message, null));
                    }
                    catch (Exception ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableHeatDivisorReads")?.ToUpper(), deviceRow.ID, ex.Message, ex));
                    }
                }
            }
            else if (MeasuredValue == MeasuredValue.Heat)
            {
                foreach (DataSetIS.ReadHeatMeterRow readRow in deviceRow.GetReadHeatMeterRows().ToList())
                {
                    try
                    {
                        #region Manufacturer number inconsistence veryfication

                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsTYP_NAKŁADKINull() &&
                            !readRow.IsTYP_URZNull())
                        {
                            Types? typeIS = Torroza.Terminals.Android.Devices.TypeHelper.GetDeviceType(readRow.KOD_PRODUCENTA,
                                readRow.TYP_NAKŁADKI.Value, readRow.SOFT.Value);

                            Types? typeSap = !readRow.IsTYP_URZNull()
                                ? (Types?)readRow.TYP_URZ
                                : null;

                            if (typeSap.HasValue && typeIS.HasValue && typeSap != typeIS)
                            {
                                AddDeviceTypeInconsistency(readRow.NR_RADIOWY.Value, typeSap.Value, typeIS.Value);
                            }
                        }

                        #endregion

                        // A heat read is always added; a cooling read follows only when a cooling
                        // energy or cooling volume column is present.
                        ReadHeatMeter heatRead = new ReadHeatMeter(readRow, this, HeatMeterReadTypes.Heat);

                        Reads.Add(heatRead);

                        if (!readRow.IsPOMIAR_ENERGIA_CHLODUNull() || !readRow.IsPOMIAR_OBJETOSC_CHLODUNull())
                        {
                            ReadHeatMeter coolRead = new ReadHeatMeter(readRow, this, HeatMeterReadTypes.Cool);

                            Reads.Add(coolRead);
                        }

                        // Logged reads are built per filled column: true is passed where
                        // ENERGIA_OSTATNI_MIESIĄC or ENERGIA_CHLODU_OSTATNI_MIESIAC is filled,
                        // false where the WYBRANA_DATA columns are, each for heat and for cooling.
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
                        {
                            if (!readRow.IsENERGIA_OSTATNI_MIESIĄCNull())
                            {
                                ReadHeatMeterLogged heatReadLast = new ReadHeatMeterLogged(readRow, this, true,
                                    HeatMeterReadTypes.Heat);

                                Reads.Add(heatReadLast);
                            }

                            if (!readRow.IsENERGIA_CHLODU_OSTATNI_MIESIACNull())
                            {
                                ReadHeatMeterLogged coolReadLast = new ReadHeatMeterLogged(readRow, this, true,
                                    HeatMeterReadTypes.Cool);

                                Reads.Add(coolReadLast);
                            }

                            if (!readRow.IsENERGIA_WYBRANA_DATANull())
                            {
                                ReadHeatMeterLogged heatReadSelectedDate =
                                    new ReadHeatMeterLogged(readRow, this, false, HeatMeterReadTypes.Heat);

                                Reads.Add(heatReadSelectedDate);
                            }

                            if (!readRow.IsENERGIA_CHLODU_WYBRANA_DATANull())
                            {
                                ReadHeatMeterLogged coolRead =
                                    new ReadHeatMeterLogged(readRow, this, false, HeatMeterReadTypes.Cool);

                                Reads.Add(coolRead);
                            }
                        }
                    }
                    catch (ParseRowException ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableHeatMeterReads")?.ToUpper(), deviceRow.ID, ex.Message, null));
                    }
                    catch (Exception ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableHeatMeterReads")?.ToUpper(), deviceRow.ID, ex.Message, ex));
                    }
                }
            }

            // Model and Name are set only after all reads are built, so read objects that received
            // this during construction see them still unset.
            Model = Helper.GetTypeModel(Type, (byte)deviceRow.MODEL_URZ);

            // Name is the radio number as decimal text, so 1234567 becomes "1234567".
            Name = $"{deviceRow.NR_RADIOWY}";
        }

        /// <summary>
        /// Creates a fresh DeviceRow for another point placed on a route under an address node,
        /// copies its descriptive values and writes them into the row. The row joins dataSet.Device
        /// only at the end, after every column is set, and no reads are copied.
        /// </summary>
        public MeasurementPoint(Route route, IMeasurementPoint measurementPointToAdd, IAddressNode addressNode, DataSetIS dataSet) : base(dataSet.Device.NewDeviceRow())
        {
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

            Reads = new System.Collections.ObjectModel.Collection<IRead>();

            //
            // Row define

            Row.NR_RADIOWY = RadioNumber;
            // GetMeterType is the inverse of GetMeasuredValue; it throws for an unknown value
            // before the row is added.
            Row.TYP_MIERNIKA = (byte) GetMeterType(MeasuredValue);
            Row.NR_MIERNIKA = MeterNumber;
            // PARAM1 mirrors GetMeasuredValue: 0 reads back as WaterCold and 1, like any non-zero
            // value, as WaterHot; other kinds leave the column untouched.
            if(MeasuredValue == MeasuredValue.WaterCold)
                { Row.PARAM1 = 0; }
            else if (MeasuredValue == MeasuredValue.WaterHot)
                { Row.PARAM1 = 1; }

            // The reverse Helper.GetTypeModel overload turns the Model enum back into the row's
            // model value.
            Row.MODEL_URZ = Helper.GetTypeModel(Type, Model);
            Row.LOKALIZACJA = (byte)Location;
            Row.TYP_URZ = (short)Type;
            // Both the relation and the ID column link the row to the route.
            Row.RouteRow = route.Row;
            Row.TRASA = route.Row.ID;
            // Building and Place nodes write their own ID. A Storey writes its parent's building
            // ID, and nothing if the parent is not an AddressNodeBuilding; other node types leave
            // both columns unset.
            if (addressNode.Type == AddressNodeTypes.Building)
            {
                Row.BUDYNEK = ((AddressNodeBuilding) addressNode).Row.ID;
            }
            else if (addressNode.Type == AddressNodeTypes.Place)
            {
                Row.LOKAL = ((AddressNodePlace) addressNode).Row.ID;
            }
            else if (addressNode.Type == AddressNodeTypes.Storey)
            {
                AddressNodeBuilding building = addressNode.Parent as AddressNodeBuilding;
                if (building != null)
                {
                    Row.BUDYNEK = building.Row.ID;
                }
            }
            Row.UWAGI = Comments;
            Row.AES = measurementPointToAdd.AesKey;

            // Because the row is added last, a throw above leaves the new row outside the table.
            dataSet.Device.Rows.Add(Row);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Decodes eight logged values from HIST_POM_MC, two bytes each with the low byte first, at
        /// indexes i/2 from 0 to 7. For example, bytes 0x34 and 0x12 at positions 4 and 5 give
        /// index 2 and value 0x1234 = 4660. The blob must hold at least 16 bytes, and any bytes
        /// past 16 are ignored.
        /// </summary>
        private void GetHeatCostAllocatorLoggedReads(DataSetIS.ReadHeatCostAllocatorRow readRow)
        {
            if (!readRow.IsHIST_POM_MCNull())
            {
                byte[] data = readRow.HIST_POM_MC;

                for (int i = 0; i < 16; i += 2)
                {
                    ReadHeatCostAllocatorLogged hcaRead =
                        new ReadHeatCostAllocatorLogged(readRow, this, i / 2,
                            (uint)((data[i] & 0xFF) | ((data[i + 1] & 0xFF) << 8)));

                    Reads.Add(hcaRead);
                }
            }
        }

        /// <summary>
        /// Turns a water meter's history blobs into ReadWatermeterLogged entries. It builds a
        /// JaldaRa device from manufacturer code, overlay type and software, then picks a decoder
        /// by device kind; at most one blob is used, and HIST_OBJ takes precedence over
        /// OBJ_MIESIĘCZNA. A missing date or missing pulsing data throws ParseRowException, which
        /// the constructor records as the row's error.
        /// </summary>
        private void GetWaterMeterLoggedReads(DataSetIS.ReadWatermeterRow readRow) 
        {
            if (readRow.IsTYP_NAKŁADKINull() || readRow.TYP_NAKŁADKI == null || readRow.IsSOFTNull() || readRow.SOFT == null)
            {
                return;
            }

            // A null device ends the method quietly, with no reads and no error recorded.
            JaldaRa.Urzadzenia.Urządzenie device = JaldaRa.Urzadzenia.Urządzenie.UtwórzUrządzenie(
                    readRow.KOD_PRODUCENTA, 
                    (byte)readRow.TYP_NAKŁADKI.Value, 
                    (byte)readRow.SOFT.Value);

            if(device == null)
            {
                return;
            }
            
            // Stays null when NR_MIERNIKA is missing; every logged read built below gets this same
            // value.
            long? meterNumberLong = null;

            if (!readRow.IsNR_MIERNIKANull())
            {
                meterNumberLong = readRow.NR_MIERNIKA != null
                ? (long?)readRow.NR_MIERNIKA.GetValueOrDefault()
                : null;
            }

            // OMS devices and APT_WMBUS_NA_1 use fixed 8-byte records; if HIST_OBJ is null here,
            // the method ends without looking at OBJ_MIESIĘCZNA.
            if (device.isOms() || device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.APT_WMBUS_NA_1)
            {
                #region Logika dla urządzeń OMS

                if (!readRow.IsHIST_OBJNull())
                {
                    byte[] data = readRow.HIST_OBJ;

                    // A missing IMPULSOWANIE counts as 0; the decoded pulsing type is stored on
                    // the device before any parameter is built from it.
                    byte pulsingRegister = readRow.IsIMPULSOWANIENull() ? (byte)0 : Convert.ToByte(readRow.IMPULSOWANIE);

                    device.TypImpulsowania = JaldaRa.Rejestry.Impulsowanie.DekodujRejestr(pulsingRegister);

                    byte[] dane = new byte[4];

                    // Record i holds a 4-byte date at i*8 and a 4-byte volume at i*8+4. A 20-byte
                    // blob gives 2 records, and its last 4 bytes are skipped.
                    for (int i = 0; (i < (data.Length / 8)); i++)
                    {
                        // dane is reused for both halves, so each decode sees only the four bytes
                        // just copied.
                        Array.Copy(data, (i * 8), dane, 0, dane.Length);

                        JaldaRa.Parametry.Parametr parametr = new JaldaRa.Parametry.Parametr2DateF4B(device, (byte)0x80, dane);

                        // A record is skipped when either its date or its volume fails to decode,
                        // so bad records leave gaps instead of errors.
                        if (!parametr.BłądDekodowania)
                        {
                            DateTime dateTime = (DateTime)parametr.Wartość;

                            Array.Copy(data, (i * 8) + 4, dane, 0, dane.Length);

                            parametr = new JaldaRa.Parametry.ParametrObjętość(device, (byte)0x90, dane);

                            if (!parametr.BłądDekodowania)
                            {
                                ReadWatermeterLogged wmbReadLast = new ReadWatermeterLogged(
                                    this,
                                    Convert.ToDecimal(parametr.Wartość, ConvertCulture),
                                    meterNumberLong,
                                    dateTime);

                                Reads.Add(wmbReadLast);
                            }
                        }
                    }
                    return;
                }

                #endregion
            }
            else
            {
                #region Logika dla pozostałych urządzeń

                if (device.is16())
                {
                    #region WMB-16

                    if (!readRow.IsHIST_OBJNull())
                    {
                        byte pulsingRegister = readRow.IsIMPULSOWANIENull() ? (byte)0 : Convert.ToByte(readRow.IMPULSOWANIE);

                        device.TypImpulsowania = JaldaRa.Rejestry.Impulsowanie.DekodujRejestr(pulsingRegister);

                        JaldaRa.Parametry.Parametr2CapacityHistoryXXB parameterHistory =
                            new JaldaRa.Parametry.Parametr2CapacityHistoryXXB(
                                device,
                                (byte)127,
                                readRow.HIST_OBJ);

                        // This decoder needs CZAS_NAKLADKI; DATA_ODCZYTU is not accepted as a
                        // fallback here, and a missing value fails the whole row.
                        if (!readRow.IsCZAS_NAKLADKINull() && readRow.CZAS_NAKLADKI != null)
                        {
                            parameterHistory.setDateTime(readRow.CZAS_NAKLADKI.GetValueOrDefault());
                        }
                        else
                        {
                            throw new ParseRowException(LanguageManager.String("AT_NoDateForOverlay"));
                        }

                        // Results are read back from the parameter's text, one entry per line.
                        // Each line is expected to hold a date, then " - ", then text whose first
                        // space-separated token is the volume, so "<date> - 12.5 m3" yields 12.5.
                        string[] readsSingle = parameterHistory.ToString().Split('\n');
                        
                        foreach (string read in readsSingle)
                        {
                            // Empty lines, such as the one after a trailing newline, are skipped;
                            // a non-empty line without " - " throws IndexOutOfRangeException,
                            // which the constructor records together with the exception.
                            if (read.Any())
                            {
                                string[] values = System.Text.RegularExpressions.Regex.Split(read, " - ");
                                // The date is parsed with the current culture, while the value
                                // uses ConvertCulture.
                                DateTime readDateTime = System.Convert.ToDateTime(values[0]);
                                string readValue = values[1].Split(' ')[0];

                                ReadWatermeterLogged wmbReadLast = new ReadWatermeterLogged(
                                    this,
                                    Convert.ToDecimal(readValue, ConvertCulture),
                                    meterNumberLong,
                                    readDateTime);

                                Reads.Add(wmbReadLast);
                            }
                        }

                    }

                    #endregion
                }
                else
                {
                    if (!readRow.IsHIST_OBJNull())
                    {
                        // AT_WMBUS_04 must have IMPULSOWANIE; its byte is decoded into the device
                        // before the history is built, and without it the row fails with the radio
                        // number in the message.
                        if (device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.AT_WMBUS_04)
                        {
                            if (!readRow.IsIMPULSOWANIENull() && readRow.IMPULSOWANIE != null)
                            {
                                device.DekodujParametr((byte)0x12, new[] { Convert.ToByte(readRow.IMPULSOWANIE.Value) });
                            }
                            else
                            {
                                throw new ParseRowException(string.Format(LanguageManager.String("AT_NoPulsingForOverlay"), readRow.NR_RADIOWY));
                            }
                        }

                        // The date register prefers CZAS_NAKLADKI and falls back to DATA_ODCZYTU;
                        // with neither, the row fails.
                        if (!readRow.IsCZAS_NAKLADKINull())
                        {
                            device.DodajParametrDoZapisu(device.RejestrDaty, Convert.ToDateTime(readRow.CZAS_NAKLADKI));
                        }
                        else if (!readRow.IsDATA_ODCZYTUNull())
                        {
                            device.DodajParametrDoZapisu(device.RejestrDaty, Convert.ToDateTime(readRow.DATA_ODCZYTU));
                        }
                        else
                        {
                            throw new ParseRowException(LanguageManager.String("AT_NoReadDateAndOverlayDate"));
                        }

                        string readsSeries;
                        // AT_WMBUS_01 and AT_WMBUS_07 use the 49B history decoder straight from
                        // the blob. Other devices use ParametrHistoriaObjętości, whose date is set
                        // with the same preference and which is then decoded explicitly before
                        // ToString.
                        if (device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.AT_WMBUS_01 ||
                            device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.AT_WMBUS_07)
                        {
                            readsSeries = new JaldaRa.Parametry.ParametrHistoriaObjętości49B(device, (byte)6, readRow.HIST_OBJ).ToString();
                        }
                        else
                        {
                            JaldaRa.Parametry.ParametrHistoriaObjętości history =
                                new JaldaRa.Parametry.ParametrHistoriaObjętości(
                                    device,
                                    6,
                                    readRow.HIST_OBJ);

                            if (!readRow.IsCZAS_NAKLADKINull() && readRow.CZAS_NAKLADKI != null)
                            {
                                history.setDateTime(readRow.CZAS_NAKLADKI.GetValueOrDefault());
                            }
                            else if (!readRow.IsDATA_ODCZYTUNull() && readRow.DATA_ODCZYTU != null)
                            {
                                history.setDateTime(readRow.DATA_ODCZYTU.GetValueOrDefault());
                            }
                            else
                            {
                                throw new ParseRowException(LanguageManager.String("AT_NoReadDateAndOverlayDate"));
                            }

                            history.DekodujWartość(readRow.HIST_OBJ);
                            readsSeries = history.ToString();
                        }
                        

                        string[] readsSingle = readsSeries.Split('\n');
                        foreach (string read in readsSingle)
                        {
                            // Lines of five characters or fewer are skipped, which drops blanks
                            // and short fragments; longer lines are split as in the is16 branch.
                            if (read.Count() > 5)
                            {
                                string[] values = System.Text.RegularExpressions.Regex.Split(read, " - ");
                                DateTime readDateTime = System.Convert.ToDateTime(values[0]);
                                // jak się pojawi ewentualny "+"
                                string readValue = values[1].Split(' ')[0];

                                ReadWatermeterLogged wmbReadLast = new ReadWatermeterLogged(
                                    this,
                                    Convert.ToDecimal(readValue, ConvertCulture),
                                    meterNumberLong,
                                    readDateTime);

                                Reads.Add(wmbReadLast);
                            }
                        }
                        // Returning here keeps OBJ_MIESIĘCZNA from being read when HIST_OBJ is
                        // present.
                        return;
                    }
                    // Monthly volumes need no date from the row; only AT_WMBUS_04 still requires
                    // IMPULSOWANIE.
                    if (!readRow.IsOBJ_MIESIĘCZNANull())
                    {
                        if (device.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.AT_WMBUS_04)
                        {
                            if (!readRow.IsIMPULSOWANIENull() && readRow.IMPULSOWANIE != null)
                                device.DekodujParametr((byte)18, new [] {Convert.ToByte(readRow.IMPULSOWANIE.GetValueOrDefault())});
                            else
                            {
                                throw new ParseRowException(string.Format(
                                    LanguageManager.String("AT_NoPulsingForOverlay"), readRow.NR_RADIOWY));
                            }
                        }

                        string readsSeries = (new JaldaRa.Parametry.ParametrObjętośćMiesięczna(
                            device,
                            (byte)5,
                            readRow.OBJ_MIESIĘCZNA)).ToString();
                        string[] readsSingle = readsSeries.Split('\n');
                        foreach (string read in readsSingle)
                        {
                            if (read.Count() > 5)
                            {
                                string[] values = System.Text.RegularExpressions.Regex.Split(read, " - ");
                                DateTime readDateTime = System.Convert.ToDateTime(values[0]);
                                // jak się pojawi ewentualny "+"
                                string readValue = values[1].Split(' ')[0];

                                ReadWatermeterLogged wmbReadLast = new ReadWatermeterLogged(
                                    this,
                                    Convert.ToDecimal(readValue, ConvertCulture),
                                    meterNumberLong,
                                    readDateTime);

                                Reads.Add(wmbReadLast);
                            }
                        }
                        return;
                    }
                }

                #endregion
            }

        }

        /// <summary>
        /// Maps the row's meter type to MeasuredValue; for water, PARAM1 0 gives WaterCold and any
        /// other value, such as 1 or 7, gives WaterHot. Unlisted meter types throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private MeasuredValue GetMeasuredValue(MeterTypes meterType, int param1)
        {
            switch (meterType)
            {
                case MeterTypes.Gas:
                    return MeasuredValue.Gas;
                case MeterTypes.Heat:
                    return MeasuredValue.Heat;
                case MeterTypes.HeatCostAllocator:
                    return MeasuredValue.HeatCostAllocator;
                case MeterTypes.Water:
                    {
                        if (param1 == 0)
                        {
                            return MeasuredValue.WaterCold;
                        }
                        return MeasuredValue.WaterHot;
                    }
            }

            throw new ArgumentOutOfRangeException(nameof(meterType));
        }

        /// <summary>
        /// Inverse used when writing a row: both water kinds collapse to Water, so the hot or cold
        /// distinction survives only in PARAM1. Values outside the five cases throw.
        /// </summary>
        private MeterTypes GetMeterType(MeasuredValue measuredValue)
        {
            switch (measuredValue)
            {
                case MeasuredValue.WaterCold:
                    return MeterTypes.Water;
                case MeasuredValue.WaterHot:
                    return MeterTypes.Water;
                case MeasuredValue.Gas:
                    return MeterTypes.Gas;
                case MeasuredValue.Heat:
                    return MeterTypes.Heat;
                case MeasuredValue.HeatCostAllocator:
                    return MeterTypes.HeatCostAllocator;
            }

            throw new ArgumentOutOfRangeException(nameof(measuredValue));
        }

        /// <summary>
        /// Records a type mismatch only if no DeviceTypeInconsistency exists yet for this radio
        /// number, so repeated read rows of one device add it once. The stored type arrives as iss
        /// and the derived one as shouldBe, and the inconsistency is built with shouldBe before
        /// iss.
        /// </summary>
        private void AddDeviceTypeInconsistency(uint radioNumber, Types iss, Types shouldBe)
        {
            if (_deviceInconsistences != null && _deviceInconsistences.All(e => !(e is DeviceTypeInconsistency && e.RadioNumber == radioNumber)))
            {
                _deviceInconsistences.Add(new DeviceTypeInconsistency(radioNumber, shouldBe, iss));
            }
        }

        /// <summary>
        /// The same once-per-radio-number rule for meter numbers, checked separately from type
        /// inconsistencies, so one radio number can hold one of each.
        /// </summary>
        private void AddDeviceMeterNumberInconsistency(uint radioNumber, string iss, string shouldBe)
        {
            if (_deviceInconsistences != null && _deviceInconsistences.All(e => !(e is DeviceMeterNumberInconsistency && e.RadioNumber == radioNumber)))
            {
                _deviceInconsistences.Add(new DeviceMeterNumberInconsistency(radioNumber, shouldBe, iss));
            }
        }

        #endregion Methods
    }
}
