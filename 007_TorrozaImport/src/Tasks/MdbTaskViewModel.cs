#region Using Directives

using System;
using System.Data;
using System.Linq;
using ReflectionMethodBase = System.Reflection.MethodBase;
using System.ComponentModel;
using System.Collections.ObjectModel;

using Torroza.Models.Reads;
using Torroza.Assets.Logs;
using Torroza.Import.Classes;
using AT.Models.Parameters;
using DateTime = System.DateTime;
using Types = AT.Models.Parameters.Types;
using Torroza.Assets.Languages;
using Torroza.Import.Models;

#endregion

namespace Torroza.Import.Tasks
{
    /// <summary>
    /// Zawiera logikę odpowiadającą za migrację bazy z programu źródłowego.
    /// </summary>
    public abstract class MdbTaskViewModel : TaskBase
    {
        #region === METHODS ===

        /// <summary>
        /// Migruje pojedynczy rekord.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="dataRow"> Wiersz deklarujący rekord. </param>
        protected abstract void MigrateRecord(int rowNumber, DataRow dataRow);

        /// <summary>
        /// Pobiera uzupełniony obiekt <see cref="DataTable"/> W najróżniejszy sposób.
        /// </summary>
        /// <returns> Uzupełniony obiekt <see cref="DataTable"/>. </returns>
        protected abstract DataTable GetFilledDataTable();

        #endregion
        #region === CONSTRUCTORS ===

        /// <summary>
        /// Inicjuje nowe wystąpienie klasy <seealso cref="TaskBase"/>.
        /// </summary>
        /// <param name="settings"> Ustawienia pakietu. </param>
        protected new Settings Settings => (Settings)base.Settings;

        protected MdbTaskViewModel(Settings settings) : base(settings)
        {

        }

        #endregion
        #region === OVERRIDED METHODS ===

