/*
 * Has the same shape as Apa but serves the diagnostic register: a 16-byte block holding a list of
 * register identifiers, checked for bounds here and converted by RegisterList. The register
 * reported through IRegister is what sets it apart from Apa.
 */
using System;
using System.Collections.Generic;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class ApaDiagnostic : IRegister
    {
        public IList<Register> Value { get; }

        int IRegister.DataLength
        {
            get => 16;
        }

        Register IRegister.Register
        {
            get => Register.ApaDiagnostic;
        }

        /// <summary>
        /// The list reference is kept as passed, with no null check; what Encode does with a null
        /// list depends on RegisterList.Encode.
        /// </summary>
        public ApaDiagnostic(IList<Register> value)
        {
            this.Value = value;
        }

        public static ApaDiagnostic Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (index < 0 || encodedData.Length < index + 16)
            {
                throw new ArgumentException(nameof(index));
            }

            return new ApaDiagnostic(RegisterList.Decode(encodedData, index));
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            if (index < 0 || destination.Length < index + 16)
            {
                throw new ArgumentException(nameof(index));
            }

            RegisterList.Encode(this.Value, destination, index);
        }
    }
}
