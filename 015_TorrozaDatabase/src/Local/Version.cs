/*
 * Entity holding one version number string, with no logic of its own.
 */
namespace Torroza.Database.Local
{

    public class Version
    {
        #region PROPERTIES

        public string VersionNumber { get; set; }

        #endregion
    }
}
