/*
 * Parses a raw wM-Bus frame: the constructor checks the length against the L-field, reads header
 * fields and keeps the CRC-protected blocks in RawBlocks, recording failure in HasError and
 * Exception instead of throwing. DecodeBlocks is called afterwards; it verifies and strips each
 * block's CRC, reads the data header, then passes the remaining bytes to Parametr to fill
 * Parametrs. GetWmbusFrame returns null for a failed frame.
 */
using System;
using System.Collections.Generic;
using WmbusStandard.Data;
using WmbusStandard.Parameters;

namespace WmbusStandard
{
    /// <summary>
    /// Wmbus Frame
    /// Version EN 13757-4:2005/
    /// Body length: 10, [15: CI]
    /// </summary>
    public class WmbusFrame
    {
        public Exception Exception { get; private set; }
        public bool HasError { get; private set; }
        public byte LField { get; private set; }
        public byte CField { get; private set; }
        public DataHeader DataHeader { get; private set; }
        public byte CIData { get; private set; }
        public uint AField { get; private set; }
        public byte Hw { get; private set; }
        public byte Sw { get; private set; }

        public List<Parametr> Parametrs { get { return _parametrs; } }
        private List<Parametr> _parametrs = new List<Parametr>();

        public byte[] RawFrame { get; private set; }
        public byte[] BlocksData { get; private set; }

        public byte[] RawBlocks { get; private set; }

        public string MField { get; set; }

        /// <summary>
        /// Metoda dekoduje ramkę, wymagająca wcześniejszej dekompakcji
        /// </summary>
        /// <param name="data"></param>
        public WmbusFrame(byte[] data)
        {
            try
            {
                // HasError stays true unless every check passes, so a short or wrongly sized frame
                // reports an error with Exception left null.
                this.HasError = true;
                if (data != null && data.Length >= 12)
                {
                    RawFrame = data;
                    // E.g. L = 44 leaves 35 bytes after the first 9, three blocks, so the frame
                    // must be 3*2 + 2 + 44 + 1 = 53 bytes long.
                    LField = data[0];

                    /*Check message length. Rule: (ceil[(C-9)/16] + 1) * 2 + C + 1 */
                    if ((int)Math.Ceiling((LField - 9) / (16f)) * 2 + 2 + LField + 1 == data.Length)
                    {
                        CField = data[1];
                        this.MField = WmbusStandard.MField.Decode(data, 2);
                        Sw = data[8];
                        Hw = data[9];

                        // Skips the first 10 header bytes and the two extra bytes the length rule
                        // adds for the first block; a 53-byte frame leaves 41.
                        RawBlocks = new byte[data.Length - 12];
                        Array.Copy(data, 12, RawBlocks, 0, RawBlocks.Length); // position data
                        // The address is BCD for these manufacturer codes and a binary uint for
                        // APT; any other code throws, which the catch turns into HasError.
                        if (this.MField == "FLO" || this.MField == "AMX" || this.MField == "ITR")
                            AField = BCD.GetUInt32(data, 4, 4);
                        else if (this.MField == "APT")
                        {
                            AField = BitConverter.ToUInt32(data, 4);
                        }
                        else
                        {
                            throw new Exception(string.Format("Nieznany kod producenta: {0}", this.MField));
                        }

                        HasError = false;
                    }

                }
            }
            catch (Exception ex)
            {
                this.Exception = ex;
                this.HasError = true;
            }
        }

        public void DecodeBlocks()
        {
            this.DecodeBlocks(GetDataFromBlocks());
        }

        public void DecodeBlocks(byte[] dataFromBlocks)
        {
            BlocksData = dataFromBlocks;
            // A CRC failure in GetDataFromBlocks gives null here, so nothing is decoded and
            // Parametrs stays as it was.
            if (BlocksData != null && BlocksData.Length > 0)
            {
                DataHeader = DataHeader.GetDataHeader(dataFromBlocks, this.MField, Hw, Sw);

                if (DataHeader != null)
                {
                    // With CI field 0xA0 the header is kept but no parameters are decoded.
                    if (DataHeader.CIField != 0xA0)
                    {
                        byte[] doDekodowania = new byte[BlocksData.Length - DataHeader.Length];
                        Array.Copy(BlocksData, DataHeader.Length, doDekodowania, 0, doDekodowania.Length);

                        Parametr.DekodujParametry(doDekodowania, ref _parametrs);
                    }
                }
            }
        }

        public byte[] GetDataFromBlocks()
        {
            // Each raw block holds 16 data bytes plus 2 CRC bytes and the last one only the
            // remainder; for L = 44 the 35 bytes come from raw offsets 0, 18 and 36 in blocks of
            // 16, 16 and 3, landing at 0, 16 and 32.
            byte[] result = new byte[LField - 9]; // initalize with 0
            int cBlockCount = (int)Math.Ceiling((LField - 9) / (16f)); // number of cipher blocks (odaokrąglić w górę)
            for (int i = 0; i < cBlockCount; i++)
            {
                byte[] fullBlock;
                if ((i + 1 == cBlockCount) && ((LField - 9) % 16) != 0)
                    fullBlock = new byte[(LField - 9) % 16 + 2];
                else
                    fullBlock = new byte[16 + 2];
                Array.Copy(RawBlocks, i * (16 + 2), fullBlock, 0, fullBlock.Length);
                if (CRC16.CheckWMbusCRC(fullBlock))
                {
                    Array.Copy(fullBlock, 0, result, i * 16, fullBlock.Length - 2);
                    // dodajemy blok danych
                }
                else
                {
                    return null;
                }
            }
            return result;
        }

        public static WmbusFrame GetWmbusFrame(byte[] data)
        {
            WmbusFrame result = new WmbusFrame(data);
            if (!result.HasError)
                return result;
            return null;
        }
    }
}
