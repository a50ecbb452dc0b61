/*
 * Exception that can carry the conflicting terminal devices. Only the two constructors taking a
 * device array set Devices, so it stays null after any other constructor.
 */
using System;


using AT.Communication;
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus;

	public class DuplicateDevicesException : System.Exception
	{
	
		public DuplicateDevicesException()
		{
		}	
		
		public DuplicateDevicesException(string message)
		: base(message)
		{
		}	
		
		public DuplicateDevicesException(TerminalDeviceBase[] devices)
		: this("Duplicate devices", devices)
		{
		}
		
		public DuplicateDevicesException(string message, TerminalDeviceBase[] devices)
		: base(message)
		{
			Devices = devices;
		}
		
		public DuplicateDevicesException(string message, System.Exception inner)
		: base(message, inner)
		{
		}
		
		public TerminalDeviceBase[] Devices
		{
			get;
			// Private setter: Devices is assigned only during construction.
			private set;
		}
	
	}
