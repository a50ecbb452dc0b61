/*
 * Int32-backed codes 0, 1 and 2 for modes T, Ca and Cb.
 */
using System;

namespace AT.Communication.Devices.MiveTro.Enums
{
    public enum CommunicationMode : Int32 { T = 0x00000000, Ca = 0x00000001, Cb = 0x00000002 };
}
