/*
 * Holds six on/off flags for permanent, window, extended-window and test modes. The setters are
 * internal, so only code in this assembly can fill them.
 */
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
	public class AsyncStatus
	{
		public bool GeneralPermanent
		{
			get;
			internal set;
		}
		public bool GeneralWindow
		{
			get;
			internal set;
		}
		public bool GeneralWindowOn
		{
			get;
			internal set;
		}
		public bool ExtendedWindow
		{
			get;
			internal set;
		}
		public bool ExtendedWindowOn
		{
			get;
			internal set;
		}
		public bool TestOn
		{
			get;
			internal set;
		}
	}
}
