/*
 * Turns a heat cost allocator data row into a read whose Data holds HeatCostAllocatorRead entries
 * for finished billing periods. Both constructors first copy the device type and radio number from
 * the measurement point. They stop early unless the row has a manufacturer code and a SOFT value.
 * They then anchor a yearly and a monthly period start to the read date and step both back one
 * period. The first constructor emits a yearly entry, a monthly entry, or both, depending on the
 * settlement period and SOFT. The second emits one monthly entry for a caller-given value and
 * month offset. MeasurementDate is overwritten with the end of the last period emitted.
 */
using AT.Models.Devices;
using AT.Models.Reads;
using DataSetIS;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Classes;
using System;
using Torroza.Assets.Languages;
using System.Collections.Generic;
using System.Globalization;

namespace Torroza.Terminals.Android.Models
{
	public class ReadHeatCostAllocatorLogged : DataRowModelBase<DataSetIS.ReadHeatCostAllocatorRow>, IRead
	{
		public Types DeviceType { get; set; }
		public uint RadioNumber { get; set; }
		public ReadTypes ReadType { get; set; }
		public DateTime MeasurementDate { get; set; }
		public ICollection<IReadData> Data { get; set; }
		public IMeasurementPoint MeasurementPoint { get; set; }
		public bool? SureReading { get; set; }
		public bool? HasAlarmsStandingMeters { get; set; }

		/// <summary>
		/// When this returns early, ReadType, MeasurementDate, SureReading and Data keep their
		/// defaults. In that case Data is null, not empty.
		/// </summary>
		public ReadHeatCostAllocatorLogged(DataSetIS.ReadHeatCostAllocatorRow readRow, IMeasurementPoint measurementPoint, BillingPeriodType settlementPeriod) : base(readRow)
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
			MeasurementPoint = measurementPoint;
			DeviceType = measurementPoint.Type;
			RadioNumber = measurementPoint.RadioNumber;

			// The non-short-circuit & evaluates both null checks. The row counts as encoded data
			// only when neither column is null.
			if (!readRow.IsKOD_PRODUCENTANull() & !readRow.IsSOFTNull())
				ReadType = ReadTypes.EncodedData;
			else
				return;

			// A missing read date throws, but only after the encoded-data check has passed.
			if (readRow.IsDATA_ODCZYTUNull())
				throw new ParseRowException(LanguageManager.String("AT_NoReadDate"));
			else
				MeasurementDate = readRow.DATA_ODCZYTU.Value;

			var readData = new List<IReadData>();

			SureReading = true;

			var MeasurementDateToDate = Convert.ToDateTime(readRow.DATA_ODCZYTU);
			var StartDateLoggedTemp = Convert.ToDateTime(readRow.POCZĄTEK_OKRESU_ROZLICZENIOWEGO);
			DateTime StartDateLogged;
			DateTime StartMonthPrevDateLogged;
			// For any start day but the 31st, the yearly anchor is that month and day in the
			// read's year. The monthly anchor is that day in the read's month, clamped to the
			// month's length. Example: start 15 March, read 10 May 2023 gives 15 March 2023 and 15
			// May 2023.
			if (StartDateLoggedTemp.Day != 31) {
				StartDateLogged = new DateTime(MeasurementDateToDate.Year, StartDateLoggedTemp.Month, StartDateLoggedTemp.Day);
				StartMonthPrevDateLogged = new DateTime(MeasurementDateToDate.Year, MeasurementDateToDate.Month, Math.Min(StartDateLogged.Day, DateTime.DaysInMonth(MeasurementDateToDate.Year, MeasurementDateToDate.Month)));
			}
			else
			{
				// A start on the 31st is treated as end of month: the yearly anchor is the last
				// day of the start month, and the monthly anchor is the last day of the read's
				// month.
				StartDateLogged = new DateTime(MeasurementDateToDate.Year, StartDateLoggedTemp.Month, DateTime.DaysInMonth(MeasurementDateToDate.Year, StartDateLoggedTemp.Month));
				StartMonthPrevDateLogged = new DateTime(MeasurementDateToDate.Year, MeasurementDateToDate.Month, DateTime.DaysInMonth(MeasurementDateToDate.Year, MeasurementDateToDate.Month));
				// If the read falls before that last day, the anchor becomes the last day of the
				// previous month. Example: a read on 10 May 2023 gives 30 April 2023.
				if (DateTime.Compare(MeasurementDateToDate, StartMonthPrevDateLogged) < 0)
					StartMonthPrevDateLogged = new DateTime(MeasurementDateToDate.Year, MeasurementDateToDate.Month, 1).AddDays(-1);
			}

