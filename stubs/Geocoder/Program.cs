// Stand-in for the geocoder (a Nominatim-style search) that the map's CoordinateTracker asks for a building's
// coordinates: HTTP on 127.0.0.1 answering GET /?q=ADDRESS&format=xml with <searchresults>, holding one <place lat lon>
// for an address it was given coordinates for, none otherwise.
// Run: Geocoder.exe [port, 8732] [file: lines "latitude;longitude;address"]; the setting GeocoderUrl is then
// http://127.0.0.1:8732/?q={0}&format=xml
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;

namespace Geocoder
{
    public class GeocoderServer : IDisposable
    {
        private readonly Dictionary<string, Tuple<double, double>> _places = new Dictionary<string, Tuple<double, double>>(StringComparer.OrdinalIgnoreCase);
        private HttpListener _listener;

        public void Add(string address, double latitude, double longitude)
        {
            lock (_places) _places[address.Trim()] = Tuple.Create(latitude, longitude);
        }

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(() =>
            {
                try { while (true) Answer(_listener.GetContext()); }
                catch (Exception) { } // The listener was stopped.
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => _listener?.Close();

        private void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString["q"] ?? "";
            Tuple<double, double> place;
            bool found;
            lock (_places) found = _places.TryGetValue(query.Trim(), out place);
            // A place comes back only when the query equals a given address apart from case and
            // outer spaces, and it carries only lat, lon and the query as display_name; Nominatim
            // searches free text and gives its places further attributes such as ids, class, type
            // and bounding box.
            var xml = "<searchresults querystring=\"" + SecurityElement.Escape(query) + "\">" + (found
                ? string.Format(CultureInfo.InvariantCulture, "<place lat=\"{0}\" lon=\"{1}\" display_name=\"{2}\"/>", place.Item1, place.Item2, SecurityElement.Escape(query))
                : "") + "</searchresults>";
            var bytes = Encoding.UTF8.GetBytes(xml);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public static void Main(string[] args)
        {
            var server = new GeocoderServer();
            if (args.Length > 1)
                foreach (var f in File.ReadAllLines(args[1]))
                {
                    var p = f.Split(new[] { ';' }, 3);
                    if (p.Length == 3) server.Add(p[2], double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture));
                }
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 8732);
            Console.WriteLine("Geocoder on 127.0.0.1; Enter stops it.");
            Console.ReadLine();
            server.Dispose();
        }
    }
}
