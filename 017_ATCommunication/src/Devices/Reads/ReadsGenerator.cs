/*
 * Builds the reads to send for one device at a given read date, taking an instant read, logged
 * reads and event details from an IReadsProvider. GetReads decides how far to trust the device
 * clock: logged reads are kept only when the device date is missing or agrees with readDate, and
 * they are dropped once a ReadDateAlarm is raised. GetEventsDetails asks the provider for events,
 * adds local clock and read-date alarms, and flags a ProtocolError for an invalid event. The
 * instant read always comes first, and an Error parameter found in any read is copied to the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Reads;
using Apt.Utils.Conversion;
using AT.Events;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;

namespace AT.Communication.Devices.Reads
{
	using DateTime = System.DateTime;
	using Types = AT.Models.Events.Types;

	/// <summary>
	///     Generator of reads from collected reads and events.
	/// </summary>
	internal class ReadsGenerator
	{
		private readonly IReadsProvider                     _readsProvider;
		private readonly string                             _currentDevicePath;

		/// <summary>
		/// Builds a new set on each get, so changes made by a caller do not persist.
		/// </summary>
		public HashSet<Types> AvailableEvents
		{
			get
			{
				return new HashSet<Types>
							{
								Types.DeviceDateAlarm,
								Types.DeviceNoDateAlarm,
								Types.ReadDateAlarm,
								Types.ProtocolError
							};
			}
		}

		public ReadsGenerator(IReadsProvider readsProvider, string currentDevicePath)
		{
			if (readsProvider == null)
			{
				throw new ArgumentNullException("readsProvider");
			}

			
			_readsProvider = readsProvider;
			
			_currentDevicePath = currentDevicePath;
		}


		public ReadData[] GetReads(DateTime readDate)
		{
			DateTime readFormDate;
			ReadData instantRead;

			var deviceDateAndTime = _readsProvider.GetDeviceDateTime();

			var allReads = new List<ReadData>();

			//instant read always
			ReadData[] loggedReads = null;

			bool eventParametersFiled = false;

			if (deviceDateAndTime != null && deviceDateAndTime.Date.HasValue)
			{
				// A missing device time of day is filled from readDate; for example, device date D
				// with no time and readDate at 08:30 gives D at 08:30.
				var dateTime = new DateTime?(DeviceDateAndTime.Combine(deviceDateAndTime.Date.Value, deviceDateAndTime.TimeOfDay.HasValue ? deviceDateAndTime.TimeOfDay.Value : readDate.TimeOfDay));

				// When the clocks are in step, the instant and logged reads are taken at the
				// device's time, and logged reads are requested with true.
				if (dateTime.Value.AreSynchronized(readDate, _readsProvider.TimeSynchronizationThreshold))
				{
					readFormDate = dateTime.Value;

					instantRead = _readsProvider.GetInstantRead(readFormDate);

					loggedReads = _readsProvider.GetLoggedReads(dateTime.Value, true);

					if (instantRead == null)
					{
						instantRead = new ReadData(readFormDate, ReadTypes.Average, new List<ParameterBase>());
					}

					eventParametersFiled = true;

					instantRead.Events = GetEventsDetails(readDate, loggedReads).ToList();



					//combined reads
					if (loggedReads != null && loggedReads.Length > 0)
					{
						// If the events include a ReadDateAlarm, every logged read is dropped and
						// only the instant read is sent.
						if (!instantRead.Events.Any(e => e.Type == Models.Events.Types.ReadDateAlarm))
						{
							//not send reads with readdate alarm
							allReads.AddRange(loggedReads);
						}
					}
				}
				else
				{
					//clock desynchro - do not send logged reads
					readFormDate = readDate;

					// When the clocks are out of step, only the instant read is taken, at
					// readDate. No logged reads are fetched, and events are filled further down
					// with loggedReads null.
					instantRead = _readsProvider.GetInstantRead(readFormDate);

				}


			}
			else
			{
				//no device date - logged reads by read date
				readFormDate = readDate;

				instantRead = _readsProvider.GetInstantRead(readFormDate);
			
				// Without a device date, logged reads are requested by readDate with false.
				loggedReads = _readsProvider.GetLoggedReads(readFormDate, false);

				if (instantRead == null)
				{
					instantRead = new ReadData(readFormDate, ReadTypes.Average, new List<ParameterBase>());
				}

				eventParametersFiled = true;

				instantRead.Events = GetEventsDetails(readDate, loggedReads).ToList();

				//combined reads
				if (loggedReads != null && loggedReads.Length > 0)
				{
					if (!instantRead.Events.Any(e => e.Type == Models.Events.Types.ReadDateAlarm))
					{
						//not send reads with readdate alarm
						allReads.AddRange(loggedReads);
					}
				}
			}

			//add also device read date
			if (instantRead == null)
			{
				instantRead = new ReadData(readFormDate, ReadTypes.Average, new List<ParameterBase>());
			}
			
			
			
			//if not argrady initilzed
			if (!eventParametersFiled)
			{
				eventParametersFiled = true;

				// Only the out-of-step branch arrives here with events unfilled.
				instantRead.Events = GetEventsDetails(readDate, loggedReads).ToList();
			}

			// SureReading is true only when the device supplied a date.
			instantRead.SureReading = deviceDateAndTime != null && deviceDateAndTime.Date.HasValue;

			//device date
			if (deviceDateAndTime != null)
			{
				// When the device gave a date and the instant read has no DateTime parameter, one
				// is added from the device. It uses readDate's time of day if the device time is
				// missing.
				if (deviceDateAndTime.Date.HasValue)
				{
					//force parameters with time-one
					if (!instantRead.Parameters.Any(p => p.Type == Models.Parameters.Types.DateTime))
					{
						// if time is null - copy real readDate timeOfDay
						var dateTime = deviceDateAndTime.TimeOfDay.HasValue ? deviceDateAndTime.DateAndTime : DeviceDateAndTime.Combine(deviceDateAndTime.Date.Value, readDate.TimeOfDay);
						var deviceTimeDateParam = new Models.Parameters.DateTime(Models.Parameters.Types.DateTime, dateTime, _currentDevicePath);
						instantRead.Parameters.Add(deviceTimeDateParam);
					}
				}
				
			}
			
			//insert instant on first
			allReads.Insert(0, instantRead);

			if (allReads.Count > 0)
			{
				// Runs after the instant read is placed first, so an Error parameter on the
				// instant read is the one copied.
				FilAllReadsWithParameter(allReads, Models.Parameters.Types.Error);

				return allReads.ToArray();
			}

			return null;
		}

		ParameterBase Find(IEnumerable<ReadData> reads, Models.Parameters.Types parameterType)
		{
			foreach (var read in reads)
			{
				foreach (var p in read.Parameters)
				{
					if (p.Type == parameterType)
					{
						return p;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the first parameter of the given type, found in list order, to every read that
		/// lacks one. The same object is shared rather than copied, and nothing happens when no
		/// read has that type.
		/// </summary>
		void FilAllReadsWithParameter(List<ReadData> reads, Models.Parameters.Types parameterType)
		{
			var p = Find(reads, parameterType);

			if (p != null)
			{
				foreach (var read in reads)
				{
					if (!read.Parameters.Any(r => r.Type == parameterType))
					{
						read.Parameters.Add(p);
					}
				}
			}
		}

		protected List<IEvent> GetEventsDetails(DateTime readDate, ReadData[] loggedReads)
		{
			var events = new EventsCollection();

			_readsProvider.GetEventsDetails(readDate, events);

			//check device date alarm only when not found from device
			if (!events.Contains(Types.DeviceClockAlarm,_currentDevicePath))
			{
				// Local clock and read-date checks run only when the provider reported no
				// DeviceClockAlarm for this device path.
				this.GetDeviceReadDateAlarms(readDate,loggedReads,events);
			}

			ValidateEvents(events);

			return events.Cast<IEvent>().ToList();
		}

		/// <summary>
		/// Stops at the first invalid event and raises a ProtocolError alarm on that event's device
		/// path, marked occurred and current.
		/// </summary>
		void ValidateEvents(EventsCollection eventsCollection)
		{
			Event lastEventWithoutDate = null;

			foreach (var asEvent in eventsCollection)
			{
				if (!asEvent.IsValid())
				{
					lastEventWithoutDate = asEvent;
					break;
				}
			}

			if(lastEventWithoutDate!=null)
			{
				var error = eventsCollection.GetOrCreateAlarm(Types.ProtocolError, lastEventWithoutDate.DevicePath);
				error.Occurred = true;
				error.IsCurrent = true;
			}
			
		}


		/// <summary>
		/// Queries the provider's device date again rather than receiving it from GetReads. It
		/// raises DeviceDateAlarm for an out-of-step date and DeviceNoDateAlarm when there is no
		/// date.
		/// </summary>
		void GetDeviceReadDateAlarms(DateTime readDate, ReadData[] loggedReads, EventsCollection collection)
		{

			//search for device time / date
			var deviceDateAndTime = _readsProvider.GetDeviceDateTime();

			//check if clock is synchronized
			if (deviceDateAndTime != null && deviceDateAndTime.Date.HasValue)
			{


				//raise event device date
				if (
						!DeviceDateAndTime.Combine(deviceDateAndTime.Date.Value, deviceDateAndTime.TimeOfDay.HasValue ? deviceDateAndTime.TimeOfDay.Value : readDate.TimeOfDay).AreSynchronized(
							readDate, _readsProvider.TimeSynchronizationThreshold))
				{
					var alarm = collection.GetOrCreateAlarm(Types.DeviceDateAlarm, _currentDevicePath);
					alarm.Occurred = true;
					alarm.IsCurrent = true;
				}
			}
			else
			{
				var alarm = collection.GetOrCreateAlarm(Types.DeviceNoDateAlarm, _currentDevicePath);
				alarm.Occurred = true;
				alarm.IsCurrent = true;
			}

			//check time synchro between device time and historical reads
			if (loggedReads != null)
			{
				var hasBadData = loggedReads.Length > 0;

				if (hasBadData)
				{
					var max = loggedReads.Max(r => r.ReadDate);

					//data alarm!
					//logger clock is late
					if (max > readDate)
					{
						// A logged read dated after readDate raises a ReadDateAlarm with no device
						// path; for example, readDate 10:00 with a newest logged read at 10:15.
						var alarm = collection.GetOrCreateAlarm(Types.ReadDateAlarm);
						alarm.Occurred = true;
						alarm.IsCurrent = true;
					}
				}
			}



		}
	}
}
