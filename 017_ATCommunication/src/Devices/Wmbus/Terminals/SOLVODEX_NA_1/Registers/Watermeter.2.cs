/*
 * Holds a Data.Watermeter value as a writable wM-Bus register, read and written as one
 * manufacturer-specific 8-bit integer field with register number 0x15. Decoding casts the
 * parameter's data value to a byte and hands it to a new Data.Watermeter. Encoding turns the value
 * into bytes, loads them into the shared Parameter and returns that parameter's Data.
 * PropertyChanged fires for Value when the stored object changes, and for Data when Encode alters
 * the encoded bytes.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class Watermeter : WmbusRegister<Data.Watermeter>, INotifyPropertyChanged
    {
        public override bool IsEnergyProfile
        {
            get
            {
                return true;
            }
        }

        public override Data.Watermeter Value
        {
            get
            {
                return base.Value;
            }

            protected set
            {
                // A change is a switch between null and non-null, or an old value that is not
                // Equals to the new one; two nulls count as unchanged.
                bool isChanged = (base.Value == null && value != null)
                    || (base.Value != null && value == null)
                    || (base.Value != null && !base.Value.Equals(value));
                base.Value = value;

                if (isChanged)
                {
                    this.OnPropertyChanged("Value");
                }
            }
        }

        internal Watermeter()
        {
        }

        public override IRegister[] IsDependentOn
        {
            get
            {
                return new IRegister[] { WatermeterModel };
            }
        }

        /// <summary>
        /// Reported through IsDependentOn and set only by internal code.
        /// </summary>
        internal WatermeterModel WatermeterModel { get; set; }
        internal override VIF_CODES VifCode
        {
            get
            {
                return VIF_CODES.VIF_MANUFACTURER_SPECIFIC;
            }
        }
        internal override DataFieldTypes Type
        {
            get
            {
                return DataFieldTypes.DIF_8_BIT_INTEGER;
            }
        }

        public override byte Number
        {
            get
            {
                return 0x15;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        private bool AreEqual(byte[] data1, byte[] data2)
        {
            // Two null arrays count as equal and a single null as unequal, so
            // ArrayExtension.AreEqual only ever sees two arrays.
            if (data1 == null && data2 == null)
            {
                return true;
            }

            if (data1 == null || data2 == null)
            {
                return false;
            }

            return Apt.Utils.Conversion.ArrayExtension.AreEqual(data1, data2);
        }

        public override bool Encode(Data.Watermeter value)
        {
            // The bytes are captured before base.Encode so a Data notification is raised only when
            // encoding actually changed them; the result is returned either way.
            byte[] oldData = Data;
            bool result = base.Encode(value);

            if (!AreEqual(oldData, Data))
            {
                OnPropertyChanged("Data");
            }

            return result;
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

        public event PropertyChangedEventHandler PropertyChanged;

        public override Data.Watermeter OnDecode(Parameter parameter)
        {
            // The value is narrowed to one byte to match the 8-bit field type declared by Type.
            byte value = (byte)parameter.DataValue;

            Data.Watermeter watermeter = new Data.Watermeter();
            watermeter.Decode(new byte[] { value });
            return watermeter;
        }

        protected override byte[] OnEncode(Data.Watermeter value)
        {
            byte[] data = value.Encode();
            // The bytes pass through Parameter, so what is returned is Parameter.Data rather than
            // the raw value bytes.
            Parameter.Decode(data);
            return Parameter.Data;
        }

        public void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first keeps it from becoming null between the check and the call
            // if the last subscriber leaves.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
