/*
 * Packs a watermeter model and version into one 16-bit register. Value1 (0 to 15) fills the top 4
 * bits and Value2 (0 to 4095) fills the low 12 bits. The register depends on the Watermeter
 * register. When that register reports a "Data" change, this register sends UndefinedValue (0,
 * 0x0FFF) to the base encode handler. ValidateOnEncode checks both ranges before OnEncode packs
 * them. OnDecode applies the VIB multiplier and splits the value back into its two parts.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using Apt.Utils;
using System;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{

    public class WatermeterModel : WmbusRegisterDependent<Data.WatermeterModel>, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Returns a new instance on every call. Value1 is its minimum of 0 and Value2 is its
        /// maximum of 0x0FFF.
        /// </summary>
        public Data.WatermeterModel UndefinedValue
        {
            get { return new Data.WatermeterModel() { Value1 = MinValue1, Value2 = MaxValue2 }; }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        internal WatermeterModel(Watermeter watermeter)
            : base(watermeter)
        {
        }

        #endregion

        #region Methods

        #region OnPropertyChanged

        /// <summary>
        /// Handles only a "Data" change from a Watermeter sender, and passes UndefinedValue on in
        /// place of the given value. Any other sender or property is ignored.
        /// </summary>
        protected override void OnPropertyChangedEncode(Data.WatermeterModel value, object sender, PropertyChangedEventArgs e)
        {
            if ((sender is Watermeter) && e.PropertyName.Equals("Data"))
            {
                base.OnPropertyChangedEncode(UndefinedValue, sender, e);
            }
        }

        /// <summary>
        /// Reacts to the same Watermeter "Data" event as the encode handler and routes
        /// UndefinedValue to the base encode handler.
        /// </summary>
        protected override void OnPropertyChangedDecode(byte[] data, object sender, PropertyChangedEventArgs e)
        {

            if ((sender is Watermeter) && e.PropertyName.Equals("Data"))
            {
                base.OnPropertyChangedEncode(UndefinedValue, sender, e);
            }
        }

        #endregion

        #endregion

        #region Overrides

        public override IRegister[] IsDependentOn
        {
            get
            {
                // The first notifier is the Watermeter register given to the constructor through
                // the base class.
                return new IRegister[] { (IRegister)Notifiers[0] };
            }
        }


        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.ModelVersion; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_FD_MODEL_VERSION; }
        }

        public override byte Number
        {
            get { return 0x0E; }
        }

        public override bool IsReadOnly
        {
            // CanBeReset is false, so this is false and the register stays writable.
            get { return this.CanBeSaved && this.CanBeReset; }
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

        public short MaxValue2
        {
            get { return 0x0FFF; }
        }

        public short MinValue2
        {
            get { return 0x00; }
        }

        public byte MaxValue1
        {
            get { return 0x0F; }
        }

        public byte MinValue1
        {
            get { return 0x00; }
        }

        #endregion

        #region Methods

        protected override void ValidateOnEncode(Data.WatermeterModel value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(MinValue1, MaxValue1, value.Value1);
            ValidationUtils.ThrowIfIsOutOfRange(MinValue2, MaxValue2, value.Value2);
        }

        /// <summary>
        /// The model is the top 4 bits and the version the low 12 bits. For example, 0x2123 gives
        /// Value1 2 and Value2 0x123. Masking with 0x0F after the shift also undoes sign extension,
        /// so -32768 (0x8000) yields Value1 8.
        /// </summary>
        public override Data.WatermeterModel OnDecode(Parameter parameter)
        {
            var value = (short)(((short)parameter.DataValue) * parameter.VIB.Multiplier);
            var v1 = (byte)(value >> 12 & (0x0F));
            var v2 = (short)(value & (0x0FFF));

            return new Data.WatermeterModel() { Value1 = v1, Value2 = v2 };
        }

        protected override byte[] OnEncode(Data.WatermeterModel value)
        {
            // Value1 << 12 puts the model in the high nibble. Values 8 to 15 exceed short's
            // positive range, and the cast turns them into a negative short; for example, 8 gives
            // 0x8000.
            var encode = (short)((value.Value1 << 12) | ((value.Value2) & (0x0FFF)));

            Parameter.Encode(encode);
            return Parameter.Data;
        }


        #endregion


    }


}
