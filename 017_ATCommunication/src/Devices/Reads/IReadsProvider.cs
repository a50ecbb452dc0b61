using System;

using AT.Communication.Devices.Wmbus;
using AT.Communication.Reads;
using AT.Events;

namespace AT.Communication.Devices.Reads
{
	/// <summary>
	/// Supplies device clock, instant and logged reads, and event details for a given read date.
	/// </summary>
	internal interface IReadsProvider
	{
		TimeSpan TimeSynchronizationThreshold { get; }

		DeviceDateAndTime GetDeviceDateTime();
		ReadData GetInstantRead(DateTime readDate);
		/// <summary>
		/// The isSureReading flag is passed on to the implementation unchanged.
		/// </summary>
		ReadData[] GetLoggedReads(DateTime readDate, bool isSureReading);
		void GetEventsDetails(DateTime readDate, EventsCollection collection);

		/// <summary>
		/// Returns true if all is needed logged reads received
		/// </summary>
		bool AreLoggedReadsReceived();
	}
}
