/*
 * Hub device whose decoding keeps no state between calls. Each chunk goes through the Net0
 * Frame.DecodeStatic decoder and is wrapped in an AT_WMBUS_06 Frame, and Encode lets a frame
 * encode itself.
 */
using AT.Communication.Protocols.AT_WMBUS_06;
using AT.Communication.Protocols.Frames;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using Apt.Utils;
using System.Linq;
using AtWmbus06thModel = AT.Models.Devices.Models.AtWmbus06th;

namespace AT.Communication.Devices.Wmbus.Hubs.AtWmbus06th
{
	/// <summary>
	/// Hub
	/// </summary>
	public class Device : HubDeviceBase
	{
		#region Properties

		public new AtWmbus06thModel Model
		{
			get
			{
				return (AtWmbus06thModel)(object)base.Model;
			}
			set
			{
				base.Model = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// New instances start with the Basic model.
		/// </summary>
		public Device()
		{
			Model = AtWmbus06thModel.Basic;
		}
		#endregion

		#region Methods
		public AtWmbus06thModel[] GetAvailableModels()
		{
			return EnumExtensionT<AtWmbus06thModel>.GetAvailableValues().ToArray();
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
				return Types.AtWmbus06th;
			}
		}

		protected override void OnDisposing()
		{

		}

		/// <summary>
		/// Input goes straight to DecodeStatic with no check of its own, and its result is always
		/// wrapped in a new Frame.
		/// </summary>
		protected override FrameBase OnDecode(byte[] encodedData)
		{
			return new Protocols.AT_WMBUS_06.Frame(AT.Communication.Protocols.Net0.Frame.DecodeStatic(encodedData));
		}

		/// <summary>
		/// Throws ArgumentException for null, then returns the bytes the frame produced from its
		/// own Encode.
		/// </summary>
		public byte[] Encode(Protocols.AT_WMBUS_06.Frame frame)
		{
			if (frame == null)
				throw new System.ArgumentException("frame");

			frame.Encode();

			return frame.EncodedData;
		}
		#endregion
	}
}
