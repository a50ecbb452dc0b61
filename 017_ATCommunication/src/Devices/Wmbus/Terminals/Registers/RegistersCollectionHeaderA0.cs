/*
 * Base for register collections whose frames start with the 0xA0 CI-Field. A subclass parses the
 * fixed leading part, and the shared RegisterCoder parses the variable registers after it. Decode
 * stores any failure in Error instead of throwing.
 */
using System;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Devices.Wmbus.Terminals.Registers
{
    public abstract class RegistersCollectionHeaderA0 : RegistersCollection
    {
        private UnsupportedRegisters _unsupportedRegisters;

        protected abstract int ConstantRegistersLength { get; }

        protected abstract void DecodeConstantRegisters(byte[] encodedData);

        public override UnsupportedRegisters UnsupportedRegisters
        {
            get { return _unsupportedRegisters; }
        }

        protected RegistersCollectionHeaderA0(UnsupportedRegisters unsupportedRegisters)
        {
            _unsupportedRegisters = unsupportedRegisters;
        }

        private RegisterCoder _coder;

        protected virtual RegisterCoder Coder
        {
            // The coder is created once, on first use, with false; subclasses may override Coder
            // to supply another.
            get { return _coder ?? (_coder = new RegisterCoder(false)); }
        }

        public void Decode(byte[] encodedData)
        {
            try
            {
                if (encodedData[0] != 0xA0)
                    throw new Exception("Not recognized header CI-Field");

                DecodeConstantRegisters(encodedData);

                // Example: a ConstantRegistersLength of 10 puts the first variable register at
                // index 11, so an 11-byte frame has none and the coder is skipped.
                int pointer = ConstantRegistersLength + 1; // 1 for CI-Field

                if (encodedData.Length > pointer)
                    Coder.Decode(this, encodedData, ConstantRegistersLength + 1);

                if (Coder.HasRegistersWithErrors)
                    throw new Exception(String.Format("Register decode exception", string.Empty));
            }
            catch (Exception ex)
            {
                // Every exception is caught here, including a null or empty array failing the
                // header check, so callers must inspect Error after Decode.
                Error = ex;
            }
        }

        /// <summary>
        /// Decodes from index 0 with no header check and no catch, so coder exceptions reach the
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

        protected override void OnDisposing()
        {
            base.OnDisposing();

            _unsupportedRegisters = null;
        }
    }
}
