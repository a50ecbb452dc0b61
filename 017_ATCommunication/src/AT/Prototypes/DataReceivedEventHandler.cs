/*
 * Callback receiving the data source and the bytes it just received.
 */
namespace AT.Prototypes
{
    public delegate void DataReceivedEventHandler(IDataSource source, byte[] dataReceived);
}
