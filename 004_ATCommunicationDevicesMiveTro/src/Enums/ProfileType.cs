/*
 * Byte code 0 selects the Mbus profile and 1 the Apa profile.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum ProfileType: byte { Mbus = 0x00, Apa = 0x01 };
}
