/*
 * Drives the AtWmbus061 hub, whose replies can arrive split over several reads, so decoding keeps
 * a buffer in _partialData between calls. A chunk starting with 0x23 opens a new buffer, and later
 * chunks are merged onto it. Once the buffer ends in 0x0D 0x0A (carriage return, line feed), it
 * becomes an AT_WMBUS_06_1 frame and is cleared. Callers must feed chunks in arrival order and
 * treat a null result as "not complete yet". Encoding is delegated to the frame.
 */
using System;
using System.Linq;
using AT.Communication.Protocols;
using AT.Models.Devices;
using AT.Communication.Devices.Wmbus.Hubs;
using AT.Communication.Protocols.Net0;
using AT.Models.Devices.Models;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.AT_WMBUS_06_1;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Devices.Wmbus.Hubs.AtWmbus061
{
    public class Device : HubDeviceBase
    {
        /// <summary>
        /// Software version reported by Sw until a caller assigns another value.
        /// </summary>
        private byte _sw = 0x03;
        public new AT.Models.Devices.Models.AtWmbus061 Model
        {
            get { return (AT.Models.Devices.Models.AtWmbus061)base.Model; }
            set
            {
                base.Model = value;
            }
        }

        public Device()
        {
            Model = AT.Models.Devices.Models.AtWmbus061.Basic;
        }

        public AT.Models.Devices.Models.AtWmbus061[] GetAvailableModels()
        {
            return EnumExtensionT<AT.Models.Devices.Models.AtWmbus061>.GetAvailableValues().ToArray();
        }

        public override byte Hw
        {
            get { return 2; }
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
            get { return Types.AtWmbus061; }
        }

        protected override void OnDisposing()
        {
            
        }

        /// <summary>
        /// Bytes collected for a frame still being received; null when no start byte has been seen
        /// since the last completed frame.
        /// </summary>
        private byte[] _partialData;
        protected override FrameBase OnDecode(byte[] encodedData)
        {
            // Null or empty input returns at once and leaves any buffered bytes untouched.
            if (encodedData == null || encodedData.Length == 0)
                return null;


            // A start byte replaces whatever was buffered, so an unfinished frame is dropped when
            // a new one begins.
            if (encodedData[0] == 0x23)
            {
                _partialData = encodedData;
            }
            else
            {
                // Chunks arriving with no open buffer are ignored.
                if (_partialData != null)
                {
                    _partialData = _partialData.Merge(encodedData);
                }
            }

           // Example: after the chunk [0x23, 0x41] alone, the last two bytes are not 0x0D 0x0A, so
           // null is returned. Once [0x42, 0x0D, 0x0A] is merged on, the tail matches and a frame
           // is built.
           if (_partialData != null && _partialData.Length > 1)
            {
                if (_partialData[_partialData.Length - 2] == 0x0D && 
                    _partialData[_partialData.Length - 1] == 0x0A)
                {
                    var result = new AT.Communication.Protocols.AT_WMBUS_06_1.Frame(_partialData, true);
                    // Reset so the next frame must begin with a fresh start byte.
                    _partialData = null;
                    return result;
                }
            }
            return null;
        }

        public byte[] Encode(AT.Communication.Protocols.AT_WMBUS_06_1.Frame frame)
        {
            if (frame == null)
                throw new ArgumentException("frame");

            frame.Encode();
            return frame.EncodedData;
        }
    }
}
