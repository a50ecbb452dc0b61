/*
 * Wraps the manufacturer-specific wM-Bus parameter that carries register operations for this
 * terminal. The first constructor parses a received parameter: byte 1 is the instruction, and for
 * Write, byte 2 gives a block length followed by encoded registers. RegisterCoderWithLength
 * decodes those registers into instances from the provider. The other two constructors build
 * outgoing parameters on a fixed DIB. In those, byte 0 holds the instruction and byte 1 a count,
 * followed either by register codes or by encoded register data.
 */
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using System.Collections.Generic;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.WmbusParameters
{
    public class ManufacturerSpecific : Parameter
    {
        #region Properties

        /// <summary>
        /// Gets the instruction.
        /// </summary>
        /// <value>
        /// The instruction.
        /// </value>
        public InstructionType Instruction { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ManufacturerSpecific"/> class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="registerInstanceProvider">The register instance provider.</param>
        /// <exception cref="System.Exception"></exception>
        public ManufacturerSpecific(Parameter parameter, IRegisterInstanceProvider registerInstanceProvider)
            : base(parameter.DIB, parameter.VIB)
        {
            // The checks below read Data, which is populated by this decode of the raw parameter
            // bytes.
            Decode(parameter.Data);

            if ((parameter == null) || (parameter.DIB == null) || ((parameter.DIB.SpecialFunction == null) ||
                 (parameter.DIB.SpecialFunction.Value != DifSpecialFunctions.ManufactureSpecific)))
                throw new Exception("Invalid parameter special function");

            var data = Data;
            // At least three bytes are required because bytes 1 and 2 are read next.
            if ((data == null) || (data.Length < 3))
                throw new Exception("Incorect data format");

            Instruction = (InstructionType)data[1];
            // Instructions other than Write only set Instruction; their payload is not decoded.
            switch (Instruction)
            {
                case WmbusParameters.InstructionType.Write:
                    int len = data[2];
                    // The length counts bytes after the 3-byte header. For example, 10 bytes of
                    // data allow a length of up to 7, and any trailing bytes beyond it are
                    // ignored.
                    if (data.Length - 3 < len) throw new Exception("Incorect block size");
                    var coder = new RegisterCoderWithLength(true);
                    // Decodes len bytes starting at offset 3 into the register instances the
                    // provider returns.
                    coder.Decode(registerInstanceProvider, data, 3, len);
                    if (coder.HasRegistersWithErrors)
                        throw new Exception(string.Format("Register decode exception"));
                    break;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManufacturerSpecific"/> class.
        /// </summary>
        /// <param name="instructionTypeI">The instruction type i.</param>
        /// <param name="registersCodes">The registers codes.</param>
        public ManufacturerSpecific(InstructionTypeI instructionTypeI, ICollection<byte> registersCodes)
            : base(new Dib(0x0f, new byte[] { 0x7f }), null)
        {
            Instruction = (InstructionType)instructionTypeI;

            // The layout is instruction, count, then one byte per code. For example, codes {3, 4}
            // give {instruction, 2, 3, 4}. The count is cast to a byte.
            var data = new byte[2 + registersCodes.Count];
            data[0] = (byte)Instruction;
            data[1] = (byte)registersCodes.Count;

            int i = 2;
            foreach (var code in registersCodes)
            {
                data[i] = code;
                i++;
            }
            // SetLength runs after Data is assigned, so the length reflects the new payload.
            Data = data;
            SetLength();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManufacturerSpecific"/> class.
        /// </summary>
        /// <param name="registers">The registers.</param>
        /// <exception cref="System.Exception">Register encode exception</exception>
        public ManufacturerSpecific(ICollection<IRegister> registers)
            : base(new Dib(0x0f, new byte[] { 0x7f }), null)
        {
            Instruction = InstructionType.Write;

            var coder = new RegisterCoderWithLength(true);
            // The encoded length is computed first to size the buffer. A length of 20 gives a
            // 22-byte array: a 2-byte header plus the data.
            var len = coder.GetEncodedDataLength(registers);
            var data = new byte[2 + len];

            data[0] = (byte)Instruction;
            data[1] = (byte)len;

            // Registers are written from offset 2, right after the instruction and length bytes.
            coder.Encode(registers, data, 2);
            if (coder.HasRegistersWithErrors)
                throw new Exception(string.Format("Register encode exception"));

            Data = data;
            SetLength();
        }

        #endregion
    }
}
