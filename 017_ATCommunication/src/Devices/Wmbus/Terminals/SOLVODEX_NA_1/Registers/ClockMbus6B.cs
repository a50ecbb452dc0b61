/*
 * Holds a meter's system clock as a readable, writable and savable register numbered 0x05, carried
 * as a 48-bit data field with the time-and-date type F/J/I VIF code. OnDecode turns a received
 * parameter's TypeI value into a SystemClock. OnEncode writes a date into the inherited Parameter
 * and returns that parameter's bytes. Assigning Value raises PropertyChanged. DateAndTime and
 * GetParameters expose the held date and are empty when there is none.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using System;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class ClockMbus6B : WmbusRegister<SystemClock>, IDateTimeProvider, INotifyPropertyChanged
    {
        #region Overrided Properties

        internal override Units Unit => Units.NoUnit;
        internal override ValueTypes ValueType => ValueTypes.Datetime;
        internal override DataFieldTypes Type => DataFieldTypes.DIF_48_BIT_INTEGER;
        internal override VIF_CODES VifCode => VIF_CODES.VIF_TIME_AND_DATE_TYPE_F_J_I;
        #endregion

        public override byte Number => 0x05;
        public override bool IsReadOnly => false;
        public override bool CanBeSaved => true;
        public override bool CanBeRead => true;
        public override bool CanBeReset => false;

        #region Constructors
        internal ClockMbus6B()
        {
        }
        #endregion





        /// <summary>
        /// Represents a value
        /// </summary>
        public override SystemClock Value
        {
            get
            {
                return base.Value;
            }
            protected set
            {
                // The value is stored before the event fires, so handlers that read Value see the
                // new clock.
                base.Value = value;
                OnPropertyChanged("Value");
            }
        }

        public DateTime? DateAndTime
        {
            get
            {
                // Returns null both when no clock is held and when the held clock has no date.
                if (Value != null) return Value.DateAndTime;
                return null;
            }
        }

        #region Overrided Methods


        public override AT.Models.Parameters.ParameterBase[] GetParameters()
        {
            // Produces one DateTime parameter only when a date is present, and an empty array, not
            // null, otherwise.
            if(Value!=null && Value.DateAndTime!=null)
            return new AT.Models.Parameters.ParameterBase[] { new AT.Models.Parameters.DateTime(AT.Models.Parameters.Types.DateTime, (DateTime)Value.DateAndTime) };

            return new AT.Models.Parameters.ParameterBase[] { };
        }



        public override SystemClock OnDecode(Parameter parameter)
        {       


            // The explicit cast assumes DataValue holds a TypeI, and any other runtime type
            // throws.
            TypeI dat = (TypeI)parameter.DataValue;
            
            return new SystemClock{ DateAndTime = dat.Value, DayOfWeek = dat.DayOfWeek};
        }

        protected override byte[] OnEncode(SystemClock value)
        {
            // When SaveSystemTime is set, the computer's local time at the moment of encoding is
            // written instead of the stored date.
            var dateTime = value.SaveSystemTime ? DateTime.Now : value.DateAndTime;
            // Encode fills the shared Parameter, and its Data is returned right away, so the bytes
            // come from this encode.
            Parameter.Encode(dateTime);

            
            return Parameter.Data;
        }
        



        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means a listener removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
