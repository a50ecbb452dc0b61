/*
 * Wraps a finished web read and, when it returned bytes, parses them as SoftwareInfo XML; after a
 * failed read SoftwareInfo stays null. Parse errors propagate out of the constructor.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace AT.Updater {
  internal class SoftwareInfoEventArgs : EventArgs {
    public WebFileReadEventArgs WebFileReadResult { get; private set; }
    public SoftwareInfo SoftwareInfo { get; private set; }

    public SoftwareInfoEventArgs(WebFileReadEventArgs webFileReadResult) {
      if (webFileReadResult == null) {
        throw new ArgumentNullException("webFileReadResult");
      }

      WebFileReadResult = webFileReadResult;

      if (webFileReadResult.Content != null) {
        var serializer = new XmlSerializer(typeof(SoftwareInfo));
        // DTD processing is prohibited and no resolver is set, so the document cannot pull in
        // external entities or files.
        var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };

        using (var contentStream = new MemoryStream(webFileReadResult.Content))
        using (var xmlReader = XmlReader.Create(contentStream, readerSettings)) {
          SoftwareInfo = (SoftwareInfo)serializer.Deserialize(xmlReader);
        }
      }
    }
  }
}
