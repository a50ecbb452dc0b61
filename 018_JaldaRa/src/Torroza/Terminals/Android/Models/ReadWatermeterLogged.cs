/*
 * Wraps a single logged water meter volume into a read for the given measurement point and date.
 * The read always has type EncodedData and holds exactly one WaterMeterRead.
 */
using AT.Models.Devices;
using AT.Models.Reads;
using DataSetIS;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Classes;
using System;
using Torroza.Assets.Languages;
using System.Collections.Generic;
using static System.String;

namespace Torroza.Terminals.Android.Models
{
	public class ReadWatermeterLogged : IRead
	{
		public Types DeviceType { get; set; }
		public uint RadioNumber { get; set; }
		public ReadTypes ReadType { get; set; }
		public DateTime MeasurementDate { get; set; }
		public ICollection<IReadData> Data { get; set; }
		public IMeasurementPoint MeasurementPoint { get; set; }
		public bool? SureReading { get; set; }
		public bool? HasAlarmsStandingMeters { get; set; }

		/// <summary>
		/// The date is used as given. The device type and radio number come from the measurement
		/// point, which must not be null.
		/// </summary>
		public ReadWatermeterLogged(IMeasurementPoint measurementPoint, decimal volume, long? number, DateTime date)
		{
			/// <summary>
			/// Sprawdzenie czy obiekty są nullem
			/// </summary>
			if (measurementPoint == null) throw new ArgumentNullException(nameof(measurementPoint));

			/// <summary>
			/// Sprawdzenie poprawności odczytu, 
			/// wczytanie głównych właściwości urządzenia oraz odczytu.
			/// </summary>
			MeasurementPoint = measurementPoint;
			DeviceType = measurementPoint.Type;
			RadioNumber = measurementPoint.RadioNumber;
			ReadType = ReadTypes.EncodedData;
			MeasurementDate = date;
			var readData = new List<IReadData>();

			SureReading = true;

			var dataWatermeterRead = new WaterMeterRead(this);

			dataWatermeterRead.Volume = volume;

			// A null number leaves ManufacturerNumber unset. Otherwise the long is stored as its
			// decimal digit string, e.g. 1234 becomes "1234".
			if (number != null)
				dataWatermeterRead.ManufacturerNumber = number.ToString();

			readData.Add(dataWatermeterRead);


			// Data always ends up as a one-element array.
			Data = readData.ToArray();
		}
	}
}
