/*
 * Newtonsoft.Json converter that claims only the exact abstract type TAbstract and reads it by
 * deserializing the concrete TReal instead; writing hands the value straight back to the
 * serializer.
 */
using Newtonsoft.Json;
using System;

namespace Torroza.Terminals.Remote
{
    public class AbstractConverter<TReal, TAbstract> : JsonConverter
        where TReal : TAbstract, new()
    {
        public override bool CanConvert(Type objectType) { return objectType == typeof(TAbstract); }

        public override object ReadJson(JsonReader reader, Type type, object value, JsonSerializer jser)
        {
            return jser.Deserialize<TReal>(reader);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer jser)
        {
            jser.Serialize(writer, value);
        }
    }
}
