using System;

using AT.Communication.Devices.MiveTro.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// SettingsMode - determines the composition of equipment data which is to be sent in the second mode
    /// of the second level (Configuration mode). Content could be selected either by service
    /// tool software or by OMS server; values of User_VIFE elements. Detailed description of elements can be found in Equipment data
    /// (Chapter 3).
    /// </summary>
    public class SettingMode {

        /// <summary>
        /// First element of User_Mode
        /// </summary>
        public Count1 Count1 { get; }
        /// <summary>
        /// Second element of User_Mode
        /// </summary>
        public Count23 Count2 { get; }
        /// <summary>
        /// Third element of User_Mode
        /// </summary>
        public Count23 Count3 { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="count1">First element of User_Mode</param>
        /// <param name="count2">Second element of User_Mode</param>
        /// <param name="count3">Third element of User_Mode</param>
        public SettingMode(Count1 count1, Count23 count2, Count23 count3)
        {
            this.Count1 = count1;
            this.Count2 = count2;
            this.Count3 = count3;
        }
        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static SettingMode Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // Two bytes. The type does not implement IRegister, so the length is a literal.
            if (index < 0 || encodedData.Length < index + 2)
                throw new ArgumentException(nameof(index));
            // Byte 0 holds Count1 in bits 0 to 4 and Count3's low two bits in 6 and 7. Byte 1
            // holds Count2 in bits 0 to 4 and Count3's high two bits in 6 and 7. Bit 5 is ignored
            // in both bytes.
            var count1 = encodedData[index] & 0b00011111;
            var count2 = (Count23)(encodedData[index + 1] & 0b00011111);
            // Count3 is rebuilt from two halves. Count3 = 9 (0b1001) is stored as 01 in byte 0 and
            // 10 in byte 1, so 1 | 8 gives 9.
            var count3 = (Count23)((encodedData[index + 0] >> 6) |
                              ((encodedData[index + 1] & 0b11000000) >> 4));
            return new SettingMode((Count1)count1, count2, count3);
        }
        /// <summary>
        /// Encode register to bytes
        /// </summary>
        /// <param name="destination">target of data</param>
        /// <param name="index">starting index</param>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 2)
                throw new ArgumentException(nameof(index));
            // Count1 and Count2 are masked to five bits (0 to 31) and Count3 to four bits (0 to
            // 15). Larger enum values lose their upper bits.
            destination[index] = (byte)(((byte)this.Count1 & 0b00011111) | (((byte)this.Count3 & 0b00000011) << 6));
            // Count3 bits 2 and 3 move to bits 6 and 7. Bit 5 of both bytes is always written as
            // 0.
            destination[index + 1] = (byte)(((byte)this.Count2 & 0b00011111) | (((byte)this.Count3 & 0b00001100) << 4));
        }
    }
}
