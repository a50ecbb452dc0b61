using System;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// RadioFastAccess - clears variables containing appropriate counters. The viariables
    /// RadioModePeriod1Counter, RadioModePeriod2Counter and RadioModePeriod3Counter determine amount
    /// of time in hours during which a software using RF of corresponding mode works in fast communication mode.
    /// These variables decrease with an hourly period. While variable value differs from 0x00h, a software working in corresponding mode
    /// will be able to readout the equipment data via radio within a minute after request. Data will be available during 20 seconds to an hour
    /// depending on the load of Radio. Recommended refresh interval in CNF and CON modes is 15 seconds, refresh interval in VER modes is 10 minutes.
    /// </summary>
    public class RadioFastAccess : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // Three single-byte hour counters in the order VER, CNF, CON. Each ranges 0 to 255
            // hours, so there is no byte order to agree on.
            get { return 3; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.RadioFastAccess; }
        }
        /// <summary>
        /// The variable indicating amount of time in hours during witch the SND_UD command in VER mode works in fast communication mode.
        /// </summary>
        public byte VerificationModePeriod { get; }
        /// <summary>
        /// The variable indicating amount of time in hours during witch the SND_UD command in CNF mode works in fast communication mode.
        /// </summary>
        public byte ConfigurationModePeriod { get; }
        /// <summary>
        /// The variable indicating amount of time in hours during witch the SND_UD command in CON mode works in fast communication mode.
        /// </summary>
        public byte ControlModePeriod { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="verificationModePeriod">Amount of time in hours during witch the SND_UD command in VER mode works in fast communication mode</param>
        /// <param name="configurationModePeriod">Amount of time in hours during witch the SND_UD command in CNF mode works in fast communication mode</param>
        /// <param name="controlModePeriod">Amount of time in hours during witch the SND_UD command in CON mode works in fast communication mode</param>
        public RadioFastAccess(byte verificationModePeriod, byte configurationModePeriod, byte controlModePeriod)
        {
            this.VerificationModePeriod = verificationModePeriod;
            this.ConfigurationModePeriod = configurationModePeriod;
            this.ControlModePeriod = controlModePeriod;
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static RadioFastAccess Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The throwaway instance only supplies DataLength (3). Index plus three must fit in
            // the array, and a negative index is rejected.
            if (index < 0 || encodedData.Length < index + ((IRegister)(new RadioFastAccess(0, 0, 0))).DataLength)
                throw new ArgumentException(nameof(index));

            // Bytes are taken as they are. Per the class summary, a zero counter means the
            // matching mode is not in fast communication.
            var verificationModePeriod = encodedData[index];
            var configurationModePeriod = encodedData[index + 1];
            var controlModePeriod = encodedData[index + 2];
            return new RadioFastAccess(verificationModePeriod, configurationModePeriod, controlModePeriod);
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            // Encode writes the counters in the same order Decode reads them, so an encoded
            // register decodes to equal values. Reordering either side alone would swap modes
            // without any error.
            destination[index] = this.VerificationModePeriod;
            destination[index + 1] = this.ConfigurationModePeriod;
            destination[index + 2] = this.ControlModePeriod;
        }
    }
}
