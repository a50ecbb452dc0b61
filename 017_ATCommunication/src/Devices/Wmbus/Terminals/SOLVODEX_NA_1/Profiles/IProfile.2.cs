/*
 * Profile result: read data in Value, or a failure in Error together with HasError.
 */
using  System;
using AT.Communication.Reads;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Profiles
{
	public interface IProfile : IDisposable
	{
		ReadData[] Value { get; }

		Exception Error { get; }
		bool HasError { get; }
	}
}
