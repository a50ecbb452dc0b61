/*
 * Byte codes 0x00 and 0x01 select 10- or 100-second averaging.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum AveragingDuration : byte { Seconds10 = 0x00, Seconds100 = 0x01 };
}
