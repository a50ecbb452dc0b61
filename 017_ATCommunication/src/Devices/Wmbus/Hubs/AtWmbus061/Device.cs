/*
 * Hub device that rebuilds frames from byte chunks that may arrive in pieces. OnDecode starts a
 * buffer when a chunk's first byte is 0x23 and appends later chunks to it. It returns a Frame once
 * the buffer ends with 0x0D 0x0A, and null until then. The buffer is kept in a field between
 * calls, so the chunks of one frame must be decoded in arrival order on the same instance.
 */
using AT.Communication.Protocols.AT_WMBUS_06_1;
using AT.Communication.Protocols.Frames;
using AT.Conversion;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Utils;
using System.Linq;
using System;
using AtWmbus061Model = AT.Models.Devices.Models.AtWmbus061;

namespace AT.Communication.Devices.Wmbus.Hubs.AtWmbus061
{
    /// <summary>
    /// Hub
    /// </summary>
    public class Device : HubDeviceBase
    {
        #region Fields

        /// <summary>
        /// Bytes of the frame being assembled, shared across OnDecode calls; null when no start
        /// chunk is pending.
        /// </summary>
        private byte[] _partialData;

        #endregion

        #region Properties

        public new AtWmbus061Model Model
        {
            get
            {
                return (AtWmbus061Model)(object)base.Model;
            }
            set
            {
                base.Model = value;
            }
        }
        #endregion

        #region Constructors

        public Device()
        {
            Model = AtWmbus061Model.AtWmbus061;
        }
        #endregion

        #region Methods
        public AtWmbus061Model[] GetAvailableModels()
        {
            return EnumExtensionT<AtWmbus061Model>.GetAvailableValues().ToArray();
        }

        public override byte Hw
        {
            get
            {
                return 2;
            }
        }

        private byte _sw = 3;
        public override byte Sw
        {
            get
            {
                return _sw;
            }
            set
            {
                _sw = value;
            }
        }

        public override Types Type
        {
            get
            {
                return Types.AtWmbus061;
            }
        }

        protected override void OnDisposing()
        {

        }

        /// <summary>
        /// Example: [0x23, 0x01] starts the buffer and returns null; [0x02, 0x0D, 0x0A] is merged
        /// into five bytes ending in 0x0D 0x0A, so a Frame is built. A chunk without the start byte
        /// while nothing is buffered is dropped, and a new start chunk discards an unfinished
        /// buffer.
        /// </summary>
        protected override FrameBase OnDecode(byte[] encodedData)
        {
            if (encodedData == null || encodedData.Length == 0)
                return null;

            if (encodedData[0] == 0x23)
                _partialData = encodedData;
            else if (_partialData != null)
                _partialData = _partialData.Merge(encodedData);

            // The Length > 1 test keeps both index reads in range; a single chunk that holds both
            // start and end completes at once.
            if (_partialData != null && _partialData.Length > 1 && _partialData[_partialData.Length - 2] == 0x0d && _partialData[_partialData.Length - 1] == 0x0A)
            {
                var result = new Frame(_partialData, true);
                // Cleared so the next chunk is not appended to a frame that was already returned.
                _partialData = null;
                return result;
            }
            return null;
        }

        /// <summary>
        /// Throws ArgumentException for null, lets the frame encode itself, then returns its
        /// EncodedData.
        /// </summary>
        public byte[] Encode(Frame frame)
        {
            if (frame == null)
                throw new System.ArgumentException("frame");

            frame.Encode();

            return frame.EncodedData;
        }
        #endregion
    }
}
