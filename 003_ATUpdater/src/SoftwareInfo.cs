/*
 * Deserialized model of the published version list for one application. Assigning Versions
 * recomputes the derived properties against the entry assembly's name and version: whether the
 * name matches, whether the running version is listed as stable, the newest stable entry, and
 * which entry, if any, to update to. Name must already be set when Versions is assigned, because
 * the comparison reads it at that moment.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace AT.Updater {
  [Serializable]
  public class SoftwareInfo {
    private VersionInfo[] _versions;

    [XmlAttribute]
    public string Name { get; set; }

    [XmlArrayItem("VersionInfo", typeof(VersionInfo))]
    [XmlArray("Versions")]
    public VersionInfo[] Versions {
      get { return _versions; }
      set {
        _versions = value;
        UpdateProperties();
      }
    }

    [XmlIgnore]
    public Boolean WrongApplicationName { get; private set; }

    [XmlIgnore]
    public Boolean IsStableVersion { get; private set; }

    public Boolean NeedsUpdate {
      get { return VersionToUpdate != null; }
    }

    [XmlIgnore]
    public VersionInfo LatestStableVersion { get; private set; }

    [XmlIgnore]
    public VersionInfo VersionToUpdate { get; private set; }

    private void UpdateProperties() {
      Version currentVersion = ExecutingAssemby.Version;

      WrongApplicationName = Name != ExecutingAssemby.Name;

      if (WrongApplicationName) {
        VersionToUpdate      = null;
        LatestStableVersion  = null;
        return;
      }

      LatestStableVersion = Versions.Where(e => e.IsStable).OrderByDescending(e => e.Version).FirstOrDefault();

      // Must run before GetVersionToUpdateVersion, which reads IsStableVersion to decide whether
      // to look for a snapshot.
      IsStableVersion = !WrongApplicationName && Versions.Any(e => e.Version == currentVersion && e.IsStable);

      VersionToUpdate = GetVersionToUpdateVersion();
    }

    private VersionInfo GetVersionToUpdateVersion() {
      Version currentAssembyVersion = ExecutingAssemby.Version;
      bool isCurrentVersionStable = IsStableVersion;

      var stableVersion = Versions.Where(e => e.IsStable).OrderByDescending(e => e.Version).FirstOrDefault();

      if (stableVersion != null && stableVersion.Version > currentAssembyVersion) {
        return stableVersion;
      }

      if (isCurrentVersionStable) {
        return null;
      }

      //try to find shapshot
      var snapshotVersion = Versions.Where(e => e.Version.Major == currentAssembyVersion.Major &&
                                                e.Version.Minor == currentAssembyVersion.Minor)
                                    .OrderByDescending(e => e.Version).FirstOrDefault();

      if (snapshotVersion == null) {
        return null;
      }

      if (snapshotVersion.Version > currentAssembyVersion) {
        return snapshotVersion;
      }

      return null;
    }

    private AssemblyName ExecutingAssemby {
      get { return Assembly.GetEntryAssembly().GetName(); }
    }
  }
}
