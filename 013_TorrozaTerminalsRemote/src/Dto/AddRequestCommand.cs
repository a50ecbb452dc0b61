/*
 * Command carrying one request for a topic. It is either built fresh from an Im4Request route,
 * which is serialized to UTF-8 JSON bytes under a new request id, or copied field by field from an
 * existing RequestDto.
 */
using Torroza.Terminals.Remote.Im4Models;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Text;

namespace Torroza.Terminals.Remote.Dto
{
    public class AddRequestCommand
    {
        public Guid TopicId { get; set; }

        public Guid RequestId { get; set; }

        public string Name { get; set; }

        public DateTime Date { get; set; }

        public byte[] Data { get; set; }

        public AddRequestCommand()
        {
        }

        public AddRequestCommand(Guid topicId, string name, DateTime date, Im4Request route)
        {
            if (route == null)
                throw new ArgumentNullException(nameof(route));

            TopicId = topicId;
            RequestId = Guid.NewGuid();
            Date = date;
            Name = name;

            // Nulls are omitted, numbers and dates use the invariant culture, and repeated objects
            // are written once with $id/$ref markers, so the bytes must be read back with Json.NET
            // reference handling to restore the graph.
            var json = JsonConvert.SerializeObject(route, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Culture = CultureInfo.InvariantCulture,
                PreserveReferencesHandling = PreserveReferencesHandling.Objects
            });

            var data = Encoding.UTF8.GetBytes(json);

            Data = data;
        }

        public AddRequestCommand(RequestDto addRequest)
        {
            if (addRequest == null)
                throw new ArgumentNullException(nameof(addRequest));

            TopicId = addRequest.TopicId;
            // Keeps the existing request id, unlike the route constructor, which always makes a
            // new one.
            RequestId = addRequest.RequestId;
            Data = addRequest.Data;
            Date = addRequest.Date;
            Name = addRequest.Name;
        }
    }
}
