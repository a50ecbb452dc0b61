/*
 * Register address bytes grouped by high nibble. Declaration order differs from value order, since
 * 0x25 and 0x40 follow 0x30.
 */
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums
{
	public enum RegisterCodes : byte
	{
		SoftwareVersion = 0x01,
		HardwareVersion = 0x02,
		SerialNumber = 0x03,
		ManufacturerCode = 0x04,
		DeviceType = 0x05,
		PinCode = 0x06,
		BluetoothName = 0x07,
		OngoingEvents = 0x10,
		StoredEvents = 0x11,
		EventRegistryEnable = 0x12,
		EventRegistry = 0x13,
		RadioConfig = 0x20,
		RadioState = 0x21,
		BatteryState = 0x22,
		SnifferConfig = 0x30,
		Na1BootloaderRadioLinkParams = 0x25,
		Na1BootParams = 0x40
	}
}
