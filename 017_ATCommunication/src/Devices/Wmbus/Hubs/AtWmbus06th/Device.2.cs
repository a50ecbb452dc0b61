/*
 * Binds the AtWmbus06th hub to the hub pipeline. Decoding unwraps the Net0 transport with
 * DecodeStatic and wraps the payload in an AT_WMBUS_06 frame; encoding asks the frame to serialize
 * itself. No state is kept between calls, so each input is decoded on its own, unlike the
 * buffering AtWmbus061 hub.
 */
using System;
using System.Linq;
using AT.Communication.Protocols;
using AT.Models.Devices;
using AT.Communication.Devices.Wmbus.Hubs;
using AT.Communication.Protocols.Net0;
using AT.Models.Devices.Models;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.AT_WMBUS_06;
using AT.Utils;

namespace AT.Communication.Devices.Wmbus.Hubs.AtWmbus06th
{
    public class Device : HubDeviceBase
    {
        /// <summary>
        /// Software version reported by Sw until a caller assigns another value.
        /// </summary>
        private byte _sw = 0x01;
        public new AT.Models.Devices.Models.AtWmbus06th Model
        {
            get { return (AT.Models.Devices.Models.AtWmbus06th)base.Model; }
            set
            {
                base.Model = value;
            }
        }

        /// <summary>
        /// Starts as Wmbus06Th; callers can pick another value from GetAvailableModels.
        /// </summary>
        public Device()
        {
            Model = AT.Models.Devices.Models.AtWmbus06th.Wmbus06Th;
        }

        public AT.Models.Devices.Models.AtWmbus06th[] GetAvailableModels()
        {
            return EnumExtensionT<AT.Models.Devices.Models.AtWmbus06th>.GetAvailableValues().ToArray();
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
            get { return Types.AtWmbus06Th; }
        }

        protected override void OnDisposing()
        {
            
        }

        /// <summary>
        /// Net0 DecodeStatic runs first, and its result is what the AT_WMBUS_06 frame receives.
        /// </summary>
        protected override FrameBase OnDecode(byte[] encodedData)
        {
            return new AT.Communication.Protocols.AT_WMBUS_06.Frame(AT.Communication.Protocols.Net0.Frame.DecodeStatic(encodedData));
        }

        /// <summary>
        /// Rejects a null frame, then reads EncodedData only after Encode has filled it.
        /// </summary>
        public byte[] Encode(AT.Communication.Protocols.AT_WMBUS_06.Frame frame)
        {
            if (frame == null)
                throw new ArgumentException("frame");

            frame.Encode();
            return frame.EncodedData;
        }
    }
}
