/*
 * Wraps a four-byte self-test result as a signed 32-bit word. Bit 0 is exposed as IsQuartzDamaged.
 * Decode and Encode move the whole word, so bits other than bit 0 are kept as received.
 */
using AT.Communication.Devices.MiveTro.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// Wynik autotestu urządzenia.
    /// </summary>
    public class EeAutotest : IRegister {
        /// <summary>
        /// Mask for bit 0, the only bit this class names.
        /// </summary>
        private const int IsQuartzDamagedFlag = 0x01;

        #region Implementation of IRegister

        int IRegister.DataLength {
            get { return 4; }
        }

        Registers.Enums.Register IRegister.Register {
            get { return Registers.Enums.Register.EeAutotest; }
        }
        #endregion

        #region Properties

        public int Value {
            get;
            private set;
        }

        /// <summary>
        /// Tests only bit 0. For example, Value 0x03 gives true and Value 0x02 gives false.
        /// </summary>
        public bool IsQuartzDamaged {
            get { return (Value & IsQuartzDamagedFlag) > 0;}
        }
        #endregion

        public EeAutotest(int value) {
            this.Value = value;
        }

        /// <summary>
        /// Sets only bit 0, and every other bit is zero. So new EeAutotest(true).Value is 1.
        /// </summary>
        public EeAutotest(bool isQuartzDamaged) {
            this.Value = isQuartzDamaged ? IsQuartzDamagedFlag : 0;
        }

        #region public static EeAutotest Decode(byte[] encodedData, int index)

        public static EeAutotest Decode(byte[] encodedData, int index) {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            if (index < 0 || encodedData.Length < index + 4)
                throw new ArgumentException("index");

            // Reads signed, so a word with the top bit set gives a negative Value. IsQuartzDamaged
            // still reads bit 0 correctly because the mask isolates it.
            return new EeAutotest(encodedData.ToInt32(index, true));
        }
        #endregion

        #region public void Encode(byte[] destination, int index)

        public void Encode(byte[] destination, int index) {
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (index < 0 || destination.Length < index + 4)
                throw new ArgumentException("index");

            BitConverterExtension.GetBytes(this.Value, true, destination, index);
        }
        #endregion
    }
}
