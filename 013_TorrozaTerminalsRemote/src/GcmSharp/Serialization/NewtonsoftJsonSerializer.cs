/*
 * Adapts a Newtonsoft.Json JsonSerializer to RestSharp's serializer and deserializer interfaces,
 * so request bodies are written and response content is read as JSON by the one wrapped
 * serializer. Default builds a new configured instance on each access and resolves contracts
 * through the application's Autofac container.
 */
using Torroza.Models;
using Torroza.Terminals.Remote.Converters;
using RestSharp;
using System.IO;

namespace GcmSharp.Serialization
{
    public class NewtonsoftJsonSerializer : RestSharp.Serializers.ISerializer, RestSharp.Deserializers.IDeserializer
    {
        private Newtonsoft.Json.JsonSerializer serializer;

        public NewtonsoftJsonSerializer(Newtonsoft.Json.JsonSerializer serializer)
        {
            this.serializer = serializer;
        }

        /// <summary>
        /// Fixed to JSON; the setter ignores assignments, so RestSharp cannot change the reported
        /// content type.
        /// </summary>
        public string ContentType
        {
            get { return "application/json"; }
            set { }
        }

        /// <summary>
        /// DateFormat, Namespace and RootElement are required by the RestSharp interfaces, but
        /// Serialize and Deserialize here never read them.
        /// </summary>
        public string DateFormat { get; set; }

        public string Namespace { get; set; }

        public string RootElement { get; set; }

        public string Serialize(object obj)
        {
            using (var stringWriter = new StringWriter())
            {
                using (var jsonWriter = new Newtonsoft.Json.JsonTextWriter(stringWriter))
                {
                    serializer.Serialize(jsonWriter, obj);
                    return stringWriter.ToString();
                }
            }
        }

        public T Deserialize<T>(IRestResponse response)
        {
            using (var stringReader = new StringReader(response.Content))
            {
                using (var jsonReader = new Newtonsoft.Json.JsonTextReader(stringReader))
                {
                    return serializer.Deserialize<T>(jsonReader);
                }
            }
        }

        public static NewtonsoftJsonSerializer Default
        {
            get
            {
                // Null members are left out of the output, and objects carry $id/$ref markers so
                // that shared references survive a round trip.
                return new NewtonsoftJsonSerializer(new Newtonsoft.Json.JsonSerializer()
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                    PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects,
                    ContractResolver = new AutofacContractResolver(Program.Container)
                });
            }
        }
    }
}
