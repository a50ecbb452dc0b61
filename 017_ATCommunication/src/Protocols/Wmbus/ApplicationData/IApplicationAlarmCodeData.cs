/*
 * Exposes an optional alarm code read from application data.
 */
namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
	public interface  IApplicationAlarmCodeData
	{
		byte? AlarmCode { get; }
	}
}
