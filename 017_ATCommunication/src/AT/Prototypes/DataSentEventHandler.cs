/*
 * Callback receiving the data source and the bytes it has sent.
 */
namespace AT.Prototypes
{
    public delegate void DataSentEventHandler(IDataSource source, byte[] dataSent);
}
