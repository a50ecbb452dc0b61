/*
 * Int codes 0–3, running from UserIncomplete through Factory settings numbers.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum SettingsNumberType : int
    {
        UserIncomplete = 0x00,
        UserComplete = 0x01,
        Manufacturing = 0x02,
        Factory = 0x03
    }
}
