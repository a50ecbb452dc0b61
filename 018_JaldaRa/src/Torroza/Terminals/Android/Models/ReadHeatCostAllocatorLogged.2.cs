/*
 * Builds logged heat cost allocator reads from a device row, turning the row's previous-period
 * indications into HeatCostAllocatorRead records held in Data. Both constructors fill the
 * measurement point fields and stop early when the manufacturer code or software value is missing.
 * They then derive two anchors from the read date and the settlement start: the start of the last
 * completed yearly period and the start of the last completed monthly period. The first
 * constructor emits up to two records (yearly and monthly) from row columns. The second emits one
 * monthly record for a caller-supplied value, shifted further back by an offset. MeasurementDate
 * is finally moved to the end of the last period emitted.
 */
namespace Torroza.Terminals.Android.Models
{
    using Torroza.Models.Reads;
    using Torroza.Models.Routes;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Heat cost allocator read taken from the device log.
    /// </summary>
    public class ReadHeatCostAllocatorLogged : DataRowModelBase<DataSetIS.ReadHeatCostAllocatorRow>, IRead
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets DeviceType.
        /// </summary>
        public AT.Models.Devices.Types DeviceType { get; set; }

        /// <summary>
        /// Gets or sets RadioNumber.
        /// </summary>
        public uint RadioNumber { get; set; }

        /// <summary>
        /// Gets or sets ReadType.
        /// </summary>
        public ReadTypes ReadType { get; set; }

        /// <summary>
        /// Gets or sets MeasurementDate.
        /// </summary>
        public DateTime MeasurementDate { get; set; }

        /// <summary>
        /// Gets or sets Data.
        /// </summary>
        public ICollection<IReadData> Data { get; set; }

        /// <summary>
        /// Gets or sets MeasurementPoint.
        /// </summary>
        public IMeasurementPoint MeasurementPoint { get; set; }

        /// <summary>
        /// Gets or sets SureReading.
        /// </summary>
        public bool? SureReading { get; set; }

