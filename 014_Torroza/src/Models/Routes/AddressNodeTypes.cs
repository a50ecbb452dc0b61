namespace Torroza.Models.Routes
{
    /// <summary>
    /// GetAddressString depends on Building and Local; values start at 1.
    /// </summary>
    public enum AddressNodeTypes
    {
        Group = 0x1,
        Street = 0x2,
        Building = 0x3,
        Staircase = 0x4,
        Local = 0x5,
        Unknown = 0x0,
        MeasurementPoint = 0x6,
        Locality = 0x7,
    }
}
