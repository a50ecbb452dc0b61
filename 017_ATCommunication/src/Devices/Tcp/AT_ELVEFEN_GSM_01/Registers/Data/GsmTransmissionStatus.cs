/*
 * Carries the unpacked forced-transmission byte as two flags and a trigger event, filled and read
 * back by the GsmTransmissionStatus register.
 */
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Enums;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data
{
    /// <summary>
    /// Описывает состояние принудительной передачи.
    /// </summary>
    public class GsmTransmissionStatus
    {
        #region Public and private propertyies

        /// <summary>
        /// Maps to bit 0 of the register byte.
        /// </summary>
        public bool IsForced;

        /// <summary>
        /// Maps to bit 1.
        /// </summary>
        public bool IsForcedByAlarm;

        /// <summary>
        /// Stored in the upper four bits, so only enum values 0–15 fit.
        /// </summary>
        public TriggerEvent TriggerEvent;

        #endregion

        public override string ToString()
        {
            return string.Format("IsForced: {0}; IsForcedByAlarm: {1};  TriggerEvent: {2}",
                IsForced,
                IsForcedByAlarm,
                TriggerEvent);
        }
    }
}
