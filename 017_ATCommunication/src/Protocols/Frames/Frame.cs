/*
 * Frames are encoded data that carry the command data they hold; FrameEventArgs wraps one typed
 * frame so that events can pass it to handlers.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.EncodedData;

namespace AT.Communication.Protocols.Frames
{
    public abstract class FrameBase : EncodedDataBase
    {
        public CommandDataBase CommandData { get; protected set; }
    }

    public class FrameEventArgs<TFrame> : EventArgs
        where TFrame : FrameBase
    {
        public TFrame Frame { get; private set; }

        public FrameEventArgs(TFrame frame)
        {
            Frame = frame;
        }
    }
}
