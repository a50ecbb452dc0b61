namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers {
    using System;
    using AT.Communication.Devices.Wmbus.Terminals.Models;
    using AT.Communication.Registers;
    using System.ComponentModel;


  /// <summary>
  /// Register 0xFE holding the meter's 4-byte RTC. GetRegisters shares one instance with all event
  /// and saved-month registers.
  /// </summary>
  public class Clock : Register<RtcClock4B>, IDateTimeProvider, INotifyPropertyChanged {

    /// <summary>
    /// Get or sets value of register. Implements NotifyPropertyChanged event.
    /// </summary>
    /// <value>Register value.</value>
    public override RtcClock4B Value {
      get {
        return base.Value;
      }
      protected set {
        // Every assignment raises PropertyChanged, even when the value is unchanged.
        base.Value = value;
        this.OnPropertyChanged("Value");
      }
    }

    #region IDateTimeProvider Members

    /// <summary>
    /// Gets DateAndTime as standard <see cref="System.DateTime"/>
    /// </summary>
    public DateTime? DateAndTime
    {
      get
      {
        // Null until a clock has been decoded.
        if(this.Value != null
          && this.Value.Clock != null)
        {
          return this.Value.Clock.DateAndTime;
        }

        return null;
      }
    }

    #endregion

    #region Register<RtcClock4B> Members

        /// <summary>
        /// Gets register data length.
        /// </summary>
        public override Byte Length {
            get
            {
                return 4;
            }
            // Ignored; the length is fixed at 4.
            set
            {

            }
        }

    /// <summary>
    /// Gets register number.
    /// </summary>
    public override Byte Number {
      get {
        return 0xFE;
      }
    }

    /// <summary>
    /// Gets value indicating if register is virtual (calculated) register. Virtual registers are not coded but stored in register collection.
    /// </summary>
    internal override Boolean IsVirtualRegister
    {
      // Because it is virtual, it is left out of the T1 register list. Decode fills it from the
      // leading 4 bytes of manufacturer data.
      get
      {
        return true;
      }
    }

        /// <summary>
        /// Gets value indicating if register is read only.
        /// </summary>
        public override Boolean IsReadOnly {
            get {
                return true;
            }
        }

        /// <summary>
        /// Converts raw data to value.
        /// </summary>
        /// <param name="data">Array containing raw data to convert.</param>
        /// <returns>Converted value.</returns>
        protected override RtcClock4B OnDecode(Byte[] data) {
            return new RtcClock4B(data);
        }

        /// <summary>
        /// Converts value to raw data.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Raw data.</returns>
        protected override Byte[] OnEncode(RtcClock4B value) {
            // Never encoded. Request frames take their clock bytes from RtcClock4B.Encode instead.
            throw new NotSupportedException();
        }

    #endregion

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the NotifyPropertyChanged event.
    /// </summary>
    /// <param name="propertyName">The name of the property that changed.</param>
    protected virtual void OnPropertyChanged(String propertyName)
    {
      // Copied to a local so a handler removed on another thread cannot become null between the
      // check and the call.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if(handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }

    #endregion

}
