/*
 * Turns decoded wireless M-Bus frames from a heat cost allocator terminal into instant and logged
 * reads. OnDecode first decodes the frame's application data, then fills the register collection
 * from it and throws any error the registers recorded. OnGetInstantRead maps each read register to
 * one parameter. OnGetLoggedReads uses the settlement date register to work out the ends of
 * billing periods and asks GetLoggedRead for one or two logged reads. AreLoggedReadsReceived and
 * GetDeviceDateTime read the same registers, so they depend on a frame having been decoded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Registers;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Reads;
using AT.Models.Parameters;
using AT.Models.Devices.Models;
using AT.Models.Reads;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers;
using DateTime = System.DateTime;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51
{
    /// <summary>
    /// Represents Device.
    /// </summary>
    public class Device : Communication.Devices.Wmbus.Device<AT.Communication.Registers.RegistersCollection>
    {
        /// <summary>
        /// Cache of supported software versions, built on the first SupportedSw access and shared
        /// by all instances of this class.
        /// </summary>
        static HashSet<byte> _supportedSw;

        /// <summary>
        /// Exposes the base model typed as Eitn3051, storing and reading it through the base
        /// property.
        /// </summary>
        public new Eitn3051 Model
        {
            get { return (Eitn3051)base.Model; }
            set { base.Model = value; }
        }

        /// <summary>
        /// Passes no synchronization threshold, crypto engine or key to the base, and starts with
        /// the default value of Eitn3051 as the model.
        /// </summary>
        public Device()
            : base(null, null, null)
        {
            Model = default(Eitn3051);
        }

        /// <summary>
        /// Lets derived devices supply the threshold, crypto engine and key that the public
        /// constructor leaves null.
        /// </summary>
        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        { }
                
        protected override int DefaultLastLoggedReadMonthCountSynchronizationThreshold
        {
            get { return 12; }
        }

        /// <summary>
        /// Gets models of this device.
        /// </summary>
        public Eitn3051[] GetAvailableModels()
        {
            // Copies the values EnumExtensionT reports as available for Eitn3051 into a new array
            // on each call.
            return EnumExtensionT<Eitn3051>.GetAvailableValues().ToArray();
        }

        /// <summary>
        /// Gets minimal radio number.
        /// </summary>
        public override uint MinRadioNumber
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets maximal radio number.
        /// </summary>
        public override uint MaxRadioNumber
        {
            // Together with MinRadioNumber this allows radio numbers of up to eight decimal
            // digits.
            get { return 99999999; }
        }

        /// <summary>
        /// Configuration security type.
        /// </summary>
        public override global::AT.Models.Devices.TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return global::AT.Models.Devices.TypeOfConfigurationSecurity.None; }
        }

        public override Protocols.Wmbus.Data.MeterTypes MeterType
        {
            get { return Protocols.Wmbus.Data.MeterTypes.HeatCostAllocator; }
        }

        public override Protocols.Wmbus.Data.EncryptionModes EncryptionMode
        {
            get { return Protocols.Wmbus.Data.EncryptionModes.NoEncryption; }
        }

        /// <summary>
        /// Shows which device is implemeted.
        /// </summary>
        public override byte Hw { get { return 8; } }

        /// <summary>
        /// Gets supported Software versions.
        /// </summary>
        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                // Creates the set holding the single version 0x04 on first access and returns that
                // same set afterwards.
                return _supportedSw ?? (_supportedSw = new HashSet<byte> { 0x04 });
            }
        }

        /// <summary>
        /// Gets manufacturer code.
        /// </summary>
        public override string ManufacturerCode
        {
            get { return "APA"; }
        }

        /// <summary>
        /// Gets device's type.
        /// </summary>
        public override global::AT.Models.Devices.Types Type
        {
            get { return global::AT.Models.Devices.Types.Eitn3051; }
        }

        /// <summary>
        /// Default synchronization threshold.
        /// </summary>
        public override TimeSpan DefaultSynchronizationThreshold
        {
            // 23 hours 59 minutes, just under one day.
            get { return new TimeSpan(23, 59, 00); }
        }
        /// <summary>
        /// Decodes frame according to FrameVersion and Manufacurer
        /// </summary>
        /// <param name="frame">Frame</param>
        protected override void OnDecode(Frame frame)
        {
            // The application data is decoded first, so the register collection works from an
            // already decoded frame.
            frame.DecodeApplicationData();
            ((RegistersCollection)Registers).Decode(frame);

            // A decoding error stored in the registers is rethrown, so callers see a failed decode
            // as an exception rather than as partly filled registers.
            if (Registers.HasError)
                throw Registers.Error;
        }

        /// <summary>
        /// Gets logged read.
        /// </summary>
        /// <param name="readRegisters">Registers to read.</param>
        /// <param name="readLoggedTime">Time when read is logged. (is mapped from settlement date)</param>
        /// <param name="isSureReading">True if read is sure read.</param>
        /// <returns>Returns logged read</returns>
        private ReadData GetLoggedRead(List<IRegister> readRegisters, DateTime readLoggedTime, bool isSureReading, BillingPeriodType? billingPeriodType)
        {
            // A null register list is rejected before any lookup.
            if (readRegisters == null)
                throw new ArgumentNullException("readRegisters");

            var parameters = new List<ParameterBase>(readRegisters.Count);
            // Both registers are looked up by number; a missing register, or one of another type,
            // gives null through the as cast and is skipped below.
            var bearingsPrevYear = RegistersExtension.BinarySearch(readRegisters, (byte)EitnApplicationData.BearingsPreviousYear) as BearingsPrevYear;
            var averageTemp = RegistersExtension.BinarySearch(readRegisters, (byte)EitnApplicationData.PreviousAverageTemperature) as AverageTempPrevYear;

            // Values are added only for a current or unspecified billing period; a Previous period
            // still yields a logged read, but with an empty parameter list.
            if (billingPeriodType == null || billingPeriodType == BillingPeriodType.Current)
            {
                if (bearingsPrevYear != null) parameters.Add(new Numeric(Types.VolumeT1Previus, bearingsPrevYear.Value, "1"));
                if(averageTemp != null) parameters.Add(new Numeric(Types.HoursTemperature, averageTemp.Value, null, Units.TempC, "1"));
                // Marks the start of the period one year earlier: a logged time of 14.02.2014
                // 23:59:59.999 gives 15.02.2013 00:00:00.000.
                var lastYearDateTime = readLoggedTime.AddYears(-1).AddMilliseconds(1);
                parameters.Add(new AT.Models.Parameters.DateTime(Types.PreviousReadDate, lastYearDateTime, "1"));
            }

            return new ReadData(readLoggedTime, ReadTypes.Logged, parameters, isSureReading);
        }

        /// <summary>
        /// Gets available events.
        /// </summary>
        /// <returns>Returns available events.</returns>
        protected override IEnumerable<global::AT.Models.Events.Types> OnGetAvailableEvents()
        {
            // Returns the shared static set itself, not a copy.
            return Alarms;
        }

        /// <summary>
        /// The four event types this device reports, shared by all instances.
        /// </summary>
        private readonly static HashSet<global::AT.Models.Events.Types> Alarms = new HashSet<global::AT.Models.Events.Types>() {
            global::AT.Models.Events.Types.PowerOffEvent,
            global::AT.Models.Events.Types.Error,
            global::AT.Models.Events.Types.PowerOn,
            global::AT.Models.Events.Types.MagnetPresent
        };

        protected override AT.Communication.Registers.RegistersCollection GetRegisters()
        {
            // Each call creates a fresh collection of this terminal's own register type, which
            // OnDecode casts back to.
            return new RegistersCollection();
        }

        public override bool IsRotaryRegister
        {
            get { return false; }
        }

        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            var parameters = new List<ParameterBase>();

            var readRegisters = Registers.GetReadRegisters();
            // Only registers that have been read are mapped; register numbers without a case below
            // add nothing.
            foreach(var register in readRegisters)
            {
                switch (register.Number)
                {
                    case (byte)EitnApplicationData.MeterReadingDate:
                        //Compute based on readDate
                        var settleDate = (SettlementDate)register;
                        // Example: read date 10.03.2014 and settlement date 15.06 give 15.06.2014,
                        // which is later than the read date, so 15.06.2013 is used.
                        // A 29 February settlement date falls on 28 February in other years.
                        var date = new DateTime(readDate.Year, settleDate.Value.Month, Math.Min(settleDate.Value.Day, DateTime.DaysInMonth(readDate.Year, settleDate.Value.Month)));
                        var settleDateTime = (date > readDate)
                            ? date.AddYears(-1)
                            : date;
                        parameters.Add(new AT.Models.Parameters.DateTime(Types.PreviousReadDate, settleDateTime, "1"));
                        break;
                    case (byte)EitnApplicationData.EnergyPrevious:
                        // Numeric registers are converted from their boxed value with
                        // Convert.ToDecimal; where extra arguments are given, the value is tagged
                        // with BillingPeriodType.Previous.
                        parameters.Add(new Numeric(Types.VolumeT1Previus, Convert.ToDecimal(register.ValueObject), "1"));
                        break;
                    case (byte)EitnApplicationData.PowerPrevious:
                        parameters.Add(new Numeric(Types.HoursTemperature, Convert.ToDecimal(register.ValueObject), null, Units.TempC, "1", null, BillingPeriodType.Previous));
                        break;
                    case (byte)EitnApplicationData.BearingsPreviousYear:
                        parameters.Add(new Numeric(Types.VolumeFlow1Previous, Convert.ToDecimal(register.ValueObject), "1"));
                        break;
                    case (byte)EitnApplicationData.PreviousAverageTemperature:
                        // PreviousAverageTemperature and PeakPowerUsagePrevious both fill
                        // VolumeFlow1 in degrees Celsius; the latter is tagged as the previous
                        // billing period.
                        parameters.Add(new Numeric(Types.VolumeFlow1, Convert.ToDecimal(register.ValueObject), null, Units.TempC, "1"));
                        break;
                    case (byte)EitnApplicationData.PeakPowerUsagePrevious:
                        parameters.Add(new Numeric(Types.VolumeFlow1, Convert.ToDecimal(register.ValueObject), null, Units.TempC, "1", null, BillingPeriodType.Previous));
                        break;
                }
            }
            // The instant read is always marked as sure, whatever the registers held.
            return new ReadData(readDate, ReadTypes.Instant, parameters, sureReading: true);
        }

        protected override bool AreLoggedReadsReceived()
        {
            // Without a settlement date register no logged reads can be built, so the check fails
            // early.
            if (Registers.GetReadRegister((byte)EitnApplicationData.MeterReadingDate) == null)
                return false;
            // Builds the logged reads for the current time only to test whether any exist; they
            // are not kept.
            var data = OnGetLoggedReads(DateTime.Now, true);
            return data != null && data.Length > 0;
        }

        /// <summary>
        /// Gets logged reads.
        /// </summary>
        /// <param name="readDate">Date to create data.</param>
        /// <returns>Returns all collected reads.</returns>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            var readRegisters = Registers.GetReadRegisters();
            // The settlement date register drives every logged read; without it an empty array is
            // returned.
            var settleDateRegister = Registers.GetReadRegister((byte)EitnApplicationData.MeterReadingDate);
            if (settleDateRegister == null)
                return new ReadData[0];

            //Generate carried forward date
            var endOfBillingPeriodPrevious = ((SettlementDate)settleDateRegister).Value.AddMilliseconds(-1);
            // A settlement day past the end of a shorter month closes the period at that month's end.
            var settleDay = ((SettlementDate)settleDateRegister).Value.Day;
            // endOfPeriod gives the last millisecond before the settlement day of the given month:
            // settlement day 15 with 01.03.2014 gives 14.03.2014 23:59:59.999, and day 31 with
            // 01.02.2014 gives min(30, 28) days, so 28.02.2014 23:59:59.999.
            Func<DateTime, DateTime> endOfPeriod = month => month.AddDays(Math.Min(settleDay - 1, DateTime.DaysInMonth(month.Year, month.Month))).AddMilliseconds(-1);
            // The read date is cut to the first day of its month at midnight, so endOfPeriod can
            // add days from there.
            var monthStart = new DateTime(readDate.Year, readDate.Month, 1, 0, 0, 0);
            DateTime endOfBillingPeriodCurrent = endOfPeriod(monthStart);

            // If this month's period end is not yet past, the previous month's is used: read date
            // 10.03.2014 with settlement day 15 gives 14.02.2014 23:59:59.999.
            endOfBillingPeriodCurrent = endOfBillingPeriodCurrent < readDate ? endOfBillingPeriodCurrent : endOfPeriod(monthStart.AddMonths(-1));

            var reading = new List<ReadData>();

            // When the stored settlement date and the computed period end differ, the stored date
            // gets the current-period values and the computed end gets an empty Previous read;
            // when they match, one read with values is produced.
            if (endOfBillingPeriodPrevious != endOfBillingPeriodCurrent)
            {
                reading.Add(GetLoggedRead(readRegisters, endOfBillingPeriodPrevious, isSureReading, BillingPeriodType.Current));
                reading.Add(GetLoggedRead(readRegisters, endOfBillingPeriodCurrent, isSureReading, BillingPeriodType.Previous));
            }
            else
            {
                reading.Add(GetLoggedRead(readRegisters, endOfBillingPeriodCurrent, isSureReading, null));
            }
            return reading.ToArray();
        }

        protected override AT.Models.Parameters.Alphanumeric GetParameterMeterFabricalNumber()
        {
            // This device provides no fabrication number parameter.
            return null;
        }

        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            // The transmission date register supplies the device clock; if it has not been read,
            // the direct cast of null gives null and no date is reported.
            var readDate = (ReadDate)Registers.GetReadRegister((byte)EitnApplicationData.TransmissionDate);
            if (readDate == null) return null;

            // The register value goes in as the date, and the separate time-of-day argument is
            // left null.
            return new DeviceDateAndTime(readDate.Value, null);
        }

        /// <summary>
        /// Places the settlement month and day in the read date's year and returns the millisecond
        /// before it, going back one year when that day is still ahead of the read date.
        /// </summary>
        private DateTime GetLoggedReadDate(SettlementDate settleDate, ReadDate readDate)
        {
            if (readDate == null)
                throw new ArgumentNullException("readDate");
            if (settleDate == null)
                throw new ArgumentNullException("settleDate");

            // Example: settlement 15.11 with read date 23.10.2013 gives 15.11.2013, later than the
            // read day, so 14.11.2012 23:59:59.999 is returned.
            var settleDateTime = new DateTime(readDate.Value.Year, settleDate.Value.Month, settleDate.Value.Day);
            //xx.yy.2013 23:59:59    , dateRead 23.10.2013 -  odcitky za oznacene obdobie su za 22.10.2013 
            if (settleDateTime > readDate.Value.Date)
                return settleDateTime.AddMilliseconds(-1).AddYears(-1);
            else
                return settleDateTime.AddMilliseconds(-1);
        }
    }
}
