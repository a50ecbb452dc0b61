/*
 * Reads and writes register sequences in a byte frame where each register is a number byte
 * followed by its data. The virtual DecodeRegister, EncodeRegister and GetEncodedDataLength let
 * subclasses add their own per-register framing. Decode walks a byte range and resolves each
 * number through an IRegisterInstanceProvider. It skips filler bytes and listed unsupported
 * registers, and decodes the rest into DecodedRegisters. Registers that report an error gather in
 * RegistersWithErrors, which persists across calls and is pruned at the end of each range Decode.
 * Encode writes number byte plus data, and the array-returning overload sizes its buffer with
 * GetEncodedDataLength.
 */
using System.Collections.Generic;
using AT.Communication.Exceptions;

namespace AT.Communication.Registers.Coders
{
    public class RegisterCoder
    {
        /// <summary>
        /// Created on first use through RegistersWithErrors; HasRegistersWithErrors reads the field
        /// directly, so checking never allocates the list.
        /// </summary>
        private List<IRegister> _registersWithErrors;

        public List<IRegister> RegistersWithErrors
        {
            get { return _registersWithErrors ?? (_registersWithErrors = new List<IRegister>()); }
        }

        public bool HasRegistersWithErrors
        {
            get { return _registersWithErrors != null && _registersWithErrors.Count > 0; }
        }

        /// <summary>
        /// When true, Decode leaves its loop after the first decoded register with an error, and
        /// Encode returns before writing the first erroneous register.
        /// </summary>
        public bool StopIfAnyRegisterHasError { get; private set; }
        /// <summary>
        /// Number byte that marks an empty slot. It is compared only when the provider returns no
        /// register for the number, and null disables the check.
        /// </summary>
        public byte? EmptyRegisterFiller { get; private set; }
        public bool StopDecodingOnFirstEmptyRegister { get; private set; }
        /// <summary>
        /// Cleared at the start of every range Decode and filled in frame order. A register is
        /// added before its data is decoded, so one that ends up with an error is still listed.
        /// </summary>
        public List<IRegister> DecodedRegisters { get; private set; }

        public RegisterCoder(bool stopIfAnyRegisterHasError,
            byte? emptyRegisterFiller, bool stopDecodingOnFirstEmptyRegister)
        {
            StopIfAnyRegisterHasError = stopIfAnyRegisterHasError;
            EmptyRegisterFiller = emptyRegisterFiller;
            StopDecodingOnFirstEmptyRegister = stopDecodingOnFirstEmptyRegister;
            DecodedRegisters = new List<IRegister>();
        }

        public RegisterCoder(bool stopIfAnyRegisterHasError, byte emptyRegisterFiller, bool stopDecodingOnFirstEmptyRegister)
            : this(stopIfAnyRegisterHasError, (byte?)emptyRegisterFiller, stopDecodingOnFirstEmptyRegister)
        {
        }

        /// <summary>
        /// No filler and no early stop: every unknown number that is not listed as unsupported
        /// throws.
        /// </summary>
        public RegisterCoder(bool stopIfAnyRegisterHasError) : this(stopIfAnyRegisterHasError, null, false)
        {
        }
        
        /// <summary>
        /// The base layout has no length byte. The register reads its data at pointer, and pointer
        /// moves by the register's fixed Length. lastIdx is ignored here; overrides use it to clip
        /// the slice.
        /// </summary>
        public virtual void DecodeRegister(IRegister register, byte[] sourceArray, ref int pointer, 
            int lastIdx)
        {
            register.Decode(sourceArray, pointer);
            pointer += register.Length;
        }

        public virtual void EncodeRegister(IRegister register, byte[] destinationArray, ref int pointer)
        {
            System.Array.Copy(register.Data, 0, destinationArray, pointer, register.Length);
            pointer += register.Length;
        }

        /// <summary>
        /// Counts one number byte per register plus its data. For registers of lengths 2 and 4 the
        /// result is 6 + 2 = 8. Overrides add more per-register framing.
        /// </summary>
        public virtual int GetEncodedDataLength(ICollection<IRegister> registers)
        {
            int length = 0;
            foreach(IRegister r in registers)
                length += r.Length;

            return length + registers.Count;
        }

        /// <summary>
        /// Decodes a single register whose number byte sits at pointer; its data starts one byte
        /// later. pointer is a value parameter, so the caller's index does not move.
        /// </summary>
        public IRegister DecodeRegister(IRegisterInstanceProvider registerInstanceProvider, 
            byte[] sourceArray, int pointer)
        {
            byte regNumber = sourceArray[pointer];
            pointer++;

            return DecodeRegister(registerInstanceProvider, regNumber, sourceArray, pointer);
        }

