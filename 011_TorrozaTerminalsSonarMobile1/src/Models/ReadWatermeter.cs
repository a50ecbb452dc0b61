/*
 * Turns one water-meter reading row from the DataSet into a read object for a measurement point on
 * a route. The constructor checks the required columns and takes the device type and radio number
 * from the measurement point. It then builds a Data collection in a fixed order: alarm entries,
 * then a diagnostic entry, then the volume reading. The alarm and diagnostic entries are built
 * only when both the manufacturer code and SOFT columns are filled. decodeAlarms creates a device
 * object from those columns and reads the BŁĄD bit mask in a different way for each device family.
 * OP_4_1 and OP_4_2 devices go through DecodeMiveTroAlarms, which decodes the mask into current
 * and stored event flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using JaldaRa.Urzadzenia;
using Torroza.Terminals.Android.Classes;
using Torroza.Terminals.Android.Models;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using AT.Models.Devices;
using AT.Models.Events;
using JaldaRa.Parametry;
using Torroza.Assets.Languages;
using BitConverterExtension = Apt.Utils.Conversion.BitConverterExtension;
using EventTypes = AT.Models.Events.Types;
using AT.Communication.Devices.MiveTro.Data;
using AT.Communication.Devices.MiveTro.Enums;
using Apt.Utils;
using Torroza.Terminals.SonarMobile1.inkasent.JaldaRa.Urzadzenia;

namespace Torroza.Terminals.SonarMobile1.Models
{
	/// <summary>
	/// Odczyt wodomierza
	/// </summary>
	public class ReadWatermeter : DataRowModelBase<DataSetIS.ReadWatermeterRow>, IRead
	{
		/// <summary>
		/// Copied from the measurement point's Type in the constructor, not read from the row.
		/// </summary>
		public AT.Models.Devices.Types DeviceType { get; set; }

		/// <summary>
		/// Copied from the measurement point. The row's NR_RADIOWY is only checked for null and
		/// used in error messages.
		/// </summary>
		public uint RadioNumber { get; set; }

		/// <summary>
		/// ManualReciver when both the manufacturer code and SOFT are present in the row, otherwise
		/// ManualInkasent.
		/// </summary>
		public ReadTypes ReadType { get; set; }

		/// <summary>
		/// Taken from the row's DATA_ODCZYTU, which the constructor requires to be non-null.
		/// </summary>
		public DateTime MeasurementDate { get; set; }

		/// <summary>
		/// Set by the constructor to an array holding any alarms, then the diagnostic entry, then
		/// the water meter volume entry last. A row without manufacturer code or SOFT gives a
		/// single-element array holding only the volume read.
		/// </summary>
		public ICollection<IReadData> Data { get; set; }

		/// <summary>
		/// Assigned before any child read object is created, so each AlarmRead, DiagnosticRead and
		/// WaterMeterRead built from this read already has its point set.
		/// </summary>
		public IMeasurementPoint MeasurementPoint { get; set; }

		/// <summary>
		/// The constructor sets this to true for every row it accepts.
		/// </summary>
		public bool? SureReading { get; set; }

		public bool? HasAlarmsStandingMeters { get; set; }

		/// <summary>
		/// Utworzenie obiektu odczytu urządzenia na podstawie rekordu DataSet
		/// </summary>
		/// <param name="readRow">Rekord DataSet s</param>
		/// <param name="measurementPoint">Punkt pomiarowy na trasie</param>
		public ReadWatermeter(DataSetIS.ReadWatermeterRow readRow,
            IMeasurementPoint measurementPoint) : base(readRow)
		{
			// Both arguments are required. The measurement point supplies DeviceType and
			// RadioNumber.
			if (readRow == null) throw new ArgumentNullException(nameof(readRow));
		    if (measurementPoint == null) throw new ArgumentNullException(nameof(measurementPoint));

            // A row without a radio number is rejected with a localized message before anything
            // else is read.
            if (readRow.IsNR_RADIOWYNull()) throw new ParseRowException(LanguageManager.String("AT_NoDeviceRadioNumber"));
            // The read date is mandatory. The message is formatted with the row's radio number so
            // the failing device can be identified.
            if(readRow.IsDATA_ODCZYTUNull()) throw new ParseRowException(string.Format(LanguageManager.String("AT_NoReadDateForDevice"),readRow.NR_RADIOWY));

            // These assignments happen before any child read is constructed with this instance.
            this.MeasurementPoint = measurementPoint;
		    // Device identity comes from the route's point, not from the row, so a row is always
		    // tied to the point it was loaded for.
		    DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;

            // The same two-column test also decides below whether alarms and diagnostics are
            // decoded. A row with a manufacturer code and SOFT is treated as a receiver read, and
            // one missing either column as a collector read.
            if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull()) ReadType = ReadTypes.ManualReciver;
            else ReadType = ReadTypes.ManualInkasent;

            // Safe to use .Value because a null DATA_ODCZYTU was rejected above.
            MeasurementDate = readRow.DATA_ODCZYTU.Value;

            // Starts empty. The alarm branch may replace it with decodeAlarms' list, and the
            // diagnostic and volume entries are appended afterwards.
            var data = new List<IReadData>();
		    // No path in this constructor sets a value other than true.
		    SureReading = true;

            //dekodowanie alarmów i diagnostyki
            if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull()) //jest automat (ze względu na producentaa i softa)
            {
                // This replaces the empty list instead of appending to it. decodeAlarms is reached
                // only when BŁĄD holds a value, so its bit tests see a real mask.
                if(!readRow.IsBŁĄDNull()) data = decodeAlarms(readRow);

                //diagnostyka
                var diag = new DiagnosticRead(this);
                
                // AFC and RSSI are each copied only when present. Absent columns leave the
                // diagnostic fields at their defaults.
                if (!readRow.IsAFCNull()) diag.Afc = (decimal?)readRow.AFC;
                if (!readRow.IsRSSINull()) diag.Rssi = (int?)readRow.RSSI;

                if (!readRow.IsKOD_PRODUCENTANull())
                    diag.ManufacturerCode = readRow.KOD_PRODUCENTA;
                // The device's own clock time, kept separately from MeasurementDate, which is the
                // read date of the row.
                if (!readRow.IsCZAS_NAKLADKINull())
                    diag.DeviceDate = readRow.CZAS_NAKLADKI;

                // The row stores whole battery days. For example 365 becomes a TimeSpan of 365
                // days.
                if (!readRow.IsDNI_BATERIINull())
                    diag.BatteryWorkTime = TimeSpan.FromDays(readRow.DNI_BATERII.Value);

                // The raw BŁĄD mask is kept on the diagnostic entry as an int, alongside the
                // alarms decoded from it.
                if (!readRow.IsBŁĄDNull())
                    diag.ErrorCode = (int)readRow.BŁĄD.Value;

                // Appended after the alarms, so in Data the diagnostic entry follows every alarm
                // entry.
                data.Add(diag);
            }

            //dodanie stanu wodomierza
		    var wmRead = new WaterMeterRead(this);
		    // Only this block is guarded. An exception from the volume, reverse volume or meter
		    // number step is turned into a ParseRowException, and Data stays unset.
		    try
		    {
                // The volume is always read, unlike the optional columns below. A failure here
                // makes the whole row invalid.
                wmRead.Volume = Convert.ToDecimal(readRow.OBJĘTOŚĆ);
                // Reverse volume is optional and left unset when the column is null.
                if(!readRow.IsOBJ_WSTECZNANull()) wmRead.ReversVolume = Convert.ToDecimal(readRow.OBJ_WSTECZNA);
                // The meter number is stored as text on the read, whatever type the column holds.
                if(!readRow.IsNR_MIERNIKANull()) wmRead.ManufacturerNumber = readRow.NR_MIERNIKA.ToString();
                // Added last, so the volume read is always the final element of Data.
                data.Add(wmRead);

                // Data is assigned only after every entry has been built. The list is copied into
                // an array.
                Data = data.ToArray();
		    }
		    catch (Exception)
		    {
                // The original exception is discarded. The caller gets only a localized message
                // naming the radio number.
                throw new ParseRowException(
                    string.Format(LanguageManager.String("AT_NoVolumeForDevice"), readRow.NR_RADIOWY));
		    }

		}

        /// <summary>
        /// Dekodowanie alarmów z rekordu
        /// </summary>
        /// <param name="readRow">Rekord danych</param>
        /// <returns>Lista alarmów</returns>
	    private List<IReadData> decodeAlarms(DataSetIS.ReadWatermeterRow readRow)
	    {
            // Returned as-is, possibly empty, when no device object can be created or no bit
            // matches.
            var alarms = new List<IReadData>();

            // Builds a device object from the manufacturer code, the TYP_NAKŁADKI column and SOFT,
            // both cast to byte. TYP_NAKŁADKI is read with .Value, so it must be non-null here. A
            // new object is created per call, so decoding state is not shared between rows.
            var urzadzenie = OP_4_1.UtwórzUrządzenie(readRow.KOD_PRODUCENTA, (byte)readRow.TYP_NAKŁADKI.Value,
                (byte)readRow.SOFT.Value);
            // Without a recognized device no alarms are produced. The constructor still adds the
            // diagnostic and volume entries.
            if (urzadzenie == null) return alarms;

            // OP_4_1 and OP_4_2 share the SOLVODEX 4-N1 event decoder instead of the per-bit
            // decoding below.
            if (urzadzenie.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.OP_4_1 || urzadzenie.TypUrządzenia==JaldaRa.Enum.TypUrządzenia.OP_4_2)
            {
                // A null result, which happens when BŁĄD has no value, adds nothing.
                var optiomAlarms = DecodeMiveTroAlarms(readRow);
                if(optiomAlarms != null) alarms.AddRange(optiomAlarms);
            }
            else if (urzadzenie.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.APT_WMBUS_NA_1)
            {
                #region APT WMBUS NA 1

                //br pracy
                if ((readRow.BŁĄD & 0x0001) != 0)
                {
                    // In this family a set bit in the low byte, or the same bit shifted up by 8,
                    // reports a stored alarm. The same bit shifted up by 16 marks it as active.
                    // This first bit has no shifted pair and is never active. Timing and count
                    // fields stay null because the mask carries no history.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.MeasurementWithoutChange;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = false;

                    alarms.Add(alarm);
                }

                //magnes
                if ((readRow.BŁĄD & 0x0002) != 0 || (readRow.BŁĄD & 0x200) != 0)
                {
                    // Example: BŁĄD = 0x20002 sets 0x0002, so a MagneticField alarm is added.
                    // 0x20000 is also set, so IsActive is true. With 0x200 alone the alarm is
                    // added but inactive.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.MagneticField;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x20000) != 0;

                    alarms.Add(alarm);
                }

                //zdjecie
                if ((readRow.BŁĄD & 0x04) != 0 || (readRow.BŁĄD & 0x400) != 0)
                {
                    // Stored when 0x04 or 0x400 is set, active when 0x40000 is set.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.DeviceRemoved;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x40000) != 0;

                    alarms.Add(alarm);
                }

                //wyciek
                if ((readRow.BŁĄD & 0x08) != 0 || (readRow.BŁĄD & 0x800) != 0)
                {
                    // Stored when 0x08 or 0x800 is set, active when 0x80000 is set.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.Leakage;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x80000) != 0;

                    alarms.Add(alarm);
                }

                //przeciecie
                if ((readRow.BŁĄD & 0x10) != 0 || (readRow.BŁĄD & 0x1000) != 0)
                {
                    // Stored when 0x10 or 0x1000 is set, active when 0x100000 is set.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.SealDamaged;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x100000) != 0;

                    alarms.Add(alarm);
                }

                //odwrotny przeplyw
                if ((readRow.BŁĄD & 0x20) != 0 || (readRow.BŁĄD & 0x2000) != 0)
                {
                    // Reverse flow from the 0x20/0x2000 pair, with 0x200000 as its active bit.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.ReverseFlow;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x200000) != 0;

                    alarms.Add(alarm);
                }

                //przekroczenie
                if ((readRow.BŁĄD & 0x40) != 0 || (readRow.BŁĄD & 0x4000) != 0)
                {
                    // Stored when 0x40 or 0x4000 is set, active when 0x400000 is set.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.MaxFlow;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x400000) != 0;

                    alarms.Add(alarm);
                }

                //reverse flow
                if ((readRow.BŁĄD & 0x80) != 0 || (readRow.BŁĄD & 0x8000) != 0)
                {
                    // This 0x80/0x8000 pair also maps to ReverseFlow. A mask with both this pair
                    // and 0x20 set yields two ReverseFlow entries, with active bits 0x800000 and
                    // 0x200000.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.ReverseFlow;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x800000) != 0;

                    alarms.Add(alarm);
                }

                //test system
                if ((readRow.BŁĄD & 0x100) != 0)
                {
                    // Reported only from bit 0x100, with no active bit, so it is always inactive.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.Autotest;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = false;
                    
                    alarms.Add(alarm);
                }

                #endregion
            }
            else if (urzadzenie.TypUrządzenia == JaldaRa.Enum.TypUrządzenia.ULTRIMIS)
            {
                #region ULTRIMIS

                //br pracy
                if ((readRow.BŁĄD & 0x0001) != 0 || (readRow.BŁĄD & 0x100) != 0)
                {
                    // ULTRIMIS uses the same layout as above: low bit or the bit shifted up by 8
                    // for stored, and the bit shifted up by 16 for active. Here the first pair
                    // (0x01/0x100) has an active bit, 0x10000.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.MeasurementWithoutChange;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x10000) != 0;

                    alarms.Add(alarm);
                }

                //test system
                if ((readRow.BŁĄD & 0x0002) != 0 || (readRow.BŁĄD & 0x200) != 0)
                {
                    // Stored when 0x02 or 0x200 is set, active when 0x20000 is set.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.Autotest;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x20000) != 0;

                    alarms.Add(alarm);
                }

                //nie pobrano danych z modułu hermetycznego
                if ((readRow.BŁĄD & 0x04) != 0 || (readRow.BŁĄD & 0x400) != 0)
                {
                    // Reported as FrameDataError from the 0x04/0x400 pair, with 0x40000 marking it
                    // active.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.FrameDataError;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x40000) != 0;

                    alarms.Add(alarm);
                }

                //przeciecie
                if ((readRow.BŁĄD & 0x08) != 0 || (readRow.BŁĄD & 0x800) != 0)
                {
                    // Stored when 0x08 or 0x800 is set, active when 0x80000 is set.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.SealDamaged;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x80000) != 0;

                    alarms.Add(alarm);
                }

                //rozruch
                if ((readRow.BŁĄD & 0x20) != 0 || (readRow.BŁĄD & 0x2000) != 0)
                {
                    // Bit 0x10 and its pair are not tested in this family. The next entry starts
                    // at 0x20, giving PowerOn with 0x200000 as its active bit.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.PowerOn;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x200000) != 0;

                    alarms.Add(alarm);
                }

                //odwrotny przeplyw
                if ((readRow.BŁĄD & 0x40) != 0 || (readRow.BŁĄD & 0x4000) != 0)
                {
                    // Stored when 0x40 or 0x4000 is set, active when 0x400000 is set.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.ReverseFlow;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x400000) != 0;

                    alarms.Add(alarm);
                }

                //wyciek
                if ((readRow.BŁĄD & 0x80) != 0 || (readRow.BŁĄD & 0x8000) != 0)
                {
                    // Stored when 0x80 or 0x8000 is set, active when 0x800000 is set.
                    var alarm = new AlarmRead(this);
                    alarm.AlarmType = EventTypes.Leakage;
                    alarm.FirstOcurence = null;
                    alarm.LastOcurence = null;
                    alarm.Count = null;
                    alarm.Duration = null;
                    alarm.IsStored = true;
                    alarm.IsActive = (readRow.BŁĄD & 0x800000) != 0;

                    alarms.Add(alarm);
                }

                #endregion
            }
            else
            {
                #region inne urzadzenia

                // Devices for which is16() is true read alarm history from the extra parameter
                // block. The others use the separate HIST_ and CZAS_ columns of the row.
                if (urzadzenie.is16())
                {
                    // Without DODATKOWE_PARAMETRY this branch adds no alarms at all, even when
                    // BŁĄD bits are set.
                    if (!readRow.IsDODATKOWE_PARAMETRYNull())
                    {
                        // Fills urzadzenie.Parametry from the raw extra-parameter data. Every
                        // lookup below depends on this call having run first.
                        urzadzenie.DekodujDaneOdbebrane(readRow.DODATKOWE_PARAMETRY);

                        //magnes
                        if ((readRow.BŁĄD & 0x01) != 0)
                        {
                            // Each alarm bit has its own parameter key, 0x80 plus the bit's index:
                            // bit 0x01 uses 0x80, bit 0x02 uses 0x81, and so on. The key's value
                            // is a Parametr array. When the key is missing, all history fields
                            // stay null and the alarm is still added.
                            var hasFirst = urzadzenie.Parametry.ContainsKey((byte)0x80);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.MagneticField;
                            // Elements 0 to 3 of the parameter array are read as first occurrence,
                            // last occurrence, count and duration. The casts assume those element
                            // types.
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x80].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x80].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x80].Wartość)[2].Wartość : null);
                            alarm.Duration = (TimeSpan?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x80].Wartość)[3].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = (readRow.BŁĄD & 0x10000) != 0;

                            alarms.Add(alarm);
                        }

                        //magnes 2
                        if ((readRow.BŁĄD & 0x02) != 0)
                        {
                            // Bit 0x02 with key 0x81 is reported as Leakage, with 0x20000 marking
                            // it active.
                            var hasFirst = urzadzenie.Parametry.ContainsKey(0x81);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.Leakage;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x81].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x81].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x81].Wartość)[2].Wartość : null);
                            alarm.Duration = (TimeSpan?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x81].Wartość)[3].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = (readRow.BŁĄD & 0x20000) != 0;

                            alarms.Add(alarm);
                        }

                        //zdjecie
                        if ((readRow.BŁĄD & 0x04) != 0)
                        {
                            // Key 0x82, with active bit 0x40000.
                            var hasFirst = urzadzenie.Parametry.ContainsKey(0x82);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.DeviceRemoved;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x82].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x82].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x82].Wartość)[2].Wartość : null);
                            alarm.Duration = (TimeSpan?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x82].Wartość)[3].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = (readRow.BŁĄD & 0x40000) != 0;

                            alarms.Add(alarm);
                        }

                        //przeciecie
                        if ((readRow.BŁĄD & 0x08) != 0)
                        {
                            // Key 0x83, with active bit 0x80000.
                            var hasFirst = urzadzenie.Parametry.ContainsKey(0x83);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.SealDamaged;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x83].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x83].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x83].Wartość)[2].Wartość : null);
                            alarm.Duration = (TimeSpan?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x83].Wartość)[3].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = (readRow.BŁĄD & 0x80000) != 0;

                            alarms.Add(alarm);
                        }

                        //reverse flow
                        if ((readRow.BŁĄD & 0x10) != 0)
                        {
                            // From this alarm on, element 3 is read as a decimal volume instead of
                            // a duration.
                            var hasFirst = urzadzenie.Parametry.ContainsKey((byte)0x84);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.ReverseFlow;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x84].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x84].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x84].Wartość)[2].Wartość : null);
                            alarm.Volume = (decimal?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x84].Wartość)[3].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = (readRow.BŁĄD & 0x100000) != 0;

                            alarms.Add(alarm);
                        }

                        //przekroczenie
                        if ((readRow.BŁĄD & 0x20) != 0)
                        {
                            // Key 0x85, with active bit 0x200000. Element 3 is read as a volume.
                            var hasFirst = urzadzenie.Parametry.ContainsKey(0x85);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.MaxFlow;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x85].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x85].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x85].Wartość)[2].Wartość : null);
                            alarm.Volume = (decimal?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x85].Wartość)[3].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = (readRow.BŁĄD & 0x200000) != 0;

                            alarms.Add(alarm);
                        }

                        //odwrotny przeplyw
                        if ((readRow.BŁĄD & 0x40) != 0)
                        {
                            // Key 0x86 also gives ReverseFlow, so bits 0x10 and 0x40 can both add
                            // a ReverseFlow entry.
                            var hasFirst = urzadzenie.Parametry.ContainsKey(0x86);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.ReverseFlow;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x86].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x86].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x86].Wartość)[2].Wartość : null);
                            alarm.Volume = (decimal?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x86].Wartość)[3].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = (readRow.BŁĄD & 0x400000) != 0;

                            alarms.Add(alarm);
                        }

                        //Wyciek
                        if ((readRow.BŁĄD & 0x80) != 0)
                        {
                            // Key 0x87, with active bit 0x800000.
                            var hasFirst = urzadzenie.Parametry.ContainsKey(0x87);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.Leakage;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x87].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x87].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x87].Wartość)[2].Wartość : null);
                            alarm.Volume = (decimal?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x87].Wartość)[3].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = (readRow.BŁĄD & 0x800000) != 0;

                            alarms.Add(alarm);
                        }

                        //Week alarm
                        if ((readRow.BŁĄD & 0x100) != 0)
                        {
                            // Only first and last occurrence are read for key 0x88. From here on
                            // no bit sets IsActive, so these alarms are always inactive.
                            var hasFirst = urzadzenie.Parametry.ContainsKey((byte)0x88);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.M04_Potres;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x88].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x88].Wartość)[1].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = false;

                            alarms.Add(alarm);
                        }

                        //Strong Alarm
                        if ((readRow.BŁĄD & 0x200) != 0)
                        {
                            // Key 0x89, reported as TemperatureOverflow, with first and last
                            // occurrence only.
                            var hasFirst = urzadzenie.Parametry.ContainsKey(0x89);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.TemperatureOverflow;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x89].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x89].Wartość)[1].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = false;

                            alarms.Add(alarm);
                        }

                        //test system
                        if ((readRow.BŁĄD & 0x400) != 0)
                        {
                            // Key 0x8A has no count. Element 2 is read as the duration.
                            var hasFirst = urzadzenie.Parametry.ContainsKey((byte)0x8A);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.Autotest;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8A].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8A].Wartość)[1].Wartość : null);
                            alarm.Duration = (TimeSpan?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8A].Wartość)[2].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = false;

                            alarms.Add(alarm);
                        }

                        //pukanie
                        if ((readRow.BŁĄD & 0x800) != 0)
                        {
                            // Key 0x8B has only two elements used: element 0 is the first
                            // occurrence and element 1 the duration.
                            var hasFirst = urzadzenie.Parametry.ContainsKey((byte)0x8B);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.MagneticFieldDone;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8B].Wartość)[0].Wartość : null);
                            alarm.Duration = (TimeSpan?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8B].Wartość)[1].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = false;

                            alarms.Add(alarm);
                        }

                        //br pracy
                        if ((readRow.BŁĄD & 0x1000) != 0)
                        {
                            // Key 0x8C follows the same two-element layout as 0x8B.
                            var hasFirst = urzadzenie.Parametry.ContainsKey(0x8C);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.MeasurementWithoutChange;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8C].Wartość)[0].Wartość : null);
                            alarm.Duration = (TimeSpan?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8C].Wartość)[1].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = false;

                            alarms.Add(alarm);
                        }

                        //wibracje
                        if ((readRow.BŁĄD & 0x4000) != 0)
                        {
                            // Bit 0x4000 uses key 0x8E and reads first occurrence, last occurrence
                            // and count.
                            var hasFirst = urzadzenie.Parametry.ContainsKey((byte)0x8E);
                            var alarm = new AlarmRead(this);
                            alarm.AlarmType = EventTypes.HardwareErorrs;
                            alarm.FirstOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8E].Wartość)[0].Wartość : null);
                            alarm.LastOcurence = (DateTime?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8E].Wartość)[1].Wartość : null);
                            alarm.Count = (int?)(hasFirst ? ((Parametr[])urzadzenie.Parametry[0x8E].Wartość)[2].Wartość : null);
                            alarm.IsStored = true;
                            alarm.IsActive = false;

                            alarms.Add(alarm);
                        }
                    }
                }
                else
                {
                    //odwrotny przeplyw
                    if ((readRow.BŁĄD & 0x01) != 0)
                    {
                        // For other devices each alarm bit has its own history column. These
                        // alarms leave IsStored and IsActive at their defaults.
                        var alarm = new AlarmRead(this);
                        alarm.AlarmType = EventTypes.ReverseFlow;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_WSTECZNANull())
                        {
                            // The raw history value is wrapped in a ParametrData6B bound to this
                            // device, and its Wartość is used as the first occurrence. Without the
                            // column, FirstOcurence stays null.
                            var parametr=new ParametrData6B(urzadzenie, 0x20, readRow.HIST_WSTECZNA);
                            alarm.FirstOcurence = (DateTime)parametr.Wartość;
                        }
                        // The reverse-flow volume comes straight from SUMA_WSTECZNA when present.
                        alarm.Volume = !readRow.IsSUMA_WSTECZNANull() ? (decimal?)readRow.SUMA_WSTECZNA : null;

                        alarms.Add(alarm);
                    }

                    //przekroczenie
                    if ((readRow.BŁĄD & 0x02) != 0)
                    {
                        var alarm = new AlarmRead(this);
                        alarm.AlarmType = EventTypes.MaxFlow;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_MAXNull())
                        {
                            // Max-flow alarms carry only a first occurrence decoded from HIST_MAX.
                            var parametr = new ParametrData6B(urzadzenie, 0x20, readRow.HIST_MAX);
                            alarm.FirstOcurence = (DateTime?)(parametr.Wartość);
                        }                       

                        alarms.Add(alarm);
                    }

                    //wyciek
                    if ((readRow.BŁĄD & 0x04) != 0)
                    {
                        var alarm = new AlarmRead(this);
                        alarm.AlarmType = EventTypes.Leakage;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_WYCIEKUNull())
                        {
                            // Leakage carries only a first occurrence decoded from HIST_WYCIEKU.
                            var parametr = new ParametrData6B(urzadzenie, 0x20, readRow.HIST_WYCIEKU);
                            alarm.FirstOcurence = (DateTime?)(parametr.Wartość);                            
                        }
                        alarms.Add(alarm);
                    }

                    //Zdjecie
                    if ((readRow.BŁĄD & 0x10) != 0)
                    {
                        var alarm = new AlarmRead(this);
                        alarm.AlarmType = EventTypes.DeviceRemoved;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_ZDJĘCIANull())
                        {
                            var parametr = new ParametrData6B(urzadzenie, 0x20, readRow.HIST_ZDJĘCIA);
                            alarm.FirstOcurence = (DateTime?)(parametr.Wartość);
                        }
                        // CZAS_ZDJĘCIA holds seconds. For example 90 becomes a duration of 1
                        // minute 30 seconds.
                        alarm.Duration = !readRow.IsCZAS_ZDJĘCIANull() ? TimeSpan.FromSeconds(readRow.CZAS_ZDJĘCIA.Value) : (TimeSpan?)null;
                        alarms.Add(alarm);
                    }

                    //Magnes
                    if ((readRow.BŁĄD & 0x20) != 0)
                    {
                        var alarm = new AlarmRead(this);
                        alarm.AlarmType = EventTypes.MagneticField;
                        alarm.FirstOcurence = null;
                        if (!readRow.IsHIST_MAGNESNull())
                        {
                            var parametr = new ParametrData6B(urzadzenie, 0x20, readRow.HIST_MAGNES);
                            alarm.FirstOcurence = (DateTime?)(parametr.Wartość);
                        }
                        // CZAS_MAGNES is also read as seconds.
                        alarm.Duration = !readRow.IsCZAS_MAGNESNull() ? TimeSpan.FromSeconds(readRow.CZAS_MAGNES.Value) : (TimeSpan?)null;
                        alarms.Add(alarm);
                    }
                }

                #endregion
            }

            // The list may be empty. The caller appends the diagnostic and volume entries to it.
            return alarms;
        }

        /// <summary>
        /// Dekodowanie alarmów urządzenia SOLVODEX 4-N1 z rekordu
        /// </summary>
        /// <param name="readRow">Rekord danych</param>
        /// <returns>Lista alarmów</returns>
        private List<IReadData> DecodeMiveTroAlarms(DataSetIS.ReadWatermeterRow readRow)
        {
            // A null return tells the caller there is nothing to add. In the constructor this path
            // is not reached, because BŁĄD is checked there first.
            if (!readRow.BŁĄD.HasValue)
                return null;

            var alarms = new List<IReadData>();
            // The mask is turned into bytes and decoded from offset 0 into two flag sets: events
            // happening now and events remembered by the device.
            var events = DeviceEvents.Decode(BitConverterExtension.GetBytes(readRow.BŁĄD.Value, true), 0);

            // Every value of Events is tested, so one mask can produce several alarms, one per
            // matching event.
            foreach (var @event in EnumExtension.GetValues<Events>())
            {
                // The two flags are independent. An event can be current, stored, or both, and the
                // alarm records each state separately.
                var isCurrent = events.CurrentEvents.HasFlag(@event);
                var isStored = events.StoredEvents.HasFlag(@event);

                // Events with neither flag set produce no entry.
                if (!isCurrent && !isStored)
                    continue;

                var alarm = new AlarmRead(this);
                // The event is mapped to the shared alarm type through OP_4_1's converter, for
                // both OP_4_1 and OP_4_2 devices.
                alarm.AlarmType = inkasent.JaldaRa.Urzadzenia.OP_4_1.ConvertToAlarmType(@event);
                alarm.IsStored = isStored;
                alarm.IsActive = isCurrent;
                alarms.Add(alarm);
            }

            // Unlike decodeAlarms, the entries here carry no occurrence times, counts or
            // durations.
            return alarms;
        }
	}
}
