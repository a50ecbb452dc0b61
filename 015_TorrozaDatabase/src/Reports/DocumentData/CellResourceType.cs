/*
 * Identifies which kind of entity, from measurement point to address node, a report cell refers
 * to.
 */
namespace Torroza.Database.Reports.DocumentData
{
    public enum CellResourceType
    {
        MeasurementPoint = 1,
        Device = 2,
        DeviceType = 3,
        AddressNode = 4
    }
}
