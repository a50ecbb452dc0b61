/*
 * Hub device for the CN-RE-5 model. Each received chunk is turned into one CnRe5 Frame with no
 * buffering. Encoding goes the other way by asking the frame to fill its EncodedData. Hw is fixed
 * at 1, while Sw starts at 1 and can be changed.
 */
using AT.Communication.Protocols.CnRe5;
using AT.Communication.Protocols.Frames;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Utils;
using System.Linq;
using CnRe5Model = AT.Models.Devices.Models.CnRe5;

namespace AT.Communication.Devices.Wmbus.Hubs.CnRe5
{
    /// <summary>
    /// Hub CN-RE-5
    /// </summary>
    public class Device : HubDeviceBase
    {
        #region Properties

        public new CnRe5Model Model
        {
            get
            {
                return (CnRe5Model)(object)base.Model;
            }
            set
            {
                base.Model = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// New instances start with the CnRe5 model value.
        /// </summary>
        public Device()
        {
            Model = CnRe5Model.CnRe5;
        }
        #endregion

        #region Methods
        public CnRe5Model[] GetAvailableModels()
        {
            return EnumExtensionT<CnRe5Model>.GetAvailableValues().ToArray();
        }

        public override byte Hw
        {
            get
            {
                return 1;
            }
        }

        private byte _sw = 1;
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
                return Types.CnRe5;
            }
        }

        protected override void OnDisposing()
        {

        }

        /// <summary>
        /// One chunk gives one Frame; a frame split across chunks is not rejoined here, and the
        /// input is not checked before the Frame constructor gets it.
        /// </summary>
        protected override FrameBase OnDecode(byte[] encodedData)
        {
            return new Frame(encodedData);
        }

        /// <summary>
        /// Throws ArgumentException for null; otherwise frame.Encode runs first so that EncodedData
        /// holds the current content.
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
