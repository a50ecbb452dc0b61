/*
 * Byte codes 0 and 1 select the _00_00 or _23_59 profile hour.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum ProfileHour: byte { _00_00 = 0x00, _23_59 = 0x01 };
}
