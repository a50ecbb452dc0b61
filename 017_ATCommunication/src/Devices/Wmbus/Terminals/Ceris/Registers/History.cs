/*
 * Converts a 112-byte read-only register block into a Data.History object and back, packing the
 * fields at the bit level with the most significant bit first. The block holds two tables of 56
 * bytes each. Each table has twelve 18-bit RHM values (27 bytes), then twelve 9-bit TLHM values
 * (14 bytes, four bits of which the decoder skips), then twelve 10-bit THSHM values (15 bytes).
 * OnDecode and OnEncode visit the same offsets in the same order, and the register number depends
 * on the flag given at construction.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
    /// <summary>
    /// Register number and length are fixed by the class; a caller only chooses the spontaneous
    /// flag when constructing it.
    /// </summary>
    public class History : Register<Data.History>, ICanBeSpontaneous
    {

    /// <summary>
    /// Leaves IsSpontaneous false, so Number reports 161.
    /// </summary>
    public History()
    {
    }

    /// <summary>
    /// The private setter fixes the flag for the life of the instance; it selects register number
    /// 177 when true and 161 when false.
    /// </summary>
    public History(bool isSpontaneous)
    {
      this.IsSpontaneous = isSpontaneous;
    }

    /// <summary>
    /// The register reports itself as read-only to the base class, yet OnEncode can still build a
    /// full 112-byte image.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        return true;
      }
    }

    public bool IsSpontaneous { get; private set; }

    /// <summary>
    /// Fixed at 112 bytes, which is 2 tables of (27 + 14 + 15) bytes. OnDecode rejects shorter
    /// input and OnEncode sizes its output from this value.
    /// </summary>
    public override byte Length
    {
      get
      {
        return 112;
      }

      // Assignments are ignored, so the length stays 112 whatever a caller sets.
      set
      {

      }
    }

    public override byte Number
    {
      get
      {
        // Example: new History(true).Number is 177, and new History() gives 161.
        return (byte) (this.IsSpontaneous ? 177 : 161);
      }
    }

    /// <summary>
    /// Reads every field at a fixed offset in wire order. Input longer than 112 bytes is accepted,
    /// and anything past index 111 is ignored.
    /// </summary>
    protected override Data.History OnDecode(byte[] rawBytes)
    {
      // Without this guard, a buffer shorter than 112 bytes would fail with
      // IndexOutOfRangeException part way through the fixed-index reads below.
      if (rawBytes.Length < Length)
      {
        throw new ArgumentOutOfRangeException(nameof(rawBytes));
      }

      var history = new Data.History();

      // One scratch buffer is reused for every field. RHM values use bytes[1..3] with bytes[0]
      // zero. The 9- and 10-bit fields set only bytes[0..1], and bytes[2..3] keep whatever the
      // last RHM read left there.
      var bytes = new byte[4];
      // bytes[0] must be zero while RHM values are assembled, so the top byte of each 32-bit
      // result stays empty.
      bytes[0] = 0;
      bytes[1] = rawBytes[0];
      bytes[2] = rawBytes[1];
      // Each RHM field spans parts of three bytes. The masks keep only this field's bits, and the
      // shift after conversion drops the unused low bits.
      bytes[3] = (byte) (rawBytes[2] & 0xC0);

      // Worked example: bytes AA F3 and a third byte whose top two bits are 01 give 0x00AAF340 >>
      // 6 = 0x2ABCD, which is the value OnEncode writes as those same bits.
      history.RHM1 = BitConverterExtension.ToUInt32(bytes, 0, false) >> 6;

      // RHM2 starts at bit 2 of byte 2 and takes 6 + 8 + 4 bits, so the result is shifted right by
      // 4.
      bytes[1] = (byte) (rawBytes[2] & 0x3F);
      bytes[2] = rawBytes[3];
      bytes[3] = (byte) (rawBytes[4] & 0xF0);
      // The masks on both ends matter: without & 0x3F the last two bits of RHM1 would become the
      // top of RHM2.
      history.RHM2 = BitConverterExtension.ToUInt32(bytes) >> 4;

      bytes[1] = (byte) (rawBytes[4] & 0xF);
      bytes[2] = rawBytes[5];
      bytes[3] = (byte) (rawBytes[6] & 0xFC);
      // RHM3 takes 4 + 8 + 6 bits and is shifted right by 2.
      history.RHM3 = BitConverterExtension.ToUInt32(bytes) >> 2;

      bytes[1] = (byte) (rawBytes[6] & 0x3);
      bytes[2] = rawBytes[7];
      bytes[3] = rawBytes[8];
      // RHM4 ends exactly at the end of byte 8, so no shift is needed; four 18-bit fields fill
      // nine bytes (72 bits).
      history.RHM4 = BitConverterExtension.ToUInt32(bytes);

      // The same nine-byte pattern repeats for RHM5-8 in bytes 9-17 and for RHM9-12 in bytes
      // 18-26.
      bytes[1] = rawBytes[9];
      bytes[2] = rawBytes[10];
      bytes[3] = (byte) (rawBytes[11] & 0xC0);

      history.RHM5 = BitConverterExtension.ToUInt32(bytes) >> 6;

      bytes[1] = (byte) (rawBytes[11] & 0x3F);
      bytes[2] = rawBytes[12];
      bytes[3] = (byte) (rawBytes[13] & 0xF0);
      history.RHM6 = BitConverterExtension.ToUInt32(bytes) >> 4;

      bytes[1] = (byte) (rawBytes[13] & 0xF);
      bytes[2] = rawBytes[14];
      bytes[3] = (byte) (rawBytes[15] & 0xFC);
      history.RHM7 = BitConverterExtension.ToUInt32(bytes) >> 2;

      bytes[1] = (byte) (rawBytes[15] & 0x3);
      bytes[2] = rawBytes[16];
      bytes[3] = rawBytes[17];
      history.RHM8 = BitConverterExtension.ToUInt32(bytes);

      bytes[1] = rawBytes[18];
      bytes[2] = rawBytes[19];
      bytes[3] = (byte) (rawBytes[20] & 0xC0);

      history.RHM9 = BitConverterExtension.ToUInt32(bytes) >> 6;

      bytes[1] = (byte) (rawBytes[20] & 0x3F);
      bytes[2] = rawBytes[21];
      bytes[3] = (byte) (rawBytes[22] & 0xF0);
      history.RHM10 = BitConverterExtension.ToUInt32(bytes) >> 4;

      bytes[1] = (byte) (rawBytes[22] & 0xF);
      bytes[2] = rawBytes[23];
      bytes[3] = (byte) (rawBytes[24] & 0xFC);
      history.RHM11 = BitConverterExtension.ToUInt32(bytes) >> 2;

      bytes[1] = (byte) (rawBytes[24] & 0x3);
      bytes[2] = rawBytes[25];
      bytes[3] = rawBytes[26];
      history.RHM12 = BitConverterExtension.ToUInt32(bytes);

      // TLHM fields are 9 bits wide, eight of them per nine bytes. Each field starts one bit
      // further right than the last, which is why the shift counts fall 7, 6, 5 and so on down to
      // 0.
      bytes[0] = rawBytes[27];
      bytes[1] = (byte) (rawBytes[28] & 0x80);
      // Example: byte 27 = 0xAA and byte 28 = 0x80, read high byte first as the encoder writes
      // them, give 0xAA80 >> 7 = 0x155 (341); the largest 9-bit value is 511.
      history.TLHM1 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 7);

      bytes[0] = (byte) (rawBytes[28] & 0x7F);
      bytes[1] = (byte) (rawBytes[29] & 0xC0);
      history.TLHM2 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[29] & 0x3F);
      bytes[1] = (byte) (rawBytes[30] & 0xE0);
      history.TLHM3 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 5);

      bytes[0] = (byte) (rawBytes[30] & 0x1F);
      bytes[1] = (byte) (rawBytes[31] & 0xF0);
      history.TLHM4 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      bytes[0] = (byte) (rawBytes[31] & 0xF);
      bytes[1] = (byte) (rawBytes[32] & 0xF8);
      history.TLHM5 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 3);

      bytes[0] = (byte) (rawBytes[32] & 0x7);
      bytes[1] = (byte) (rawBytes[33] & 0xFC);
      history.TLHM6 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[33] & 0x3);
      bytes[1] = (byte) (rawBytes[34] & 0xFE);
      // TLHM7 takes the low 2 bits of byte 33 and the top 7 of byte 34, and its shift of 1 drops
      // byte 34's last bit, which belongs to TLHM8.
      history.TLHM7 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 1);

      bytes[0] = (byte)(rawBytes[34] & 0x1);
      bytes[1] = rawBytes[35];
      // TLHM8 ends at the end of byte 35, so the pattern restarts at a byte boundary for TLHM9.
      history.TLHM8 = BitConverterExtension.ToUInt16(bytes);

      bytes[0] = rawBytes[36];
      bytes[1] = (byte) (rawBytes[37] & 0x80);
      history.TLHM9 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 7);

      bytes[0] = (byte) (rawBytes[37] & 0x7F);
      bytes[1] = (byte) (rawBytes[38] & 0xC0);
      history.TLHM10 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[38] & 0x3F);
      bytes[1] = (byte) (rawBytes[39] & 0xE0);
      history.TLHM11 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 5);
      
      bytes[0] = (byte) (rawBytes[39] & 0x1F);
      bytes[1] = (byte) (rawBytes[40] & 0xF0);
      // TLHM12 ends after the top nibble of byte 40; the low nibble of byte 40 is not read here.
      history.TLHM12 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      // THSHM fields are 10 bits wide, four per five bytes, with shifts of 6, 4, 2 and 0;
      // THSHM1-12 cover bytes 41-55.
      bytes[0] = rawBytes[41];
      bytes[1] = (byte) (rawBytes[42] & 0xC0);
      history.THSHM1 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[42] & 0x3F);
      bytes[1] = (byte) (rawBytes[43] & 0xF0);
      history.THSHM2 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      bytes[0] = (byte) (rawBytes[43] & 0xF);
      bytes[1] = (byte) (rawBytes[44] & 0xFC);
      history.THSHM3 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[44] & 0x3);
      bytes[1] = rawBytes[45];
      // THSHM4 takes the low 2 bits of byte 44 and all of byte 45, so no shift is needed.
      history.THSHM4 = BitConverterExtension.ToUInt16(bytes);

      bytes[0] = rawBytes[46];
      bytes[1] = (byte) (rawBytes[47] & 0xC0);
      history.THSHM5 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[47] & 0x3F);
      bytes[1] = (byte) (rawBytes[48] & 0xF0);
      history.THSHM6 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      bytes[0] = (byte) (rawBytes[48] & 0xF);
      bytes[1] = (byte) (rawBytes[49] & 0xFC);
      history.THSHM7 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[49] & 0x3);
      bytes[1] = rawBytes[50];
      history.THSHM8 = BitConverterExtension.ToUInt16(bytes);

      bytes[0] = rawBytes[51];
      bytes[1] = (byte) (rawBytes[52] & 0xC0);
      history.THSHM9 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[52] & 0x3F);
      bytes[1] = (byte) (rawBytes[53] & 0xF0);
      history.THSHM10 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      bytes[0] = (byte) (rawBytes[53] & 0xF);
      bytes[1] = (byte) (rawBytes[54] & 0xFC);
      history.THSHM11 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[54] & 0x3);
      bytes[1] = rawBytes[55];
      history.THSHM12 = BitConverterExtension.ToUInt16(bytes);

      //second table
      bytes[0] = 0;
      // bytes[0] was zeroed again just above because the 9- and 10-bit fields wrote into it; a
      // leftover value there would add a stray top byte to RHM13. RHM13-24 repeat the first
      // table's layout in bytes 56-82.
      bytes[1] = rawBytes[56];
      bytes[2] = rawBytes[57];
      bytes[3] = (byte) (rawBytes[58] & 0xC0);

      history.RHM13 = BitConverterExtension.ToUInt32(bytes) >> 6;

      bytes[1] = (byte) (rawBytes[58] & 0x3F);
      bytes[2] = rawBytes[59];
      bytes[3] = (byte) (rawBytes[60] & 0xF0);
      history.RHM14 = BitConverterExtension.ToUInt32(bytes) >> 4;

      bytes[1] = (byte) (rawBytes[60] & 0xF);
      bytes[2] = rawBytes[61];
      bytes[3] = (byte) (rawBytes[62] & 0xFC);
      history.RHM15 = BitConverterExtension.ToUInt32(bytes) >> 2;

      bytes[1] = (byte) (rawBytes[62] & 0x3);
      bytes[2] = rawBytes[63];
      bytes[3] = rawBytes[64];
      history.RHM16 = BitConverterExtension.ToUInt32(bytes);

      bytes[1] = rawBytes[65];
      bytes[2] = rawBytes[66];
      bytes[3] = (byte) (rawBytes[67] & 0xC0);

      history.RHM17 = BitConverterExtension.ToUInt32(bytes) >> 6;

      bytes[1] = (byte) (rawBytes[67] & 0x3F);
      bytes[2] = rawBytes[68];
      bytes[3] = (byte) (rawBytes[69] & 0xF0);
      history.RHM18 = BitConverterExtension.ToUInt32(bytes) >> 4;

      bytes[1] = (byte) (rawBytes[69] & 0xF);
      bytes[2] = rawBytes[70];
      bytes[3] = (byte) (rawBytes[71] & 0xFC);
      history.RHM19 = BitConverterExtension.ToUInt32(bytes) >> 2;

      bytes[1] = (byte) (rawBytes[71] & 0x3);
      bytes[2] = rawBytes[72];
      bytes[3] = rawBytes[73];
      history.RHM20 = BitConverterExtension.ToUInt32(bytes);

      bytes[1] = rawBytes[74];
      bytes[2] = rawBytes[75];
      bytes[3] = (byte) (rawBytes[76] & 0xC0);

      history.RHM21 = BitConverterExtension.ToUInt32(bytes) >> 6;

      bytes[1] = (byte) (rawBytes[76] & 0x3F);
      bytes[2] = rawBytes[77];
      bytes[3] = (byte) (rawBytes[78] & 0xF0);
      history.RHM22 = BitConverterExtension.ToUInt32(bytes) >> 4;

      bytes[1] = (byte) (rawBytes[78] & 0xF);
      bytes[2] = rawBytes[79];
      bytes[3] = (byte) (rawBytes[80] & 0xFC);
      history.RHM23 = BitConverterExtension.ToUInt32(bytes) >> 2;

      bytes[1] = (byte) (rawBytes[80] & 0x3);
      bytes[2] = rawBytes[81];
      bytes[3] = rawBytes[82];

      history.RHM24 = BitConverterExtension.ToUInt32(bytes);

      // The second TLHM run starts at the low nibble of byte 83, at the same bit position TLHM5
      // had in the first table. The top nibble of byte 83 is not read, and TLHM13 takes 4 + 5
      // bits, shifted right by 3.
      bytes[0] = (byte) (rawBytes[83] & 0xF);
      bytes[1] = (byte) (rawBytes[84] & 0xF8);
      history.TLHM13 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 3);

      bytes[0] = (byte) (rawBytes[84] & 0x7);
      bytes[1] = (byte) (rawBytes[85] & 0xFC);
      history.TLHM14 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[85] & 0x3);
      bytes[1] = (byte) (rawBytes[86] & 0xFE);
      history.TLHM15 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 1);

      bytes[0] = (byte) (rawBytes[86] & 0x1);
      bytes[1] = rawBytes[87];
      // TLHM16 ends at the end of byte 87, so TLHM17-24 use the full nine-byte pattern in bytes
      // 88-96.
      history.TLHM16 = BitConverterExtension.ToUInt16(bytes);

      bytes[0] = rawBytes[88];
      bytes[1] = (byte) (rawBytes[89] & 0x80);
      history.TLHM17 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 7);

      bytes[0] = (byte) (rawBytes[89] & 0x7F);
      bytes[1] = (byte) (rawBytes[90] & 0xC0);
      history.TLHM18 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[90] & 0x3F);
      bytes[1] = (byte) (rawBytes[91] & 0xE0);
      history.TLHM19 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 5);

      bytes[0] = (byte) (rawBytes[91] & 0x1F);
      bytes[1] = (byte) (rawBytes[92] & 0xF0);
      history.TLHM20 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      bytes[0] = (byte) (rawBytes[92] & 0xF);
      bytes[1] = (byte) (rawBytes[93] & 0xF8);
      history.TLHM21 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 3);

      bytes[0] = (byte) (rawBytes[93] & 0x7);
      bytes[1] = (byte) (rawBytes[94] & 0xFC);
      history.TLHM22 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[94] & 0x3);
      bytes[1] = (byte) (rawBytes[95] & 0xFE);
      history.TLHM23 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 1);

      bytes[0] = (byte) (rawBytes[95] & 0x1);
      bytes[1] = rawBytes[96];
      history.TLHM24 = BitConverterExtension.ToUInt16(bytes);

      bytes[0] = rawBytes[97];
      bytes[1] = (byte) (rawBytes[98] & 0xC0);
      // THSHM13-24 repeat the first table's 10-bit layout in bytes 97-111, ending exactly on the
      // last of the 112 bytes.
      history.THSHM13 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[98] & 0x3F);
      bytes[1] = (byte) (rawBytes[99] & 0xF0);
      history.THSHM14 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      bytes[0] = (byte) (rawBytes[99] & 0xF);
      bytes[1] = (byte) (rawBytes[100] & 0xFC);
      history.THSHM15 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[100] & 0x3);
      bytes[1] = rawBytes[101];
      history.THSHM16 = BitConverterExtension.ToUInt16(bytes);

      bytes[0] = rawBytes[102];
      bytes[1] = (byte) (rawBytes[103] & 0xC0);
      history.THSHM17 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[103] & 0x3F);
      bytes[1] = (byte) (rawBytes[104] & 0xF0);
      history.THSHM18 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      bytes[0] = (byte) (rawBytes[104] & 0xF);
      bytes[1] = (byte) (rawBytes[105] & 0xFC);
      history.THSHM19 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[105] & 0x3);
      bytes[1] = rawBytes[106];
      history.THSHM20 = BitConverterExtension.ToUInt16(bytes);

      bytes[0] = rawBytes[107];
      bytes[1] = (byte) (rawBytes[108] & 0xC0);
      history.THSHM21 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 6);

      bytes[0] = (byte) (rawBytes[108] & 0x3F);
      bytes[1] = (byte) (rawBytes[109] & 0xF0);
      history.THSHM22 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 4);

      bytes[0] = (byte) (rawBytes[109] & 0xF);
      bytes[1] = (byte) (rawBytes[110] & 0xFC);
      history.THSHM23 = (ushort) (BitConverterExtension.ToUInt16(bytes) >> 2);

      bytes[0] = (byte) (rawBytes[110] & 0x3);
      bytes[1] = rawBytes[111];
      history.THSHM24 = BitConverterExtension.ToUInt16(bytes);

      return history;
    }

    /// <summary>
    /// Writes every field into a new 112-byte array using the bit layout OnDecode reads. Each value
    /// is shifted and then cast to byte, so only the bits within the field width survive. An RHM
    /// value above 0x3FFFF, a TLHM value above 511 or a THSHM value above 1023 loses its upper
    /// bits.
    /// </summary>
    protected override byte[] OnEncode(Data.History value)
    {
      // Sized from Length, so the output is always 112 bytes, and each of its bytes is assigned
      // below.
      var rawBytes = new byte[Length];

      // Example: RHM1 = 0x2ABCD gives byte 0 = 0xAA (bits 17-10) and byte 1 = 0xF3 (bits 9-2).
      rawBytes[0] = (byte) (value.RHM1 >> 10);
      rawBytes[1] = (byte) (value.RHM1 >> 2);
      // The low 2 bits of RHM1 go to the top of byte 2, and the top 6 bits of RHM2 fill the rest.
      // The mask keeps RHM2's bits above 17 from overwriting RHM1's.
      rawBytes[2] = (byte) ((value.RHM1 << 6) | ((value.RHM2 >> 12) & 0x3F));
      rawBytes[3] = (byte) (value.RHM2 >> 4);
      rawBytes[4] = (byte) ((value.RHM2 << 4) | ((value.RHM3 >> 14) & 0xF));
      rawBytes[5] = (byte) (value.RHM3 >> 6);
      rawBytes[6] = (byte) ((value.RHM3 << 2) | ((value.RHM4 >> 16) & 0x3));
      rawBytes[7] = (byte) (value.RHM4 >> 8);
      // The low byte of RHM4 closes the first nine-byte group; RHM5-12 repeat the pattern at bytes
      // 9 and 18.
      rawBytes[8] = (byte) value.RHM4;

      rawBytes[9] = (byte) (value.RHM5 >> 10);
      rawBytes[10] = (byte) (value.RHM5 >> 2);
      rawBytes[11] = (byte) ((value.RHM5 << 6) | ((value.RHM6 >> 12) & 0x3F));
      rawBytes[12] = (byte) (value.RHM6 >> 4);
      rawBytes[13] = (byte) ((value.RHM6 << 4) | ((value.RHM7 >> 14) & 0xF));
      rawBytes[14] = (byte) (value.RHM7 >> 6);
      rawBytes[15] = (byte) ((value.RHM7 << 2) | ((value.RHM8 >> 16) & 0x3));
      rawBytes[16] = (byte) (value.RHM8 >> 8);
      rawBytes[17] = (byte) value.RHM8;

      rawBytes[18] = (byte) (value.RHM9 >> 10);
      rawBytes[19] = (byte) (value.RHM9 >> 2);
      rawBytes[20] = (byte) ((value.RHM9 << 6) | ((value.RHM10 >> 12) & 0x3F));
      rawBytes[21] = (byte) (value.RHM10 >> 4);
      rawBytes[22] = (byte) ((value.RHM10 << 4) | ((value.RHM11 >> 14) & 0xF));
      rawBytes[23] = (byte) (value.RHM11 >> 6);
      rawBytes[24] = (byte) ((value.RHM11 << 2) | ((value.RHM12 >> 16) & 0x3));
      rawBytes[25] = (byte) (value.RHM12 >> 8);
      rawBytes[26] = (byte) value.RHM12;

      // Byte 27 holds bits 8-1 of TLHM1. Byte 28 holds its bit 0 followed by the top 7 bits of
      // TLHM2, and each later byte gives one more bit to the next field.
      rawBytes[27] = (byte) (value.TLHM1 >> 1);
      rawBytes[28] = (byte) ((value.TLHM1 << 7) | ((value.TLHM2 >> 2) & 0x7F));
      rawBytes[29] = (byte) ((value.TLHM2 << 6) | ((value.TLHM3 >> 3) & 0x3F));
      rawBytes[30] = (byte) ((value.TLHM3 << 5) | ((value.TLHM4 >> 4) & 0x1F));
      rawBytes[31] = (byte) ((value.TLHM4 << 4) | ((value.TLHM5 >> 5) & 0xF));
      rawBytes[32] = (byte) ((value.TLHM5 << 3) | ((value.TLHM6 >> 6) & 0x7));
      rawBytes[33] = (byte) ((value.TLHM6 << 2) | ((value.TLHM7 >> 7) & 0x3));
      rawBytes[34] = (byte) ((value.TLHM7 << 1) | ((value.TLHM8 >> 8) & 0x1));
      rawBytes[35] = (byte) value.TLHM8;

      rawBytes[36] = (byte) (value.TLHM9 >> 1);
      rawBytes[37] = (byte) ((value.TLHM9 << 7) | ((value.TLHM10 >> 2) & 0x7F));
      rawBytes[38] = (byte) ((value.TLHM10 << 6) | ((value.TLHM11 >> 3) & 0x3F));
      rawBytes[39] = (byte) ((value.TLHM11 << 5) | ((value.TLHM12 >> 4) & 0x1F));
      // The low nibble of byte 40 carries the top four bits of TLHM13, a second-table field.
      rawBytes[40] = (byte) ((value.TLHM12 << 4) | ((value.TLHM13 >> 5) & 0xF));

      // THSHM1-12 are packed as 10-bit values, four per five bytes, in bytes 41-55.
      rawBytes[41] = (byte) (value.THSHM1 >> 2);
      rawBytes[42] = (byte) ((value.THSHM1 << 6) | ((value.THSHM2 >> 4) & 0x3F));
      rawBytes[43] = (byte) ((value.THSHM2 << 4) | ((value.THSHM3 >> 6) & 0xF));
      rawBytes[44] = (byte) ((value.THSHM3 << 2) | ((value.THSHM4 >> 8) & 0x3));
      rawBytes[45] = (byte) value.THSHM4;

      rawBytes[46] = (byte) (value.THSHM5 >> 2);
      rawBytes[47] = (byte) ((value.THSHM5 << 6) | ((value.THSHM6 >> 4) & 0x3F));
      rawBytes[48] = (byte) ((value.THSHM6 << 4) | ((value.THSHM7 >> 6) & 0xF));
      rawBytes[49] = (byte) ((value.THSHM7 << 2) | ((value.THSHM8 >> 8) & 0x3));
      rawBytes[50] = (byte) value.THSHM8;

      rawBytes[51] = (byte) (value.THSHM9 >> 2);
      rawBytes[52] = (byte) ((value.THSHM9 << 6) | ((value.THSHM10 >> 4) & 0x3F));
      rawBytes[53] = (byte) ((value.THSHM10 << 4) | ((value.THSHM11 >> 6) & 0xF));
      rawBytes[54] = (byte) ((value.THSHM11 << 2) | ((value.THSHM12 >> 8) & 0x3));
      rawBytes[55] = (byte) value.THSHM12;

      //second table
      rawBytes[56] = (byte) (value.RHM13 >> 10);
      // The second table starts at byte 56, with RHM13-24 in the same 27-byte layout as RHM1-12.
      rawBytes[57] = (byte) (value.RHM13 >> 2);
      rawBytes[58] = (byte) ((value.RHM13 << 6) | ((value.RHM14 >> 12) & 0x3F));
      rawBytes[59] = (byte) (value.RHM14 >> 4);
      rawBytes[60] = (byte) ((value.RHM14 << 4) | ((value.RHM15 >> 14) & 0xF));
      rawBytes[61] = (byte) (value.RHM15 >> 6);
      rawBytes[62] = (byte) ((value.RHM15 << 2) | ((value.RHM16 >> 16) & 0x3));
      rawBytes[63] = (byte) (value.RHM16 >> 8);
      rawBytes[64] = (byte) value.RHM16;

      rawBytes[65] = (byte) (value.RHM17 >> 10);
      rawBytes[66] = (byte) (value.RHM17 >> 2);
      rawBytes[67] = (byte) ((value.RHM17 << 6) | ((value.RHM18 >> 12) & 0x3F));
      rawBytes[68] = (byte) (value.RHM18 >> 4);
      rawBytes[69] = (byte) ((value.RHM18 << 4) | ((value.RHM19 >> 14) & 0xF));
      rawBytes[70] = (byte) (value.RHM19 >> 6);
      rawBytes[71] = (byte) ((value.RHM19 << 2) | ((value.RHM20 >> 16) & 0x3));
      rawBytes[72] = (byte) (value.RHM20 >> 8);
      rawBytes[73] = (byte) value.RHM20;

      rawBytes[74] = (byte) (value.RHM21 >> 10);
      rawBytes[75] = (byte) (value.RHM21 >> 2);
      rawBytes[76] = (byte) ((value.RHM21 << 6) | ((value.RHM22 >> 12) & 0x3F));
      rawBytes[77] = (byte) (value.RHM22 >> 4);
      rawBytes[78] = (byte) ((value.RHM22 << 4) | ((value.RHM23 >> 14) & 0xF));
      rawBytes[79] = (byte) (value.RHM23 >> 6);
      rawBytes[80] = (byte) ((value.RHM23 << 2) | ((value.RHM24 >> 16) & 0x3));
      rawBytes[81] = (byte) (value.RHM24 >> 8);
      rawBytes[82] = (byte) value.RHM24;

      // Byte 83 uses the same expression as byte 40. Its high nibble holds the low four bits of
      // TLHM12, and its low nibble holds the top four bits of TLHM13, where OnDecode reads them.
      rawBytes[83] = (byte) ((value.TLHM12 << 4) | ((value.TLHM13 >> 5) & 0xF));
      rawBytes[84] = (byte) ((value.TLHM13 << 3) | ((value.TLHM14 >> 6) & 0x7));
      rawBytes[85] = (byte) ((value.TLHM14 << 2) | ((value.TLHM15 >> 7) & 0x3));
      rawBytes[86] = (byte) ((value.TLHM15 << 1) | ((value.TLHM16 >> 8) & 0x1));
      rawBytes[87] = (byte) value.TLHM16;

      // TLHM17-24 fill bytes 88-96 with the full nine-byte, eight-field pattern.
      rawBytes[88] = (byte) (value.TLHM17 >> 1);
      rawBytes[89] = (byte) ((value.TLHM17 << 7) | ((value.TLHM18 >> 2) & 0x7F));
      rawBytes[90] = (byte) ((value.TLHM18 << 6) | ((value.TLHM19 >> 3) & 0x3F));
      rawBytes[91] = (byte) ((value.TLHM19 << 5) | ((value.TLHM20 >> 4) & 0x1F));
      rawBytes[92] = (byte) ((value.TLHM20 << 4) | ((value.TLHM21 >> 5) & 0xF));
      rawBytes[93] = (byte) ((value.TLHM21 << 3) | ((value.TLHM22 >> 6) & 0x7));
      rawBytes[94] = (byte) ((value.TLHM22 << 2) | ((value.TLHM23 >> 7) & 0x3));
      rawBytes[95] = (byte) ((value.TLHM23 << 1) | ((value.TLHM24 >> 8) & 0x1));
      rawBytes[96] = (byte) value.TLHM24;

      // THSHM13-24 fill bytes 97-111, ending on the last byte of the buffer.
      rawBytes[97] = (byte) (value.THSHM13 >> 2);
      rawBytes[98] = (byte) ((value.THSHM13 << 6) | ((value.THSHM14 >> 4) & 0x3F));
      rawBytes[99] = (byte) ((value.THSHM14 << 4) | ((value.THSHM15 >> 6) & 0xF));
      rawBytes[100] = (byte) ((value.THSHM15 << 2) | ((value.THSHM16 >> 8) & 0x3));
      rawBytes[101] = (byte) value.THSHM16;

      rawBytes[102] = (byte) (value.THSHM17 >> 2);
      rawBytes[103] = (byte) ((value.THSHM17 << 6) | ((value.THSHM18 >> 4) & 0x3F));
      rawBytes[104] = (byte) ((value.THSHM18 << 4) | ((value.THSHM19 >> 6) & 0xF));
      rawBytes[105] = (byte) ((value.THSHM19 << 2) | ((value.THSHM20 >> 8) & 0x3));
      rawBytes[106] = (byte) value.THSHM20;

      rawBytes[107] = (byte) (value.THSHM21 >> 2);
      rawBytes[108] = (byte) ((value.THSHM21 << 6) | ((value.THSHM22 >> 4) & 0x3F));
      rawBytes[109] = (byte) ((value.THSHM22 << 4) | ((value.THSHM23 >> 6) & 0xF));
      rawBytes[110] = (byte) ((value.THSHM23 << 2) | ((value.THSHM24 >> 8) & 0x3));
      rawBytes[111] = (byte) value.THSHM24;

      return rawBytes;
    }

  }
}
