/*
 * Holds one parsed AES key row: device type, radio number, key bytes and source row number.
 */
using System;

namespace Torroza.Import.Aes
{
    public class ValidateXlsx
    {
        public ValidateXlsx()
        {
        }
    }

    public class AesModel
    {
        public AT.Models.Devices.Types DeviceType { get; set; }
        public Int32 RadioNumber { get; set; }
        public Byte[] AesKey { get; set; }
        public Int32 RowNumber { get; set; }
    }
}
