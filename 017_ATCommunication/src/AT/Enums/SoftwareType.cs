/*
 * Byte-sized codes for client, diagnostic and test software: 0, 1, 2.
 */
namespace AT.Enums
{
    public enum SoftwareType : byte
    {
        Client = 0,
        Diagnostic = 1,
        Test = 2
    }
}
