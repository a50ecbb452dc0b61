/*
 * Base class for this terminal's registers that travel as wM-Bus data records. Subclasses supply
 * the data field type, the VIF code and OnDecode(Parameter); virtual properties supply the DIB and
 * VIB details, which CreateParameter builds into a Parameter on first use. Registers decode either
 * from raw bytes or from a Parameter already parsed from a frame. Both paths catch exceptions,
 * store them in Error and return false.
 */
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;
using AT.Communication.Protocols.Wmbus.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    public abstract class WmbusRegister<T> : Register<T>, IWmbusRegister
    {
        /// <summary>
        /// Cached by the Parameter getter. It is replaced by Decode(Parameter), and by
        /// ResetParemeter when AlwaysCreateNewParameter is true.
        /// </summary>
        private Parameter _parameter;

        internal abstract DataFieldTypes Type { get; }

        internal abstract VIF_CODES VifCode { get; }

        public bool IsInvalid { get; protected set; }
        /// <summary>
        /// The length comes only from the data field type; the setter drops any assigned value.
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

        public abstract bool CanBeSaved { get; }
        public abstract bool CanBeRead { get; }
        public abstract bool CanBeReset { get; }

        public abstract T OnDecode(Parameter parameter);

        /// <summary>
        /// WmbusHelpers uses this to size each M-Bus list entry in the asynchronous frame.
        /// </summary>
        public virtual int GetMbusParameterLength()
        {
            return WmbusHelpers.GetDrhWithLVarLength(this.Parameter) + this.Length;
        }

        public Parameter Parameter
        {
            get
            {
                // Built lazily on first read and reused after that.
                return this._parameter ?? (this._parameter = this.CreateParameter());
            }
        }

        internal virtual Units Unit
        {
            get
            {
                return Units.NoUnit;
            }
        }

        internal virtual ValueTypes ValueType
        {
            get
            {
                return ValueTypes.Unknown;
            }
        }

        internal virtual ulong Storage
        {
            get
            {
                return 0;
            }
        }

        internal virtual uint Tariff
        {
            get
            {
                return 0;
            }
        }

        internal virtual ushort Subunit
        {
            get
            {
                return 0;
            }
        }

        internal virtual FunctionFields FunctionField
        {
            get
            {
                return FunctionFields.InstantaneousValue;
            }
        }

        internal virtual VifeCombinableTypes? VifeCombinableType
        {
            get
            {
                return null;
            }
        }

        internal virtual VariableLengthTypes? VariableLengthType
        {
            get
            {
                return null;
            }
        }

        internal virtual bool AlwaysCreateNewParameter
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// For a manufacturer-specific VIF, the single VIFE byte is this register's Number;
        /// otherwise there are no manufacturer VIFEs.
        /// </summary>
        internal virtual byte[] ManufacturerVife
        {
            get
            {
                bool isManufacturerSpecific = this.VifCode == VIF_CODES.VIF_MANUFACTURER_SPECIFIC;

                if (!isManufacturerSpecific)
                {
                    return null;
                }

                return new[] { this.Number };
            }
        }

        /// <summary>
        /// No VIB is built when the DIB says there is none. The register's Length is passed as the
        /// data length.
        /// </summary>
        protected virtual Parameter CreateParameter()
        {
            Dib dib = new Dib(
                    this.Type,
                    this.FunctionField,
                    this.Storage,
                    this.Tariff,
                    this.Subunit);

            Vib vib = null;

            if (!dib.NoVib)
            {
                vib = new Vib(
                        this.VifCode,
                        this.VifeCombinableType,
                        this.ManufacturerVife);
            }

            return new Parameter(
                dib,
                vib,
                this.VariableLengthType,
                (int)this.Length);
        }

        /// <summary>
        /// When AlwaysCreateNewParameter is false, the cached or last decoded parameter is kept as
        /// it is.
        /// </summary>
        private void ResetParemeter()
        {
            if (!this.AlwaysCreateNewParameter)
            {
                return;
            }

            this._parameter = this.CreateParameter();
        }

        /// <summary>
        /// The Parameter is decoded before base.Decode, because the OnDecode(byte[]) override below
        /// ignores its bytes and reads from Parameter. The input must be exactly Length bytes.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            try
            {
                this.ResetParemeter();

                if (data.Length != this.Length)
                {
                    throw new ArgumentException("invalid data length");
                }

                if (this.Parameter != null)
                {
                    if (this.Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                    {
                        // Add LVar to decode parameter data
                        byte lVarByte = VariableLength.GetLVarByte(this.VariableLengthType.Value, this.Length);
                        // The LVar byte goes first and the data follows, so Parameter.Decode sees
                        // the record laid out as on the wire. For example, 4 data bytes become a
                        // 5-byte array.
                        byte[] parameter = new byte[data.Length + 1];
                        parameter[0] = lVarByte;
                        Array.Copy(data, 0, parameter, 1, data.Length);
                        this.Parameter.Decode(parameter);
                    }
                    else
                    {
                        this.Parameter.Decode(data);
                    }
                }

                return base.Decode(data, isRead);
            }
            catch (Exception ex)
            {
                this.Error = ex;

                return false;
            }
        }

        /// <summary>
        /// IsRead is set before any check, so it stays true even when decoding fails. The invalid
        /// flag is not checked for manufacturer-specific or FD error-flag VIFs. IsInvalid is
        /// cleared at each decode.
        /// </summary>
        public virtual bool Decode(Parameter parameter)
        {
            try
            {
                this.IsRead = true;
                this.IsInvalid = false;

                if (parameter == null)
                {
                    throw new ArgumentNullException("parameter");
                }

                this._parameter = parameter;

                if((parameter.VIB == null || (parameter.VIB.VifCode != VIF_CODES.VIF_MANUFACTURER_SPECIFIC 
                    && parameter.VIB.VifCode != VIF_CODES.VIF_FD_ERROR_FLAGS_BINARY_DEVICE_SPECIFIC))
                    && parameter.DataValue != null)
                {
                    if (parameter.DataValue.Invalid)
                    {
                        this.IsInvalid = true;
                        throw new Exception("Data is invalid");
                    }
                }

                if (this.Type == DataFieldTypes.DIF_VARIABLE_LENGTH)
                {
                    // Remove LVar
                    this.Data = parameter.Data.GetSubArray(1, parameter.Data.Length - 1);
                }
                else
                {
                    this.Data = parameter.Data;
                }

                this.Value = this.OnDecode(parameter);
                // This check runs after Value is assigned. With a short array, Value keeps the
                // decoded result while Error is set and false is returned.
                if (parameter.Data.Length < this.Length)
                {
                    throw new Exception("Wrong bytes array length");
                }

                this.Error = null;

                return true;
            }
            catch (Exception ex)
            {
                this.Error = ex;

                return false;
            }
        }

        /// <summary>
        /// The byte array is not used; the value comes from the current Parameter.
        /// </summary>
        protected override T OnDecode(byte[] data)
        {
            return this.OnDecode(this.Parameter);
        }

        public override bool Encode(T value)
        {
            try
            {
                // Rebuilds the parameter first when AlwaysCreateNewParameter is set, then encodes
                // through the base class.
                this.ResetParemeter();

                return base.Encode(value);
            }
            catch (Exception ex)
            {
                this.Error = ex;

                return false;
            }
        }

        /// <summary>
        /// These dependency defaults return null or false; subclasses override them to declare
        /// other registers.
        /// </summary>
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
    }
}