        /// <summary>
        /// Decodes one register from data starting at pointer. It returns null only when no
        /// register exists and the number matches EmptyRegisterFiller; otherwise an unknown number
        /// throws RegisterNotFound. Unlike Decode, it does not consult unsupported registers and
        /// leaves DecodedRegisters untouched.
        /// </summary>
        public IRegister DecodeRegister(IRegisterInstanceProvider registerInstanceProvider,
            byte regNumber, byte[] sourceArray, int pointer)
        {
            IRegister register = registerInstanceProvider.GetOrCreateRegister(regNumber);
            if (register == null)
            {
                if (EmptyRegisterFiller.HasValue)
                {
                    if (regNumber == EmptyRegisterFiller.Value)
                        return null;
                }

                throw new RegisterException(AtErrorCodes.RegisterNotFound, regNumber);
            }

            DecodeRegister(register, sourceArray, ref pointer, pointer + register.Length);
            if (register.HasError)
                RegistersWithErrors.Add(register);

            return register;
        }

        /// <summary>
        /// Called for a number listed in UnsupportedRegisters, with pointer already past the number
        /// byte; the base layout skips the declared data length.
        /// </summary>
        protected virtual void OnUnsupportedRegisterDetected(ref int pointer, UnsupportedRegister unsupportedRegister)
        {
            pointer += unsupportedRegister.Length;
        }

        public void Decode(IRegisterInstanceProvider registerInstanceProvider, byte[] sourceArray,
            int pointer, int length)
        {
            // endByte is exclusive: with pointer 3 and length 10, bytes 3 to 12 are read.
            int endByte = pointer + length;
            DecodedRegisters.Clear();
            // Each pass consumes one number byte, then whatever the register, filler or
            // unsupported entry occupies. The loop ends when pointer reaches endByte or on a
            // break.
            while (pointer < endByte)
            {
                byte regNumber = sourceArray[pointer];
                pointer++;

                IRegister register = registerInstanceProvider.GetOrCreateRegister(regNumber);
                if (register == null)
                {
                    if (EmptyRegisterFiller.HasValue)
                    {
                        // A filler byte has no data after it, so only the number byte is consumed
                        // before skipping or stopping.
                        if (regNumber == EmptyRegisterFiller.Value)
                        {
                            if (StopDecodingOnFirstEmptyRegister)
                                break;

                            continue;
                        }
                    }

                    // Numbers the provider does not know are tolerated only when listed as
                    // unsupported with a length to skip; a null list counts as none listed.
                    UnsupportedRegisters unsupportedRegisters = registerInstanceProvider.UnsupportedRegisters;
                    UnsupportedRegister unsupportedRegister = unsupportedRegisters == null
                        ? null
                        : unsupportedRegisters.Get(regNumber);

                    if (unsupportedRegister == null)
                        throw new RegisterException(AtErrorCodes.RegisterNotFound, regNumber);

                    OnUnsupportedRegisterDetected(ref pointer, unsupportedRegister);
                    continue;
                }

                DecodedRegisters.Add(register);

                // The end of the whole range is passed as the limit, so length-prefixed overrides
                // can clip a short final register.
                DecodeRegister(register, sourceArray, ref pointer, endByte);
                if (register.HasError)
                {
                    RegistersWithErrors.Add(register);
                    if (StopIfAnyRegisterHasError)
                        break;
                }
            }

            // The error list outlives single calls, so registers recorded earlier that no longer
            // report HasError are removed. The index only advances when nothing was removed, so no
            // entry is skipped.
            if (_registersWithErrors != null)
            {
                for (int i = 0; i < _registersWithErrors.Count; )
                {
                    if (!_registersWithErrors[i].HasError)
                        _registersWithErrors.RemoveAt(i);
                    else i++;
                }
            }
        }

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
        /// Writes each register as its number byte followed by whatever EncodeRegister writes,
        /// starting at pointer. The array must already be large enough, for example sized by
        /// GetEncodedDataLength. A read-only register throws before any of its bytes are written,
        /// while earlier registers stay written. An erroneous register is still written unless
        /// StopIfAnyRegisterHasError makes the method return first.
        /// </summary>
        public void Encode(ICollection<IRegister> registers, byte[] destinationArray, int pointer)
        {
            foreach(IRegister r in registers)
            {
                if (r.IsReadOnly)
                    throw new AtRegisterIsReadOnlyException(r.Number);

                if(r.HasError)
                {
                    RegistersWithErrors.Add(r);

                    if (StopIfAnyRegisterHasError)
                        return;
                }

                destinationArray[pointer] = r.Number;
                pointer ++;

                EncodeRegister(r, destinationArray, ref pointer);
            }
        }

        public void Encode(ICollection<IRegister> registers, byte[] destinationArray)
        {
            Encode(registers, destinationArray, 0);
        }

        public byte[] Encode(ICollection<IRegister> registers)
        {
            // The buffer length comes from the virtual GetEncodedDataLength, so a subclass's
            // layout and its size calculation must agree.
            byte[] array = new byte[GetEncodedDataLength(registers)];
            Encode(registers, array, 0);

            return array;
        }
    }
}
