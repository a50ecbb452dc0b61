/*
 * Maps a row of the typed DataSetIS device table to a measurement point, and builds a new row from
 * an existing point. The first constructor reads the row's columns and derives the measured value.
 * It then walks the child read rows that match that value (water, heat cost allocator or heat
 * meter) and turns each into one or more IRead objects in Reads. A row that throws is recorded in
 * _errors and loading continues with the next row, while mismatches between a read row and the
 * device are collected in _deviceInconsistences. The logged-read and inconsistency helpers are
 * called only from that constructor and append to the same lists, so Reads must exist before they
 * run. The second constructor copies another IMeasurementPoint into a new device row, fills its
 * route, address and position columns, and adds the row to the dataset's Device table.
 */
using JaldaRa.Enum;
using JaldaRa.Parametry;
using JaldaRa.Rejestry;
using JaldaRa.Urzadzenia;
using Torroza.Terminal.Android.Enum;
using Torroza.Terminals.Android.Classes;
using Torroza.Terminals.Android.Models;
using Torroza.Terminals.SonarMobile1.Devices;
using System;
using System.Collections.ObjectModel;
using Torroza.Models.Models.Errors;
using System.Linq;
using System.Globalization;
using Torroza.Models.Routes;
using Torroza.Models.Reads;
using IRead = Torroza.Models.Reads.IRead;
using Helper = AT.Models.Devices.Helper;
using AT.Models.Reads;
using AT.Models.Devices;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Torroza.Assets.Languages;

namespace Torroza.Terminals.SonarMobile1.Models
{
    /// <summary>
    /// Punkt antenowy.
    /// </summary>
    public class MeasurementPoint : DataRowModelBase<DataSetIS.DeviceRow>, IMeasurementPoint, IWmbusDevice, IDevice, IErrors
    {
        #region Właściwości

        /// <summary>
        /// Zwraca listę błędów powstałych podczas otwierania bazy na rzecz tego punktu.
        /// </summary>
        public IEnumerable<IError> Errors => _errors;

        /// <summary>
        /// Zwraca listę niezgodności punktu, w stosunku do reguł odczytów.
        /// </summary>
        public IEnumerable<IDeviceInconsistency> DeviceInconsistences => _deviceInconsistences;

        /// <summary>
        /// Zwraca true jeżeli punkt zawiera błędy.
        /// </summary>
        public bool HasErrors => Errors != null && Errors.Any();

        /// <summary>
        /// Zwraca true jeżeli punkt zawiera listę niezgodności.
        /// </summary>
        public bool HasDeviceInconsistences => DeviceInconsistences != null && DeviceInconsistences.Any();

        /// <summary>
        /// Nazwa. Nie jest zapisywana do bazy.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Numer radiowy punktu.
        /// </summary>
        public uint RadioNumber { get; set; }

        /// <summary>
        /// Typ urządzenia.
        /// </summary>
        public AT.Models.Devices.Types Type { get; set; }

        /// <summary>
        /// Model urządzenia.
        /// </summary>
        public Enum Model { get; set; }

        /// <summary>
        /// Rodzaj pomiaru.
        /// </summary>
        public MeasuredValue MeasuredValue { get; set; }

        /// <summary>
        /// Numer miernika. Opcjonalny.
        /// </summary>
        public string MeterNumber { get; set; }

        /// <summary>
        /// Węzeł adresowy, do którego punkt jest przypisany.
        /// </summary>
        public IAddressNode AddressNode { get; set; }

        /// <summary>
        /// Lokalizacja punktu.
        /// </summary>
        public LocationTypes Location { get; set; }

        /// <summary>
        /// Kolekcja odczytów na podstawie nadajnika. Może być pusta.
        /// </summary>
        public ICollection<IRead> Reads { get; set; }

        /// <summary>
        /// Tablica bajtów zawierających klucze AES używane w szyfrowaniu wiadomości radiowej telegramów wysyłanych przez ten punkt.
        /// </summary>
        public byte[] AesKey { get; set; }

        /// <summary>
        /// Szerokość geograficzna. Wartość opcjonalna.
        /// </summary>
        public decimal? Latitude { get; set; }

        /// <summary>
        /// Długość geograficzna. Wartość opcjonalna.
        /// </summary>
        public decimal? Longitude { get; set; }

        /// <summary>
        /// Wskazuje czy jest to główny punkt.
        /// </summary>
        public bool MainMeter { get; set; }

        /// <summary>
        /// Uwagi dotyczące urządzenia.
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Odnośnik do głównego punktu.
        /// </summary>
        public IMeasurementPoint MainMeasurementPoint { get; set; }

