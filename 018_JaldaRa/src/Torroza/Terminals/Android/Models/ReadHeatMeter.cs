/*
 * Turns a heat meter data row into a read holding one HeatMeterRead, filled from either the
 * heating or the cooling columns as the caller's read type selects. When the row carries both a
 * manufacturer code and a SOFT value, a DiagnosticRead is added as well. The same check picks
 * ReadType, ManualReciver or ManualInkasent. Validation throws before any property is set. The
 * cooling variant shifts MeasurementDate by one second.
 */
using AT.Models.Devices;
using System;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Classes;
using System.Collections.Generic;
using System.Globalization;
using Torroza.Assets.Languages;

namespace Torroza.Terminals.Android.Models
{
	public class ReadHeatMeter : DataRowModelBase<DataSetIS.ReadHeatMeterRow>, IRead
	{
		public AT.Models.Devices.Types DeviceType { get; set; }
		public uint RadioNumber { get; set; }
		public ReadTypes ReadType { get; set; }
		public DateTime MeasurementDate { get; set; }
		public ICollection<IReadData> Data { get; set; }
		public IMeasurementPoint MeasurementPoint { get; set; }
		public bool? SureReading { get; set; }
		public bool? HasAlarmsStandingMeters { get; set; }

		/// <summary>
		/// A read type other than HeatMeasurement or CoolingMeasurement throws ApplicationException
		/// after the common properties have been set.
		/// </summary>
		public ReadHeatMeter(DataSetIS.ReadHeatMeterRow readRow, IMeasurementPoint measurementPoint, HeatMeterReadTypes heatMeterReadTypes) : base (readRow)
		{
			/// <summary>
			/// Sprawdzenie czy obiekty są nullem
			/// </summary>
			if (readRow == null) throw new ArgumentNullException(nameof(readRow));
			if (measurementPoint == null) throw new ArgumentNullException(nameof(measurementPoint));

			/// <summary>
			/// Sprawdzenie poprawności odczytu, 
			/// wczytanie głównych właściwości urządzenia oraz odczytu.
			/// </summary>
			if (readRow.IsNR_RADIOWYNull())
				throw new ParseRowException(LanguageManager.String("AT_NoDeviceRadioNumber"));
			if (readRow.IsDATA_ODCZYTUNull())
                throw new ParseRowException(string.Format(LanguageManager.String("AT_NoReadDateForDevice"), readRow.NR_RADIOWY));

			MeasurementPoint = measurementPoint;
			DeviceType = measurementPoint.Type;
			RadioNumber = measurementPoint.RadioNumber;

			// The non-short-circuit & evaluates both null checks. This same test later decides
			// whether diagnostics are added.
			if (!readRow.IsKOD_PRODUCENTANull() & !readRow.IsSOFTNull())
				ReadType = ReadTypes.ManualReciver;
			else
				ReadType = ReadTypes.ManualInkasent;

			MeasurementDate = readRow.DATA_ODCZYTU.Value;
			var readData = new List<IReadData>();

			SureReading = true;

			if ((HeatMeterReadTypes.HeatMeasurement) == heatMeterReadTypes)
			{
				var dataHeat = new HeatMeterRead(this);

				if (!readRow.IsPOMIAR_OBJĘTOŚĆNull())
					dataHeat.Volume = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ, new CultureInfo("en-US")) / 1000.0m;

				if (!readRow.IsPOMIAR_ENERGIANull())
					dataHeat.Energy = Convert.ToDecimal(readRow.POMIAR_ENERGIA, new CultureInfo("en-US"));

				if (!readRow.IsPOMIAR_ENERGIA_JEDNOSTKANull())
					dataHeat.Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA;

				if (!readRow.IsTEMPERATURA_ZASILANIANull())
					dataHeat.FlowTemperature = Convert.ToDecimal(readRow.TEMPERATURA_ZASILANIA, new CultureInfo("en-US"));

				if (!readRow.IsTEMPERATURA_POWROTUNull())
					dataHeat.ReturnTemperature = Convert.ToDecimal(readRow.TEMPERATURA_POWROTU, new CultureInfo("en-US"));

				if (!readRow.IsPOMIAR_OBJĘTOŚĆ_1Null())
					dataHeat.Volume1 = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_1, new CultureInfo("en-US")) / 1000.0m;

				if (!readRow.IsPOMIAR_OBJĘTOŚĆ_2Null())
					dataHeat.Volume2 = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_2, new CultureInfo("en-US")) / 1000.0m;

				if (!readRow.IsPOMIAR_PRZEPŁYWNull())
					dataHeat.Flow = Convert.ToDecimal(readRow.POMIAR_PRZEPŁYW, new CultureInfo("en-US")) / 1000.0m;

				if (!readRow.IsNR_MIERNIKANull())
					dataHeat.ManufacturerNumber = readRow.NR_MIERNIKA;

				dataHeat.HeatMeterReadType = HeatMeterReadTypes.HeatMeasurement;
				readData.Add(dataHeat);

				/// <summary>
				/// Sprawdzenie czy dany odczyt są odczytem akwizytorów i wykonanie DiagnosticRead
				/// </summary>

