/*
 * Holds the terminal's one-byte watermeter configuration, which the event and threshold registers
 * read their pulse type and averaging settings from. Decoding builds a fresh data object from the
 * raw bytes. Encoding first validates the value and then serialises it. Validation accepts only
 * one fixed combination of tip-lighting period, sampling period, averaging duration and pulse
 * type. Reading Value before anything is stored yields a default with a 100-litres-per-impulse
 * pulse type.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers
{
    using System.ComponentModel;
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;
    using AT.Communication.Registers;
    using Apt.Utils;
    using Apt.Utils.Conversion;

    /// <summary>
    /// Watermeter configuration.
    /// </summary>
    public class Watermeter : Register<Data.Watermeter>, INotifyPropertyChanged
    {
        /// <summary>
        /// Internal constructor, so instances are created inside this assembly.
        /// </summary>
        internal Watermeter()
        {
        }

        #region Properties

        /// <summary>
        /// Fixed at one byte; the setter is an empty override, so assignments to Length have no
        /// effect.
        /// </summary>
        public override byte Length
        {
            get { return 1; }

            set { }
        }

        public override Data.Watermeter Value
        {
            get
            {
                // Creates and stores a default on the first read when nothing is held. It assigns
                // through base.Value, which does not go through this override's setter, so no
                // PropertyChanged is raised for the default.
                return base.Value ??
                       (base.Value = new Data.Watermeter {PulseType = WatermeterPulseTypes.PULSE_100_L_PER_IMP});
            }

            protected set
            {
                // Stores the value before notifying, so handlers that read Value see the new
                // object.
                base.Value = value;
                this.OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Identifier byte of this register. The dependent registers put this number in the
        /// exception they throw while this register is empty.
        /// </summary>
        public override byte Number
        {
            get { return 0xb9; }
        }

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get { return false; }
        }
        #endregion

        #region IPropertyChanged members
        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Methods

        /// <summary>
        /// Returns a new data object on every decode, so previously returned values are not changed
        /// by later reads.
        /// </summary>
        protected override Data.Watermeter OnDecode(byte[] data)
        {
            var t = new Data.Watermeter();
            t.Decode(data);
            return t;
        }

        protected override void ValidateOnEncode(Data.Watermeter value)
        {
            // Each check rejects any value that differs from the only accepted setting. For
            // example, an averaging duration other than Seconds100 fails here before any bytes are
            // produced.
            ValidationUtils.ThrowIfIsNotEqual(TipLightingPeriods.USeconds10, value.TipLightingPeriod);
            ValidationUtils.ThrowIfIsNotEqual(SamplingPeriods.Period125Ms, value.SamplingPeriod);
            ValidationUtils.ThrowIfIsNotEqual(AveragingDurations.Seconds100, value.AveragingDuration);

            // The allowed set has one member, so the only pulse type that passes is 100 litres per
            // impulse, the same one the lazy default in Value uses.
            ValidationUtils.ThrowIfIsOutOfRange(new[] { WatermeterPulseTypes.PULSE_100_L_PER_IMP }, value.PulseType);
        }

        protected override byte[] OnEncode(Data.Watermeter value)
        {
            // Serialisation is left entirely to the data object.
            return value.Encode();
        }
        #endregion

        #region IPropertyChanged methods
        /// <inheritdoc/>
        public void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the null check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
