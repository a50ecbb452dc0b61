/*
 * Byte error codes for the application layer, exposed through IApplicationErrorData. General
 * errors take 0x00–0x16, encryption errors 0x20–0x21, and 0xF0–0xFF holds the dynamic and
 * manufacturer-specific codes.
 */
namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
  public enum GeneralApplicationErrorCode:byte
    {
      UnspecifiedError =0x00,
      CiFieldError = 0x01,
      BufferOverflow = 0x02,
      RecordOverflow = 0x03,
      RecordError = 0x04,
      DifeOverflow = 0x05,
      VifeOverflow = 0x06,
      /// <summary>
      /// Byte 0x07 has no member, so casting it gives an unnamed value.
      /// </summary>
      ApplicationBusy = 0x08,
      CreditOverflow = 0x09,
      /// <summary>
      /// The codes jump from 0x09 to 0x11.
      /// </summary>
      NoFunction = 0x11,
      DataError = 0x12,
      RoutingRelayingError = 0x13,
      AccessViolation = 0x14,
      ParameterError = 0x15,
      SizeError = 0x16,
      WrongEncryptionKey = 0x20,
      WrongEncryptionMethod = 0x21,
      DynamicApplicationError = 0xF0,
      /// <summary>
      /// Every byte from 0xF1 to 0xFF has its own member, so each value in that range converts to a
      /// named value.
      /// </summary>
      ManufacturerSpecific_0xF1 = 0xF1,
      ManufacturerSpecific_0xF2 = 0xF2,
      ManufacturerSpecific_0xF3 = 0xF3,
      ManufacturerSpecific_0xF4 = 0xF4,
      ManufacturerSpecific_0xF5 = 0xF5,
      ManufacturerSpecific_0xF6 = 0xF6,
      ManufacturerSpecific_0xF7 = 0xF7,
      ManufacturerSpecific_0xF8 = 0xF8,
      ManufacturerSpecific_0xF9 = 0xF9,
      ManufacturerSpecific_0xFA = 0xFA,
      ManufacturerSpecific_0xFB = 0xFB,
      ManufacturerSpecific_0xFC = 0xFC,
      ManufacturerSpecific_0xFD = 0xFD,
      ManufacturerSpecific_0xFE = 0xFE,
      ManufacturerSpecific_0xFF = 0xFF,
    }
}