				if (!readRow.IsKOD_PRODUCENTANull() & !readRow.IsSOFTNull())
				{
					var dataRead = new DiagnosticRead(this);

					if (!readRow.IsAFCNull()) dataRead.Afc = (decimal)readRow.AFC;
					if (!readRow.IsRSSINull()) dataRead.Rssi = readRow.RSSI;
					if (!readRow.IsKOD_PRODUCENTANull()) dataRead.ManufacturerCode = readRow.KOD_PRODUCENTA;
					// The battery day count becomes a TimeSpan, so 365 becomes 365 days.
					if (!readRow.IsDNI_BATERIINull()) dataRead.BatteryWorkTime = TimeSpan.FromDays(readRow.DNI_BATERII.Value);
					// Alarms take precedence; the error code column is used only when the alarm
					// column is null.
					if (!readRow.IsALARMYNull()) dataRead.ErrorCode = readRow.ALARMY;
					else if (!readRow.IsKOD_BLEDUNull()) dataRead.ErrorCode = readRow.KOD_BLEDU;
					if (!readRow.IsNAPIĘCIE_BATERIINull()) dataRead.BatteryVoltage = Convert.ToDecimal(readRow.NAPIĘCIE_BATERII, new CultureInfo("en-US"));


					readData.Add(dataRead);
				}

			}
			else if ((HeatMeterReadTypes.CoolingMeasurement) == heatMeterReadTypes)
			{
				// Volume and energy come from the cooling columns. Unit, temperatures, the
				// secondary volumes, flow and the meter number come from the same columns as the
				// heat branch.
				var dataCold = new HeatMeterRead(this);

				if (!readRow.IsPOMIAR_OBJETOSC_CHLODUNull())
					dataCold.Volume = Convert.ToDecimal(readRow.POMIAR_OBJETOSC_CHLODU, new CultureInfo("en-US")) / 1000.0m;

				if (!readRow.IsPOMIAR_ENERGIA_CHLODUNull())
					dataCold.Energy = Convert.ToDecimal(readRow.POMIAR_ENERGIA_CHLODU, new CultureInfo("en-US"));

				if (!readRow.IsPOMIAR_ENERGIA_JEDNOSTKANull())
					dataCold.Unit = readRow.POMIAR_ENERGIA_JEDNOSTKA;

				if (!readRow.IsTEMPERATURA_ZASILANIANull())
					dataCold.FlowTemperature = Convert.ToDecimal(readRow.TEMPERATURA_ZASILANIA, new CultureInfo("en-US"));

				if (!readRow.IsTEMPERATURA_POWROTUNull())
					dataCold.ReturnTemperature = Convert.ToDecimal(readRow.TEMPERATURA_POWROTU, new CultureInfo("en-US"));

				if (!readRow.IsPOMIAR_OBJĘTOŚĆ_1Null())
					dataCold.Volume1 = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_1, new CultureInfo("en-US")) / 1000.0m;

				if (!readRow.IsPOMIAR_OBJĘTOŚĆ_2Null())
					dataCold.Volume2 = Convert.ToDecimal(readRow.POMIAR_OBJĘTOŚĆ_2, new CultureInfo("en-US")) / 1000.0m;

				if (!readRow.IsPOMIAR_PRZEPŁYWNull())
					dataCold.Flow = Convert.ToDecimal(readRow.POMIAR_PRZEPŁYW, new CultureInfo("en-US")) / 1000.0m;

				if (!readRow.IsNR_MIERNIKANull())
					dataCold.ManufacturerNumber = readRow.NR_MIERNIKA;

				dataCold.HeatMeterReadType = HeatMeterReadTypes.CoolingMeasurement;
				readData.Add(dataCold);

				// The cooling read is stamped one second later than the row's read date. Example:
				// 10:00:00 becomes 10:00:01, so its time differs from a heat read made from the
				// same row.
				MeasurementDate = MeasurementDate.AddSeconds(1);

				/// <summary>
				/// Sprawdzenie czy dany odczyt są odczytem akwizytorów i wykonanie DiagnosticRead
				/// </summary>

				if (!readRow.IsKOD_PRODUCENTANull() & !readRow.IsSOFTNull())
				{
					var dataRead = new DiagnosticRead(this);

					if (!readRow.IsAFCNull()) dataRead.Afc = (decimal)readRow.AFC;
					if (!readRow.IsRSSINull()) dataRead.Rssi = readRow.RSSI;
					if (!readRow.IsKOD_PRODUCENTANull()) dataRead.ManufacturerCode = readRow.KOD_PRODUCENTA;
					if (!readRow.IsDNI_BATERIINull()) dataRead.BatteryWorkTime = TimeSpan.FromDays(readRow.DNI_BATERII.Value);
					if (!readRow.IsALARMYNull()) dataRead.ErrorCode = readRow.ALARMY;
					else if (!readRow.IsKOD_BLEDUNull()) dataRead.ErrorCode = readRow.KOD_BLEDU;
					if (!readRow.IsNAPIĘCIE_BATERIINull()) dataRead.BatteryVoltage = Convert.ToDecimal(readRow.NAPIĘCIE_BATERII, new CultureInfo("en-US"));

					readData.Add(dataRead);
				}
			}
			else
			{
				// Any other enum value stops construction here, so Data is never assigned.
				throw new ApplicationException("no HeatMeterReadType");
			}

			Data = readData.ToArray();
		}
	}
}
