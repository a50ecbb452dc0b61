/*
 * Base for this terminal's registers, mapping each one onto a wM-Bus data record. The record is a
 * Parameter built lazily from a DIB and, when the DIB allows, a VIB whose manufacturer VIFE is the
 * register number. Raw bytes are decoded by loading them into that Parameter and letting the
 * subclass's OnDecode(Parameter) read it. A parsed record can instead replace the Parameter
 * directly. Errors are stored in Error with a false return.
 */
using System;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Parameters;
using AT.Communication.Registers.Coders;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;


namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1
{
    public abstract class WmbusRegister<T> : Register<T>, IWmbusRegister
    {
        #region parameter
        /// <summary>
        /// Shared record that subclasses read in OnDecode and fill in OnEncode. It stays the same
        /// instance across calls unless AlwaysCreateNewParameter is set or Decode(Parameter)
        /// replaces it.
        /// </summary>
        private Parameter _parameter;

        internal abstract DataFieldTypes Type { get; }

        internal abstract VIF_CODES VifCode { get; }

        internal virtual Units Unit
        {
            get { return Units.NoUnit; }
        }

        internal virtual ValueTypes ValueType
        {
            get { return ValueTypes.Unknown; }
        }

        internal virtual ulong Storage
        {
            get { return 0; }
        }

        internal virtual uint Tariff
        {
            get { return 0; }
        }

        internal virtual ushort Subunit
        {
            get { return 0; }
        }

        internal virtual FunctionFields FunctionField
        {
            get { return FunctionFields.InstantaneousValue; }
        }

        internal virtual VifeCombinableTypes? VifeCombinableType
        {
            get { return null; }
        }

        internal virtual VariableLengthTypes? VariableLengthType
        {
            get { return null; }
        }

        internal virtual bool AlwaysCreateNewParameter
        {
            get { return false; }
        }

        internal virtual byte[] ManufacturerVife
        {
            // Manufacturer-specific registers identify themselves by a single VIFE byte equal to
            // Number, so Adjustment sends [52]; all other VIFs get none.
            get { return VifCode != VIF_CODES.VIF_MANUFACTURER_SPECIFIC ? null : new[] { Number }; }
        }

        public bool IsInvalid { get; protected set; }

        /// <summary>
        /// Byte count of the data field alone, without any length prefix. The setter discards
        /// values, and variable-length registers override this property.
        /// </summary>
        public override byte Length
        {
            get { return DataField.GetDataSize(Type); }
            set { }
        }

        public virtual bool IsAvailableInT1Mode
        {
            get { return true; }
        }

        public virtual bool IsEnergyProfile
        {
            get { return false; }
        }

        public Parameter Parameter
        {
            get { return _parameter ?? (_parameter = CreateParameter()); }
        }

        protected virtual Parameter CreateParameter()
        {
            var dib = new Dib(Type, FunctionField, Storage, Tariff, Subunit);

            Vib vib = null;
            if (!dib.NoVib)
                vib = new Vib(VifCode, VifeCombinableType, ManufacturerVife, VifeAction.None);

            return new Parameter(dib, vib, VariableLengthType, Length);
        }

        private void ResetParemeter()
        {
            // By default the cached Parameter is kept, so earlier decoded or encoded content stays
            // in it until overwritten.
            if (!AlwaysCreateNewParameter) return;
            _parameter = CreateParameter();
        }
        #endregion

        #region Data

        public override bool Decode(byte[] data, bool isRead)
        {
            try
            {
                ResetParemeter();

                // Checked against Length before any length prefix is added; the throw lands in the
                // catch below and becomes Error with a false return.
                if (data.Length != Length)
                    throw new ArgumentException("invalid data length");

                if (Parameter != null)
                {
                    // Variable-length records expect their LVAR byte first, so it is prepended;
                    // AesKey's 16 key bytes become a 17-byte buffer.
                    if (Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                    {
                        var lvar = VariableLength.GetLVarByte(VariableLengthType.Value, Length);
                        var tmp = new byte[data.Length + 1];
                        tmp[0] = lvar;
                        Array.Copy(data, 0, tmp, 1, data.Length);
                        Parameter.Decode(tmp);
                    }
                    else
                    {
                        Parameter.Decode(data);
                    }
                }

                // The base decode calls OnDecode(byte[]), which ignores its bytes and reads
                // Parameter, so the Parameter must be loaded first, as above.
                return base.Decode(data, isRead);
            }
            catch (Exception exception)
            {
                Error = exception;
                return false;
            }
        }

        public virtual bool Decode(Parameter parameter)
        {
            try
            {
                // Set before the null check, so even a rejected call marks the register as read.
                IsRead = true;

                if (parameter == null)
                    throw new ArgumentNullException("parameter");

                _parameter = parameter;

                // The invalid flag is honoured only for standard VIFs; manufacturer-specific and
                // error-flag records are decoded whatever it says.
                if (parameter.VIB.VifCode != VIF_CODES.VIF_MANUFACTURER_SPECIFIC &&
                    parameter.VIB.VifCode != VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC &&
                    parameter.DataValue != null &&
                    parameter.DataValue.Invalid)
                {
                    IsInvalid = true;
                    throw new Exception("Data is invalid");
                }

                // Drops the LVAR byte so that Data holds only the payload, matching what
                // Decode(byte[], bool) receives.
                if (Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                    Data = parameter.Data.GetSubArray(1, parameter.Data.Length - 1);
                else
                    Data = parameter.Data;

                Value = OnDecode(parameter);

                // Checked after OnDecode has set Value; a short buffer still ends with Error set
                // and a false return.
                if (parameter.Data.Length < Length)
                    throw new Exception("Wrong bytes array length");

                Error = null;
                return true;
            }
            catch (Exception exception)
            {
                Error = exception;
                return false;
            }
        }
        #endregion

        #region IRegister implementation

        protected override T OnDecode(byte[] data)
        {
            return OnDecode(Parameter);
        }

        public abstract T OnDecode(Parameter parameter);

        public virtual int GetMbusParameterLength()
        {
            // Total record length: the header plus any LVAR byte, as counted by WmbusHelpers, plus
            // the data bytes.
            return WmbusHelpers.GetDrhWithLVarLength(Parameter) + Length;
        }

        public override bool Encode(T value)
        {
            try
            {
                // When AlwaysCreateNewParameter is set, the subclass's OnEncode writes into a
                // fresh Parameter rather than one left by earlier calls.
                ResetParemeter();
                return base.Encode(value);
            }
            catch (Exception exception)
            {
                Error = exception;
                return false;
            }
        }
        #endregion

        #region Events

        public override bool IsEvent { get { return false; } }

        #endregion

        public virtual IRegister[] ReadKeyIsDependentOn
        {
            get { return null; }
        }

        public virtual bool IsLoggedReadRegister
        {
            get { return false; }
        }

        public virtual IRegister[] IsDependentOnAny
        {
            get { return null; }
        }

        public abstract bool CanBeSaved { get; }
        public abstract bool CanBeRead { get; }
        public abstract bool CanBeReset { get; }
    }
}
