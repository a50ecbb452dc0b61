/*
 * Code n is named for 10^n litres per revolution: 0x02 gives 100 L.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum VolumePerRev : int
    {
        Volume1LPerRev = 0x00,
        Volume10LPerRev = 0x01,
        Volume100LPerRev = 0x02,
        Volume1000LPerRev = 0x03
    }
}
