/*
 * Looks up the coordinates of a free-text address through an XML geocoding service. GetCoordinates
 * builds the query URL, fetches the reply with a blocking web request inside a task, and hands the
 * text to GetSinglePoint, which reads only the first place element. Parse failures come back as
 * CoordinatesNotFoundException carrying the address, while network and malformed-XML errors pass
 * through unchanged.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;

namespace Torroza.Maps
{
	public class CoordinateTracker
	{
		internal class CoordinatesNotFoundException : Exception
		{
			public CoordinatesNotFoundException()
			{
			}

			protected CoordinatesNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
			{
			}

			public CoordinatesNotFoundException(string message) : base(message)
			{
			}

			public CoordinatesNotFoundException(string message, Exception innerException) : base(message, innerException)
			{
			}
		}

		/// <summary>
		/// The {0} placeholder receives the address after URI escaping.
		/// </summary>
		private const string _url = @"http://nominatim.geocoder.example/?q={0}&format=xml";
		// The setting GeocoderUrl (appSettings), where set, takes the place of the default geocoder address.
		private static string Url => System.Configuration.ConfigurationManager.AppSettings["GeocoderUrl"] ?? _url;
		private Tuple<decimal, decimal> GetSinglePoint(string xmlString)
		{
			var doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xmlString);

			// With no matches the list is empty, indexing it yields null, and control falls to the
			// throw below.
			var child = doc.SelectNodes("/searchresults/place")?[0];
			if (child?.Attributes?["lat"] != null && child?.Attributes?["lon"] != null)
			{
				string latString = child.Attributes["lat"].InnerText;
				string lonString = child.Attributes["lon"].InnerText;

				decimal latitude;
				decimal longitude;

				// Invariant culture means a dot is the decimal separator whatever the machine's
				// locale.
				if (decimal.TryParse(latString, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out latitude)
					&& decimal.TryParse(lonString, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out longitude))
				{
					// Item1 is the longitude and Item2 the latitude, the reverse of the attribute
					// order.
					return new Tuple<decimal, decimal>(longitude, latitude);
				}
			}

			throw new CoordinatesNotFoundException();
		}

		public async Task<Tuple<decimal, decimal>> GetCoordinates(string address)
		{
			return await Task.Factory.StartNew(() =>
			{
				var requestString = string.Format(Url, Uri.EscapeDataString(address));

				string resultXml = null;
				using (var response = (HttpWebResponse)WebRequest.Create(requestString).GetResponse())
				using (var stream = response.GetResponseStream())
				{
					if (stream != null)
					{
						using (var reader = new StreamReader(stream))
						{
							resultXml = reader.ReadToEnd();
						}
					}
				}

				// Also reached when the response had no stream.
				if (string.IsNullOrEmpty(resultXml))
				{
					throw new CoordinatesNotFoundException("No response from nominatim server for adress " + address);
				}

				try
				{
					return GetSinglePoint(resultXml);
				}
				catch (CoordinatesNotFoundException)
				{
					throw new CoordinatesNotFoundException("Coordinates for " + address + " not found");
				}
			});
		}
	}
}
