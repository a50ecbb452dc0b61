using System;
using AT.Communication.Protocols;
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus
{
	/// <summary>
	/// Device for work in hub/gw functionality
	/// </summary>
	public abstract class HubDeviceBase : DeviceBase
	{
		/// <summary>
		/// Decode GW and section and convert to Frame
		/// </summary>
		/// <param name="encodedData"></param>
		/// <returns></returns>
		protected abstract FrameBase OnDecode(byte[] encodedData);

		/// <summary>
		/// After the first decode failure the device stays in error: every later call throws
		/// without trying to decode.
		/// </summary>
		public FrameBase Decode(byte[] data)
		{
			if (!HasError)
			{
				try
				{
					return OnDecode(data);
				}
				catch(Exception ex)
				{
					Error = ex;
					
				}
			
			}

			// Also reached right after a failed decode; the original exception is kept in Error.
			throw new Exception("HasError");
		}

		public Exception Error { get; protected set; }

		public bool HasError { get { return Error != null; } }
	}
}
