/*
 * Exposes register 185 as a writable register whose value is a Data.Watermeter. Decoding builds a
 * new data object from the raw bytes, and encoding checks the settings and then lets the data
 * object write its own bytes. Each time Value is set, PropertyChanged is raised for "Value".
 */
using System.ComponentModel;
using AT.Communication.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers
{
    /// <summary>
    /// This class provides access to the `Watermeter` register. 
    /// </summary>
    public class Watermeter :
        Register<Data.Watermeter>,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Internal, so only code in this assembly can create the register.
        /// </summary>
        internal Watermeter()
        { }

        #region INountifyPropertyChange

        /// <exclude />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <see cref="AT.Communication.Registers.Register.Length" />
        public override byte Length
        {
            // The reported length is always 1, and the empty setter drops any assignment.
            get { return 1; }
            set { }
        }

        /// <see cref="AT.Communication.Registers.Register.Value" />
        public override Data.Watermeter Value
        {
            get { return base.Value; }
            protected set
            {
                base.Value = value;
                // Raised after base.Value is stored, so handlers read the new value.
                OnPropertyChanged("Value");
            }
        }

        /// <see cref="AT.Communication.Registers.Register.Number" />
        public override byte Number { get { return 185; } }

        /// <see cref="AT.Communication.Registers.Register.IsReadOnly" />
        public override bool IsReadOnly { get { return false; } }

        #endregion

        /// <see cref="AT.Communication.Registers.Register.OnDecode(byte[])" />
        protected override AT_Wmbus_17.Registers.Data.Watermeter OnDecode(byte[] data)
        {
            // A new object is built for each decode, so a value returned earlier is not changed by
            // a later decode.
            var wm = new Data.Watermeter();
            wm.Decode(data);
            
            return wm;
        }

        /// <see cref="AT.Communication.Registers.Register.ValidateOnEncode" />
        protected override void ValidateOnEncode(Data.Watermeter value)
        {
            // Each of these three settings accepts exactly one value, and any other value is
            // rejected.
            ValidationUtils.ThrowIfIsNotEqual(TipLightingPeriods.USeconds10, value.TipLightingPeriod);
            ValidationUtils.ThrowIfIsNotEqual(SamplingPeriods.Period125Ms, value.SamplingPeriod);
            ValidationUtils.ThrowIfIsNotEqual(AveragingDurations.Seconds10, value.AveragingDuration);

            // The pulse type must be 10 L or 1 L per impulse.
            ValidationUtils.ThrowIfIsOutOfRange(
                new[] { WatermeterPulseTypes.PULSE_10_L_PER_IMP, WatermeterPulseTypes.PULSE_1_L_PER_IMP },
                value.PulseType);
        }

        /// <see cref="AT.Communication.Registers.Register.OnEncode" />
        protected override byte[] OnEncode(Data.Watermeter value)
        {
            return value.Encode();
        }

        #region INotifyPropertyChanged helpers

        /// <inheritdoc />
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate, even if a handler unsubscribes in between.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            { propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }

        #endregion
    }
}