        /// <summary>
        /// Gets or sets HasAlarmsStandingMeters.
        /// </summary>
        public bool? HasAlarmsStandingMeters { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadHeatCostAllocatorLogged"/> class.
        /// </summary>
        /// <param name="readRow">
        /// The read row.
        /// </param>
        /// <param name="measurementPoint">
        /// The measurement Point.
        /// </param>
        public ReadHeatCostAllocatorLogged(DataSetIS.ReadHeatCostAllocatorRow readRow, IMeasurementPoint measurementPoint, AT.Models.Reads.BillingPeriodType settlementPeriod)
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

            // Point-derived fields are set before the early return below, so even an unlogged row
            // yields an object that carries its device type and radio number.
            MeasurementPoint = measurementPoint;

            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;

            // Only rows with both a manufacturer code and a software value are treated as logged.
            // Otherwise the constructor returns with ReadType at its default, Data null and
            // MeasurementDate unset.
            if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
            {
                ReadType = ReadTypes.Logged;
            }
            else
            {
                return;
            }

            // A logged row must carry a read date, because every period computed below is derived
            // from it.
            if (readRow.IsDATA_ODCZYTUNull())
            {
                throw new Classes.ParseRowException(Properties.Resources.AT_NoReadDate);
            }

            this.MeasurementDate = (System.DateTime)readRow.DATA_ODCZYTU;

            var list = new List<IReadData>();
            this.SureReading = true;

            // date holds the same timestamp as MeasurementDate. date stays fixed as the reference
            // for the period arithmetic, while MeasurementDate is overwritten further down.
            var date = Convert.ToDateTime(readRow.DATA_ODCZYTU);
            // Only the settlement start's month and day are kept, re-anchored to the read year.
            var settlementBiginDate = readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull() ? DateTime.MinValue : Convert.ToDateTime(readRow.POCZĄTEK_OKRESU_ROZLICZENIOWEGO);

            // With no settlement start in the row, DateTime.MinValue gives January 1 as the yearly
            // anchor and day 1 as the monthly one. These still drive MeasurementDate, but
            // AccountingPeriodStartDate is only set when the column is present.
            var lastMeasurePaymentDate = new DateTime();
            // A start on day 31 is handled as end of month. Any other day is kept, with the
            // monthly anchor clamped to the read month's length; e.g. a start day of 30 with a
            // read in February 2023 gives 2023-02-28.
            if (settlementBiginDate.Day != 31)
            {
                settlementBiginDate = new DateTime(date.Year, settlementBiginDate.Month, settlementBiginDate.Day);
                lastMeasurePaymentDate = new DateTime(date.Year, date.Month, Math.Min(settlementBiginDate.Day, DateTime.DaysInMonth(date.Year, date.Month)));
            }
            else
            {
                // End-of-month start: the yearly anchor becomes the last day of that month in the
                // read year, and the monthly anchor the last day of the read month. If the read
                // date falls before that day, the monthly anchor becomes the last day of the
                // previous month.
                settlementBiginDate = new DateTime(date.Year, settlementBiginDate.Month, DateTime.DaysInMonth(date.Year, settlementBiginDate.Month));
                lastMeasurePaymentDate = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
                if (DateTime.Compare(date, lastMeasurePaymentDate) < 0)
                {
                    lastMeasurePaymentDate = new DateTime(date.Year, date.Month, 1).AddDays(-1);
                }
            }

            // Makes the monthly anchor the latest one not after the read date; e.g. a read on
            // 2023-03-10 with start day 15 gives 2023-03-15, which steps back to 2023-02-15.
            if (DateTime.Compare(date, lastMeasurePaymentDate) < 0)
            {
                lastMeasurePaymentDate = lastMeasurePaymentDate.AddMonths(-1);
            }

            // Likewise makes the yearly anchor the latest occurrence not after the read date: a
            // start of 2020-06-15 with that read gives 2023-06-15, which steps back to 2022-06-15.
            if (DateTime.Compare(date, settlementBiginDate) < 0)
            {
                settlementBiginDate = settlementBiginDate.AddYears(-1);
            }

            // One more step back turns each anchor into the start of the last completed period;
            // continuing the example, this gives 2023-01-15 for the month and 2021-06-15 for the
            // year.
            lastMeasurePaymentDate = lastMeasurePaymentDate.AddMonths(-1);
            settlementBiginDate = settlementBiginDate.AddYears(-1);

            // SOFT values 1 and 4 change two things below: only they get the average temperature
            // on the yearly record, and they never get a monthly record through the date-match
            // path in yearly mode.
            var isGasZang = false;
            if (!readRow.IsSOFTNull() && (readRow.SOFT == 1 || readRow.SOFT == 4))
            {
                isGasZang = true;
            }

            // The yearly record needs both a previous-period indication in the row and a yearly
            // settlement requested by the caller.
            if (!readRow.IsPOMIAR_POPRZEDNI_OKRESNull() && settlementPeriod == AT.Models.Reads.BillingPeriodType.Year)
            {
                var heatCostAllocatorRead = new HeatCostAllocatorRead(this);
                heatCostAllocatorRead.AccountingPeriodType = AT.Models.Reads.BillingPeriodType.Year;
                // Convert.ToUInt32 throws on negative or out-of-range values, so a bad indication
                // fails construction of the whole read.
                heatCostAllocatorRead.Indication = Convert.ToUInt32(readRow.POMIAR_POPRZEDNI_OKRES);

                // A seal date of "00.00.00" is treated like a missing one, so no
                // SealRemovalDateTime is set.
                if (!readRow.IsDATA_NARUSZENIA_PLOMBYNull() && readRow.DATA_NARUSZENIA_PLOMBY != "00.00.00")
                {
                    heatCostAllocatorRead.SealRemovalDateTime = Classes.Helper.DateTimeFromString(readRow.DATA_NARUSZENIA_PLOMBY);
                }

                // The period start is stored only when the row really had one, not when the
                // anchors came from DateTime.MinValue.
                if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
                {
                                    heatCostAllocatorRead.AccountingPeriodStartDate = settlementBiginDate;
                }

                if (isGasZang && !readRow.IsŚREDNIA_TEMP_ZA_UBIEGŁY_OKRESNull())
                {
                    // The en-US culture makes '.' the decimal separator whatever the device's
                    // locale.
                    heatCostAllocatorRead.AverageCurrentTemperature = Convert.ToDecimal(readRow.ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES, new System.Globalization.CultureInfo("en-US"));
                }

                list.Add(heatCostAllocatorRead);

                // MeasurementDate becomes the last second of the yearly period, e.g. 2022-06-14
                // 23:59:59 for a start of 2021-06-15.
                this.MeasurementDate = settlementBiginDate.AddYears(1).AddSeconds(-1);
            }

            if (!readRow.IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRESNull())
            {
                // A monthly record is added in monthly mode, or in yearly mode for devices other
                // than SOFT 1 or 4 when the monthly period ends on the same second as
                // MeasurementDate. E.g. a read on 2023-07-10 with start 2023-06-15 gives yearly
                // and monthly ends both at 2023-06-14 23:59:59. Without a yearly record, the raw
                // read date itself must equal that second.
                if (settlementPeriod == AT.Models.Reads.BillingPeriodType.Month || (!isGasZang && this.MeasurementDate ==
                    lastMeasurePaymentDate.AddMonths(1).AddSeconds(-1)))
                {
                    var heatCostAllocatorRead = new HeatCostAllocatorRead(this);
                    heatCostAllocatorRead.AccountingPeriodType = AT.Models.Reads.BillingPeriodType.Month;
                    heatCostAllocatorRead.Indication = Convert.ToUInt32(readRow.POMIAR_POPRZEDNI_MIESIECZNY_OKRES);

                    if (!readRow.IsDATA_NARUSZENIA_PLOMBYNull() && readRow.DATA_NARUSZENIA_PLOMBY != "00.00.00")
                    {
                        heatCostAllocatorRead.SealRemovalDateTime = Classes.Helper.DateTimeFromString(readRow.DATA_NARUSZENIA_PLOMBY);
                    }

                    if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
                    {
                        // Unlike the yearly record, the start stored here is the monthly anchor.
                        heatCostAllocatorRead.AccountingPeriodStartDate = lastMeasurePaymentDate;
                    }

                    // The average temperature goes on every monthly record, not only on those of
                    // SOFT 1 or 4 devices.
                    if (!readRow.IsŚREDNIA_TEMP_ZA_UBIEGŁY_OKRESNull())
                    {
                        heatCostAllocatorRead.AverageCurrentTemperature = Convert.ToDecimal(readRow.ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES, new System.Globalization.CultureInfo("en-US"));
                    }

                    list.Add(heatCostAllocatorRead);

                    // When both records exist, this equals the yearly end already set, so the
                    // final MeasurementDate is the same either way.
                    this.MeasurementDate = lastMeasurePaymentDate.AddMonths(1).AddSeconds(-1);
                }
            }

            // Past the early return, Data is always assigned, but it may be empty when neither
            // block applies.
            Data = list.ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadHeatCostAllocatorLogged"/> class.
        /// </summary>
        /// <param name="readRow">
        /// The read row.
        /// </param>
        /// <param name="measurementPoint">
        /// The measurement Point.
        /// </param>
        public ReadHeatCostAllocatorLogged(DataSetIS.ReadHeatCostAllocatorRow readRow, IMeasurementPoint measurementPoint, int offset, uint value)
            : base(readRow)
        {
            // Uses the same validation and anchor arithmetic as the first constructor. Here the
            // indication comes from value, and offset chooses how many extra months back the
            // single record lies.
            if (readRow == null)
            {
                throw new ArgumentNullException("readRow");
            }

            if (measurementPoint == null)
            {
                throw new ArgumentNullException("measurementPoint");
            }

            MeasurementPoint = measurementPoint;

            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;

            if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
            {
                ReadType = ReadTypes.Logged;
            }     
            else
            {
                return;
            }

            // The read date is required here too; this constructor reports its absence with its
            // own message.
            if (readRow.IsDATA_ODCZYTUNull())
            {
                throw new Classes.ParseRowException("Brak daty odczytu");
            }

            this.MeasurementDate = (System.DateTime)readRow.DATA_ODCZYTU;

            var list = new List<IReadData>();
            SureReading = true;

            var date = Convert.ToDateTime(readRow.DATA_ODCZYTU);
            var settlementBiginDate = readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull() ? DateTime.MinValue : Convert.ToDateTime(readRow.POCZĄTEK_OKRESU_ROZLICZENIOWEGO);

            var lastMeasurePaymentDate = new DateTime();
            if (settlementBiginDate.Day != 31)
            {
                settlementBiginDate = new DateTime(date.Year, settlementBiginDate.Month, settlementBiginDate.Day);
                lastMeasurePaymentDate = new DateTime(date.Year, date.Month, Math.Min(settlementBiginDate.Day, DateTime.DaysInMonth(date.Year, date.Month)));
            }
            else
            {
                settlementBiginDate = new DateTime(date.Year, settlementBiginDate.Month, DateTime.DaysInMonth(date.Year, settlementBiginDate.Month));
                lastMeasurePaymentDate = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
                if (DateTime.Compare(date, lastMeasurePaymentDate) < 0)
                {
                    lastMeasurePaymentDate = new DateTime(date.Year, date.Month, 1).AddDays(-1);
                }
            }

            if (DateTime.Compare(date, lastMeasurePaymentDate) < 0)
            {
                lastMeasurePaymentDate = lastMeasurePaymentDate.AddMonths(-1);
            }

            if (DateTime.Compare(date, settlementBiginDate) < 0)
            {
                settlementBiginDate = settlementBiginDate.AddYears(-1);
            }

            // An offset of 0 gives the same monthly anchor as the first constructor, and each
            // extra unit goes one month further back; e.g. anchor 2023-02-15 with offset 2 becomes
            // 2022-11-15.
            lastMeasurePaymentDate = lastMeasurePaymentDate.AddMonths(-(1 + offset));
            settlementBiginDate = settlementBiginDate.AddYears(-(1 + offset));

            // Exactly one Month-typed record is emitted, with no temperature, whatever the SOFT
            // value or settlement mode.
            var heatCostAllocatorRead = new HeatCostAllocatorRead(this);
            heatCostAllocatorRead.AccountingPeriodType = AT.Models.Reads.BillingPeriodType.Month;
            heatCostAllocatorRead.Indication = value;

            if (!readRow.IsDATA_NARUSZENIA_PLOMBYNull() && readRow.DATA_NARUSZENIA_PLOMBY != "00.00.00")
            {
                heatCostAllocatorRead.SealRemovalDateTime = Classes.Helper.DateTimeFromString(readRow.DATA_NARUSZENIA_PLOMBY);
            }

            if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
            {
                heatCostAllocatorRead.AccountingPeriodStartDate = lastMeasurePaymentDate;
            }

            list.Add(heatCostAllocatorRead);

            // Ends two seconds before the next anchor, e.g. 2022-12-14 23:59:58 for a 2022-11-15
            // start. That is one second earlier than a first-constructor monthly end for the same
            // period.
            this.MeasurementDate = lastMeasurePaymentDate.AddMonths(1).AddSeconds(-2);
            Data = list.ToArray();
        }

        #endregion
    }
}
