/*
 * Codes 0–3, each pairing an OMS version with a security mode.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum OmsType : int { Oms3NoSecurity = 0x00, Oms3SecurityMode5 = 0x01, Oms4SecurityMode5 = 0x02, Oms4SecurityMode7 = 0x03 };
}
