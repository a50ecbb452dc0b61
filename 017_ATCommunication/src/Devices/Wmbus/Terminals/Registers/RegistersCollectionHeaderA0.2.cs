/*
 * Base for register collections carried in data whose first byte is 0xA0. Decode checks that byte,
 * lets the subclass read the fixed-length constant registers, then hands the rest to a lazily
 * created RegisterCoder starting at ConstantRegistersLength + 1. Failures are stored in Error
 * instead of being thrown, so callers must inspect Error after Decode. The same coder also serves
 * DecodeRegistersData and DecodeRegister, which subclasses use for single registers.
 */
using System;
using AT.Enums;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using Apt.Utils.Conversion;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Devices.Wmbus.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.Registers
{
    public abstract class RegistersCollectionHeaderA0 : RegistersCollection
    {
        private UnsupportedRegisters _unsupportedRegisters;
        private RegisterCoder _coder;

        protected abstract int ConstantRegistersLength { get; }

        public override UnsupportedRegisters UnsupportedRegisters
        {
            get { return _unsupportedRegisters; }
        }

        protected RegistersCollectionHeaderA0(UnsupportedRegisters unsupportedRegisters)
        {
            _unsupportedRegisters = unsupportedRegisters;
        }

        protected abstract void DecodeConstantRegisters(byte[] encodedData);

        /// <summary>
        /// Created on first use with argument false and reused afterwards; subclasses may supply
        /// another coder.
        /// </summary>
        protected virtual RegisterCoder Coder
        {
            get
            {
                return _coder ?? (_coder = new RegisterCoder(false));
            }
        }

        public void Decode(byte[] encodedData)
        {
            try
            {
                if (encodedData[0] != 0xA0)
                {
                    throw new Exception("Not recognized header CI-Field");
                }
                DecodeConstantRegisters(encodedData);
                // Example: ConstantRegistersLength 10 puts variable registers from offset 11, so
                // an 11-byte input skips the coder.
                var startPointer = ConstantRegistersLength + 1;
                if (encodedData.Length > startPointer)
                {
                    Coder.Decode(this, encodedData, ConstantRegistersLength + 1);
                }
                // Turns the coder's error flag into an exception so it ends up in Error like other
                // failures.
                if (Coder.HasRegistersWithErrors)
                {
                    throw new Exception(string.Format("Register decode exception"));
                }
            }
            catch (Exception ex)
            {
                // Every failure lands here, including a null or empty input failing at
                // encodedData[0].
                Error = ex;
            }
        }

        /// <summary>
        /// Decodes from offset 0 with no CI-field check and no catch, so exceptions reach the
        /// caller.
        /// </summary>
        public void DecodeRegistersData(byte[] encodedData)
        {
            Coder.Decode(this, encodedData, 0);
        }

        protected IRegister DecodeRegister(byte[] data, int pointer)
        {
            return Coder.DecodeRegister(this, data, pointer);
        }

        /// <summary>
        /// Runs base cleanup first, then drops the unsupported-register reference.
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();
            _unsupportedRegisters = null;
        }
    }
}
