/*
 * Abstract encoded-data base whose subclasses state whether they are a request or a response.
 */
using AT.Communication.Protocols.EncodedData;

namespace AT.Communication.Protocols.CommandsData
{
    public abstract class CommandDataBase: EncodedDataBase
    {
        public abstract bool IsRequest { get; }
        public abstract bool IsResponse { get; }
    }
}
