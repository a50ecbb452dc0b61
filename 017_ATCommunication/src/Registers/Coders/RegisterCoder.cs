using AT.Communication.Exceptions;
using System;
using System.Collections.Generic;

namespace AT.Communication.Registers.Coders
{
    /// <summary>
    /// Implements methods for coding and decoding data into/from instances of registers.
    /// </summary>
    public class RegisterCoder
    {
        /// <summary>
        /// Created on first use through RegistersWithErrors; HasRegistersWithErrors reads this
        /// field directly, so checking it never allocates.
        /// </summary>
        private List<IRegister> _registersWithErrors;
        /// <summary>
        /// Registers with errors.
        /// </summary>
        public List<IRegister> RegistersWithErrors
        {
            get
            {
                return _registersWithErrors ?? (_registersWithErrors = new List<IRegister>());
            }
        }

        /// <summary>
        /// Determines whether there are registers with value <code>HasError</code> set to true.
        /// This speed up method <code>Decode()</code>.
        /// </summary>
        public bool HasRegistersWithErrors
        {
            get
            {
                return _registersWithErrors != null && _registersWithErrors.Count > 0;
            }
        }

        /// <summary>
        /// Gets a value that determine coder to stop encoding or decoding process
        /// as soon as one register has <code>IsError</code> property set to true.
        /// </summary>
        public bool StopIfAnyRegisterHasError
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets byte value which represent empty register.
        /// If encoding or decoding process reach this byte the process is stoped.
        /// </summary>
        public byte? EmptyRegisterFiller
        {
            // Null turns filler handling off; an unknown number is then either skipped as
            // unsupported or rejected with an exception.
            get;
            private set;
        }