			// Each anchor that lies after the read date is rolled back one period, so it does not
			// come after the read. In the 15 March example, 15 May becomes 15 April; 15 March 2023
			// stays because 10 May is later.
			if (DateTime.Compare(MeasurementDateToDate, StartMonthPrevDateLogged) < 0)
				StartMonthPrevDateLogged = StartMonthPrevDateLogged.AddMonths(-1);

			if (DateTime.Compare(MeasurementDateToDate, StartDateLogged) < 0)
				StartDateLogged = StartDateLogged.AddYears(-1);


			/// <summary>
			/// Za każdym razem gdy akwizytor ściąga odczyt aby dostał transmisję poprzedniej sceny
			/// </summary>
			StartMonthPrevDateLogged = StartMonthPrevDateLogged.AddMonths(-1);
			StartDateLogged = StartDateLogged.AddYears(-1);


			// SOFT values 1 and 4 set this flag. It gates the yearly average temperature and
			// blocks the non-month path into the monthly entry.
			var softNonZero = false;

			if (!readRow.IsSOFTNull() && (readRow.SOFT == 1 || readRow.SOFT == 4))
				softNonZero = true;

			// The yearly entry is built only for Year settlement when a previous-period value
			// exists.
			if (!readRow.IsPOMIAR_POPRZEDNI_OKRESNull()  // naliczenie roczne
				&& settlementPeriod == BillingPeriodType.Year // for settlementPeriod=YEAR
				)
			{
				var dataOverall = new HeatCostAllocatorRead(this);

				dataOverall.AccountingPeriodType = BillingPeriodType.Year;

				dataOverall.Indication = Convert.ToUInt32(readRow.POMIAR_POPRZEDNI_OKRES);

				// The all-zero date text is skipped rather than parsed.
				if (!readRow.IsDATA_NARUSZENIA_PLOMBYNull() &&  readRow.DATA_NARUSZENIA_PLOMBY != "00.00.00")
					dataOverall.SealRemovalDateTime = Helper.DateTimeFromString(readRow.DATA_NARUSZENIA_PLOMBY);


				if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
					dataOverall.AccountingPeriodStartDate = StartDateLogged;

				if (softNonZero && !readRow.IsŚREDNIA_TEMP_ZA_UBIEGŁY_OKRESNull())
					dataOverall.AverageCurrentTemperature = Convert.ToDecimal(readRow.ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES, new CultureInfo("en-US"));

				readData.Add(dataOverall);
				// The read is stamped one second before the yearly period ends. Example: a start
				// of 15 March 2022 gives 14 March 2023 23:59:59.
				MeasurementDate = StartDateLogged.AddYears(1).AddSeconds(-1);

			}

			if (!readRow.IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRESNull()) // naliczenie miesięczne
			{
				// Outside Month settlement, a monthly entry is still added when SOFT is neither 1
				// nor 4 and MeasurementDate equals the monthly period's end. After the yearly
				// block, that holds when both periods end together. Example: monthly start 15
				// February 2023 and yearly start 15 March 2022 both end at 14 March 2023 23:59:59.
				if (settlementPeriod == BillingPeriodType.Month  // for settlementPeriod=MONTH
					|| (!softNonZero && MeasurementDate == StartMonthPrevDateLogged.AddMonths(1).AddSeconds(-1)) // dla naliczenia za zerowym
					)
				{
					var dataPeriodical = new HeatCostAllocatorRead(this);

					dataPeriodical.AccountingPeriodType = BillingPeriodType.Month;

					dataPeriodical.Indication = Convert.ToUInt32(readRow.POMIAR_POPRZEDNI_MIESIECZNY_OKRES);

					if (!readRow.IsDATA_NARUSZENIA_PLOMBYNull() && readRow.DATA_NARUSZENIA_PLOMBY != "00.00.00")
						dataPeriodical.SealRemovalDateTime = Helper.DateTimeFromString(readRow.DATA_NARUSZENIA_PLOMBY);

					if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
						dataPeriodical.AccountingPeriodStartDate = StartMonthPrevDateLogged;

					if (!readRow.IsŚREDNIA_TEMP_ZA_UBIEGŁY_OKRESNull())
						dataPeriodical.AverageCurrentTemperature = Convert.ToDecimal(readRow.ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES, new CultureInfo("en-US"));

					readData.Add(dataPeriodical);
					// When both entries are built, this overwrites the yearly end stamp with the
					// monthly one.
					MeasurementDate = StartMonthPrevDateLogged.AddMonths(1).AddSeconds(-1);
				}

			}
	

