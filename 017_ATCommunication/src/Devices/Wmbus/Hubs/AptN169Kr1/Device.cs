/*
 * Hub device for the AptN169Kr1 model family, with fixed Hw 1 and a settable Sw that starts at 1.
 * Incoming data is Net0-decoded and then wrapped in an AptN169Kr1 frame in OnDecode; Encode goes
 * the other way by encoding a frame in place and returning its bytes. The model defaults to
 * AptN169Kr11, and GetAvailableModels lists the enum values offered by the enum helper.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.AptN169Kr1;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Net0;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Models.Devices;

namespace AT.Communication.Devices.Wmbus.Hubs.AptN169Kr1
{
    public class Device: HubDeviceBase
    {
        /// <summary>
        /// Typed view of the base Model; the getter casts whatever the base holds.
        /// </summary>
        public Models.Devices.Models.AptN169Kr1 Model
        {
            get { return (Models.Devices.Models.AptN169Kr1)base.Model; }
            set { base.Model = value; }
        }

        private byte _sw = 1;

        public Device()
        {
            Model = Models.Devices.Models.AptN169Kr1.AptN169Kr11;
        }

        public Models.Devices.Models.AptN169Kr1[] GetAvailableModels()
        {
            return AT.Utils.EnumExtensionT<Models.Devices.Models.AptN169Kr1>.GetAvailableValues().ToArray();
        }

        public override byte Hw
        {
            get { return 1; }
        }

        public override byte Sw
        {
            get { return _sw; }
            set { _sw = value; }
        }

        public override Models.Devices.Types Type
        {
            get { return Types.AptN169Kr1; }
        }

        protected override void OnDisposing()
        {
        }

        protected override FrameBase OnDecode(byte[] encodedData)
        {
            // Net0 decoding runs first, so the AptN169Kr1 frame is built from the unwrapped
            // payload.
            return new Protocols.AptN169Kr1.Frame(Protocols.Net0.Frame.DecodeStatic(encodedData));
        }

        public byte[] Encode(Protocols.AptN169Kr1.Frame frame)
        {
            // A null frame is rejected with ArgumentException, not ArgumentNullException.
            if (frame == null) throw new ArgumentException("frame");
            // Encoding fills the frame's EncodedData, which is returned directly and is not copied
            // here.
            frame.Encode();
            return frame.EncodedData;
        }
    }
}
