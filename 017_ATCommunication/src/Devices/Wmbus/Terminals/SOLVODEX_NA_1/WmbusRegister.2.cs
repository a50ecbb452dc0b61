/*
 * Abstract base for registers that travel as wM-Bus data records. Subclasses give the data field
 * type, VIF code and value decoding; the class builds and caches a Parameter from those settings
 * and uses it to decode raw bytes or an already parsed record. Decode and Encode catch every
 * exception into Error and return false instead of throwing. GetMbusParameterLength reports the
 * full record size that WmbusHelpers adds up when sizing asynchronous frames.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    public abstract class WmbusRegister<T> : Register<T>, IWmbusRegister
    {
        /// <summary>
        /// Cached parameter; filled lazily by Parameter, replaced by Decode(Parameter), and rebuilt
        /// by ResetParemeter only when a subclass asks for it.
        /// </summary>
        private Parameter _parameter;

        internal abstract DataFieldTypes Type { get; }
        internal abstract VIF_CODES VifCode { get; }

        public abstract bool CanBeSaved { get; }
        public abstract bool CanBeRead { get; }
        public abstract bool CanBeReset { get; }

        public abstract T OnDecode(Parameter parameter);

        public bool IsInvalid { get; protected set; }

        /// <summary>
        /// Length follows from the data field type alone; assignments are ignored so it cannot
        /// drift from Type.
        /// </summary>
        public override byte Length
        {
            get
            {
                return DataField.GetDataSize(Type);
            }

            set
            {
            }
        }

        public virtual bool IsAvailableInT1Mode
        {
            get
            {
                return true;
            }
        }

        public virtual bool IsEnergyProfile
        {
            get
            {
                return false;
            }
        }

        #region generators

        public Parameter Parameter
        {
            get
            {
                return _parameter ?? (_parameter = CreateParameter());
            }
        }

        /// <summary>
        /// The VIB is built only when the DIB reports that one follows; the length type and Length
        /// are passed so variable-length records can be sized.
        /// </summary>
        protected virtual Parameter CreateParameter()
        {
            var dib = new Dib(Type, FunctionField, Storage, Tariff, Subunit);
            Vib vib = null;
            if (!dib.NoVib)
            {
                vib = new Vib(VifCode, VifeCombinableType, ManufacturerVife, VifeAction.WriteValue);
            }

            return new AT.Communication.Protocols.Wmbus.Parameters.Parameter(dib, vib, VariableLengthType, Length); 
        }

        /// <summary>
        /// By default the cached parameter is kept across decodes and encodes; subclasses
        /// overriding AlwaysCreateNewParameter get a fresh one each time.
        /// </summary>
        private void ResetParemeter()
        {
            if (!AlwaysCreateNewParameter)
            {
                return;
            }

            _parameter = CreateParameter();
        }

        #region Wmbus decode/encode

        public override bool Decode(byte[] data, bool isRead)
        {
            try
            {
                ResetParemeter();
                // Raw data must be exactly Length bytes.
                if (data.Length != Length)
                {
                    throw new ArgumentException("invalid data length");
                }

                if (Parameter != null)
                {
                    // For variable-length types the length marker byte is put in front, as the
                    // parameter expects it before the data.
                    if (Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                    {
                        var variableLengthMarker = VariableLength.GetLVarByte(VariableLengthType.Value, Length);
                        var newData = new byte[data.Length + 1];
                        newData[0] = variableLengthMarker;
                        Array.Copy(data, 0, newData, 1, data.Length);
                        Parameter.Decode(newData);
                    }
                    else
                    {
                        Parameter.Decode(data);
                    }
                }

                // The parameter must be decoded first, because OnDecode(byte[]) below ignores its
                // bytes and reads the value from Parameter.
                return base.Decode(data, isRead);
            }
            catch (Exception exception)
            {
                Error = exception;
                return false;
            }
        }

        /// <summary>
        /// Takes an already parsed record, stores it as the cached parameter, and derives Data and
        /// Value from it.
        /// </summary>
        public virtual bool Decode(Parameter parameter)
        {
            try
            {
                IsRead = true;
                IsInvalid = false;
                if (parameter == null)
                {
                    throw new ArgumentNullException("parameter");
                }

                _parameter = parameter;
                // Records flagged invalid are rejected, except those with a manufacturer-specific
                // or device-specific error-flag VIF.
                if ((parameter.VIB == null || (parameter.VIB.VifCode != VIF_CODES.VIF_MANUFACTURER_SPECIFIC && 
                    parameter.VIB.VifCode != VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC)) && 
                    parameter.DataValue != null && parameter.DataValue.Invalid)
                {
                    IsInvalid = true;
                    throw new Exception("Data is invalid");
                }

                if (Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                {
                    // Drops the leading length marker so Data holds only the value bytes.
                    this.Data = parameter.Data.GetSubArray(1, parameter.Data.Length - 1);
                }
                else
                {
                    this.Data = parameter.Data;
                }
                
                this.Value = OnDecode(parameter);
                
                if (parameter.Data.Length < this.Length)
                {
                    throw new Exception("Wrong bytes array length");
                }

                // Error is cleared only when every check has passed.
                Error = null;
                return true;
            }
            catch (Exception exception)
            {
                Error = exception;
                return false;
            }
        }

        protected override T OnDecode(byte[] data)
        {
            return OnDecode(this.Parameter);
        }

        public override bool Encode(T value)
        {
            try
            {
                // Rebuilds the parameter first, when a subclass requires it, so encoding starts
                // from the current settings.
                ResetParemeter();
                return base.Encode(value);
            }
            catch (Exception exception)
            {
                Error = exception;
                return false;
            }
        }

        internal virtual Units Unit { get { return Units.NoUnit; } }
        internal virtual ValueTypes ValueType { get { return ValueTypes.Unknown; } }
        internal virtual ulong Storage { get { return 0; } }
        internal virtual uint Tariff { get { return 0; } }
        internal virtual ushort Subunit { get { return 0; } }
        internal virtual FunctionFields FunctionField { get { return FunctionFields.InstantaneousValue; } }
        internal virtual VifeCombinableTypes? VifeCombinableType { get { return null; } }
        internal virtual VariableLengthTypes? VariableLengthType { get { return null; } }
        internal virtual bool AlwaysCreateNewParameter { get { return false; } }
        internal virtual byte[] ManufacturerVife
        {
            get
            {
                if (this.VifCode != VIF_CODES.VIF_MANUFACTURER_SPECIFIC)
                {
                    return null;
                }

                // A manufacturer-specific VIF carries the register's own Number as its single
                // extension byte.
                return new byte[] { this.Number };
            }
        }

        public virtual IRegister[] ReadKeyIsDependentOn { get { return null; } }
        public virtual bool IsLoggedReadRegister { get { return false; } }
        public virtual IRegister[] IsDependentOnAny { get { return null; } }

        /// <summary>
        /// Header bytes, including any length marker, plus the data length. Example: no DIFE, no
        /// VIFE and Length 4 give 2 + 4 = 6.
        /// </summary>
        public virtual int GetMbusParameterLength()
        {
            var drhLength = WmbusHelpers.GetDrhWithLVarLength(Parameter);
            return drhLength + this.Length;
        }

        #endregion /Wmbus decode/encode


        #endregion /generators
    }
}
