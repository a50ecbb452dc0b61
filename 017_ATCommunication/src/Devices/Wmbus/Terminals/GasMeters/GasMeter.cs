/*
 * Collects wireless M-Bus data records from decoded gas meter frames and turns them into instant
 * and logged reads. OnDecode merges each frame's records into WmbusParameters, grouped by storage
 * number. It then rebuilds the MeterReads list from everything gathered so far, producing one
 * GasMeterRead per storage number. Storage number 0 becomes the instant read and any other number
 * a logged read; OnGetInstantRead and OnGetLoggedReads turn these into ReadData. Derived classes
 * build the command frames, and the parameterless overloads fill in the value from GetAcc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Prototypes;
using AT.Models.Reads;
using AT.Models.Parameters;
using Apt.Utils.Conversion;
using AT.Communication.Registers;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Reads;
using DateTime = System.DateTime;
using Frame = AT.Communication.Protocols.Wmbus.Frame;

namespace AT.Communication.Devices.Wmbus.Terminals.GasMeters
{
    public class GasMeterRead
    {
        public ulong StorageNumber { get; private set; }
        public DateTime? DateAndTime { get; private set; }
        public ICollection<ParameterBase> Parameters { get; private set; }
        /// <summary>
        /// Values recorded with the error-state function field, kept apart from Parameters.
        /// </summary>
        public ICollection<ParameterBase> ParametersDuringErrorState { get; private set; }
        public ReadTypes Type { get; private set; }
        public GasMeterRead(ulong storageNumber, DateTime? dateTime, IList<ParameterBase> parameters, ICollection<ParameterBase> parametersDuringErrorState)
        {
            // Both lists are required, while the timestamp may be null.
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            if (parametersDuringErrorState == null)
                throw new ArgumentNullException("parametersDuringErrorState");
            
            // Storage number 0 marks the instant read; 1 or higher marks a logged read.
            Type = (storageNumber == 0) ? ReadTypes.Instant : ReadTypes.Logged;

            ParametersDuringErrorState = parametersDuringErrorState; 
            StorageNumber = storageNumber;
            DateAndTime = dateTime;
            Parameters = parameters;

        }
    }

    /// <summary>
    /// Represents of gas meter.
    /// </summary>
    public abstract class GasMeterDevice<TRegistersCollection> : Device<TRegistersCollection>
        where TRegistersCollection : RegistersCollection
    {
        /// <summary>
        /// Created on first WmbusParameters access and cleared in OnDisposing; a later access
        /// creates a new empty dictionary.
        /// </summary>
        private ParametersCollectionDictionary _parameters;

        public ParametersCollectionDictionary WmbusParameters
        {
            get
            { return _parameters ?? (_parameters = new ParametersCollectionDictionary()); }
        }

        /// <summary>
        /// Rebuilt from scratch on every OnDecode, in the order in which the dictionary enumerates
        /// its storage numbers.
        /// </summary>
        protected List<GasMeterRead> MeterReadToStorageNumberMap { get; private set; }
        public ICollection<GasMeterRead> MeterReads
        {
            get { return MeterReadToStorageNumberMap; }
        }

        protected GasMeterDevice(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            MeterReadToStorageNumberMap = new List<GasMeterRead>();
        }

        public override uint MinRadioNumber
        {
            get { return 0; }
        }

        public override uint MaxRadioNumber
        {
            get { return 99999999; }
        }

        /// <summary>
        /// Shows which device is implemeted.
        /// </summary>
        public override byte Hw { get { return (byte)MeterType; } }

        public override Protocols.Wmbus.Data.MeterTypes MeterType
        {
            get { return Communication.Protocols.Wmbus.Data.MeterTypes.Gas; }
        }

        protected DeviceDateAndTime GetDateTime(Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // Only a date/time data value that actually holds a value is used; anything else gives
            // null.
            if (parameter != null && parameter.DataValue != null &&
                parameter.DataValue.HasValue && parameter.DataValue is DateAndTimeTypeBase) 
            {
                var data = (DateAndTimeTypeBase)parameter.DataValue;
                // Date and time come from the same value; either part is null when the record
                // lacks it, so a date-only record gives a null time.
                var date = (!data.HasDate) ? null : (DateTime?)data.Value.Value;
                var time = (!data.HasTimeOfDay) ? null : (TimeSpan?)data.Value.Value.TimeOfDay;
                return new DeviceDateAndTime(date, time);
            }

            return null;
        }

        protected virtual Protocols.Wmbus.Parameters.Parameter GetDateTimeParameter(IEnumerable<Protocols.Wmbus.Parameters.Parameter> parameters)
        {
            // Records without a VIB are skipped because they carry no value type; the first
            // date/time record found is used.
            return parameters
                .FirstOrDefault(p => !p.DIB.NoVib &&
                                    p.VIB.ValueType == Protocols.Wmbus.Data.ValueTypes.Datetime);
        }

        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            var parameters = WmbusParameters.GetParameters(0); //Only current has date parameters.
            if (parameters == null) return null;

            return GetDateTime(GetDateTimeParameter(parameters));
        }

        /// <summary>
        /// Gets frame to send ud1 for current read
        /// </summary>
        protected Frame CreateSndUdFrame(byte acc, Protocols.Wmbus.Parameters.Parameter parameter, byte sw, byte aesCheck)
        {
            // The single parameter is wrapped in a new collection, so it forms the whole
            // application data.
            var parameters = new ParametersCollection();
            parameters.Parameters.Add(parameter);
            // Signature byte 1 carries aesCheck, and the encryption mode follows this device's
            // EncryptionMode.
            var configurationField = new Protocols.Wmbus.Data.ConfigurationField
            {
                Signature = { [1] = aesCheck },
                EncryptionMode = EncryptionMode
            };

            // The application data uses CI 0x5A with the given sw, while the outer frame below
            // uses the device's Sw property.
            var data = new Protocols.Wmbus.Oms.ApplicationData.LongHeaderApplicationData(Protocols.Wmbus.Data.CiFieldTypes.CMDToDevice4Bytes_0x5A, AField, Hw, sw, ManufacturerCode, acc, 0, configurationField, parameters, CryptoEngine, AesKey);

            return new Protocols.Wmbus.Oms.FrameSndUd1(AField, Hw, Sw, ManufacturerCode, data, false);
        }

        /// <summary>
        /// Gets frame ud1 for reset errors for current read
        /// </summary>
        public Frame GetFrameToResetErrors()
        {
            // Each parameterless overload passes the value from GetAcc to its abstract
            // counterpart.
            return GetFrameToResetErrors(GetAcc());
        }

        /// <summary>
        /// Gets frame to send ud1 for set clock for current read
        /// </summary>
        public Frame GetFrameToSetDate(DateTime dateTime)
        {
            return GetFrameToSetDate(GetAcc(), dateTime);
        }

        /// <summary>
        /// Gets frame to send ud1 for set valve state for current read
        /// </summary>
        public Frame GetFrameToSetValve(bool openValve)
        {
            return GetFrameToSetValve(GetAcc(), openValve);
        }

        public Frame GetFrameUd2ToReadManufacturerSpecificData()
        {
            return GetFrameUd2ToReadManufacturerSpecificData(GetAcc());
        }

        /// <summary>
        /// Derived meters build the concrete command frames.
        /// </summary>
        public abstract Frame GetFrameToResetErrors(byte acc);
        public abstract Frame GetFrameToSetDate(byte acc, DateTime dateTime);
        public abstract Frame GetFrameToSetValve(byte acc, bool openValve);
        public abstract Frame GetFrameUd2ToReadManufacturerSpecificData(byte acc);

        protected override void OnDecode(Protocols.Wmbus.Frame frame)
        {
            // Null frames, frames without application data or parameters, and frames whose
            // application data reports an error leave all state unchanged.
            if (frame == null ||
                frame.ApplicationData == null ||
                frame.ApplicationData.HasError ||
                frame.ApplicationData.Parameters == null)
                return;

            // Records with DIF 0x2F are not stored; each stored record replaces an earlier one
            // with the same headers under its storage number, so values build up across frames.
            WmbusParameters.AddRange(frame.ApplicationData.Parameters.Parameters, p => p.DIB.Dif != 0x2F);

            // The list is rebuilt from every stored record, not only from the records in this
            // frame.
            MeterReadToStorageNumberMap.Clear();
            foreach (var parametersKeyValue in WmbusParameters)
            {
                var storageNumber = parametersKeyValue.Key;
                var parameters = parametersKeyValue.Value;

                if (parameters == null || parameters.Count == 0)
                    continue;

                // Found first so it can be left out of the value lists below.
                var dateTimeParameter = GetDateTimeParameter(parameters);

                var readParameters = new List<ParameterBase>();
                var readParametersDuringErrorState = new List<ParameterBase>();
                foreach (var parameter in parameters)
                {
                    // The date/time record and records without a VIB carry no value for the read.
                    if (parameter == dateTimeParameter || parameter.DIB.NoVib)
                        continue;

                    // Error-state values go to their own list and never to the normal parameters.
                    if (parameter.DIB.FunctionField == FunctionFields.ValueDuringErrState)
                    {
                        var param = GetReadParameter(parameter);
                        if (param != null)
                            readParametersDuringErrorState.Add(param);
                        continue;
                    }

                    // A null result from GetReadParameter drops the record.
                    var readParameter = GetReadParameter(parameter);
                    if (readParameter != null)
                        readParameters.Add(readParameter);
                }

                var dateTime = GetDateTime(dateTimeParameter);
                DateTime? readDateTime = null;
                if (dateTime != null && dateTime.Date != null)
                {
                    // With both parts present, date and time are combined; with a date only, the
                    // date itself is used; with no date, the read has no timestamp.
                    readDateTime = (dateTime.TimeOfDay != null) ?
                        DeviceDateAndTime.Combine(dateTime.Date.Value, dateTime.TimeOfDay.Value) :
                            dateTime.Date;
                }

                var meterRead = new GasMeterRead(storageNumber, readDateTime, readParameters, readParametersDuringErrorState);
                MeterReadToStorageNumberMap.Add(meterRead);
            }
        }

        /// <summary>
        /// Maps one record to a read parameter; returning null drops the record.
        /// </summary>
        protected abstract ParameterBase GetReadParameter(Protocols.Wmbus.Parameters.Parameter parameter);

        protected override void OnDisposing()
        {
            base.OnDisposing();
            // Releases the accumulated records; the next WmbusParameters access starts empty.
            _parameters = null;
        }

        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            // Uses the first instant read; a missing one, or one without parameters, yields null
            // rather than an empty read.
            var instRead = MeterReadToStorageNumberMap
                            .FirstOrDefault(r => r.Type == ReadTypes.Instant);

            if (instRead != null && instRead.Parameters != null && instRead.Parameters.Count > 0)
            {
                return new ReadData(readDate, ReadTypes.Instant, instRead.Parameters.ToList(), true);
            }

            return null;
        }

        protected override bool AreLoggedReadsReceived()
        {
            // True as soon as any storage number other than 0 has produced a read.
            return MeterReadToStorageNumberMap.Any(r => r.Type == ReadTypes.Logged);
        }

        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            if (MeterReads == null)
                return null;

            var list = new List<ReadData>();

            foreach (var reading in MeterReadToStorageNumberMap)
            {
                if (reading.Type == ReadTypes.Logged)
                {
                    // Logged reads without a timestamp or without parameters are skipped, so the
                    // result can be empty.
                    if (reading.DateAndTime != null && reading.Parameters != null && reading.Parameters.Count > 0)
                    {
                        // Parameters are copied into a new list for each ReadData.
                        var loggedRead = new ReadData(reading.DateAndTime.Value, ReadTypes.Logged, reading.Parameters.ToList(), isSureReading);
                        list.Add(loggedRead);
                    }
                }
            }

            return list.ToArray();
        }
    }
}
