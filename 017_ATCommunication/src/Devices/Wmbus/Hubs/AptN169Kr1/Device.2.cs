/*
 * Adapts the AptN169Kr1 hub to the shared hub pipeline. Incoming bytes are first unwrapped by the
 * Net0 frame decoder, and the result is wrapped in an AptN169Kr1 protocol frame. Outgoing frames
 * serialize themselves. Model, hardware and type are fixed per class; only Sw can be overwritten
 * by callers.
 */
using System;
using System.Linq;
using AT.Communication.Protocols;
using AT.Models.Devices;
using AT.Communication.Protocols.Net0;
using AT.Communication.Protocols.Frames;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Hubs.AptN169Kr1
{
    public class Device : HubDeviceBase
    {
        /// <summary>
        /// Software version reported by Sw until a caller assigns another value.
        /// </summary>
        private byte _sw = 0x01;
        /// <summary>
        /// Hides the base Model with the typed enum; the getter casts whatever the base stores.
        /// </summary>
        public new AT.Models.Devices.Models.AptN169Kr1 Model
        {
            get { return (AT.Models.Devices.Models.AptN169Kr1)base.Model; }
            set
            {
                base.Model = value;
            }
        }

        public Device()
        {
            Model = AT.Models.Devices.Models.AptN169Kr1.Basic;
        }

        public AT.Models.Devices.Models.AptN169Kr1[] GetAvailableModels()
        {
            return EnumExtensionT<AT.Models.Devices.Models.AptN169Kr1>.GetAvailableValues().ToArray();
        }

        public override byte Hw
        {
            get { return 1; }
        }

        public override byte Sw
        {
            get { return _sw; }
            set
            {
                _sw = value;
            }
        }

        public override Types Type
        {
            get { return Types.AptN169Kr1; }
        }

        protected override void OnDisposing()
        {
            
        }

        /// <summary>
        /// Two-stage decode: Net0 DecodeStatic strips the transport layer, and its output goes to
        /// the AptN169Kr1 frame constructor.
        /// </summary>
        protected override FrameBase OnDecode(byte[] encodedData)
        {
            return new AT.Communication.Protocols.AptN169Kr1.Frame(AT.Communication.Protocols.Net0.Frame.DecodeStatic(encodedData));
        }

        /// <summary>
        /// Rejects a null frame, then has the frame build its own bytes; EncodedData is read only
        /// after Encode, so it reflects the current frame contents.
        /// </summary>
        public byte[] Encode(AT.Communication.Protocols.AptN169Kr1.Frame frame)
        {
            if (frame == null)
                throw new ArgumentException("frame");

            frame.Encode();
            return frame.EncodedData;
        }
    }
}
