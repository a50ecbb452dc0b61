/*
 * Stores a set of day numbers from 1 to 31 as a four-byte bitmask and converts between that
 * bitmask and a sorted list of days. OnDecode and OnEncode mirror each other. In each byte, bits 0
 * to 6 hold seven consecutive days and bit 7 holds the day just before them, so byte 1 covers 8 to
 * 15, byte 2 covers 16 to 23 and byte 3 covers 24 to 31. DefaultValue, MinValue and MaxValue are
 * plain numbers that the coding methods do not check.
 */
using AT.Communication.Registers;
using System;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers {
  public class ActivationDays : Register<List<byte>> {
    public byte DefaultValue { get { return 0x01; } }
    public byte MaxValue { get { return 0x1f; } }
    public byte MinValue { get { return 0x01; } }
    public override byte Length { get { return 4; } set { } }

    public override byte Number { get { return RegisterCodes.ActivationDays; } }

    public override bool IsReadOnly { get { return false; } }

    protected override List<byte> OnDecode(byte[] data) {
      var dates = new List<byte>();
      // Bit 7 of the first byte is never read, so this byte only yields days 1 to 7. Day 8 lives
      // in bit 7 of the next byte.
      byte registerValue = data[0];

      for (byte i = 0; i < 7; i++) {
        if (IsBitSet(registerValue, i))
          dates.Add((byte)(i + 1));
      }
      registerValue = data[1];
      for (byte i = 0; i < 7; i++) {
        if (IsBitSet(registerValue, i))
          dates.Add((byte)(i + 8 + 1));
      }
      // Example: data[1] = 0x81 gives day 9 from bit 0 and day 8 from bit 7.
      if (IsBitSet(registerValue, 7)) dates.Add(8);
      registerValue = data[2];
      for (byte i = 0; i < 7; i++) {
        if (IsBitSet(registerValue, i))
          dates.Add((byte)(i + 8 + 8 + 1));
      }
      if (IsBitSet(registerValue, 7)) dates.Add(16);
      registerValue = data[3];
      for (byte i = 0; i < 7; i++) {
        if (IsBitSet(registerValue, i))
          dates.Add((byte)(i + 8 + 8 + 8 + 1));
      }
      if (IsBitSet(registerValue, 7)) dates.Add(24);

      // Sorting is needed because the bit-7 days (8, 16 and 24) are added after the higher days of
      // their byte.
      dates.Sort();

      return dates;
    }

    /// <summary>
    /// Numbers outside 1 to 31 are ignored and duplicates have no effect, since each day is only
    /// tested with Contains. The list is searched once per bit, so cost grows with its length.
    /// </summary>
    protected override byte[] OnEncode(List<byte> value) {
      byte[] data = new byte[4];
      byte regIndex = 0;
      for (byte i = 0; i < 7; i++) {
        if (value.Contains((byte)(i + 1)))
          SetBit(ref data[regIndex], i, true);
      }
      regIndex = 1;
      for (byte i = 0; i < 7; i++) {
        if (value.Contains((byte)(8 + i + 1)))
          SetBit(ref data[regIndex], i, true);
      }
      if (value.Contains(8))
        SetBit(ref data[regIndex], 7, true);
      regIndex = 2;
      for (byte i = 0; i < 7; i++) {
        if (value.Contains((byte)(8 + 8 + i + 1)))
          SetBit(ref data[regIndex], i, true);
      }
      if (value.Contains(16))
        SetBit(ref data[regIndex], 7, true);
      regIndex = 3;
      for (byte i = 0; i < 7; i++) {
        if (value.Contains((byte)(8 + 8 + 8 + i + 1)))
          SetBit(ref data[regIndex], i, true);
      }
      if (value.Contains(24))
        SetBit(ref data[regIndex], 7, true);
      return data;
    }

    private bool IsBitSet(byte byte_, int bitNumber) { return (byte_ & (1 << bitNumber)) > 0; }

    private void SetBit(ref byte data, int bitNr, bool val) {
      byte value = val ? (byte)1 : (byte)0;
      value <<= bitNr;
      // XOR toggles the bit. OnEncode touches each bit at most once on a zeroed array, so here
      // toggling amounts to setting it.
      data = (byte)(data ^ (value));
    }
  }
}
