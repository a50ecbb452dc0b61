/*
 * Turns one water-meter read row from the terminal's data set into a read model with a measurement
 * date, a read type and a list of read data items. The constructor validates the row and copies
 * identity fields from the supplied measurement point. It then builds up to three kinds of data
 * items in a fixed order: decoded alarms, one diagnostic record, and the volume reading. Alarms
 * and diagnostics are only produced when both KOD_PRODUCENTA and SOFT are present. decodeAlarms
 * picks one of four bit layouts for the BŁĄD field according to the device that JaldaRa builds
 * from the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Terminals.Android.Models
{
    /// <summary>
    /// Read model backed by a ReadWatermeterRow; all of its state is filled once, in the
    /// constructor, and the row is also handed to the base class.
    /// </summary>
    public class ReadWatermeter : DataRowModelBase<DataSetIS.ReadWatermeterRow>, Torroza.Models.Reads.IRead
    {
        /// <summary>
        /// Taken from the measurement point's Type, not from any column of the row.
        /// </summary>
        public AT.Models.Devices.Types DeviceType { get; set; }
        /// <summary>
        /// Taken from the measurement point's RadioNumber; the row's NR_RADIOWY is only required to
        /// be non-null and is used in error messages.
        /// </summary>
        public uint RadioNumber { get; set; }
        /// <summary>
        /// ManualReciver when the row carries both a manufacturer code and a SOFT value, otherwise
        /// ManualInkasent.
        /// </summary>
        public Torroza.Models.Reads.ReadTypes ReadType { get; set; }
        /// <summary>
        /// Copied from DATA_ODCZYTU, which the constructor requires to be non-null.
        /// </summary>
        public DateTime MeasurementDate { get; set; }
        /// <summary>
        /// Holds an array built by the constructor: any alarm items first, then the diagnostic
        /// item, then the water-meter volume item last.
        /// </summary>
        public ICollection<Torroza.Models.Reads.IReadData> Data { get; set; }
        public Torroza.Models.Routes.IMeasurementPoint MeasurementPoint { get; set; }
        /// <summary>
        /// The constructor sets this to true whenever it completes.
        /// </summary>
        public bool? SureReading { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null unless a caller assigns it.
        /// </summary>
        public bool? HasAlarmsStandingMeters { get; set; }


        /// <summary>
        /// Validates the row, then builds Data. Any missing required value raises an exception
        /// instead of leaving a partly filled object; ParseRowException carries a resource message
        /// that includes the radio number where one is known.
        /// </summary>
        public ReadWatermeter(DataSetIS.ReadWatermeterRow readRow, Torroza.Models.Routes.IMeasurementPoint measurementPoint) : base(readRow)
        {
            // The base constructor has already been given readRow when this check runs, because a
            // constructor initializer executes before the body.
            if (readRow == null)
            {
                throw new ArgumentNullException("readRow");
            }
            if (measurementPoint == null)
            {
                throw new ArgumentNullException("measurementPoint");
            }


            // A row without a radio number is rejected first; the later messages format NR_RADIOWY
            // into their text, so it must exist before they can be built.
            if (readRow.IsNR_RADIOWYNull())
            {
                throw new Torroza.Terminals.Android.Classes.ParseRowException(Properties.Resources.AT_NoDeviceRadioNumber);
            }

            // DATA_ODCZYTU is nullable; this check is what makes the .Value access further down
            // safe.
            if (readRow.IsDATA_ODCZYTUNull())
            {
                throw new Torroza.Terminals.Android.Classes.ParseRowException(string.Format(Properties.Resources.AT_NoReadDateForDevice, readRow.NR_RADIOWY));
            }

            // Device type and radio number come from the measurement point, so two rows for the
            // same point always report the same identity.
            this.MeasurementPoint = measurementPoint;
            this.DeviceType = measurementPoint.Type;
            this.RadioNumber = measurementPoint.RadioNumber;

            // Both columns must be non-null for ManualReciver; if either is null the read counts
            // as ManualInkasent. Example: KOD_PRODUCENTA present but SOFT null gives
            // ManualInkasent.
            if((!readRow.IsKOD_PRODUCENTANull()) && (!readRow.IsSOFTNull()))
            {
                this.ReadType = Torroza.Models.Reads.ReadTypes.ManualReciver;
            }
            else
            {
                this.ReadType = Torroza.Models.Reads.ReadTypes.ManualInkasent;
            }
            
            // Guarded by the IsDATA_ODCZYTUNull check above.
            this.MeasurementDate = readRow.DATA_ODCZYTU.Value;
            
            // Starts empty; stays empty when the alarm and diagnostic block is skipped, so Data
            // then holds only the volume item.
            List<Torroza.Models.Reads.IReadData> data = new List<Torroza.Models.Reads.IReadData>();

            // Assigned on every path that reaches the data building.
            this.SureReading = true;


            // Same condition as the ReadType choice: alarm decoding needs the manufacturer code
            // and SOFT to build the JaldaRa device.
            if ((!readRow.IsKOD_PRODUCENTANull()) && (!readRow.IsSOFTNull()))
            {
                // Alarmy
                if (!readRow.IsBŁĄDNull())
                {
                    // Replaces the empty list with the decoded alarm list, so alarms end up ahead
                    // of the diagnostic and volume items. Only runs when BŁĄD is non-null.
                    data = decodeAlarms(readRow);
                }


                // The diagnostic item is added whenever this block runs, even if every optional
                // field below is null.
                DiagnosticRead diagRead = new DiagnosticRead(this);
                
                // Each diagnostic field is copied only when its column is non-null, so absent
                // values keep whatever DiagnosticRead starts with.
                if (!readRow.IsAFCNull()) diagRead.Afc = (decimal?)readRow.AFC;
                if (!readRow.IsRSSINull()) diagRead.Rssi = readRow.RSSI;
                if (!readRow.IsKOD_PRODUCENTANull()) diagRead.ManufacturerCode = readRow.KOD_PRODUCENTA;
                if (!readRow.IsCZAS_NAKLADKINull()) diagRead.DeviceDate = readRow.CZAS_NAKLADKI;
                // DNI_BATERII is a day count; for example 365 becomes a TimeSpan of 365 days.
                if (!readRow.IsDNI_BATERIINull()) diagRead.BatteryWorkTime = TimeSpan.FromDays(readRow.DNI_BATERII.Value);
                // ErrorCode receives the same raw BŁĄD bitfield that decodeAlarms interprets, as
                // an int.
                if (!readRow.IsBŁĄDNull()) diagRead.ErrorCode = (int)readRow.BŁĄD.Value;

                // Appended after any alarms already in the list.
                data.Add(diagRead);
            }

            // The volume item is built for every row that passed validation, whatever the read
            // type.
            WaterMeterRead waterMeterRead = new WaterMeterRead(this);

            // Every statement in this block shares one catch, so any failure here surfaces as the
            // volume error.
            try
            {
                // Volume is the one value this block treats as required; the reverse volume and
                // meter number are optional.
                waterMeterRead.Volume = Convert.ToDecimal(readRow.OBJĘTOŚĆ);
                // Reverse volume is only set when OBJ_WSTECZNA is non-null.
                if (!readRow.IsOBJ_WSTECZNANull()) waterMeterRead.ReversVolume = Convert.ToDecimal(readRow.OBJ_WSTECZNA);
                // The manufacturer number is stored as text.
                if (!readRow.IsNR_MIERNIKANull()) waterMeterRead.ManufacturerNumber = readRow.NR_MIERNIKA.ToString();
                data.Add(waterMeterRead);

                // Data is assigned only here; it becomes a fixed array copy of the list.
                this.Data = data.ToArray();

            }
            catch (Exception)
            {
                // Any exception from the try block is replaced by ParseRowException with the
                // AT_NoVolumeForDevice message and the radio number; the original exception is not
                // kept.
                throw new Torroza.Terminals.Android.Classes.ParseRowException(string.Format(Properties.Resources.AT_NoVolumeForDevice, readRow.NR_RADIOWY));
            }
        }


        /// <summary>
        /// Builds AlarmRead items from the BŁĄD bitfield. Which bits mean what depends on the
        /// device JaldaRa creates: APT_WMBUS_NA_1 and ULTRIMIS use a fixed mapping, devices where
        /// is16() is true read details from DODATKOWE_PARAMETRY, and all others read history
        /// columns of the row. Each set bit that a branch tests adds one alarm; unset bits add
        /// nothing.
        /// </summary>
        private List<Torroza.Models.Reads.IReadData> decodeAlarms(DataSetIS.ReadWatermeterRow readRow)
        {
            // Returned as is when no branch adds anything, so callers get an empty list rather
            // than null.
            List<Torroza.Models.Reads.IReadData> alarmsRead = new List<Torroza.Models.Reads.IReadData>();

            // The device is created from KOD_PRODUCENTA together with TYP_NAKŁADKI and SOFT, both
            // narrowed to bytes.
            JaldaRa.Urzadzenia.Urządzenie deviceAt = JaldaRa.Urzadzenia.Urządzenie.UtwórzUrządzenie(readRow.KOD_PRODUCENTA, (byte)readRow.TYP_NAKŁADKI.Value, (byte)readRow.SOFT.Value);

            // An unknown device yields no alarms, but the constructor still adds the diagnostic
            // and volume items.
            if (deviceAt == null)
            {
                return alarmsRead;
            }

            // APT NA-1
            if (deviceAt.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.APT_WMBUS_NA_1)
            {
                // In this layout bit 0x0001 alone signals MeasurementWithoutChange; it has no
                // paired bit and the alarm is never marked active.
                if ((readRow.BŁĄD & 0x0001) != 0x0000)
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.MeasurementWithoutChange;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = false;

                    alarmsRead.Add(alarm);
                }
                
                // For most alarms here a low-byte bit and the same bit shifted left by 8 both
                // raise the alarm, and the bit shifted left by 16 marks it active. Example: BŁĄD
                // 0x00020200 sets 0x0200, so MagneticField is added, and 0x00020000 makes IsActive
                // true.
                if (((readRow.BŁĄD & 0x0002) != 0x0000) || ((readRow.BŁĄD & 0x0200) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.MagneticField;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    // Without 0x00020000 the alarm is still reported but as stored only.
                    alarm.IsActive = ((readRow.BŁĄD & 0x00020000) != 0x00000000);
                    
                    alarmsRead.Add(alarm);
                }

                if (((readRow.BŁĄD & 0x0004) != 0x0000) || ((readRow.BŁĄD & 0x0400) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.DeviceRemoved;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00040000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }


                // Same pattern: 0x0008 or 0x0800 adds Leakage, 0x00080000 makes it active.
                // Example: BŁĄD 0x0008 gives an inactive Leakage alarm.
                if (((readRow.BŁĄD & 0x0008) != 0x0000) || ((readRow.BŁĄD & 0x0800) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.Leakage;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00080000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }

                // Bits 0x0010 or 0x1000 raise SealDamaged; 0x00100000 marks it active.
                if (((readRow.BŁĄD & 0x0010) != 0x0000) || ((readRow.BŁĄD & 0x1000) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.SealDamaged;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00100000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }


                // Bits 0x0020 or 0x2000 raise ReverseFlow; 0x00200000 marks it active.
                if (((readRow.BŁĄD & 0x0020) != 0x0000) || ((readRow.BŁĄD & 0x2000) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.ReverseFlow;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00200000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }

                // Bits 0x0040 or 0x4000 raise MaxFlow; 0x00400000 marks it active.
                if (((readRow.BŁĄD & 0x0040) != 0x0000) || ((readRow.BŁĄD & 0x4000) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.MaxFlow;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00400000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }

                // Bits 0x0080 or 0x8000 raise AlarmBackflow; 0x00800000 marks it active.
                if (((readRow.BŁĄD & 0x0080) != 0x0000) || ((readRow.BŁĄD & 0x8000) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.AlarmBackflow;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00800000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }
                
                // Bit 0x0100 is tested on its own for Autotest and never sets IsActive, because
                // its 0x0001 partner above already has a meaning of its own.
                if ((readRow.BŁĄD & 0x0100) != 0x0000)
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.Autotest;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = false;

                    alarmsRead.Add(alarm);
                }
            }
            // ULTRIMIS
            else if (deviceAt.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.ULTRIMIS)
            {
                // ULTRIMIS uses the same low-bit, shifted-by-8, shifted-by-16 scheme but with its
                // own alarm types, and here MeasurementWithoutChange can be active through
                // 0x00010000.
                if (((readRow.BŁĄD & 0x0001) != 0x0000) || ((readRow.BŁĄD & 0x0100) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.MeasurementWithoutChange;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    // The active flag comes only from the bit shifted left by 16; a set 0x0100
                    // alone gives an inactive alarm.
                    alarm.IsActive = ((readRow.BŁĄD & 0x00010000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }

                // In this layout Autotest sits on 0x0002 and 0x0200, unlike the APT layout where
                // it is 0x0100.
                if (((readRow.BŁĄD & 0x0002) != 0x0000) || ((readRow.BŁĄD & 0x0200) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.Autotest;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00020000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }
                
                // Bits 0x0004 or 0x0400 raise FrameDataError; 0x00040000 marks it active.
                if (((readRow.BŁĄD & 0x0004) != 0x0000) || ((readRow.BŁĄD & 0x0400) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.FrameDataError;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00040000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }
                

                // Bits 0x0008 or 0x0800 raise SealDamaged; 0x00080000 marks it active.
                if (((readRow.BŁĄD & 0x0008) != 0x0000) || ((readRow.BŁĄD & 0x0800) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.SealDamaged;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00080000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }

                // This branch does not test 0x0010 or 0x1000; the next alarm uses 0x0020 and
                // 0x2000 for PowerOn.
                if (((readRow.BŁĄD & 0x0020) != 0x0000) || ((readRow.BŁĄD & 0x2000) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.PowerOn;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00200000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }

                // Bits 0x0040 or 0x4000 raise ReverseFlow; 0x00400000 marks it active.
                if (((readRow.BŁĄD & 0x0040) != 0x0000) || ((readRow.BŁĄD & 0x4000) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.ReverseFlow;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00400000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }

                // Bits 0x0080 or 0x8000 raise Leakage; 0x00800000 marks it active.
                if (((readRow.BŁĄD & 0x0080) != 0x0000) || ((readRow.BŁĄD & 0x8000) != 0x0000))
                {
                    AlarmRead alarm = new AlarmRead(this);

                    alarm.AlarmType = AT.Models.Events.Types.Leakage;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;

                    alarm.IsActive = ((readRow.BŁĄD & 0x00800000) != 0x00000000);

                    alarmsRead.Add(alarm);
                }

            }
            else
            {
                // For these devices the alarm details come from the decoded DODATKOWE_PARAMETRY
                // rather than from fixed bit pairs.
                if (deviceAt.is16())
                {
                    // Without DODATKOWE_PARAMETRY no alarm is produced at all for these devices,
                    // even when BŁĄD has bits set.
                    if (!readRow.IsDODATKOWE_PARAMETRYNull())
                    {
                        // dekodujemy dodatkowe parametry
                        deviceAt.DekodujDaneOdbebrane(readRow.DODATKOWE_PARAMETRY);

                        // magnes
                        if ((readRow.BŁĄD & 0x0001) != 0x0000)
                        {
                            // Each tested bit n of BŁĄD looks up parameter key 0x80 + n, so 0x0001
                            // uses 0x80, 0x0002 uses 0x81, up to 0x4000 using 0x8E. If the key is
                            // missing the alarm is still added, but with null details.
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x80);
                            AlarmRead alarm = new AlarmRead(this);

                            alarm.AlarmType = AT.Models.Events.Types.MagneticField;
                            // The parameter's value is an array of Parametr; here positions 0 to 3
                            // hold first occurrence, last occurrence, count and duration, each
                            // cast to the matching nullable type.
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x80].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x80].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x80].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.Duration = (alarmZmagnesowaniaZarejestrowany) ? (TimeSpan?)(deviceAt.Parametry[0x80].Wartość as JaldaRa.Parametry.Parametr[])[3].Wartość : null;
                            alarm.IsStored = true;
                            // For bits 0x0001 to 0x0080 the bit shifted left by 16 gives the
                            // active flag, as in the fixed layouts.
                            alarm.IsActive = ((readRow.BŁĄD & 0x00010000) != 0x00000000);

                            alarmsRead.Add(alarm);
                        }

                        // przecieki
                        if ((readRow.BŁĄD & 0x0002) != 0x0000)
                        {
                            // The same flag name is reused for each key; here it reports whether
                            // key 0x81 was decoded.
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x81);
                            AlarmRead alarm = new AlarmRead(this);

                            // Bit 0x0002 and bit 0x0080 both map to Leakage, so a row with both
                            // set yields two Leakage alarms with details from keys 0x81 and 0x87.
                            alarm.AlarmType = AT.Models.Events.Types.Leakage;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x81].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x81].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x81].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.Duration = (alarmZmagnesowaniaZarejestrowany) ? (TimeSpan?)(deviceAt.Parametry[0x81].Wartość as JaldaRa.Parametry.Parametr[])[3].Wartość : null;
                            alarm.IsStored = true;
                            alarm.IsActive = ((readRow.BŁĄD & 0x00020000) != 0x00000000);

                            alarmsRead.Add(alarm);
                        }

                        // Bit 0x0004 reads key 0x82 with the same four-field layout and 0x00040000
                        // as its active bit.
                        if ((readRow.BŁĄD & 0x0004) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x82);
                            AlarmRead alarm = new AlarmRead(this);

                            alarm.AlarmType = AT.Models.Events.Types.DeviceRemoved;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x82].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x82].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x82].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.Duration = (alarmZmagnesowaniaZarejestrowany) ? (TimeSpan?)(deviceAt.Parametry[0x82].Wartość as JaldaRa.Parametry.Parametr[])[3].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = ((readRow.BŁĄD & 0x00040000) != 0x00000000);

                            alarmsRead.Add(alarm);
                        }

                        // cofanie
                        if ((readRow.BŁĄD & 0x0008) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x83);
                            AlarmRead alarm = new AlarmRead(this);

                            // Bit 0x0008 reads key 0x83 and maps to SealDamaged; 0x00080000 marks
                            // it active.
                            alarm.AlarmType = AT.Models.Events.Types.SealDamaged;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x83].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x83].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x83].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.Duration = (alarmZmagnesowaniaZarejestrowany) ? (TimeSpan?)(deviceAt.Parametry[0x83].Wartość as JaldaRa.Parametry.Parametr[])[3].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = ((readRow.BŁĄD & 0x00080000) != 0x00000000);

                            alarmsRead.Add(alarm);
                        }

                        //wał
                        if ((readRow.BŁĄD & 0x0010) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x84);
                            AlarmRead alarm = new AlarmRead(this);

                            // For keys 0x84 to 0x87 the fourth array entry is read as a decimal
                            // volume instead of a duration.
                            alarm.AlarmType = AT.Models.Events.Types.AlarmBackflow;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x84].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x84].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x84].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.Volume = (alarmZmagnesowaniaZarejestrowany) ? (decimal?)(deviceAt.Parametry[0x84].Wartość as JaldaRa.Parametry.Parametr[])[3].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = ((readRow.BŁĄD & 0x00100000) != 0x00000000);

                            alarmsRead.Add(alarm);
                        }

                        // zlaczka
                        if ((readRow.BŁĄD & 0x0020) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x85);
                            AlarmRead alarm = new AlarmRead(this);

                            // Bit 0x0020 reads key 0x85 for MaxFlow, with position 3 again taken
                            // as a volume.
                            alarm.AlarmType = AT.Models.Events.Types.MaxFlow;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x85].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x85].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x85].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.Volume = (alarmZmagnesowaniaZarejestrowany) ? (decimal?)(deviceAt.Parametry[0x85].Wartość as JaldaRa.Parametry.Parametr[])[3].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = ((readRow.BŁĄD & 0x00200000) != 0x00000000);

                            alarmsRead.Add(alarm);
                        }

                        // nienormal wkladka
                        if ((readRow.BŁĄD & 0x0040) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x86);
                            AlarmRead alarm = new AlarmRead(this);

                            // Bit 0x0040 reads key 0x86 for ReverseFlow; 0x00400000 marks it
                            // active.
                            alarm.AlarmType = AT.Models.Events.Types.ReverseFlow;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x86].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x86].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x86].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.Volume = (alarmZmagnesowaniaZarejestrowany) ? (decimal?)(deviceAt.Parametry[0x86].Wartość as JaldaRa.Parametry.Parametr[])[3].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = ((readRow.BŁĄD & 0x00400000) != 0x00000000);

                            alarmsRead.Add(alarm);
                        }

                        // ucha
                        if ((readRow.BŁĄD & 0x0080) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x87);
                            AlarmRead alarm = new AlarmRead(this);

                            alarm.AlarmType = AT.Models.Events.Types.Leakage;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x87].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x87].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x87].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.Volume = (alarmZmagnesowaniaZarejestrowany) ? (decimal?)(deviceAt.Parametry[0x87].Wartość as JaldaRa.Parametry.Parametr[])[3].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = ((readRow.BŁĄD & 0x00800000) != 0x00000000);

                            alarmsRead.Add(alarm);
                        }

                        // From bit 0x0100 upward the array is read with fewer entries; key 0x88
                        // supplies only first and last occurrence.
                        if ((readRow.BŁĄD & 0x0100) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x88);
                            AlarmRead alarm = new AlarmRead(this);

                            alarm.AlarmType = AT.Models.Events.Types.M04_Potres;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x88].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x88].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.IsStored = true;

                            // Bits from 0x0100 upward have no active bit in BŁĄD, so these alarms
                            // are always stored and inactive.
                            alarm.IsActive = false;

                            alarmsRead.Add(alarm);
                        }

                        if ((readRow.BŁĄD & 0x0200) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x89);
                            AlarmRead alarm = new AlarmRead(this);

                            // Bit 0x0200 reads key 0x89, again only first and last occurrence.
                            alarm.AlarmType = AT.Models.Events.Types.TemperatureOverflow;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x89].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x89].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = false;

                            alarmsRead.Add(alarm);
                        }

                        if ((readRow.BŁĄD & 0x0400) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x8A);
                            AlarmRead alarm = new AlarmRead(this);

                            // For key 0x8A the duration is taken from position 2, not 3.
                            alarm.AlarmType = AT.Models.Events.Types.Autotest;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x8A].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x8A].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Duration = (alarmZmagnesowaniaZarejestrowany) ? (TimeSpan?)(deviceAt.Parametry[0x8A].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = false;

                            alarmsRead.Add(alarm);
                        }

                        if ((readRow.BŁĄD & 0x0800) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x8B);
                            AlarmRead alarm = new AlarmRead(this);

                            // Keys 0x8B and 0x8C hold first occurrence at position 0 and duration
                            // at position 1, with no last occurrence or count.
                            alarm.AlarmType = AT.Models.Events.Types.MagneticFieldDone;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x8B].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.Duration = (alarmZmagnesowaniaZarejestrowany) ? (TimeSpan?)(deviceAt.Parametry[0x8B].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = false;

                            alarmsRead.Add(alarm);
                        }

                        if ((readRow.BŁĄD & 0x1000) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x8C);
                            AlarmRead alarm = new AlarmRead(this);

                            alarm.AlarmType = AT.Models.Events.Types.MeasurementWithoutChange;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x8C].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.Duration = (alarmZmagnesowaniaZarejestrowany) ? (TimeSpan?)(deviceAt.Parametry[0x8C].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = false;

                            alarmsRead.Add(alarm);
                        }

                        // Bit 0x4000 reads key 0x8E with first, last and count. Bits 0x2000 and
                        // 0x8000 are not tested in this branch.
                        if ((readRow.BŁĄD & 0x4000) != 0x0000)
                        {
                            bool alarmZmagnesowaniaZarejestrowany = deviceAt.Parametry.ContainsKey(0x8E);
                            AlarmRead alarm = new AlarmRead(this);

                            alarm.AlarmType = AT.Models.Events.Types.HardwareErorrs;
                            alarm.FirstOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x8E].Wartość as JaldaRa.Parametry.Parametr[])[0].Wartość : null;
                            alarm.LastOcurence = (alarmZmagnesowaniaZarejestrowany) ? (DateTime?)(deviceAt.Parametry[0x8E].Wartość as JaldaRa.Parametry.Parametr[])[1].Wartość : null;
                            alarm.Count = (alarmZmagnesowaniaZarejestrowany) ? (int?)(deviceAt.Parametry[0x8E].Wartość as JaldaRa.Parametry.Parametr[])[2].Wartość : null;
                            alarm.IsStored = true;

                            alarm.IsActive = false;

                            alarmsRead.Add(alarm);
                        }

                    }
                }
                else
                {
                    // Other devices read alarm history from separate row columns; only bits
                    // 0x0001, 0x0002, 0x0004, 0x0010 and 0x0020 are tested, and IsStored and
                    // IsActive are left as the AlarmRead constructor leaves them.
                    if ((readRow.BŁĄD & 0x0001) != 0x0000)
                    {
                        AlarmRead alarm = new AlarmRead(this);

                        alarm.AlarmType = AT.Models.Events.Types.ReverseFlow;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_WSTECZNANull())
                        {
                            // The raw HIST_WSTECZNA value is parsed through ParametrData6B for
                            // this device with argument 0x20, and its Wartość is used as the first
                            // occurrence.
                            JaldaRa.Parametry.ParametrData6B histWsteczna = new JaldaRa.Parametry.ParametrData6B(deviceAt, 0x20, readRow.HIST_WSTECZNA);
                            alarm.FirstOcurence = (DateTime?)histWsteczna.Wartość;
                        }
                        // The reverse-flow volume comes straight from SUMA_WSTECZNA when present,
                        // otherwise null.
                        alarm.Volume = (!readRow.IsSUMA_WSTECZNANull()) ? (decimal?)readRow.SUMA_WSTECZNA : null;

                        alarmsRead.Add(alarm);
                    }

                    // MaxFlow takes its first occurrence from HIST_MAX with the same parsing; no
                    // count, duration or volume is set.
                    if ((readRow.BŁĄD & 0x0002) != 0x0000)
                    {
                        AlarmRead alarm = new AlarmRead(this);
                        alarm.AlarmType = AT.Models.Events.Types.MaxFlow;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_MAXNull())
                        {
                            JaldaRa.Parametry.ParametrData6B histWsteczna = new JaldaRa.Parametry.ParametrData6B(deviceAt, 0x20, readRow.HIST_MAX);
                            alarm.FirstOcurence = (DateTime?)histWsteczna.Wartość;
                        }

                        alarmsRead.Add(alarm);
                    }

                    // Leakage takes its first occurrence from HIST_WYCIEKU; bit 0x0008 is skipped
                    // in this branch.
                    if ((readRow.BŁĄD & 0x0004) != 0x0000)
                    {
                        AlarmRead alarm = new AlarmRead(this);
                        alarm.AlarmType = AT.Models.Events.Types.Leakage;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_WYCIEKUNull())
                        {
                            JaldaRa.Parametry.ParametrData6B histWsteczna = new JaldaRa.Parametry.ParametrData6B(deviceAt, 0x20, readRow.HIST_WYCIEKU);
                            alarm.FirstOcurence = (DateTime?)histWsteczna.Wartość;
                        }

                        alarmsRead.Add(alarm);
                    }

                    // fall alarm
                    if ((readRow.BŁĄD & 0x0010) != 0x0000)
                    {
                        // Bit 0x0010 maps to DeviceRemoved, with history from HIST_ZDJĘCIA.
                        AlarmRead alarm = new AlarmRead(this);
                        alarm.AlarmType = AT.Models.Events.Types.DeviceRemoved;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_ZDJĘCIANull())
                        {
                            JaldaRa.Parametry.ParametrData6B histWsteczna = new JaldaRa.Parametry.ParametrData6B(deviceAt, 0x20, readRow.HIST_ZDJĘCIA);
                            alarm.FirstOcurence = (DateTime?)histWsteczna.Wartość;
                        }
                        // CZAS_ZDJĘCIA is a number of seconds; for example 90 becomes a duration
                        // of 1 minute 30 seconds.
                        alarm.Duration = (!readRow.IsCZAS_ZDJĘCIANull()) ? (TimeSpan?)TimeSpan.FromSeconds(readRow.CZAS_ZDJĘCIA.Value) : null;

                        alarmsRead.Add(alarm);
                    }

                    if ((readRow.BŁĄD & 0x0020) != 0x0000)
                    {
                        AlarmRead alarm = new AlarmRead(this);
                        // Bit 0x0020 maps to MagneticField, dated from HIST_MAGNES with duration
                        // from CZAS_MAGNES in seconds.
                        alarm.AlarmType = AT.Models.Events.Types.MagneticField;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_MAGNESNull())
                        {
                            JaldaRa.Parametry.ParametrData6B histWsteczna = new JaldaRa.Parametry.ParametrData6B(deviceAt, 0x20, readRow.HIST_MAGNES);
                            alarm.FirstOcurence = (DateTime?)histWsteczna.Wartość;
                        }
                        alarm.Duration = (!readRow.IsCZAS_MAGNESNull()) ? (TimeSpan?)TimeSpan.FromSeconds(readRow.CZAS_MAGNES.Value) : null;

                        alarmsRead.Add(alarm);
                    }
                }
            }

            // The caller puts this list ahead of the diagnostic and volume items, so alarm order
            // here is the order seen in Data.
            return alarmsRead;                
        }

    }
}
