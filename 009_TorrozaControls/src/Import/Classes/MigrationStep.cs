/*
 * The three migration steps: settings, reading, checking the result.
 */
namespace Torroza.Controls.Import.Classes
{
    public enum MigrationStep { Settings, Reading, CheckingResult }
}
