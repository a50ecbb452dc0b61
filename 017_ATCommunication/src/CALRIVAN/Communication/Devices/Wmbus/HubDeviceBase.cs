/*
 * Decodes frames but stops for good after the first failure. The exception from OnDecode is kept
 * in Error, and every later Decode throws at once without decoding.
 */
using System;
using CALRIVAN.Communication.Protocols.Frames;

namespace CALRIVAN.Communication.Devices.Wmbus
{
    public abstract class HubDeviceBase : DeviceBase
    {
        public Exception Error { get; protected set; }
        public bool HasError { get { return Error != null; } }

        public FrameBase Decode(Byte[] data)
        {
            if (!HasError)
            {
                try
                {
                    return OnDecode(data);
                }
                catch (Exception ex)
                {
                    Error = ex;
                }
            }

            // This throw is reached both right after a failure is caught and on any call after
            // one; it carries only a fixed message, and the cause stays in Error.
            throw new Exception("HasError");
        }

        protected abstract FrameBase OnDecode(Byte[] encodedData);
    }
}
