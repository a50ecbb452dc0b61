/*
 * Turns one heat cost allocator row from the data set into a read with a list of read data
 * entries. The constructor rejects rows lacking a radio number or read date, then derives the
 * start of the yearly and monthly billing periods from the read date and the row's period start.
 * It always adds a yearly entry, adds a monthly entry when monthly data exists or when SOFT is 1
 * or 4, and adds a diagnostic entry when the row has both a manufacturer code and SOFT.
 * DataRowModelBase keeps the source row for every model built on it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Torroza.Models.Reads;
using IRead = Torroza.Models.Reads.IRead;
using ReadTypes = Torroza.Models.Reads.ReadTypes;
using AT.Models.Reads;
using AT.Models.Devices;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Classes;
using Torroza.Terminals.Android.Properties;

namespace Torroza.Terminals.Android.Models
{
    /// <summary>
    /// Данные считывателя индивидуального распределителя
    /// </summary>
    public class ReadHeatCostAllocator : DataRowModelBase<DataSetIS.ReadHeatCostAllocatorRow>, IRead
    {
        /// <summary>
        /// Тип устройства
        /// </summary>
        public AT.Models.Devices.Types DeviceType { get; set; }

        /// <summary>
        /// Номер радиоустройства
        /// </summary>
        public uint RadioNumber { get; set; }
        /// <summary>
        /// Тип считывания
        /// </summary>
        public ReadTypes ReadType { get; set; }
        /// <summary>
        /// Дата снятия показаний
        /// </summary>
        public DateTime MeasurementDate { get; set; }
        /// <summary>
        /// Показания
        /// </summary>
        public ICollection<IReadData> Data { get; set; }

        /// <summary>
        /// Счетчик прихода
        /// </summary>
        public IMeasurementPoint MeasurementPoint { get; set; }


        #region IRead members
        /// <summary>
        /// Признак достоверности считывания
        /// </summary>
        public bool? SureReading { get; set; }
        /// <summary>
        /// Признак переполнения отсчетов в счетчиках тахометрического типа
        /// </summary>
        public bool? HasAlarmsStandingMeters { get; set; }
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="readRow">Строка считывания</param>
        /// <param name="measurementPoint">Счетчик прихода</param>
        public ReadHeatCostAllocator(
            DataSetIS.ReadHeatCostAllocatorRow readRow,
            IMeasurementPoint measurementPoint)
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
            // Rows without NR_RADIOWY or DATA_ODCZYTU raise ParseRowException instead of producing
            // a partial read; the read date message includes the radio number.
            if (readRow.IsNR_RADIOWYNull())
            {
                throw new ParseRowException(Resources.AT_NoDeviceRadioNumber);
            }
            if (readRow.IsDATA_ODCZYTUNull())
            {
                throw new ParseRowException(string.Format(Resources.AT_NoReadDateForDevice, readRow.NR_RADIOWY));
            }
            MeasurementPoint = measurementPoint;
            DeviceType = measurementPoint.Type;
            RadioNumber = measurementPoint.RadioNumber;
            // The same condition, KOD_PRODUCENTA and SOFT both present, later decides whether a
            // diagnostic entry is added.
            ReadType = !readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull()
                ? ReadTypes.ManualReciver
                : ReadTypes.ManualInkasent;
            MeasurementDate = readRow.DATA_ODCZYTU.Value;
            var dataItems = new List<IReadData>();
            SureReading = true;

            #region Offset calc

            // rdd is the read date, bmp becomes the start of the yearly billing period, and apbs
            // the start of the monthly one. When POCZĄTEK_OKRESU_ROZLICZENIOWEGO is null,
            // Convert.ToDateTime yields DateTime.MinValue, so bmp begins as 1 January; its derived
            // date is then just not stored.
            DateTime rdd = Convert.ToDateTime(readRow.DATA_ODCZYTU), bmp = Convert.ToDateTime(readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull() ? null : readRow.POCZĄTEK_OKRESU_ROZLICZENIOWEGO), apbs = new DateTime();
            // A start day other than 31 is kept, but clamped to the month's length. Example: start
            // 2020-10-05 and read 2023-03-15 give bmp 2023-10-05 and apbs 2023-03-05. A start day
            // of 30 with a February 2023 read gives apbs 2023-02-28.
            if (bmp.Day != 31)
            {
                bmp = new DateTime(rdd.Year, bmp.Month, Math.Min(bmp.Day, DateTime.DaysInMonth(rdd.Year, bmp.Month)));
                apbs = new DateTime(rdd.Year, rdd.Month, Math.Min(bmp.Day, DateTime.DaysInMonth(rdd.Year, rdd.Month)));
            }
            else
            {
                // A start day of 31 means the last day of the month. If the read comes before that
                // day, apbs falls back to the last day of the previous month. Example: read
                // 2023-03-15 gives apbs 2023-03-31, then 2023-02-28.
                bmp = new DateTime(rdd.Year, bmp.Month, DateTime.DaysInMonth(rdd.Year, bmp.Month));
                apbs = new DateTime(rdd.Year, rdd.Month, DateTime.DaysInMonth(rdd.Year, rdd.Month));
                if (DateTime.Compare(rdd, apbs) < 0)
                {
                    apbs = new DateTime(rdd.Year, rdd.Month, 1).AddDays(-1);
                }
                
            }

            // A period start that falls after the read date is moved back one period. In the first
            // example, bmp 2023-10-05 is after 2023-03-15, so it becomes 2022-10-05. AddMonths
            // clamps the day, so 2023-03-30 moves to 2023-02-28.
            if (DateTime.Compare(rdd, apbs) < 0)
            {
                apbs = apbs.AddMonths(-1);
            }
            if (DateTime.Compare(rdd, bmp) < 0)
            {
                bmp = bmp.AddYears(-1);
            }

            #endregion

            var taa = false;
            // taa marks rows whose SOFT is 1 or 4. For these the yearly entry gets the previous
            // period temperature, and a monthly entry is added even without monthly indications.
            if (!readRow.IsSOFTNull() && (readRow.SOFT == 1 || readRow.SOFT == 4))
            {
                taa = true;
            }
            uint? values = null;
            // An empty POMIAR_OBECNY_OKRES leaves Indication null. Any other text must parse as a
            // non-negative integer, or Convert.ToUInt32 throws.
            if (!readRow.IsPOMIAR_OBECNY_OKRESNull() && !readRow.POMIAR_OBECNY_OKRES.Equals(""))
            {
                values = Convert.ToUInt32(readRow.POMIAR_OBECNY_OKRES);
            }
            var hcaRead = new HeatCostAllocatorRead(this)
            {
                AccountingPeriodType = BillingPeriodType.Year,
                Indication = values
            };


            if (!readRow.IsPOMIAR_POPRZEDNI_OKRESNull())
            {
                hcaRead.PreviousAccountingPeriodIndication =
                                            Convert.ToUInt32(readRow.POMIAR_POPRZEDNI_OKRES);
            }

            // The text "00.00.00" is skipped, so SealRemovalDateTime stays null for it, as it does
            // for a null column.
            if (!readRow.IsDATA_NARUSZENIA_PLOMBYNull() && readRow.DATA_NARUSZENIA_PLOMBY != "00.00.00")
            {
                hcaRead.SealRemovalDateTime = Torroza.Terminals.Android.Classes.Helper.DateTimeFromString(readRow.DATA_NARUSZENIA_PLOMBY);
            }
            if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
            {
                hcaRead.AccountingPeriodStartDate = bmp;
            }

            if (taa && !readRow.IsŚREDNIA_TEMP_ZA_UBIEGŁY_OKRESNull())
            {
                // Temperatures are parsed with the en-US culture, so a point is read as the
                // decimal separator whatever the device culture is.
                hcaRead.PreviousAccountingAverageTemperature =
                    Convert.ToDecimal(readRow.ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES, CultureInfo.CreateSpecificCulture("en-US"));
            }

            // The yearly entry is always the first item in Data.
            dataItems.Add(hcaRead);

            // Monthly data present: the monthly entry takes its indications from the monthly
            // columns and its period start from apbs. It also gets both temperatures, whatever taa
            // is.
            if (!readRow.IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRES_ROCZNYNull())
            {
                var monthRead = new HeatCostAllocatorRead(this);
                monthRead.AccountingPeriodType = BillingPeriodType.Month;
                monthRead.Indication = Convert.ToUInt32(readRow.POMIAR_POPRZEDNI_MIESIECZNY_OKRES_ROCZNY);
                if (!readRow.IsPOMIAR_POPRZEDNI_MIESIECZNY_OKRESNull())
                {
                    monthRead.PreviousAccountingPeriodIndication =
                                                Convert.ToUInt32(readRow.POMIAR_POPRZEDNI_MIESIECZNY_OKRES);
                }

                if (!readRow.IsDATA_NARUSZENIA_PLOMBYNull() && readRow.DATA_NARUSZENIA_PLOMBY != "00.00.00")
                {
                    monthRead.SealRemovalDateTime =
                        Torroza.Terminals.Android.Classes.Helper.DateTimeFromString(readRow.DATA_NARUSZENIA_PLOMBY);
                }
                if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
                {
                    monthRead.AccountingPeriodStartDate = apbs;
                }

                if (!readRow.IsŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄCNull())
                {
                    monthRead.AverageCurrentTemperature =
                        Convert.ToDecimal(readRow.ŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄC, CultureInfo.CreateSpecificCulture("en-US"));
                }

                if (!readRow.IsŚREDNIA_TEMP_ZA_UBIEGŁY_OKRESNull())
                {
                    monthRead.PreviousAccountingAverageTemperature =
                        Convert.ToDecimal(readRow.ŚREDNIA_TEMP_ZA_UBIEGŁY_OKRES, CultureInfo.CreateSpecificCulture("en-US"));
                            
                }

                dataItems.Add(monthRead);
            }
            else if (taa)
            {
                var monthRead = new HeatCostAllocatorRead(this);
                monthRead.AccountingPeriodType = BillingPeriodType.Month;
                if (!readRow.IsPOCZĄTEK_OKRESU_ROZLICZENIOWEGONull())
                {
                    monthRead.AccountingPeriodStartDate = apbs;
                }

                if (!readRow.IsŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄCNull())
                {
                    monthRead.AverageCurrentTemperature =
                        Convert.ToDecimal(readRow.ŚREDNIA_TEMP_ZA_AKTUALNY_MIESIĄC, CultureInfo.CreateSpecificCulture("en-US"));
                }


                dataItems.Add(monthRead);
            }

            if (!readRow.IsKOD_PRODUCENTANull() && !readRow.IsSOFTNull())
            {
                // AFC and RSSI are nullable columns; a null value leaves the matching property
                // null, since only the non-null value is copied.
                var diag = new DiagnosticRead(this)
                {
                    Afc = readRow.AFC == null ? null : (decimal?)readRow.AFC.Value,
                    Rssi = readRow.RSSI == null ? null : (int?)readRow.RSSI.Value,
                    ManufacturerCode = readRow.KOD_PRODUCENTA
                };
                if (!readRow.IsALARMYNull())
                {
                    diag.ErrorCode = readRow.ALARMY == null ? null : (int?)readRow.ALARMY.Value;
                }
                dataItems.Add(diag);
            }
            // Data is stored as an array, so the collection is fixed in size and Add or Remove on
            // it throws NotSupportedException.
            Data = dataItems.ToArray();
        }
    }

    /// <summary>
    /// Базовый класс для моделей строк DataSet-а
    /// </summary>
    /// <typeparam name="T">Тип строки DataSet-а</typeparam>
    public abstract class DataRowModelBase<T> where T : DataRow
    {
        /// <summary>
        /// Строка DataSet-a
        /// </summary>
        public T Row { get; private set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="row">Строка DataSet-a</param>
        /// <exception cref="ArgumentNullException">Если строка = null</exception>
        protected DataRowModelBase(T row)
        {
            // Every derived model can rely on Row being non-null, since it is set only here and
            // has a private setter.
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }
            Row = row;
        }
    }
}
