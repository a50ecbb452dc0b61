/*
 * Turns one ReadHeatMeterRow plus its measurement point into an IRead. The constructor checks the
 * row, sets the read type and date, and fills Data with either a heat or a cooling HeatMeterRead.
 * Heat reads that carry KOD_PRODUCENTA and SOFT also get alarm reads and a DiagnosticRead. Cooling
 * reads get alarm reads when KOD_PRODUCENTA, SOFT and KOD_BLEDU are all present. DecodeAlarms
 * turns set bits of KOD_BLEDU into AlarmRead entries, but only for one combination of
 * KOD_PRODUCENTA, TYP_NAKŁADKI and SOFT. All the work happens in the constructor, so a built
 * instance is complete and its Data is fixed-size.
 */
using AT.Models.Devices;
using AT.Models.Events;
using Torroza.Assets.Languages;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Classes;
using Torroza.Terminals.Android.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Torroza.Terminals.SonarMobile1.Models
{
    /// <summary>
    /// Only the constructor below fills this object, and a row that fails its checks throws instead
    /// of giving a partly filled read.
    /// </summary>
    public class ReadHeatMeter : DataRowModelBase<DataSetIS.ReadHeatMeterRow>, IRead
    {
        /// <summary>
        /// Copied from the measurement point's IDevice.Type, not from any column of the row.
        /// </summary>
        public AT.Models.Devices.Types DeviceType
        {
            get;
            set;
        }

        /// <summary>
        /// Taken from the measurement point as an IWmbusDevice. The row's NR_RADIOWY is only
        /// checked for null and used in an error message.
        /// </summary>
        public uint RadioNumber
        {
            get;
            set;
        }

        /// <summary>
        /// ManualReciver when both KOD_PRODUCENTA and SOFT are present, otherwise ManualInkasent.
        /// </summary>
        public ReadTypes ReadType
        {
            get;
            set;
        }

        /// <summary>
        /// Equals DATA_ODCZYTU for heat reads, while cooling reads get one second added.
        /// </summary>
        public DateTime MeasurementDate
        {
            get;
            set;
        }

        /// <summary>
        /// Set to an array, so callers can index and enumerate it, but Add or Remove on it throws
        /// NotSupportedException.
        /// </summary>
        public ICollection<IReadData> Data
        {
            get;
            set;
        }

        public IMeasurementPoint MeasurementPoint
        {
            get;
            set;
        }

        public bool? SureReading
        {
            get;
            set;
        }

        public bool? HasAlarmsStandingMeters
        {
            get;
            set;
        }

        /// <summary>
        /// heatMeterReadTypes picks the branch. HeatMeasurement builds a heat read, and any other
        /// value builds a cooling read, but only if POMIAR_ENERGIA_CHLODU is present; otherwise an
        /// ApplicationException is thrown. A missing NR_RADIOWY or DATA_ODCZYTU throws
        /// ParseRowException with a localized message.
        /// </summary>
        public ReadHeatMeter(DataSetIS.ReadHeatMeterRow readRow, IMeasurementPoint measurementPoint, HeatMeterReadTypes heatMeterReadTypes)
           : base(readRow)
        {
            if (readRow == null)
            {
                throw new ArgumentNullException("readRow");
            }

            if (measurementPoint == null)
            {
                throw new ArgumentNullException("measurementPoint");
            }

            if (readRow.IsNR_RADIOWYNull())
            {
                throw new ParseRowException(LanguageManager.String("AT_NoDeviceRadioNumber"));
            }

            if (readRow.IsDATA_ODCZYTUNull())
            {
                // NR_RADIOWY is passed as the format argument; the null check just above ensures
                // it is present.
                throw new ParseRowException(string.Format(LanguageManager.String("AT_NoReadDateForDevice"), readRow.NR_RADIOWY));
            }

            this.MeasurementPoint = measurementPoint;
            // Both casts throw InvalidCastException unless the measurement point implements
            // IDevice and IWmbusDevice, so callers must pass a point that is both.
            this.DeviceType = ((IDevice)measurementPoint).Type;
            this.RadioNumber = ((IWmbusDevice)measurementPoint).RadioNumber;

            // If either column is null the read counts as ManualInkasent. The same pair of tests
            // later decides whether alarms and diagnostics are built.
            if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
            {
                this.ReadType = ReadTypes.ManualReciver;
            }
            else
            {
                this.ReadType = ReadTypes.ManualInkasent;
            }

            // DATA_ODCZYTU was checked for null above, so reading Value here cannot throw.
            this.MeasurementDate = readRow.DATA_ODCZYTU.Value;

            var data = new List<IReadData>();

            // Every read that gets past the checks is marked as sure.
            this.SureReading = true;

            if (heatMeterReadTypes == HeatMeterReadTypes.HeatMeasurement)
            {
                // The HeatMeterRead points back to this read. Each optional column is copied only
                // when present; otherwise that property keeps its default.
                var rdp = new HeatMeterRead(this);

                if (!readRow.IsPOMIAR_OBJĘTOŚĆNull())
                {
                    // Volume columns and flow are divided by 1000, but energy and temperatures are
                    // not, so a POMIAR_OBJĘTOŚĆ of 12345 becomes a Volume of 12.345. When a column
                    // holds text, the en-US culture makes the dot the decimal separator whatever
                    // the device locale.
                    rdp.Volume = (Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ, new CultureInfo("en-US")) / 1000.0M);
                }

                if (!readRow.IsPOMIAR_ENERGIANull())
                {
                    rdp.Energy = (Convert.ToDecimal(readRow.POMIAR_ENERGIA, new CultureInfo("en-US")));
                }

                if (!readRow.IsPOMIAR_ENERGIA_JEDNOSTKANull())
                {
                    rdp.Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA;
                }

                if (!readRow.IsTEMPERATURA_ZASILANIANull())
                {
                    rdp.FlowTemperature = (Convert.ToDecimal(readRow.TEMPERATURA_ZASILANIA, new CultureInfo("en-US")));
                }

                if (!readRow.IsTEMPERATURA_POWROTUNull())
                {
                    rdp.ReturnTemperature = (Convert.ToDecimal(readRow.TEMPERATURA_POWROTU, new CultureInfo("en-US")));
                }

                if (!readRow.IsPOMIAR_OBJĘTOŚĆ_1Null())
                {
                    rdp.Volume1 = (Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_1, new CultureInfo("en-US")) / 1000.0M);
                }

                if (!readRow.IsPOMIAR_OBJĘTOŚĆ_2Null())
                {
                    rdp.Volume2 = (Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_2, new CultureInfo("en-US")) / 1000.0M);
                }

                if (!readRow.IsPOMIAR_PRZEPŁYWNull())
                {
                    rdp.Flow = (Convert.ToDecimal(readRow.POMIAR_PRZEPŁYW, new CultureInfo("en-US")) / 1000.0M);
                }

                if (!readRow.IsNR_MIERNIKANull())
                {
                    rdp.ManufacturerNumber = readRow.NR_MIERNIKA;
                }

                // Tags this entry so consumers can tell it from the cooling read built in the
                // other branch.
                rdp.HeatMeterReadType = HeatMeterReadTypes.HeatMeasurement;
                data.Add(rdp);

                // When this holds, Data ends up in the order heat read, then any alarm reads, then
                // the diagnostic read.
                if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
                {
                    if (!readRow.IsKOD_BLEDUNull())
                    {
                        // DecodeAlarms reads KOD_PRODUCENTA, SOFT and KOD_BLEDU directly, so it is
                        // only called once all three are known to be present.
                        data.AddRange(this.DecodeAlarms(readRow));
                    }

                    var dia = new DiagnosticRead(this);
                    if (!readRow.IsAFCNull())
                    {
                        // AFC is nullable, and its value is cast to decimal.
                        dia.Afc = (decimal)readRow.AFC.Value;
                    }

                    if (!readRow.IsRSSINull())
                    {
                        dia.Rssi = readRow.RSSI;
                    }

                    if (!readRow.IsKOD_PRODUCENTANull())
                    {
                        dia.ManufacturerCode = readRow.KOD_PRODUCENTA;
                    }

                    if (!readRow.IsDNI_BATERIINull())
                    {
                        // DNI_BATERII counts days, so a value of 400 becomes a 400-day TimeSpan.
                        dia.BatteryWorkTime = TimeSpan.FromDays(readRow.DNI_BATERII.Value);
                    }

                    // ALARMY takes precedence, and KOD_BLEDU fills ErrorCode only when ALARMY is
                    // null.
                    if (!readRow.IsALARMYNull())
                    {
                        dia.ErrorCode = readRow.ALARMY;
                    }
                    else if (!readRow.IsKOD_BLEDUNull())
                    {
                        dia.ErrorCode = readRow.KOD_BLEDU;
                    }

                    if (!readRow.IsNAPIĘCIE_BATERIINull())
                    {
                        dia.BatteryVoltage = (Convert.ToDecimal(readRow.NAPIĘCIE_BATERII, new CultureInfo("en-US")));
                    }

                    data.Add(dia);
                }
            }
            else if (!readRow.IsPOMIAR_ENERGIA_CHLODUNull())
            {
                // In this branch alarm reads come before the cooling read in Data, and no
                // DiagnosticRead is built.
                if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull() && !readRow.IsKOD_BLEDUNull())
                {
                    data.AddRange(this.DecodeAlarms(readRow));
                }

                var rdp = new HeatMeterRead(this);
                if (!readRow.IsPOMIAR_OBJETOSC_CHLODUNull())
                {
                    // Volume comes from POMIAR_OBJETOSC_CHLODU; the temperature, partial volume,
                    // flow and manufacturer number columns are read as in the heat branch.
                    rdp.Volume = (Convert.ToDecimal(readRow.POMIAR_OBJETOSC_CHLODU, new CultureInfo("en-US")) / 1000.0M);
                }

                // Not null...
                {
                    rdp.Energy = (Convert.ToDecimal(readRow.POMIAR_ENERGIA_CHLODU, new CultureInfo("en-US")));
                }

                if (!readRow.IsPOMIAR_ENERGIA_JEDNOSTKANull())
                {
                    rdp.Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA;
                }

                if (!readRow.IsTEMPERATURA_ZASILANIANull())
                {
                    rdp.FlowTemperature = (Convert.ToDecimal(readRow.TEMPERATURA_ZASILANIA, new CultureInfo("en-US")));
                }

                if (!readRow.IsTEMPERATURA_POWROTUNull())
                {
                    rdp.ReturnTemperature = (Convert.ToDecimal(readRow.TEMPERATURA_POWROTU, new CultureInfo("en-US")));
                }

                if (!readRow.IsPOMIAR_OBJĘTOŚĆ_1Null())
                {
                    rdp.Volume1 = (Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_1, new CultureInfo("en-US")) / 1000.0M);
                }

                if (!readRow.IsPOMIAR_OBJĘTOŚĆ_2Null())
                {
                    rdp.Volume2 = (Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_2, new CultureInfo("en-US")) / 1000.0M);
                }

                if (!readRow.IsPOMIAR_PRZEPŁYWNull())
                {
                    rdp.Flow = (Convert.ToDecimal(readRow.POMIAR_PRZEPŁYW, new CultureInfo("en-US")) / 1000.0M);
                }

                if (!readRow.IsNR_MIERNIKANull())
                {
                    rdp.ManufacturerNumber = (readRow.NR_MIERNIKA);
                }

                if (!readRow.IsPOMIAR_ENERGIA_JEDNOSTKANull())
                {
                    rdp.Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA;
                }

                // Marks the entry as cooling, even when the caller passed some other non-heat
                // value.
                rdp.HeatMeterReadType = HeatMeterReadTypes.CoolingMeasurement;
                data.Add(rdp);

                // Moves the cooling read's MeasurementDate one second past DATA_ODCZYTU.
                this.MeasurementDate = this.MeasurementDate.AddSeconds(1);
            }
            else
            {
                throw new ApplicationException("no HeatMeterReadType");
            }

            // Freezes the list into an array, so Data's size is fixed once construction ends.
            this.Data = data.ToArray();
        }

        /// <summary>
        /// Returns an empty list unless KOD_PRODUCENTA is "APT" in any letter case, TYP_NAKŁADKI is
        /// 13 and SOFT is 11. Each tested bit of KOD_BLEDU that is set adds one AlarmRead with the
        /// same true, false arguments. Several bits share an event type, so KOD_BLEDU 0x0C, with
        /// bits 0x04 and 0x08 set, yields two DataDecodingError alarms.
        /// </summary>
        private List<IReadData> DecodeAlarms(DataSetIS.ReadHeatMeterRow readRow)
        {
            var result = new List<IReadData>();
            if (readRow.KOD_PRODUCENTA.ToUpper() == "APT")
            {
                if (readRow.TYP_NAKŁADKI == 13 && readRow.SOFT == 11)
                {
                    if ((readRow.KOD_BLEDU & 0x00000004) != 0) // Manipulation magnetic
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DataDecodingError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00000008) != 0) // Manipulation of the temperature sensors
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DataDecodingError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00000010) != 0) // Manipulation overflow
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DeviceAccessError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00000020) != 0) // Manipulation of the EEPROM
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DataDecodingError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00000400) != 0) // Power failure
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.PowerFailure, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00000800) != 0) // Water heavily polluted - Cooler
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DetectorsError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00001000) != 0) // Reverse calculation of water
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.ReverseFlow, true, false));
                    }

                    // Each bit from 0x00010000 to 0x00800000 maps to InternalSensorError, so this
                    // range alone can add up to eight such alarms.
                    if ((readRow.KOD_BLEDU & 0x00010000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00020000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00040000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00080000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00100000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00200000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00400000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x00800000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x01000000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DataDecodingError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x04000000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DataDecodingError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x08000000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InvalidDeviceConfiguration, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x10000000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.InternalSensorError, true, false));
                    }

                    if ((readRow.KOD_BLEDU & 0x20000000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DataDecodingError, true, false));
                    }

                    // Bits with no test here, such as 0x02000000 and 0x40000000, add no alarm.
                    if ((readRow.KOD_BLEDU & 0x80000000) != 0)
                    {
                        result.Add(new AlarmRead(this, AT.Models.Events.Types.DataDecodingError, true, false));
                    }
                }
            }

            // The caller appends these entries to Data; an empty list leaves Data with only the
            // measurement and, in the heat branch, the diagnostic read.
            return result;
        }
    }
}
