namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
    /// <summary>
    /// Właściwości pinu.
    /// </summary>
    public class PinConfiguration
    {
        /// <summary>
        /// Numer pinu.
        /// </summary>
    public byte PinNumber { get; set; }

    /// <summary>
    /// Numer interfejsu pomiarowego
    /// </summary>
    public byte InterfaceNumber { get; set; }

    /// <summary>
        /// PIN - wejście pomiarowe, a nie wyjście impulsowe. 
        /// </summary>
        public bool IsMeasurementInput { get; set; }

        /// <summary>
    /// PIN - wyjście impulsowe przypisane do kierunku.
    /// </summary>
        public bool IsForwardPulse { get; set; }

    /// <summary>
    /// PIN - wyjście impulsowe przypisane do kierunku.
    /// </summary>
        public bool IsReversePulse { get; set; }

    /// <summary>
    /// PIN - wyjście impulsowe przypisane do kierunku.
    /// </summary>
        public bool IsBalancePulse { get; set; }

    /// <summary>
    /// PIN - wyjście przypisane do kierunków FORWARD albo REVERSE (bit 1 lub 2 == 1).
    /// </summary>
    /// <returns>
    /// true - wyjście konwertuje poziom wysoki pinu kontrolującego kierunek na impulsy.
    /// false wyjście konwertuje poziom niski pinu kontrolującego kierunek na impulsy.
    /// </returns>
        public bool Direction { get; set; }

    /// <summary>
    /// true - aktualny poziom na pinie został zinterpretowany jako FORWARD
    /// false - false aktualny poziom na pinie został zinterpretowany jako REVERSE
    /// </summary>
    public bool DirectionState { get; set; }

        /// <summary>
        /// Wartość domyślna tego wejścia.
        /// </summary>
        public bool DefaultConfiguration { get; set; }

    /// <summary>
    /// PIN to wejscie zdarzeń
    /// </summary>
    public bool IsEventInput { get; set; }

    /// <summary>
    /// true - pin jest uaktywniany na poziomie wysokim
    /// false - pin jest uaktywniany na poziomie niskim
    /// </summary>
    public bool EventState { get; set; }

        /// <summary>
        /// zdarzenie jest włączone - wywoływane wraz z impulsem spadającym
        /// </summary>
        public bool FallingEdgeEnabled { get; set; }

        /// <summary>
        /// zdarzenie jest włączone - wywoływane wraz z impulsem narastającym
        /// </summary>
        public bool RaisingEdgeEnabled { get; set; }

    /// <summary>
    /// Rodzaj wejścia impulsowego wg funkcji
    /// </summary>
    public PinTypes PinType {
      // The checks are ordered as a priority: the three pulse flags win over Direction, and
      // Direction wins over the Event flag. A pin with several flags set reports only the first
      // match. Reordering the checks changes results for pins that have more than one flag.
      get
      {
          if (IsForwardPulse) {
              return PinTypes.ForwardPulse;
          }

          if (IsReversePulse)
          {
              return PinTypes.ReversePulse;
          }

          if (IsBalancePulse)
          {
              return PinTypes.BalancePulse;
          }

          if (Direction)
          {
              return PinTypes.Direction;
          }

          if (IsEventInput)
          {
              return PinTypes.EventInput;
          }

          // Returned only when none of the checked flags is set.
          return PinTypes.None;
      }
    }
  }
}
