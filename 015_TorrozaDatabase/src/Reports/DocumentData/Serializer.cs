/*
 * Extension and helper methods that turn objects into XML and back with XmlSerializer, through a
 * file, a byte array, a string or a stream. Writing uses the object's runtime type, while reading
 * uses T, so the XML root must match T. A new serializer is built on every call.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Torroza.Database.Reports.DocumentData
{
    public static class Serializer
    {
        public static void SerializeToFile<T>(this T toSerialize, string filename)
        {
            // toSerialize must not be null, since its runtime type is read here.
            XmlSerializer serializer = new XmlSerializer(toSerialize.GetType());

            using (var xmlWriter = XmlWriter.Create(filename))
            {
                serializer.Serialize(xmlWriter, toSerialize);
            }
        }

        public static byte[] SerializeToBytes<T>(this T toSerialize)
        {
            XmlSerializer serializer = new XmlSerializer(toSerialize.GetType());
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The writer is disposed before ToArray, which flushes its buffered output into
                // the stream; taking the array inside this block could give incomplete or empty
                // XML.
                using (var xmlWriter = XmlWriter.Create(memoryStream)) 
                {
                    serializer.Serialize(xmlWriter, toSerialize);
                }
                return memoryStream.ToArray();
            }
        }

        public static T DeserializeFromFile<T>(string filename)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            using (var xmlReader = XmlReader.Create(filename))
            {
                return (T)deserializer.Deserialize(xmlReader);
            }
        }

        public static T DeserializeFromBytes<T>(byte[] bytes)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            using (MemoryStream memoryStream = new MemoryStream(bytes))
            {
                using (var xmlReader = XmlReader.Create(memoryStream)) 
                {
                    return (T)deserializer.Deserialize(xmlReader);
                }
            }
        }

        public static T DeserializeFromString<T>(string xmlString)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            using (TextReader stringReader = new StringReader(xmlString)) {

                var returns = (T)deserializer.Deserialize(stringReader);
                return returns;
            }
        }
        public static T DeserializeFromStream<T>(StreamReader stream)
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            // The caller owns the reader; it is not closed here.
            return (T)deserializer.Deserialize(stream);

        }

    }
}