			// If neither condition held, Data ends up as an empty array.
			Data = readData.ToArray();
		}

		/// <summary>
		/// Builds a single monthly entry for the month given by offset, with the indication passed
		/// in. The row's own previous-period columns and the settlement period are not consulted.
		/// </summary>
		public ReadHeatCostAllocatorLogged(DataSetIS.ReadHeatCostAllocatorRow readRow, IMeasurementPoint measurementPoint, int offset, uint value)
			: base(readRow)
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
			MeasurementPoint = measurementPoint;
			DeviceType = measurementPoint.Type;
			RadioNumber = measurementPoint.RadioNumber;

			if (!readRow.IsKOD_PRODUCENTANull() & !readRow.IsSOFTNull())
				ReadType = ReadTypes.EncodedData;
			else
				return;

			if (readRow.IsDATA_ODCZYTUNull())
				throw new ParseRowException("Brak daty odczytu");
			else
				MeasurementDate = readRow.DATA_ODCZYTU.Value;

			var readData = new List<IReadData>();

			SureReading = true;

			var MeasurementDateToDate = Convert.ToDateTime(readRow.DATA_ODCZYTU);
			var StartDateLoggedTemp = Convert.ToDateTime(readRow.POCZĄTEK_OKRESU_ROZLICZENIOWEGO);
			DateTime StartDateLogged;
			DateTime StartMonthPrevDateLogged;
			if (StartDateLoggedTemp.Day != 31)
			{
				StartDateLogged = new DateTime(MeasurementDateToDate.Year, StartDateLoggedTemp.Month, StartDateLoggedTemp.Day);
				StartMonthPrevDateLogged = new DateTime(MeasurementDateToDate.Year, MeasurementDateToDate.Month, Math.Min(StartDateLogged.Day, DateTime.DaysInMonth(MeasurementDateToDate.Year, MeasurementDateToDate.Month)));
			}
			else
			{
				StartDateLogged = new DateTime(MeasurementDateToDate.Year, StartDateLoggedTemp.Month, DateTime.DaysInMonth(MeasurementDateToDate.Year, StartDateLoggedTemp.Month));
				StartMonthPrevDateLogged = new DateTime(MeasurementDateToDate.Year, MeasurementDateToDate.Month, DateTime.DaysInMonth(MeasurementDateToDate.Year, MeasurementDateToDate.Month));
				if (DateTime.Compare(MeasurementDateToDate, StartMonthPrevDateLogged) < 0)
					StartMonthPrevDateLogged = new DateTime(MeasurementDateToDate.Year, MeasurementDateToDate.Month, 1).AddDays(-1);
			}

			if (DateTime.Compare(MeasurementDateToDate, StartMonthPrevDateLogged) < 0)
				StartMonthPrevDateLogged = StartMonthPrevDateLogged.AddMonths(-1);

			if (DateTime.Compare(MeasurementDateToDate, StartDateLogged) < 0)
				StartDateLogged = StartDateLogged.AddYears(-1);


			/// <summary>
			/// Za każdym razem gdy akwizytor ściąga odczyt aby dostał transmisję poprzedniej sceny
			/// </summary>
			StartMonthPrevDateLogged = StartMonthPrevDateLogged.AddMonths(-(offset + 1));
			StartDateLogged = StartDateLogged.AddYears(-(offset + 1));

			var dataPeriodical = new HeatCostAllocatorRead(this);

			dataPeriodical.AccountingPeriodType = BillingPeriodType.Month;

			dataPeriodical.Indication = value;

			if (!readRow.IsDATA_NARUSZENIA_PLOMBYNull() && readRow.DATA_NARUSZENIA_PLOMBY != "00.00.00")
				dataPeriodical.SealRemovalDateTime = Helper.DateTimeFromString(readRow.DATA_NARUSZENIA_PLOMBY);

			if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
				dataPeriodical.AccountingPeriodStartDate = StartMonthPrevDateLogged;

			readData.Add(dataPeriodical);
			// Two seconds are subtracted, so this stamp lies one second before the end stamp the
			// first constructor gives the same period. Example: a start of 15 February 2023 gives
			// 14 March 2023 23:59:58.
			MeasurementDate = StartMonthPrevDateLogged.AddMonths(1).AddSeconds(-2);

			Data = readData.ToArray();
		}
	}

}
