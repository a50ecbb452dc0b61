/*
 * Names three AES CSV columns, numbered 0 to 2 in declaration order.
 */
namespace Torroza.Import.Aes
{
    public enum CsvAesFileColumns
    {
        DeviceType,
        SerialNumber,
        AesKey
    }
}
