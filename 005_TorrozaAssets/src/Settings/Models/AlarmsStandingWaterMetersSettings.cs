/*
 * Holds the standing water meter alarm options and converts them to and from indented XML text,
 * the form in which SettingsManager stores them as one string setting and reads them back.
 * Serialize writes the current instance, while Deserialize returns null for null or empty text.
 * Text that is not valid XML for this type makes the serializer throw.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Torroza.Assets.Settings.Models
{
    public class AlarmsStandingWaterMetersSettings
    {
        public bool IsGenerateAlarm { get; set; }
        public bool IsInstantRead { get; set; }
        public bool IsLoggedRead { get; set; }
        public bool IsManualInkasentRead { get; set; }
        public bool IsManualReciverRead { get; set; }
        public int DiffDays { get; set; }
        public decimal DiffVolume { get; set; }

        public string Serialize()
        {
            XmlSerializer lXmlSerializer = new XmlSerializer(typeof(AlarmsStandingWaterMetersSettings));

            // Because the XmlWriter writes into a StringWriter, the XML declaration names UTF-16
            // as the encoding.
            using (var stringWriter = new StringWriter())
            using (var xmlTextWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings() { Indent = true }))
            {
                lXmlSerializer.Serialize(xmlTextWriter, this);
                return stringWriter.ToString();
            }
        }

        public static AlarmsStandingWaterMetersSettings Deserialize(string xmlValue)
        {
            if (String.IsNullOrEmpty(xmlValue))
                return null;

            Object lResult = null;
            XmlSerializer lXmlSerializer = new XmlSerializer(typeof(AlarmsStandingWaterMetersSettings));
            using (TextReader reader = new StringReader(xmlValue))
                lResult = lXmlSerializer.Deserialize(reader);

            return (AlarmsStandingWaterMetersSettings)lResult;
        }
    }
}
