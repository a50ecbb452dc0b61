/*
 * Builds this terminal's fixed set of register instances and fills them from received wM-Bus
 * frames. GetRegisters supplies the instances. Decode appends every parameter of a frame to
 * ReadParameters. When the frame carries a manufacturer-specific parameter, Decode builds
 * ManufacturerSpecific and passes this collection as the register instance provider, so that
 * constructor's register decoding works on these registers. Decode catches its own failures and
 * stores them in Error instead of throwing.
 */
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using System;
using System.Collections.Generic;
using System.Linq;
using WmbusLib = AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01
{
    public class RegistersCollection : AT.Communication.Registers.RegistersCollection
    {
        /// <summary>
        /// Set only when a decoded frame contains a manufacturer-specific parameter. A later frame
        /// without one leaves the earlier value in place, and disposing the collection clears it.
        /// </summary>
        public WmbusParameters.ManufacturerSpecific ManufacturerSpecific { get; private set; }

        /// <summary>
        /// No unsupported-register set is supplied; callers of this property always get null.
        /// </summary>
        public override UnsupportedRegisters UnsupportedRegisters
        {
            get { return null; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistersCollection"/> class.
        /// </summary>
        public RegistersCollection()
        {
            // Created once here so Decode can append without a null check. The list grows with
            // every decoded frame and is not cleared by the shown code.
            ReadParameters = new List<WmbusLib.Parameters.Parameter>();
        }

        /// <summary>
        /// Gets the read parameters.
        /// </summary>
        /// <value>
        /// The read parameters.
        /// </value>
        public List<WmbusLib.Parameters.Parameter> ReadParameters { get; private set; }

        /// <summary>
        /// Gets the registers.
        /// </summary>
        /// <returns></returns>
        protected override IList<IRegister> GetRegisters()
        {
            // A new array is built on each call. Archive (60 to 95) and ArchiveHours (96 and 97)
            // use one class each and differ only by the register number passed in.
            // ArchiveParameters works the same way for 19 and 20.
            return new IRegister[]
                   {
                       new Registers.FacotryDefaults(),
                       new Registers.AlternativeNo(),
                       new Registers.BasicOmsConfiguration(),
                       new Registers.AesKey(),
                       new Registers.BasicAsynchronousMode(),
                       new Registers.ArchiveOfFlowAlarms(),
                       new Registers.ArchiveOfMagneticAlarms(),
                       new Registers.DeviceStatus(),
                       new Registers.WorkTime(),
                       new Registers.WorkTimeWithError(),
                       new Registers.TimeRecords(),
                       new Registers.ConditionOfConsumption(),
                       new Registers.ConditionOfConsumptionDifferential(),
                       new Registers.ConditionOfConsumptionWithError(),
                       new Registers.ConsumptionRecords(),
                       new Registers.Date(),
                       new Registers.Time(),
                       new Registers.TimeDifferential(),
                       new Registers.CalibrationRtcClock(),
                       new Registers.ArchiveParameters(19),
                       new Registers.ArchiveParameters(20),
                       new Registers.ArchiveHourParameters(),
                       new Registers.SynchronousFramesPeriod(),
                       new Registers.TransmissionTestMode(),
                       new Registers.ExtendedAsynchronousMode(),
                       new Registers.ErrorsAndResetCounter(),
                       new Registers.AsyncStatus(),
                       new Registers.FrequencyOffset(),
                       new Registers.Archive(60),
                       new Registers.Archive(61),
                       new Registers.Archive(62),
                       new Registers.Archive(63),
                       new Registers.Archive(64),
                       new Registers.Archive(65),
                       new Registers.Archive(66),
                       new Registers.Archive(67),
                       new Registers.Archive(68),
                       new Registers.Archive(69),
                       new Registers.Archive(70),
                       new Registers.Archive(71),
                       new Registers.Archive(72),
                       new Registers.Archive(73),
                       new Registers.Archive(74),
                       new Registers.Archive(75),
                       new Registers.Archive(76),
                       new Registers.Archive(77),
                       new Registers.Archive(78),
                       new Registers.Archive(79),
                       new Registers.Archive(80),
                       new Registers.Archive(81),
                       new Registers.Archive(82),
                       new Registers.Archive(83),
                       new Registers.Archive(84),
                       new Registers.Archive(85),
                       new Registers.Archive(86),
                       new Registers.Archive(87),
                       new Registers.Archive(88),
                       new Registers.Archive(89),
                       new Registers.Archive(90),
                       new Registers.Archive(91),
                       new Registers.Archive(92),
                       new Registers.Archive(93),
                       new Registers.Archive(94),
                       new Registers.Archive(95),
                       new Registers.ArchiveHours(96),
                       new Registers.ArchiveHours(97)
                   };
        }

        /// <summary>
        /// Decodes the specified application data.
        /// </summary>
        /// <param name="frame">The application data.</param>
        public void Decode(WmbusLib.Frame frame)
        {
            // Every failure below, including one from the ManufacturerSpecific constructor, ends
            // up in Error and is not thrown to the caller.
            try
            {
                // A null frame, missing application data, or application data flagged with an
                // error returns quietly and leaves Error unchanged.
                if ((frame == null) || (frame.ApplicationData == null) || frame.ApplicationData.HasError)
                    return;

                var parameters = frame.ApplicationData.Parameters.Parameters;
                // Parameters are stored before the manufacturer-specific search, so they are kept
                // even if decoding that parameter throws.
                ReadParameters.AddRange(parameters);

                // Matches a special-function DIF marked ManufactureSpecific. If several exist,
                // only the first is used.
                var manufacturerSpecific = parameters.FirstOrDefault(e => e.DIB.SpecialFunction.HasValue &&
                                                              e.DIB.SpecialFunction.Value == WmbusLib.Parameters.DifSpecialFunctions.ManufactureSpecific &&
                                                              e.DIB.DataField.Type == WmbusLib.Parameters.DataFieldTypes.DIF_SPECIAL_FUNCTION);
                if (manufacturerSpecific != null)
                    ManufacturerSpecific = new WmbusParameters.ManufacturerSpecific(manufacturerSpecific, this);

                // Checks every register after decoding. One register with an error makes the whole
                // decode count as failed.
                if (Registers.Any(e => e.HasError))
                    throw new Exception("Some registers have errors");
            }
            catch (Exception ex)
            {
                // Only the latest failure is kept; an earlier Error is overwritten.
                Error = ex;
            }
        }

        protected override void OnDisposing()
        {
            ManufacturerSpecific = null;
            base.OnDisposing();
        }
    }
}
