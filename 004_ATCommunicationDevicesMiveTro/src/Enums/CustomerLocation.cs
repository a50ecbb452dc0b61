/*
 * Short-backed codes for the customer location: Other is 0x00, Unknown is 0x0B, and any other
 * value has no name.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum CustomerLocation : short
    {
        Other = 0x00,
        Kitchen = 0x01,
        Bathroom = 0x02,
        Room = 0x03,
        WC = 0x04,
        Cellar = 0x05,
        Attic = 0x06,
        Garage = 0x07,
        UnderTheStairs = 0x08,
        Staircase = 0x09,
        Well = 0x0A,
        Unknown = 0x0B,
    }
}
