/*
 * Holds the watermeter configuration byte as a writable 8-bit register and reports changes to
 * listeners. Setting Value raises "Value" only when the new value differs from the old one. Encode
 * raises "Data" when the encoded bytes change. WatermeterModel listens for that "Data" event.
 * Decoding feeds the single DataValue byte into Data.Watermeter.Decode. Encoding runs
 * Data.Watermeter.Encode and loads the result into Parameter.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{

    public class Watermeter : WmbusRegister<Data.Watermeter>, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        internal Watermeter()
        {
        }

        #endregion

        #region Properties

        public override bool IsEnergyProfile
        {
            get { return true; }
        }

        public override Data.Watermeter Value
        {
            get { return base.Value; }
            // Works out the change flag before assigning, because the comparison needs the old
            // base value. A change from null to null, or to an equal value, raises no event.
            protected set
            {
                var isChanged = (base.Value == null && value != null)
                    || (base.Value != null && value == null)
                    || (base.Value != null && !base.Value.Equals(value));
                base.Value = value;
                if (!isChanged)
                {
                    return;
                }
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Set from outside the class, and IsDependentOn returns it as is, so IsDependentOn holds
        /// null until it is assigned.
        /// </summary>
        internal WatermeterModel WatermeterModel { get; set; }

        #endregion

        #region Overrides

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { WatermeterModel }; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_8_BIT_INTEGER; }
        }

        public override byte Number
        {
            get { return 21; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool CanBeSaved
        {
            get { return true; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        /// <summary>
        /// Saves the old bytes before calling base.Encode so that it can raise "Data" only when the
        /// bytes actually change.
        /// </summary>
        public override bool Encode(Data.Watermeter value)
        {
            var oldData = base.Data;
            var result = base.Encode(value);
            if (!AreEqual(oldData, base.Data))
            {
                OnPropertyChanged("Data");
            }
            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Two null arrays count as equal. One null and one not null count as different, and
        /// otherwise the contents are compared.
        /// </summary>
        private bool AreEqual(byte[] data1, byte[] data2)
        {
            return (data1 == null && data2 == null)
                || (data1 != null && data2 != null && ArrayExtension.AreEqual(data1, data2));
        }

        public override Data.Watermeter OnDecode(Parameter parameter)
        {
            // Only the low byte of DataValue is kept and passed to the Watermeter data type.
            var dataValueByte = (byte)parameter.DataValue;
            var data = new Data.Watermeter();
            data.Decode(new byte[] { dataValueByte });
            return data;
        }

        protected override byte[] OnEncode(Data.Watermeter value)
        {
            // Parameter.Decode loads the encoded bytes into Parameter, whose Data is then returned
            // as the wire form.
            var data = value.Encode();
            Parameter.Decode(data);
            return Parameter.Data;
        }

        /// <summary>
        /// Copies the handler to a local first, so a listener that unsubscribes between the null
        /// check and the call cannot cause a null call.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion





    }


}
