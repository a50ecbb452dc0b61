/*
 * Decodes a clock-calibration register from a device buffer. Decode reads one byte and splits it
 * into a sign and an hour count. Encode throws NotSupportedException, so the object can be read
 * but not written back.
 */
using AT.Communication.Devices.MiveTro.Registers;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    public class ClockCalibration : IRegister {
        int IRegister.DataLength {
            get {
                return 4;
            }
        }

        Registers.Enums.Register IRegister.Register {
            get {
                return Registers.Enums.Register.ClockCalibration;
            }
        }

        /// <summary>
        /// When built by Decode this is only -1 or +1, taken from the top bit of the byte. The
        /// constructor accepts any sbyte.
        /// </summary>
        public sbyte Value {
            get;
            private set;
        }

        /// <summary>
        /// Czas (h) w dobie w którym zegar nie jest kalibrowany.
        /// Od 0 do 23 = automatyczny zegar.
        /// Od 25 do 50 = manualny zegar.
        /// </summary>
        public byte Hours {
            get;
            private set;
        }

        public ClockCalibration(sbyte value, byte hours) {
            this.Value = value;
            this.Hours = hours;
        }

        public static ClockCalibration Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException("index");

            // Only byte index + 1 is read. For 0x85 the top bit is set, so value is -1, and hours
            // is 0x85 & 0x7F = 5.
            byte mostSignificantByte = encodedData[index + 1];
            sbyte value = ((mostSignificantByte & 0x80) != 0) ? (sbyte)-1 : (sbyte)1;
            byte hours = (byte)(mostSignificantByte & 0x7F);

            return new ClockCalibration(value, hours);
        }

        /// <summary>
        /// Always throws, so writing this register through IRegister fails.
        /// </summary>
        public void Encode(byte[] destination, int index) {
            throw new NotSupportedException();
        }
    }
}