        /// <summary>
        /// Gets value that determines
        /// whether coder should stop or continue decoding process when
        /// coder will find register with value 'EmptyRegisterFiller'.
        /// </summary>
        public bool StopDecodingOnFirstEmptyRegister
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets registers decoded during latest decode operation.
        /// </summary>
        public List<IRegister> DecodedRegisters
        {
            // Decode clears this list at the start of each call and then appends to it, so it
            // holds only the registers of the latest call.
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of class <see cref="RegisterCoder"/>.
        /// </summary>
        /// <param name="stopIfAnyRegisterHasError">
        /// Determines whether encoding or deconding process should be
        /// stopped as soon as any register has <code>IsError</code> property set to true.
        /// </param>
        /// <param name="emptyRegisterFiller">
        /// Represents empty register which stops encoding or decoding process.
        /// </param>
        /// <param name="stopDecodingOnFirstEmptyRegister">
        /// Determines whether stop or continue decoding process when coder find 'EmptyRegisterFiller'.
        /// </param>
        public RegisterCoder(bool stopIfAnyRegisterHasError, byte? emptyRegisterFiller, bool stopDecodingOnFirstEmptyRegister)
        {
            StopIfAnyRegisterHasError = stopIfAnyRegisterHasError;
            EmptyRegisterFiller = emptyRegisterFiller;
            StopDecodingOnFirstEmptyRegister = stopDecodingOnFirstEmptyRegister;
            DecodedRegisters = new List<IRegister>();
        }

        /// <summary>
        /// Initializes a new instance of class <see cref="RegisterCoder"/>.
        /// </summary>
        /// <param name="stopIfAnyRegisterHasError">
        /// Determines whether encoding or deconding process should be
        /// stopped as soon as any register has <code>IsError</code> property set to true.
        /// </param>
        /// <param name="emptyRegisterFiller">
        /// Represents empty register which stops encoding or decoding process.
        /// </param>
        /// <param name="stopDecodingOnFirstEmptyRegister">
        /// Determines whether stop or continue decoding process when coder find 'EmptyRegisterFiller'.
        /// </param>
        public RegisterCoder(bool stopIfAnyRegisterHasError, byte emptyRegisterFiller, bool stopDecodingOnFirstEmptyRegister)
            : this(stopIfAnyRegisterHasError, new byte?(emptyRegisterFiller), stopDecodingOnFirstEmptyRegister)
        {
        }

        /// <summary>
        /// Initializes a new instance of class <see cref="RegisterCoder"/>.
        /// </summary>
        /// <param name="stopIfAnyRegisterHasError">
        /// Determines whether encoding or deconding process should be
        /// stopped as soon as any register has <code>IsError</code> property set to true.
        /// </param>
        public RegisterCoder(bool stopIfAnyRegisterHasError)
            : this(stopIfAnyRegisterHasError, null, false)
        {
        }

        /// <summary>
        /// Decodes data of register from start position to end position.
        /// </summary>
        /// <param name="register"></param>
        /// <param name="sourceArray"></param>
        /// <param name="pointer"></param>
        /// <param name="lastIdx"></param>
        /// <exception cref="RegisterException" />
        public virtual void DecodeRegister(IRegister register, byte[] sourceArray, ref int pointer, int lastIdx)
        {
            // In this base layout there is no length byte; the register's fixed Length alone
            // decides how far the pointer moves.
            register.Decode(sourceArray, pointer);
            pointer += register.Length;
        }

        /// <summary>
        /// Encodes data of register from start position to end position.
        /// </summary>
        /// <param name="register"></param>
        /// <param name="destinationArray"></param>
        /// <param name="pointer"></param>
        public virtual void EncodeRegister(IRegister register, byte[] destinationArray, ref int pointer)
        {
            // Copies exactly Length bytes, so Data must hold at least that many.
            Array.Copy(register.Data, 0, destinationArray, pointer, register.Length);
            pointer += register.Length;
        }

        /// <summary>
        /// Gets length of data which are required for register which data are encode.
        /// This method returns length for basic rult: 1 byte is length.
        /// </summary>
        /// <param name="registers"></param>
        /// <returns></returns>
        public virtual int GetEncodedDataLength(ICollection<IRegister> registers)
        {
            // Each register takes one number byte plus Length data bytes; for example, registers
            // of lengths 2 and 4 need 2 + 4 + 2 = 8 bytes.
            var count = 0;
            foreach (var reg in registers)
            { count += reg.Length; }

            return count + registers.Count;
        }

        /// <summary>
        /// Decodes byte array into instance of register.
        /// </summary>
        /// <param name="registerInstanceProvider"></param>
        /// <param name="sourceArray"></param>
        /// <param name="pointer">
        /// the byte on this index is the register 
        /// number and then is data which is written to 
        /// register by using IRegister.Decode(byte[] data).
        /// </param>
        /// <exception cref="RegisterException" />
        public IRegister DecodeRegister(IRegisterInstanceProvider registerInstanceProvider, byte[] sourceArray, int pointer)
        {
            // The byte at pointer is the register number, and the register's data follows it.
            byte regNumber = sourceArray[pointer];
            pointer++;

            return DecodeRegister(registerInstanceProvider, regNumber, sourceArray, pointer);
        }        

        /// <summary>
        /// Decodes byte array into instance of register.
        /// </summary>
        /// <param name="sourceArray"></param>
        /// <param name="pointer"></param>
        /// <exception cref="RegisterException" />
        public IRegister DecodeRegister(IRegisterInstanceProvider registerInstanceProvider, byte regNumber, byte[] sourceArray, int pointer)
        {   
            // With no register, a filler byte marks an empty slot and yields null; any other
            // number throws. Unlike Decode, unsupported registers are not consulted here.
            IRegister reg = registerInstanceProvider.GetOrCreateRegister(regNumber);
            if (reg == null)
            {
                if (EmptyRegisterFiller != null)
                {
                    if (regNumber == EmptyRegisterFiller.Value)
                    { return null; }
                }

                throw new RegisterException(AtErrorCodes.RegisterNotFound, regNumber);
            }

            // pointer is a local copy in this overload, so the caller's position does not move.
            DecodeRegister(reg, sourceArray, ref pointer, pointer + reg.Length);
            if (reg.HasError)
            { RegistersWithErrors.Add(reg); }

            return reg;
        }

        protected virtual void OnUnsupportedRegisterDetected(ref int pointer, UnsupportedRegister unsupportedRegister)
        {
            pointer += unsupportedRegister.Length;
        }

        /// <summary>
        /// Decodes data of byte array into instances of registers.
        /// </summary>
        /// <param name="registerInstanceProvider"></param>
        /// <param name="sourceArray"></param>
        /// <param name="pointer">
        /// the byte on this index is the register 
        /// number and then is data which is written to 
        /// register by using IRegister.Decode(byte[] data).
        /// </param>
        /// <param name="length">
        /// Length of data to decode.
        /// </param>
        /// <exception cref="RegisterException" />
        public void Decode(IRegisterInstanceProvider registerInstanceProvider, byte[] sourceArray, int pointer, int length)
        {
            // endByte is the exclusive end; for example, pointer 3 and length 10 decode bytes 3 through
            // 12.
            int endByte = pointer + length;
            DecodedRegisters.Clear();

            while (pointer < endByte)
            {
                byte regNumber = sourceArray[pointer];
                pointer++;

                IRegister register = registerInstanceProvider.GetOrCreateRegister(regNumber);
                if (register == null)
                {
                    // Soft decode
                    if (EmptyRegisterFiller != null)
                    {
                        if (regNumber == EmptyRegisterFiller.Value)
                        {
                            // Break ends decoding at the first filler; continue treats each filler
                            // as a one-byte gap and keeps scanning.
                            if (StopDecodingOnFirstEmptyRegister)
                            { break; }
                            else
                            { continue; }
                        }
                    }

                    // A known unsupported number is skipped by its declared length. Any other
                    // unknown number aborts the whole decode with RegisterNotFound, and a null
                    // UnsupportedRegisters makes every unknown number fail.
                    UnsupportedRegisters unsupportedRegisters = registerInstanceProvider.UnsupportedRegisters;

                    UnsupportedRegister unsupportedRegister = unsupportedRegisters != null ? unsupportedRegisters.Get(regNumber) : null;
                    if (unsupportedRegister == null)
                    {
                        throw new RegisterException(AtErrorCodes.RegisterNotFound, regNumber);
                    }

                    OnUnsupportedRegisterDetected(ref pointer, unsupportedRegister);
                    continue;
                }

                // The register is added before decoding, so it stays listed even if decoding
                // throws or sets an error.
                DecodedRegisters.Add(register);
                DecodeRegister(register, sourceArray, ref pointer, endByte);
                
                if (register.HasError)
                {
                    RegistersWithErrors.Add(register);
                    // Stopping leaves the remaining bytes undecoded.
                    if (StopIfAnyRegisterHasError)
                    { break; }
                }
            }

            // Drops registers whose error has since cleared, for example after a later successful
            // decode. The index advances only when nothing was removed, because RemoveAt shifts
            // the next item into place i.
            if (_registersWithErrors != null)
            {
                for(int i=0;i<_registersWithErrors.Count;)
                {
                    if (_registersWithErrors[i].HasError == false)
                    {
                        _registersWithErrors.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Decodes data of byte array into instance of register (byte array can contain
        /// more than one register in series)
        /// </summary>
        /// <param name="registerInstanceProvider"></param>
        /// <param name="sourceArray"></param>
        /// <param name="pointer">
        /// the byte on this index is the register 
        /// number and then is data which is written to 
        /// register by using IRegister.Decode(byte[] data).
        /// </param>
        /// <exception cref="RegisterException" />
        public void Decode(IRegisterInstanceProvider registerInstanceProvider, byte[] sourceArray, int pointer)
        {
            // Decodes from pointer to the end of the array.
            Decode(registerInstanceProvider, sourceArray, pointer, sourceArray.Length - pointer);
        }

        public void Decode(IRegisterInstanceProvider registerInstanceProvider, byte[] sourceArray)
        {
            Decode(registerInstanceProvider, sourceArray, 0, sourceArray.Length);
        }

        /// <summary>
        /// Encodes collection of data of registers into byte array.
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="destinationArray"></param>
        /// <param name="pointer"></param>
        public void Encode(ICollection<IRegister> registers, byte[] destinationArray, int pointer)
        {
            // Registers are written in enumeration order, each as a number byte followed by the
            // layout of EncodeRegister.
            foreach (var reg in registers)
            {
                // Throws before writing this register, but the registers before it are already in
                // the array.
                if (reg.IsReadOnly)
                { throw new AtRegisterIsReadOnlyException(reg.Number); }

                // A register with an error is recorded; without the stop flag it is still encoded
                // from its current Data. With the flag, the rest of the array is left unwritten.
                if (reg.HasError)
                {
                    RegistersWithErrors.Add(reg);
                    if (StopIfAnyRegisterHasError)
                    { return; }
                }

                destinationArray[pointer] = reg.Number; 
                pointer++;

                EncodeRegister(reg, destinationArray, ref pointer);
            }
        }

        /// <summary>
        /// Encodes collection of data of registers into byte array.
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="destinationArray"></param>
        public void Encode(ICollection<IRegister> registers, byte[] destinationArray)
        {
            Encode(registers, destinationArray, 0);
        }

        /// <summary>
        /// Encodes collection of data of registers into byte array.
        /// </summary>
        /// <param name="registers"></param>
        /// <returns></returns>
        public byte[] Encode(ICollection<IRegister> registers)
        {
            // Sized through the virtual GetEncodedDataLength, so a subclass's extra bytes, such as
            // a length prefix, fit. If encoding stops early, the remaining bytes stay zero.
            var arr = new byte[GetEncodedDataLength(registers)];
            Encode(registers, arr, 0);
            return arr;
        }
    }
}
