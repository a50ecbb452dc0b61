/*
 * One entry of the version list: a version string, a stability flag and a relative package path.
 */
using System;
using System.Xml.Serialization;

namespace AT.Updater {
  [Serializable]
  public class VersionInfo {
    private Version _version;

    [XmlAttribute("Version")]
    public String VersionString { get; set; }

    public Version Version {
      get {
        if (_version == null) {
          CalculateVersion();
        }

        return _version;
      }
    }

    [XmlAttribute]
    public Boolean IsStable { get; set; }

    [XmlAttribute]
    public String Path { get; set; }

    /// <summary>
    /// Parsed once on first read; missing parts become zero so listed versions compare like
    /// four-part assembly versions, e.g. "1.2" becomes 1.2.0.0.
    /// </summary>
    private void CalculateVersion() {
      Version version = Version.Parse(VersionString);

      if (version.Revision >= 0) {
        _version = version;
        return;
      }

      _version = new Version(version.Major, version.Minor, Math.Max(version.Build, 0), 0);
    }
  }
}
