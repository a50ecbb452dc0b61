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
    public class RFLevel : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // A single raw byte with no scaling applied here.
            get { return 1; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.RFLevel; }
        }
        /// <summary>
        /// RF power level value
        /// </summary>
        public byte Value { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value">RF power level value</param>
        public RFLevel(byte value)
        {
            this.Value = value;
        }
        /// <inheritdoc />
        void IRegister.Encode(byte[] destination, int index)
        {
            // Encode is an explicit interface member, so it is reachable only through an IRegister
            // reference. One byte is written, so index must be below the array length.
            if (index >= destination.Length)
                throw new ArgumentException(nameof(index));
            // The value is copied as is, so Encode never alters it.
            destination[index] = this.Value;
        }
    }
}
