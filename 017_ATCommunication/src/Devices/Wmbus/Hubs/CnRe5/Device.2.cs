/*
 * Binds the CnRe5 hub to the hub pipeline. Unlike the other hubs here that pass input through the
 * Net0 decoder first, incoming bytes go straight into the CnRe5 frame constructor, so that frame
 * handles all framing itself. Encoding lets the frame fill EncodedData. No state is kept between
 * calls.
 */
using System;
using System.Linq;
using AT.Communication.Protocols;
using AT.Models.Devices;
using AT.Communication.Devices.Wmbus.Hubs;
using AT.Communication.Protocols.Net0;
using AT.Models.Devices.Models;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.CnRe5;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Hubs.CnRe5
{
    public class Device : HubDeviceBase
    {
        private byte _sw = 0x01;
        public new AT.Models.Devices.Models.CnRe5 Model
        {
            get { return (AT.Models.Devices.Models.CnRe5)base.Model; }
            set
            {
                base.Model = value;
            }
        }

        public Device()
        {
            // Starts as Basic; the Model getter casts the stored value back to CnRe5.
            Model = AT.Models.Devices.Models.CnRe5.Basic;
        }

        public AT.Models.Devices.Models.CnRe5[] GetAvailableModels()
        {
            return EnumExtensionT<AT.Models.Devices.Models.CnRe5>.GetAvailableValues().ToArray();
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
            get { return Types.CnRe5; }
        }

        protected override void OnDisposing()
        {
            
        }

        /// <summary>
        /// Raw bytes are passed unchanged, with no Net0 unwrapping.
        /// </summary>
        protected override FrameBase OnDecode(byte[] encodedData)
        {
            return new AT.Communication.Protocols.CnRe5.Frame(encodedData);
        }

        /// <summary>
        /// Rejects a null frame, then reads EncodedData only after Encode has filled it.
        /// </summary>
        public byte[] Encode(AT.Communication.Protocols.CnRe5.Frame frame)
        {
            if (frame == null)
                throw new ArgumentException("frame");

            frame.Encode();
            return frame.EncodedData;
        }
    }
}
