using System;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// RFLevel - RF power level. Indicates RF power registered at the stage of the message reception.
    /// RFLevelNoise - Noise level. This is relative sensitivity of receiving system being an absolute value counted from fullscale noise level. To
    /// put this parameter into a concrete value, it is necessary to
    /// subtract also registerRFLevelNoise from Radio Frame Rate.It
    /// should be kept in mind that the reference noise level is temperature-dependent, consequently the overall sensitivity is also
    /// temperature-dependent. The register is read-only at all times.A software should regularly refresh during signal reception or download
    /// the register to follow the signal level.
    /// </summary>
    public class RFLevelNoise : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // A single raw byte with no scaling applied here.
            get { return 1; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.RFLevelNoise; }
        }
        /// <summary>
        /// RF noise level value
        /// </summary>
        public byte Value { get; }
        /// <param name="value">RF noise level value</param>
        public RFLevelNoise(byte value)
        {
            this.Value = value;
        }
        /// <inheritdoc />
        void IRegister.Encode(byte[] destination, int index)
        {
            // Encode is an explicit interface member, reachable only through an IRegister
            // reference. One byte is written, so index must be below the array length.
            if (index >= destination.Length)
                throw new ArgumentException(nameof(index));
            // The noise value is copied unchanged.
            destination[index] = this.Value;
        }
    }
}
