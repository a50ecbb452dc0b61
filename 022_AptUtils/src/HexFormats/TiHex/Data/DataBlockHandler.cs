namespace Apt.Utils.HexFormats.TiHex.Data
{
    /// <summary>
    /// A delegate for the data found handler. If the result of the invocation is false,
    /// the parsing aborts.
    /// </summary>
    public delegate bool DataBlockHandler(uint address, int dataSize);

    /// <summary>
    /// Same role as DataBlockHandler, but it is given the data bytes instead of a size.
    /// </summary>
    public delegate bool DataBlockHandler2(uint address, byte[] data);
}
