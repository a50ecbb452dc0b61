using System;

namespace WmbusStandard.Data {
    /*
    https://issuu.com/elvaco/docs/elvacomkk_color_v7_issuu-dz13sku/17
    The meter user data contains either a telegram header of 12 bytes starting with 72h or a ‘dynamic’ telegram
    header starting with 7Ah, containing first 4 bytes of the 12 byte telegram header.
    */
    public class DataHeader {
        public byte CIField {
            get;
            private set;
        }

        public byte[] Data {
            get;
            private set;
        }

        public int Length {
            get {
                // Length counts the CI byte plus the header bytes, so a 0x78 header is 1, a 0x7A
                // header 5 and a 0x72 header 13.
                return Data == null ? 1 : Data.Length + 1;
            }
        }

        public DataHeader(byte ciField, byte[] data) {
            CIField = ciField;
            Data = data;
        }

        /// <summary>
        /// Returns null for empty or null input and for any CI value not handled here; the A0 form
        /// is taken only when MField is exactly "APT".
        /// </summary>
        public static DataHeader GetDataHeader(byte[] BlocksData, string MField, byte Hw, byte Sw) {
            if (BlocksData != null && BlocksData.Length > 0) {
                byte[] penv12OpCodeData = null;
                byte ciField = BlocksData[0];//Control info
                switch (ciField) {
                    case 0x7A:
                        penv12OpCodeData = new byte[4];
                        // Array.Copy throws ArgumentException if fewer than 4 bytes follow the CI
                        // byte; the header is not clipped.
                        Array.Copy(BlocksData, 1, penv12OpCodeData, 0, penv12OpCodeData.Length);

                        return new DataHeader_0x7A(BlocksData[0], penv12OpCodeData);
                    case 0x72:
                        penv12OpCodeData = new byte[12];
                        Array.Copy(BlocksData, 1, penv12OpCodeData, 0, penv12OpCodeData.Length);

                        return new DataHeader_0x72(BlocksData[0], penv12OpCodeData);
                    case 0x78:
                        // CI 0x78 carries no header, so Data stays null and Length is 1.
                        return new DataHeader(BlocksData[0], null);//Data is not included in the env12
                }

                // Checked after the switch, so 0xA0 from any other maker falls through to null.
                if (ciField == ((byte)0xA0) && MField == "APT") {
                    penv12OpCodeData = new byte[4];
                    Array.Copy(BlocksData, 1, penv12OpCodeData, 0, penv12OpCodeData.Length);
                    // Stored as a plain DataHeader, so its 4 bytes are not split into access
                    // number, status and signature.
                    return new DataHeader(BlocksData[0], penv12OpCodeData);
                }
            }

            return null;

        }

    }
}
