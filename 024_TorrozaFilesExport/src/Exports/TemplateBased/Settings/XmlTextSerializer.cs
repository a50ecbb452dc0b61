/*
 * Converts objects to and from XML text using XmlSerializer. Neither method lets an exception
 * escape: Serialize returns null on failure, and Deserialize returns null, since T is always a
 * class.
 */
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Torroza.Files.Export.Exports.TemplateBased.Settings
{
    public class XmlTextSerializer
    {
        public string Serialize<T>(T value)
            where T : class
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                // Output is indented with tabs. Because the writer targets a StringBuilder, the
                // XML declaration names UTF-16.
                var settings = new XmlWriterSettings
                {
                    Indent = true,
                    IndentChars = "\t"
                };
                var builder = new StringBuilder();

                // The writer is disposed before the builder is read, so all buffered output has
                // been flushed into it.
                using (var writer = XmlWriter.Create(builder, settings))
                {
                    serializer.Serialize(writer, value);
                }

                return builder.ToString();
            }
            catch
            {
                return null;
            }
        }

        public T Deserialize<T>(string xmlText)
            where T : class
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                var settings = new XmlReaderSettings();

                // Null text makes the StringReader constructor throw, and the catch below turns
                // that into a null result.
                using (var textReader = new StringReader(xmlText))
                {
                    using (var reader = XmlReader.Create(textReader, settings))
                    {
                        return (T)serializer.Deserialize(reader);
                    }
                }
            }
            catch
            {
                return default(T);
            }
        }
    }
}
