namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers {
    using System;
    using AT.Communication.Registers;
    using Data;

    /// <summary>
    /// Defines register read-only containing signal from detectors.
    /// </summary>
    public class DetectorsIntantageousValues : Register<DetectorsIntantageousValuesData> {

        #region IRegister Members

        /// <summary>
        /// Gets register data length.
        /// </summary>
        public override Byte Length {
            get
            {
                return 6;
            }
            // Assignments are ignored; the length is fixed at 6.
            set
            {

            }
        }

        /// <summary>
        /// Gets register number.
        /// </summary>
        public override Byte Number {
            get {
                return 0x40;
            }
        }

        /// <summary>
        /// Gets value indicating if register is read only.
        /// </summary>
        public override Boolean IsReadOnly {
            get {
                return true;
            }
        }

        /// <summary>
        /// Converts raw data to value.
        /// </summary>
        /// <param name="data">Array containing raw data to convert.</param>
        /// <returns>Converted value.</returns>
        protected override DetectorsIntantageousValuesData OnDecode(Byte[] data) {
            // One byte per detector signal, taken in data order 0 to 5 into the properties below.
            // data must hold at least 6 bytes.
            return new DetectorsIntantageousValuesData {
                Det10Signal = data[0],
                Det21Signal = data[1],
                Det32Signal = data[2],
                Det13Signal = data[3],
                Det24Signal = data[4],
                Det35Signal = data[5]
            };
        }

        /// <summary>
        /// Converts value to raw data.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Raw data.</returns>
        protected override Byte[] OnEncode(AT_Wmbus_16_1.Registers.Data.DetectorsIntantageousValuesData value) {
            // Read-only register, so writing detector values is not supported.
            throw new NotSupportedException();
        }

        #endregion

    }
}
