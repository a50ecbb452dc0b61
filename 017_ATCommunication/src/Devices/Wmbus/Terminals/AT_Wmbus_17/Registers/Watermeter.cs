/*
 * Holds the watermeter configuration as a one-byte register, number 0xB9, that can be written.
 * Decoding builds a Data.Watermeter from the raw bytes, and encoding returns that object's own
 * byte encoding. Before encoding, the settings are validated against a fixed set of allowed
 * values. Setting Value raises PropertyChanged for "Value", so observers learn when the stored
 * configuration changes.
 */
using AT.Communication.Devices.Wmbus.Terminals.Base;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers
{
    public class Watermeter : Register<Data.Watermeter>, System.ComponentModel.INotifyPropertyChanged
    {
        internal Watermeter()
        {
        }

        /// <summary>
        /// Always reports 1; the setter discards any assigned value, so the length cannot be
        /// changed.
        /// </summary>
        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override Data.Watermeter Value
        {
            get { return base.Value; }
            // The stored value is set first, so PropertyChanged handlers already see the new
            // Value.
            protected set
            {
                base.Value = value;
                OnPropertyChanged("Value");
            }
        }

        public override byte Number
        {
            get { return 0xB9; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Each decode creates a new Data.Watermeter and fills it from the raw bytes; no earlier
        /// instance is reused.
        /// </summary>
        protected override Data.Watermeter OnDecode(byte[] data)
        {
            var result = new Data.Watermeter();
            result.Decode(data);

            return result;
        }

        /// <summary>
        /// Tip lighting period, sampling period and averaging duration must each equal one named
        /// value: USeconds10, Period125Ms and Seconds10. Pulse type must be one of the two listed
        /// pulse types. Any other value throws.
        /// </summary>
        protected override void ValidateOnEncode(Data.Watermeter value)
        {
            ValidationUtils.ThrowIfIsNotEqual(Data.TipLightingPeriods.USeconds10, value.TipLightingPeriod);
            ValidationUtils.ThrowIfIsNotEqual(Data.SamplingPeriods.Period125Ms, value.SamplingPeriod);
            ValidationUtils.ThrowIfIsNotEqual(Data.AveragingDurations.Seconds10, value.AveragingDuration);
            ValidationUtils.ThrowIfIsOutOfRange(new[] { Data.WatermeterPulseTypes.PULSE_10_L_PER_IMP, Data.WatermeterPulseTypes.PULSE_1_L_PER_IMP }, value.PulseType);
        }

        protected override byte[] OnEncode(Data.Watermeter value)
        {
            return value.Encode();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe on another thread between the
        /// null check and the call cannot cause a null invocation.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;

            if (handler != null)
            {
                handler.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
