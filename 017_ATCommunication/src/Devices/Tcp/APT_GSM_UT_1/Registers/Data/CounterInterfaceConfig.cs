using System;
using AT.Models;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
  /// <summary>
  /// Parametry numeru wejścia przyłączeniowego.
  /// </summary>
  public class CounterInterfaceConfig
  {
    /// <summary>
    /// Numer wejścia przyłączeniowego.
    /// </summary>
        public byte InterfaceNumber { get; set; }

    /// <summary>
    /// Stała przeliczeniowa [l/imp].
    /// </summary>
        public Single Pulse { get; set; }

    /// <summary>
    /// Próg chwilowego przepływu poniżej którego powstaje zdarzeniejest zgłaszana alarm braku przepływu w przedziale dobowym.
    /// </summary>
        public UInt16 NoFlowDayVolumeTresh { get; set; }

    /// <summary>
    /// Próg chwilowego przepływu poniżej którego powstaje zdarzenie braku przepływu w przedziale C okresowej kontroli przepływu
    /// </summary>
        public UInt16 NoFlowCperiodVolumeTresh { get; set; }

    /// <summary>
    /// Okres C [min] cyklicznego sprawdzania odbiorów w godzinach minimalnego zużycia.
    /// </summary>
        public UInt16 NoFlowCPeriod { get; set; }

    /// <summary>
    /// Próg chwilowego przepływu powyżej którego powstaje alarm utrzymywania się przepływu przez Ddur min.
    /// </summary>
        public UInt16 LeakageTreshold { get; set; }

    /// <summary>
    /// Czas trwania [min] powyżej progu Q min od którego powstaje alarm utrzymywania się przepływu.
    /// </summary>
        public UInt16 LeakageDurationTreshold { get; set; }

    /// <summary>
    /// Próg chwilowego przepływu poniżej którego powstaje zdarzenie Qmin
    /// </summary>
        public UInt16 MinFlowTreshold { get; set; }

    /// <summary>
    /// Próg objętości pobranej od chwili rozpoczęcia przepływu poniżej której powstaje zdarzenie Qmin
    /// </summary>
        public UInt16 MinFlowVolumeTreshold { get; set; }

    /// <summary>
    /// Próg chwilowego przepływu powyżej którego powstaje zdarzenie Qmax
    /// </summary>
        public UInt16 MaxFlowTreshold { get; set; }

    /// <summary>
    /// Czas trwania [sec] przepływu powyżej progu Qmax od którego powstaje zdarzenie Qmax.
    /// </summary>
        public UInt16 MaxFlowDurationTreshold { get; set; }

    /// <summary>
    /// Próg objętości pobranej wstecz powyżej którego powstaje zdarzenie cofania
    /// </summary>
        public UInt16 ReverseVolumeTreshold { get; set; }

    /// <summary>
    /// Próg objętości pobranej wstecz powyżej którego urządzenie zaczyna rejestrować przepływ.
    /// </summary>
        public UInt16 ReverseVolumeRegisteringTreshold { get; set; }

    /// <summary>
    /// Nazwa interfejsu.
    /// </summary>
    /// <remarks>16 znaków.</remarks>
        public string InterfaceName { get; set; }
  }
}