        #endregion

        /// <summary>
        /// Culture passed to Convert.ToDecimal when volume text from logged water reads is turned
        /// into numbers; the invariant culture reads '.' as the decimal separator, so "12.5" gives
        /// 12.5 whatever the device locale is.
        /// </summary>
        public System.Globalization.CultureInfo ConvertCulture = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Backing lists for Errors and DeviceInconsistences; the copying constructor does not
        /// reassign them, so these initializers are what leave a newly added point with empty,
        /// non-null lists and HasErrors false.
        /// </summary>
        private List<IError> _errors = new List<IError>();
        private List<IDeviceInconsistency> _deviceInconsistences = new List<IDeviceInconsistency>();

        /// <summary>
        /// Tworzy nowe wystąpienie obiektu mapującego wiersz tabeli device z bazy danych.
        /// </summary>
        /// <param name="deviceRow">The device row.</param>
        /// <param name="addressNode">Węzeł adresowy, do którego punkt jest przypisany.</param>
        public MeasurementPoint(DataSetIS.DeviceRow deviceRow, IAddressNode addressNode): base(deviceRow)
        {
            ConvertCulture = System.Globalization.CultureInfo.InvariantCulture;

            // Fresh lists for this row; the per-row catch blocks and the Add...Inconsistency
            // helpers append to them while the child reads are loaded.
            _errors = new List<IError>();
            _deviceInconsistences = new List<IDeviceInconsistency>();

            AddressNode = addressNode;
            // TYP_URZ is cast straight to the Types enum with no range check; the same value is
            // later combined with MODEL_URZ to resolve Model.
            Type = (AT.Models.Devices.Types)deviceRow.TYP_URZ;
            // A null PARAM1 is treated as 0, which GetMeasuredValue turns into ColdWaterVolume for
            // water meters; a meter type outside the four handled ones throws
            // ArgumentOutOfRangeException here, outside any try, so the whole constructor fails.
            MeasuredValue = GetMeasuredValue((MeterTypes)deviceRow.TYP_MIERNIKA, deviceRow.IsPARAM1Null() ? 0 : deviceRow.PARAM1);
            // A null meter number becomes an empty string; the manufacturer-number check in the
            // water loop applies the same rule when it compares against this column.
            MeterNumber = ((!deviceRow.IsNR_MIERNIKANull()) ? deviceRow.NR_MIERNIKA : String.Empty);
            RadioNumber = deviceRow.NR_RADIOWY;
            AesKey = deviceRow.AES;
            Comments = ((!deviceRow.IsUWAGINull()) ? deviceRow.UWAGI : "");

            decimal latitude;
            decimal longitude;
            // Latitude and Longitude stay null unless POZYCJA is present and parses as two
            // invariant-culture numbers; for example "52.25, 21.01" yields 52.25 and 21.01, while
            // "52.25" alone or a non-numeric part leaves both null.
            if (!deviceRow.IsPOZYCJANull() && DecodePosition(deviceRow.POZYCJA, out latitude, out longitude))
            {
                Latitude = latitude;
                Longitude = longitude;
            }

            // Created before the loops because every branch below and both logged-read helpers add
            // to it.
            Reads = new List<IRead>();

            // Only water, heat-cost-allocator and heat-meter points load child reads; a GasVolume
            // point ends with an empty Reads list.
            if (MeasuredValue == MeasuredValue.ColdWaterVolume || MeasuredValue == MeasuredValue.HotWaterVolume)
            {
                #region Pomiary wody
                // ToList takes a snapshot of the child rows first; each row is handled inside its
                // own try, so one bad row adds an Error and the loop moves on to the next.
                foreach (DataSetIS.ReadWatermeterRow readRow in deviceRow.GetReadWatermeterRows().ToList())
                {
                    try
                    {
                        // The device-type check needs manufacturer code, software, overlay type
                        // and TYP_URZ all present; when TypeHelper resolves a type from the first
                        // three and it differs from TYP_URZ, the row's value is passed as iss and
                        // the resolved one as shouldBe.
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsTYP_NAKŁADKINull()
                            && !readRow.IsTYP_URZNull())
                        {
                            var typeFromDevice = TypeHelper.GetDeviceType(readRow.KOD_PRODUCENTA, (ushort)readRow.TYP_NAKŁADKI.Value, (ushort)readRow.SOFT.Value);
                            AT.Models.Devices.Types? typeFromRow = (!readRow.IsTYP_URZNull()) ? new AT.Models.Devices.Types?(
                                (AT.Models.Devices.Types)readRow.TYP_URZ) : null;
                            if (typeFromRow != null && typeFromDevice != null
                                && typeFromRow != typeFromDevice)
                            {
                                AddDeviceTypeInconsistency(readRow.NR_RADIOWY.Value, typeFromRow.Value, typeFromDevice.Value);
                            }
                        }

                        // The base read is added before logged reads are parsed, so if logged
                        // parsing later throws, this read and any logged reads already added stay
                        // in Reads while the row is also recorded as an error.
                        ReadWatermeter read = new ReadWatermeter(readRow, this);
                        Reads.Add(read);

                        // Logged history is parsed only when the three device-identifying columns
                        // are present and at least one of HIST_OBJ or OBJ_MIESIĘCZNA holds data.
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsTYP_NAKŁADKINull())
                        {
                            if (!readRow.IsHIST_OBJNull() || !readRow.IsOBJ_MIESIĘCZNANull())
                            {
                                GetWaterMeterLoggedReads(readRow);
                            }
                        }
                        // Compares the device row's meter number (null taken as empty) with the
                        // manufacturer number in the last WaterMeterRead of this read, passing the
                        // row's number as iss and the read's as shouldBe; reads with no such entry
                        // or an empty manufacturer number are not checked.
                        if (read.Data?.LastOrDefault(d => d is WaterMeterRead) is WaterMeterRead waterData && !string.IsNullOrEmpty(waterData.ManufacturerNumber))
                        {
                            var meterNumber = (!deviceRow.IsNR_MIERNIKANull()) ? deviceRow.NR_MIERNIKA : String.Empty;
                            if (meterNumber != waterData.ManufacturerNumber)
                            {
                                AddDeviceMeterNumberInconsistency(readRow.NR_RADIOWY.Value, meterNumber, waterData.ManufacturerNumber);
                            }
                        }
                    }
                    catch (ParseRowException ex)
                    {
                        // A ParseRowException is stored by message only, while any other exception
                        // is stored together with the exception object; both entries carry the
                        // upper-cased localized table name and the device row ID.
                        _errors?.Add(new Error(LanguageManager.String("AT_TableWatermeterReads")?.ToUpper(), deviceRow.ID, ex.Message));
                    }
                    catch (Exception ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableWatermeterReads")?.ToUpper(), deviceRow.ID, ex.Message, ex));
                    }
                }
                #endregion
            }
            else if (MeasuredValue == MeasuredValue.HeatEnergyCosts)
            {
                #region Podzielnik ciepła
                foreach (DataSetIS.ReadHeatCostAllocatorRow readRow in deviceRow.GetReadHeatCostAllocatorRows().ToList())
                {
                    try
                    {
                        // SOFT values 1 and 4 block the monthly logged read below; the day logged
                        // read and the HIST_POM_MC history are still loaded for them.
                        bool isOverlayIncorrect = !readRow.IsSOFTNull() && (readRow.SOFT == 1 || readRow.SOFT == 4);
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsTYP_NAKŁADKINull()
                            && !readRow.IsTYP_URZNull())
                        {
                            var typeFromDevice = TypeHelper.GetDeviceType(readRow.KOD_PRODUCENTA, (ushort)readRow.TYP_NAKŁADKI.Value, (ushort)readRow.SOFT.Value);
                            AT.Models.Devices.Types? typeFromRow = (!readRow.IsTYP_URZNull()) ? new AT.Models.Devices.Types?(
                                (AT.Models.Devices.Types)readRow.TYP_URZ) : null;
                            if (typeFromRow != null && typeFromDevice != null
                                && typeFromRow != typeFromDevice)
                            {
                                AddDeviceTypeInconsistency(readRow.NR_RADIOWY.Value, typeFromRow.Value, typeFromDevice.Value);
                            }
                        }

                        ReadHeatCostAllocator read = new ReadHeatCostAllocator(readRow, this);
                        Reads.Add(read);

                        // Logged reads need manufacturer code and software; unlike the water
                        // branch, TYP_NAKŁADKI is not required here.
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
                        {
                            ReadHeatCostAllocatorLogged heatLogged = null;
                            if (!readRow.IsPOMIAR_POPRZEDNI_OKRESNull())
                            {
                                heatLogged = new ReadHeatCostAllocatorLogged(readRow, this, BillingPeriodType.Day);
                                Reads.Add(heatLogged);
                            }

                            // The monthly logged read is added only when
                            // POMIAR_POPRZEDNI_MIESIECZNY_OKRES is present, SOFT is not 1 or 4,
                            // and the day logged read either was not created or has at most one
                            // Data entry; a day logged read with two entries suppresses it, one
                            // with a single entry lets both be added.
                            if (!readRow.IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRESNull() && !isOverlayIncorrect)
                            {
                                if (heatLogged == null || !(heatLogged.Data.Count > 1))
                                {
                                    heatLogged = new ReadHeatCostAllocatorLogged(readRow, this, BillingPeriodType.Month);
                                    Reads.Add(heatLogged);
                                }
                            }

                            // Called whenever manufacturer code and software are present; it adds
                            // nothing when HIST_POM_MC is null.
                            GetHeatCostAllocatorLoggedReads(readRow);
                        }
                    }
                    catch (ParseRowException ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableHeatDivisorReads")?.ToUpper(), deviceRow.ID, ex.Message));
                    }
                    catch (Exception ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableHeatDivisorReads")?.ToUpper(), deviceRow.ID, ex.Message, ex));
                    }
                }
                #endregion
            }
            else if (MeasuredValue == MeasuredValue.HeatEnergyConsumption)
            {
                #region Ciepłomierze
                foreach (DataSetIS.ReadHeatMeterRow readRow in deviceRow.GetReadHeatMeterRows().ToList())
                {
                    try
                    {
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsTYP_NAKŁADKINull()
                            && !readRow.IsTYP_URZNull())
                        {
                            var typeFromDevice = TypeHelper.GetDeviceType(readRow.KOD_PRODUCENTA, (ushort)readRow.TYP_NAKŁADKI.Value, (ushort)readRow.SOFT.Value);
                            AT.Models.Devices.Types? typeFromRow = (!readRow.IsTYP_URZNull()) ? new AT.Models.Devices.Types?(
                                (AT.Models.Devices.Types)readRow.TYP_URZ) : null;
                            if (typeFromRow != null && typeFromDevice != null
                                && typeFromRow != typeFromDevice)
                            {
                                AddDeviceTypeInconsistency(readRow.NR_RADIOWY.Value, typeFromRow.Value, typeFromDevice.Value);
                            }
                        }

                        // Every heat-meter row yields a heat-measurement read; a cooling read is
                        // added as well when either cooling energy or cooling volume is present.
                        ReadHeatMeter readHeatMeter = new ReadHeatMeter(readRow, this, HeatMeterReadTypes.HeatMeasurement);
                        Reads.Add(readHeatMeter);

                        if (!readRow.IsPOMIAR_ENERGIA_CHLODUNull() || !readRow.IsPOMIAR_OBJETOSC_CHLODUNull())
                        {
                            ReadHeatMeter readHeatColdMeter = new ReadHeatMeter(readRow, this, HeatMeterReadTypes.CoolingMeasurement);
                            Reads.Add(readHeatColdMeter);
                        }

                        // Up to four logged reads follow, one per populated column: true is passed
                        // for the ENERGIA_OSTATNI_MIESIĄC and ENERGIA_CHLODU_OSTATNI_MIESIAC
                        // columns and false for the two WYBRANA_DATA columns, each paired with
                        // heat or cooling.
                        if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
                        {
                            if (!readRow.IsENERGIA_OSTATNI_MIESIĄCNull())
                            {
                                ReadHeatMeterLogged readHeatLogged = new ReadHeatMeterLogged(readRow, this, true, HeatMeterReadTypes.HeatMeasurement);
                                Reads.Add(readHeatLogged);
                            }

                            if (!readRow.IsENERGIA_CHLODU_OSTATNI_MIESIACNull())
                            {
                                ReadHeatMeterLogged readHeatLogged = new ReadHeatMeterLogged(readRow, this, true, HeatMeterReadTypes.CoolingMeasurement);
                                Reads.Add(readHeatLogged);
                            }

                            if (!readRow.IsENERGIA_WYBRANA_DATANull())
                            {
                                ReadHeatMeterLogged readHeatLogged = new ReadHeatMeterLogged(readRow, this, false, HeatMeterReadTypes.HeatMeasurement);
                                Reads.Add(readHeatLogged);
                            }

                            if (!readRow.IsENERGIA_CHLODU_WYBRANA_DATANull())
                            {
                                ReadHeatMeterLogged readHeatLogged = new ReadHeatMeterLogged(readRow, this, false, HeatMeterReadTypes.CoolingMeasurement);
                                Reads.Add(readHeatLogged);
                            }
                        }
                    }
                    catch (ParseRowException ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableHeatMeterReads")?.ToUpper(), deviceRow.ID, ex.Message));
                    }
                    catch (Exception ex)
                    {
                        _errors?.Add(new Error(LanguageManager.String("AT_TableHeatMeterReads")?.ToUpper(), deviceRow.ID, ex.Message, ex));
                    }
                }
                #endregion
            }

            // Model and Name are set only after all reads are built, so a read constructor that
            // looks at this point during loading sees both still null; Name is just the radio
            // number as text.
            Model = Helper.GetTypeModel(Type, (byte)deviceRow.MODEL_URZ);
            Name = string.Format("{0}", deviceRow.NR_RADIOWY);
        }

        /// <summary>
        /// Tworzy nowy wiersz tabeli device.
        /// </summary>
        /// <param name="route">Trasa do której dodawany jest nowy punkt</param>
        /// <param name="measurementPointToAdd">Punkt antenowy.</param>
        /// <param name="addressNode">Adres do którego dodawany jest nowy punkt.</param>
        /// <param name="dataSet">Zestaw danych do którego należy nowy wiersz.</param>
        /// <exception cref="ArgumentNullException"><paramref name="measurementPointToAdd"/> jest null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="addressNode"/> jest null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="route"/> jest null.
        /// </exception>
        public MeasurementPoint(Route route, IMeasurementPoint measurementPointToAdd,
                                IAddressNode addressNode, DataSetIS dataSet) : base(dataSet.Device.NewDeviceRow())
        {
            // dataSet is used in the base call to create the detached row before these checks run,
            // so only the other three arguments get an ArgumentNullException; no property is
            // copied until all three checks pass.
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
            Latitude = measurementPointToAdd.Latitude;
            Longitude = measurementPointToAdd.Longitude;

            // A new point starts with an empty read collection; the reads of measurementPointToAdd
            // are not copied.
            Reads = new Collection<IRead>();

            Row.NR_RADIOWY = RadioNumber;
            // GetMeterType throws ArgumentOutOfRangeException for a measured value outside the
            // five mapped ones, before the row reaches the table; hot and cold water both map to
            // Water, so the distinction survives only in PARAM1 below.
            Row.TYP_MIERNIKA = (byte)GetMeterType(MeasuredValue);
            Row.NR_MIERNIKA = MeterNumber;

            // PARAM1 is written as 0 for cold and 1 for hot water so that GetMeasuredValue gives
            // back the same measured value when the row is loaded again; other kinds leave PARAM1
            // unset.
            if (MeasuredValue == MeasuredValue.ColdWaterVolume)
            {
                Row.PARAM1 = 0;
            }
            else if (MeasuredValue == MeasuredValue.HotWaterVolume)
            {
                Row.PARAM1 = 1;
            }

            // Converts the model back to its stored form through the Helper overload that takes
            // the model, the reverse of the lookup at the end of the loading constructor.
            Row.MODEL_URZ = Helper.GetTypeModel(Type, Model);
            Row.LOKALIZACJA = (byte)Location;
            Row.TYP_URZ = (short)Type;
            // Both the parent-row relation and the TRASA key column are set from the route row.
            Row.RouteRow = route.Row;
            Row.TRASA = route.Row.ID;

            // At most one address key is written: a building node fills BUDYNEK, a local node
            // fills LOKAL, and a staircase fills BUDYNEK from its parent when that parent is a
            // building; any other node type leaves both empty. The casts expect building and local
            // nodes to be AddressNodeBuilding and AddressNodePlace.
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
                if (addressNode.Parent is AddressNodeBuilding building)
                {
                    Row.BUDYNEK = building.Row.ID;
                }
            }

            Row.UWAGI = Comments;
            Row.AES = measurementPointToAdd.AesKey;

            // POZYCJA is written only when both coordinates exist, in the same "latitude,
            // longitude" text form that DecodePosition reads.
            if (Latitude != null && Longitude != null)
            {
                Row.POZYCJA = EncodePosition(Latitude, Longitude);
            }

            // The row joins the Device table only here, after every column is filled, so an
            // exception above leaves the table unchanged.
            dataSet.Device.Rows.Add(Row);
        }


        #region Metody pomocnicze

        /// <summary>
        /// Turns the first 16 bytes of HIST_POM_MC into eight history reads indexed 0 to 7, each
        /// from a little-endian 16-bit pair: bytes 0x34 and 0x12 at positions 0 and 1 give 0x1234,
        /// that is 4660, for index 0. A blob shorter than 16 bytes throws IndexOutOfRangeException,
        /// which the loading constructor records as a row error; bytes past 16 are ignored.
        /// </summary>
        private void GetHeatCostAllocatorLoggedReads(DataSetIS.ReadHeatCostAllocatorRow readRow)
        {
            if (!readRow.IsHIST_POM_MCNull())
            {
                byte[] data = readRow.HIST_POM_MC;
                for (int i = 0; i < 16; i += 2)
                {
                    ReadHeatCostAllocatorLogged heatLogged = new ReadHeatCostAllocatorLogged(readRow, this, i/2, (uint)((data[i] & 0xFF) |
                                                                                                                            ((data[i + 1] & 0xFF) << 8)));
                    Reads.Add(heatLogged);
                }
            }
        }

        /// <summary>
        /// Builds water-meter logged reads from HIST_OBJ or, for the last device group, from
        /// OBJ_MIESIĘCZNA when HIST_OBJ is null, by creating a device object through the OP_4_1
        /// factory and letting its parameter classes decode the blobs. The decoding path depends on
        /// the device kind. In the two later paths a missing date or pulse setting throws
        /// ParseRowException, which the constructor stores as a row error.
        /// </summary>
        private void GetWaterMeterLoggedReads(DataSetIS.ReadWatermeterRow readRow)
        {
            if (readRow.IsTYP_NAKŁADKINull() || !readRow.TYP_NAKŁADKI.HasValue
                || readRow.IsSOFTNull() || !readRow.SOFT.HasValue)
            {
                return;
            }

            Urządzenie device = inkasent.JaldaRa.Urzadzenia.OP_4_1.UtwórzUrządzenie(readRow.KOD_PRODUCENTA, (byte)readRow.TYP_NAKŁADKI.Value,
                                                         (byte)readRow.SOFT.Value);
            // No device object for this code, overlay and software combination means no logged
            // reads, and no error is recorded.
            if (device == null)
            {
                return;
            }

            // The same manufacturer number, null when NR_MIERNIKA is null, is attached to every
            // logged read built below.
            long? manufacturerNumber = null;
            if (!readRow.IsNR_MIERNIKANull())
            {
                manufacturerNumber = readRow.NR_MIERNIKA ?? (long?)null;
            }

            // Binary path: HIST_OBJ holds 8-byte records, 4 bytes of date followed by 4 bytes of
            // volume; Length / 8 records are read, so a 20-byte blob gives two records and its
            // last 4 bytes are ignored.
            if (device.isOms() || device.TypUrządzenia == TypUrządzenia.APT_WMBUS_NA_1
                || device.TypUrządzenia == TypUrządzenia.OP_4_1 ||
                device.TypUrządzenia == TypUrządzenia.OP_4_2)
            {
                if (!readRow.IsHIST_OBJNull())
                {
                    byte[] capacityOverlay = readRow.HIST_OBJ;
                    byte impulseOverlay = readRow.IsIMPULSOWANIENull() ? (byte)0 : Convert.ToByte(readRow.IMPULSOWANIE);

                    // The pulse setting is put on the device before the parameters that receive
                    // the device are built; a null IMPULSOWANIE is decoded as 0.
                    device.TypImpulsowania = Impulsowanie.DekodujRejestr(impulseOverlay);

                    byte[] bArray = new byte[4];
                    for (var i = 0; i < capacityOverlay.Length / 8; i++)
                    {
                        Array.Copy(capacityOverlay, i * 8, bArray, 0, bArray.Length);
                        Parametr pUwaga = new Parametr2DateF4B(device, 128, bArray);

                        // A record whose date or volume fails to decode is skipped on its own, and
                        // the remaining records still produce reads.
                        if (pUwaga.BłądDekodowania)
                        {
                            continue;
                        }

                        DateTime time = (DateTime)pUwaga.Wartość;

                        Array.Copy(capacityOverlay, i * 8 + 4, bArray, 0, bArray.Length);
                        pUwaga = new ParametrObjętość(device, 144, bArray);

                        if (pUwaga.BłądDekodowania)
                        {
                            continue;
                        }

                        ReadWatermeterLogged logged = new ReadWatermeterLogged(this,
                                                      Convert.ToDecimal(pUwaga.Wartość, ConvertCulture), manufacturerNumber,
                                                      time);
                        Reads.Add(logged);
                    }
                }
            }
            else if (device.is16())
            {
                // For these devices the history needs the overlay time: without CZAS_NAKLADKI the
                // row fails with ParseRowException even though HIST_OBJ holds data.
                if (!readRow.IsHIST_OBJNull())
                {
                    byte impulseOverlay = readRow.IsIMPULSOWANIENull() ? (byte)0 : Convert.ToByte(readRow.IMPULSOWANIE);
                    device.TypImpulsowania = Impulsowanie.DekodujRejestr(impulseOverlay);

                    Parametr2CapacityHistoryXXB pUwaga = new Parametr2CapacityHistoryXXB(device, 127, readRow.HIST_OBJ);

                    if (!readRow.IsCZAS_NAKLADKINull() && readRow.CZAS_NAKLADKI != null)
                    {
                        pUwaga.setDateTime(readRow.CZAS_NAKLADKI.Value);
                    }
                    else
                    {
                        throw new ParseRowException(LanguageManager.String("AT_NoDateForOverlay"));
                    }

                    // Each non-empty line of the parameter's text is split on " - "; a second part
                    // such as "12.345 unit" yields the volume "12.345". The date part goes through
                    // Convert.ToDateTime with the current culture, while the volume uses
                    // ConvertCulture, and a line without " - " makes data[1] throw
                    // IndexOutOfRangeException, which the constructor records.
                    foreach (var element in pUwaga.ToString().Split('\n'))
                    {
                        if (!element.Any())
                        {
                            continue;
                        }

                        string[] data = Regex.Split(element, " - ");
                        DateTime time = Convert.ToDateTime(data[0]);
                        string volume = data[1].Split(' ')[0];

                        ReadWatermeterLogged logged = new ReadWatermeterLogged(this,
                                                      Convert.ToDecimal(volume, ConvertCulture), manufacturerNumber, time);

                        Reads.Add(logged);
                    }
                }
            }
            else
            {
                // Remaining devices: HIST_OBJ is used when present, and OBJ_MIESIĘCZNA only when
                // HIST_OBJ is null.
                if (!readRow.IsHIST_OBJNull())
                {
                    // AT_WMBUS_04 needs its pulse setting decoded as parameter 18 before any
                    // volume is decoded; without IMPULSOWANIE the row fails.
                    if (device.TypUrządzenia == TypUrządzenia.AT_WMBUS_04)
                    {
                        if (!readRow.IsIMPULSOWANIENull() && readRow.IMPULSOWANIE != null)
                        {
                            device.DekodujParametr(18, new byte[] { Convert.ToByte(readRow.IMPULSOWANIE.Value) });
                        }
                        else
                        {
                            throw new ParseRowException(string.Format(LanguageManager.String("AT_NoPulsingForOverlay"),
                                readRow.NR_RADIOWY));
                        }
                    }
                    // The device date register gets CZAS_NAKLADKI if present, otherwise
                    // DATA_ODCZYTU; with neither the row fails.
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

                    string value;
                    // AT_WMBUS_01 and AT_WMBUS_07 use the 49B history parameter, which gets no
                    // explicit date here; other devices set the same preferred date on the
                    // parameter and decode HIST_OBJ again before producing text.
                    if (device.TypUrządzenia == TypUrządzenia.AT_WMBUS_01 || device.TypUrządzenia == TypUrządzenia.AT_WMBUS_07)
                    {
                        value = new ParametrHistoriaObjętości49B(device, 6, readRow.HIST_OBJ).ToString();
                    }
                    else
                    {
                        ParametrHistoriaObjętości po = new ParametrHistoriaObjętości(device, 6, readRow.HIST_OBJ);

                        if (!readRow.IsCZAS_NAKLADKINull() && readRow.CZAS_NAKLADKI != null)
                        {
                            po.setDateTime(readRow.CZAS_NAKLADKI.Value);
                        }
                        else if (!readRow.IsDATA_ODCZYTUNull() && readRow.DATA_ODCZYTU != null)
                        {
                            po.setDateTime(readRow.DATA_ODCZYTU.Value);
                        }
                        else
                        {
                            throw new ParseRowException(LanguageManager.String("AT_NoReadDateAndOverlayDate"));
                        }

                        po.DekodujWartość(readRow.HIST_OBJ);
                        value = po.ToString();
                    }

                    // Lines of five characters or fewer are skipped, which drops empty fragments;
                    // longer lines are parsed the same way as in the is16 path.
                    foreach (var element in value.Split('\n'))
                    {
                        if (element.Count() <= 5)
                        {
                            continue;
                        }

                        string[] data = Regex.Split(element, " - ");
                        DateTime time = Convert.ToDateTime(data[0]);
                        string volume = data[1].Split(' ')[0];

                        ReadWatermeterLogged logged = new ReadWatermeterLogged(this,
                                                      Convert.ToDecimal(volume, ConvertCulture), manufacturerNumber, time);
                        Reads.Add(logged);
                    }
                }
                else if (!readRow.IsOBJ_MIESIĘCZNANull())
                {
                    // Monthly volumes follow the same pulse rule for AT_WMBUS_04 but set no date
                    // on the device.
                    if (device.TypUrządzenia == TypUrządzenia.AT_WMBUS_04)
                    {
                        if (!readRow.IsIMPULSOWANIENull() && readRow.IMPULSOWANIE != null)
                        {
                            device.DekodujParametr(18, new byte[] { Convert.ToByte(readRow.IMPULSOWANIE) });
                        }
                        else
                        {
                            throw new ParseRowException(string.Format(LanguageManager.String("AT_NoPulsingForOverlay"), readRow.NR_RADIOWY));
                        }
                    }
                    ParametrObjętośćMiesięczna po = new ParametrObjętośćMiesięczna(device, 5, readRow.OBJ_MIESIĘCZNA);
                    foreach (var element in po.ToString().Split('\n'))
                    {
                        if (element.Count() <= 5)
                        {
                            continue;
                        }

                        string[] data = Regex.Split(element, " - ");
                        DateTime time = Convert.ToDateTime(data[0]);
                        string volume = data[1].Split(' ')[0];

                        ReadWatermeterLogged logged = new ReadWatermeterLogged(this,
                                                      Convert.ToDecimal(volume, ConvertCulture), manufacturerNumber, time);
                        Reads.Add(logged);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the stored meter type to a measured value; for water, a PARAM1 of 0 means cold and
        /// any other number hot, so 1 and 7 both give HotWaterVolume. Unknown meter types throw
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

                    return MeasuredValue.HotWaterVolume;

                default:
                    throw new ArgumentOutOfRangeException(nameof(meterType));
            }
        }

        /// <summary>
        /// Inverse of GetMeasuredValue for the five handled values; both water kinds collapse to
        /// Water, so the caller must also write PARAM1 to keep hot and cold apart.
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
        /// Adds a type inconsistency only when no existing entry is a DeviceTypeInconsistency and
        /// no entry of any kind has this radio number, so a point holds at most one; it is skipped,
        /// for example, when a meter-number inconsistency for radio 100 is already listed and this
        /// call is also for radio 100. On an empty list it is added, and the constructor receives
        /// shouldBe before iss.
        /// </summary>
        private void AddDeviceTypeInconsistency(uint radioNumber, AT.Models.Devices.Types iss,
                                                AT.Models.Devices.Types shouldBe)
        {
            if (_deviceInconsistences != null && _deviceInconsistences.All(e => !(e is DeviceTypeInconsistency) &&
                                                                                e.RadioNumber != radioNumber))
            {
                _deviceInconsistences.Add(new DeviceTypeInconsistency(radioNumber, shouldBe, iss));
            }
        }

        /// <summary>
        /// Same rule for meter-number inconsistencies: added only if none is listed yet and no
        /// entry of any kind shares the radio number, with shouldBe passed before iss.
        /// </summary>
        private void AddDeviceMeterNumberInconsistency(uint radioNumber, string iss,
                                                       string shouldBe)
        {
            if (_deviceInconsistences != null && _deviceInconsistences.All(e => !(e is DeviceMeterNumberInconsistency) &&
                                                                                e.RadioNumber != radioNumber))
            {
                _deviceInconsistences.Add(new DeviceMeterNumberInconsistency(radioNumber, shouldBe, iss));
            }
        }

        /// <summary>
        /// Parses "latitude, longitude" text that splits into exactly two parts on commas, each
        /// trimmed and read as an invariant-culture number with NumberStyles.Any. "52.25, 21.01"
        /// succeeds, while "52,25, 21,01" splits into four parts and fails. The out values are
        /// meaningful only when true is returned, and the caller ignores them otherwise.
        /// </summary>
        private bool DecodePosition(string value, out decimal latitude, out decimal longitude)
        {
            latitude = 0;
            longitude = 0;

            if (value == null)
            {
                return false;
            }

            var data = value.Split(',');
            if (data.Length != 2)
            {
                return false;
            }

            if (!Decimal.TryParse(data[0].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out latitude))
            {
                return false;
            }

            if (!Decimal.TryParse(data[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out longitude))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the form DecodePosition reads, with invariant-culture numbers and ", " between
        /// them: 52.25 and 21.01 give "52.25, 21.01". Returns null when either value is missing.
        /// </summary>
        private string EncodePosition(decimal? latitude, decimal? longitude)
        {
            if (latitude == null || longitude == null)
            {
                return null;
            }

            return latitude.Value.ToString(CultureInfo.InvariantCulture) + ", " + longitude.Value.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