        /// <summary>
        /// Wykonuje cały proces zadania.
        /// </summary>
        /// <param name="worker"> Proces roboczy. </param>
        public override void Run(BackgroundWorker worker)
        {
            // Guard against starting again while a run is in progress. It checks the flag before
            // setting it, so the check and the set are not atomic.
            if (IsBusy == true)
                return;

            Invoke(() => { IsBusy = true; });

            // Row numbers are one-based, and they match the lineNumber that ReportProgress
            // compares with the row count.
            int rowNumber = 1;
            try
            {
                DataTable table = GetFilledDataTable();
                if (table != null)
                {
                    foreach (DataRow rows in table.Rows)
                    {
                        // A failing row is recorded as an error and the loop moves on, so one bad
                        // record does not stop the import.
                        try { MigrateRecord(rowNumber, rows); }
                        catch (Exception exception) { AddError(rowNumber, exception); }

                        // On cancellation the method returns at once, skipping the final block; only
                        // IsBusy is cleared, so IsCompleted stays false.
                        if (worker.CancellationPending == true)
                        {
                            Invoke(() => { IsBusy = false; RaisePropertyChanged("State"); });
                            return;
                        }

                        ReportProgress(worker, rowNumber, table.Rows.Count);
                        rowNumber++;
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures outside the row loop, such as filling the table, are logged and
                // reported against the current row number.
                Log.Current.Write($"{GetType().Name}; {ReflectionMethodBase.GetCurrentMethod().Name}", exception);
                AddError(rowNumber, LanguageManager.Current.GetString("UnexpectedMigrateError"));
            }

            // Completion flags and State notifications are raised together, after all rows are
            // processed or after a fatal failure.
            Invoke(() =>
            {
                IsBusy = false;
                IsCompleted = true;
                RaisePropertyChanged("HasErrors");
                RaisePropertyChanged("State");
            });
        }

        #endregion
        #region === PROTECTED METHODS ===

        /// <summary>
        /// Dodaje nowy odczyt w bazie.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="identity"> Identyfikator. </param>
        /// <param name="measurementPoint"> Numer punktu pomarowego. </param>
        /// <param name="measurementDate"> Data pomiaru. </param>
        /// <param name="readType"> Typ odczytu. </param>
        /// <param name="meterSpecifiedRead"> Dane odczytu właściwe dla licznika. </param>
        /// <param name="diagnosticRead"> Dane diagnostyczne odczytu. </param>
        /// <returns> Natywny obiekt <see cref="Read"/>. </returns>
        protected Read AddNewRead(int rowNumber, int? identity, MeasurementPoint measurementPoint, DateTime measurementDate, ReadTypes readType, IReadData meterSpecifiedRead = null, IReadData diagnosticRead = null)
        {
            // Builds a read and attaches it to its measurement point and to the shared collections
            // only when the meter-specific data is accepted. On rejection it returns null.
            bool anyError = false;
            
            Read read = new Read()
            {
                MeasurementPoint = measurementPoint,
                MeasurementDate = measurementDate,
                ReadType = readType,
                Data = new Collection<IReadData>(),
            };

            if (meterSpecifiedRead is WaterMeterRead)
                anyError = AddWaterMeterRead(rowNumber, identity, read, meterSpecifiedRead as WaterMeterRead);

            else if (meterSpecifiedRead is GasMeterRead)
                anyError = AddGasMeterRead(rowNumber, identity, read, meterSpecifiedRead as GasMeterRead);

            else if (meterSpecifiedRead is HeatMeterRead)
                anyError = AddHeatMeterRead(rowNumber, identity, read, meterSpecifiedRead as HeatMeterRead);

            else if (meterSpecifiedRead is HeatDivisorRead)
                anyError = AddHeatDivisorRead(rowNumber, identity, read, meterSpecifiedRead as HeatDivisorRead);
            
            // When there is no meter-specific data, anyError stays false and the read is added
            // with only its diagnostic data, if any.
            if (anyError == false)
            {
                // Diagnostic data is attached only after the meter data is accepted.
                if (diagnosticRead is IDiagnosticRead)
                    AddDiagnosticRead(read, diagnosticRead as DiagnosticRead);

                // Skipping a null point matters only here: the Add*MeterRead helpers dereference
                // MeasurementPoint without a check.
                if (read.MeasurementPoint != null)
                    read.MeasurementPoint.Reads.Add(read);

                Settings.Objects.Reads.Add(read);

                return read;
            }

            return null;
        }

        /// <summary>
        /// Dodaje odczyt gazomierza.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="identity"> Identyfikator. </param>
        /// <param name="read"> Odczyt. </param>
        /// <param name="readData"> Dane gazomierza. </param>
        /// <returns> Wartość <see langword="true"/>, jeśli wystąpił błąd. Wartość <see langword="false"/>, jeśli operacja zakończona pomyślnie. </returns>
        protected bool AddGasMeterRead(int rowNumber, int? identity, IRead read, IGasMeterRead readData)
        {
            // A read with the same date and type already on the point means the row is rejected
            // (returns true). It is only logged as a doubled read when the existing data matches
            // the condition below.
            var existsRead = read.MeasurementPoint.Reads.FirstOrDefault(e => e.MeasurementDate == read.MeasurementDate && e.ReadType == read.ReadType);
            if (existsRead != null)
            {
                // For gas meters, the error is raised when the volume differs from the existing
                // one.
                var existsData = existsRead.Data.OfType<IGasMeterRead>().FirstOrDefault(e => e.Volume != readData.Volume);
                if (existsData != null)
                {
                    AddError(rowNumber, LanguageManager.Current.GetString("DoubledRead"), identity);
                }
                return true;
            }

            // The back-reference and both shared collections are set only for data that was
            // accepted.
            readData.Read = read;
            read.Data.Add(readData);
            Settings.Objects.GasMeterReads.Add(readData);
            Settings.Objects.ReadDatas.Add(readData);

            return false;
        }

        /// <summary>
        /// Dodaje odczyt wodomierza.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="identity"> Identyfikator. </param>
        /// <param name="read"> Odczyt. </param>
        /// <param name="readData"> Dane wodomierza. </param>
        /// <returns> Wartość <see langword="true"/>, jeśli wystąpił błąd. Wartość <see langword="false"/>, jeśli operacja zakończona pomyślnie. </returns>
        protected bool AddWaterMeterRead(int rowNumber, int? identity, IRead read, IWaterMeterRead readData)
        {
            var existsRead = read.MeasurementPoint.Reads.FirstOrDefault(e => e.MeasurementDate == read.MeasurementDate && e.ReadType == read.ReadType);
            if (existsRead != null)
            {
                // For water meters, the error is raised when the volume differs from the existing
                // one, the same test as for the gas meter.
                var existsData = existsRead.Data.OfType<IWaterMeterRead>().FirstOrDefault(e => e.Volume != readData.Volume);
                if (existsData != null)
                {
                    AddError(rowNumber, LanguageManager.Current.GetString("DoubledRead"), identity);
                }

                return true;
            }

            readData.Read = read;
            read.Data.Add(readData);
            Settings.Objects.WaterMeterReads.Add(readData);
            Settings.Objects.ReadDatas.Add(readData);

            return false;
        }

        /// <summary>
        /// Dodaje odczyt ciepłomierza.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="identity"> Identyfikator. </param>
        /// <param name="read"> Odczyt. </param>
        /// <param name="readData"> Dane ciepłomierza. </param>
        /// <returns> Wartość <see langword="true"/>, jeśli wystąpił błąd. Wartość <see langword="false"/>, jeśli operacja zakończona pomyślnie. </returns>
        protected bool AddHeatMeterRead(int rowNumber, int? identity, IRead read, IHeatMeterRead readData)
        {
            var existsRead = read.MeasurementPoint.Reads.FirstOrDefault(e => e.MeasurementDate == read.MeasurementDate && e.ReadType == read.ReadType);
            if (existsRead != null)
            {
                // For heat meters, as with water, the error is raised when the volume differs.
                var existsData = existsRead.Data.OfType<IHeatMeterRead>().FirstOrDefault(e => e.Volume != readData.Volume);
                if (existsData != null)
                {
                    AddError(rowNumber, LanguageManager.Current.GetString("DoubledRead"), identity);
                }
                return true;
            }

            readData.Read = read;
            read.Data.Add(readData);
            Settings.Objects.HeatMeterReads.Add(readData);
            Settings.Objects.ReadDatas.Add(readData);

            return false;
        }

        /// <summary>
        /// Dodaje odczyt współczynnika ciepłomierza.
        /// </summary>
        /// <param name="rowNumber"> Numer wiersza. </param>
        /// <param name="identity"> Identyfikator. </param>
        /// <param name="read"> Odczyt. </param>
        /// <param name="readData"> Dane współczynnika. </param>
        /// <returns> Wartość <see langword="true"/>, jeśli wystąpił błąd. Wartość <see langword="false"/>, jeśli operacja zakończona pomyślnie. </returns>
        protected bool AddHeatDivisorRead(int rowNumber, int? identity, IRead read, IHeatDivisorRead readData)
        {
            var existsRead = read.MeasurementPoint.Reads.FirstOrDefault(e => e.MeasurementDate == read.MeasurementDate && e.ReadType == read.ReadType);
            if (existsRead != null)
            {
                // Heat divisors are compared by Indication rather than Volume.
                var existsData = existsRead.Data.OfType<IHeatDivisorRead>().FirstOrDefault(e => e.Indication != readData.Indication);
                if (existsData != null)
                {
                    AddError(rowNumber, LanguageManager.Current.GetString("DoubledRead"), identity);
                }
                return true;
            }

            readData.Read = read;
            read.Data.Add(readData);
            Settings.Objects.HeatDivisorReads.Add(readData);
            Settings.Objects.ReadDatas.Add(readData);

            return false;
        }

        /// <summary>
        /// Dodaje parametr odczytu.
        /// </summary>
        /// <param name="read"> Powiązany odczyt. </param>
        /// <param name="parameterType"> Typ parametru. </param>
        /// <param name="unit"> Jednostka. </param>
        /// <param name="valueType"> Typ wartości. </param>
        /// <param name="value"> Wartość. </param>
        protected void AddReadParameter(IRead read, Types parameterType, Units? unit, ValueTypes valueType, string value)
        {
            // A null read, such as one rejected by AddNewRead, is ignored silently.
            if (read != null)
            {
                Parameter parameter = new Parameter()
                {
                    DeviceNo = null,
                    Tariff = null,
                    Prefix = SiPrefixes.NoPrefix,
                    Type = parameterType,
                    Unit = unit,
                    Value = value,
                    ValueType = valueType,
                };

                ReadParameter readParameter = new ReadParameter()
                {
                    Read = read,
                    Parameter = parameter,
                    Value = value,
                };

                read.Data.Add(readParameter);
                Settings.Objects.ReadAdditionalDatas.Add(readParameter);
                Settings.Objects.ReadDatas.Add(readParameter);
            }
        }

        /// <summary>
        /// Dodaje parametr odczytu.
        /// </summary>
        /// <param name="read"> Powiązany odczyt. </param>
        /// <param name="parameterType"> Typ parametru. </param>
        /// <param name="unit"> Jednostka. </param>
        /// <param name="valueType"> Typ wartości. </param>
        /// <param name="value"> Wartość. </param>
        /// <param name="alarmValue"> Wartość alarmu. </param>
        protected void AddReadParameter(IRead read, Types parameterType, Units? unit, ValueTypes valueType, string value, object alarmValue)
        {
            if (read != null)
            {
                // Unlike the overload without an alarm value, this one leaves Prefix null instead
                // of SiPrefixes.NoPrefix.
                Parameter parameter = new Parameter()
                {
                    DeviceNo = null,
                    Tariff = null,
                    Prefix = null,
                    Type = parameterType,
                    Unit = unit,
                    Value = value,
                    ValueType = valueType,
                };

                ReadParameter readParameter = new ReadParameter()
                {
                    Read = read,
                    Parameter = parameter,
                    Value = value,
                    AlarmInfo = alarmValue,
                };

                read.Data.Add(readParameter);
                Settings.Objects.ReadAdditionalDatas.Add(readParameter);
                Settings.Objects.ReadDatas.Add(readParameter);
            }
        }

        /// <summary>
        /// Dodaje diagnostyke odczytu.
        /// </summary>
        /// <param name="read"> Powiązany odczyt. </param>
        /// <param name="diagnosticRead"> Dane diagnostyczne odczytu. </param>
        protected void AddDiagnosticRead(Read read, DiagnosticRead diagnosticRead)
        {
            // The diagnostic data is not null-checked; only the read is.
            if (read != null)
            {
                diagnosticRead.Read = read;

                read.Data.Add(diagnosticRead);
                Settings.Objects.DiagnosticReads.Add(diagnosticRead);
                Settings.Objects.ReadDatas.Add(diagnosticRead);
            }
        }
    
        #endregion
    }
}
