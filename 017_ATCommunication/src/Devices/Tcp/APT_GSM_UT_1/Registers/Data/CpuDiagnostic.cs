using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Zestaw informacji diagnostycznych CPU.
  /// </summary>
  public class CpuDiagnostic
  {
    /// <summary>
    /// Rejestr statusu ostatniego resetu.
    /// </summary>
        public Byte RecentRstSr { get; set; }

    /// <summary>
    /// Liczba włączeń zasilania uwględnionych przez sprzętowe wykrywanie kasowania całego systemu.
    /// </summary>
        public ushort PorCnt { get; set; }

    /// <summary>
    /// Liczba spadków napięcia zasilania wykrytych przez układ sterujący.
    /// Uwaga: nie obejmuje załączenia zasilania (POR).
    /// </summary>
        public ushort BorCnt { get; set; }

    /// <summary>
    /// Liczba resetów uwględnionych przez wbudowany w CPU układ Window WD.
    /// </summary>
        public ushort WwdgrCnt { get; set; }

    /// <summary>
    /// Liczba resetów uwględnionych przez wbudowany w CPU układ Independent WD.
    /// </summary>
        public ushort IwdgrCnt { get; set; }

    /// <summary>
    /// Liczba resetów uwględnionych przez wbudowany w CPU układ nadzorujący interfejs SWIM.
    /// </summary>
        public ushort SwimrCnt { get; set; }

        /// <summary>
        /// Read together with the other reset counters. As a ushort it holds 0 to 65535.
        /// </summary>
        public ushort IllopCnt { get; set; }
  }
}
