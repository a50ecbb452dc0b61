/*
 * Two choices for the source of a measurement point name, stored in Settings.
 */
namespace Torroza.Import.Classes
{
    public enum MeasurementPointNameSource
    {
        RadioNumber,
        Note
    }
}
