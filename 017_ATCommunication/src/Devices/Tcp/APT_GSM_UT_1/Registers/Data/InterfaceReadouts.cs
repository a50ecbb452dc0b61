using System;
using AT.Models;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Archiwum odczytów - interwały pomiarowe.
  /// </summary>
  public class InterfaceReadouts
  {
    /// <summary>
    /// Numer wejścia przyłączeniowego.
    /// </summary>
    public byte InterfaceNumber { get; set; }

    /// <summary>
    /// Liczba odczytów w rejestrze.
    /// </summary>
    public byte ReadoutsCount { get; set; }

    /// <summary>
    /// Data oraz czas ostatniego odczytu.
    /// </summary>
    public DateTime ReadoutDate { get; set; }

    /// <summary>
    /// Licznik impulsów przód.
    /// </summary>
    public UInt32 ForwardRecentReadout { get; set; }

    /// <summary>
    /// Licznik impulsów tył.
    /// </summary>
    public UInt32 ReverseRecentReadout { get; set; }

    /// <summary>
    /// Licznik impulsów przyrost netto.
    /// </summary>
    public Int32 BalancedRecentReadout { get; set; }

    /// <summary>
    /// Ilość impulsów narastająca wartość w "przód" między odczytami.
    /// </summary>
    public UInt16[] ForwardDelta { get; set; }

    /// <summary>
    /// Ilość impulsów narastająca wartość w "tył" między odczytami.
    /// </summary>
    public UInt16[] ReverseDelta { get; set; }

    /// <summary>
    /// Ilość impulsów narastająca wartość netto między odczytami.
    /// </summary>
    public Int16[] BalancedDelta { get; set; }
  }
}
