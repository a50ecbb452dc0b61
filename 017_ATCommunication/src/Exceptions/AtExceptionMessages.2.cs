/*
 * Maps each AtErrorCodes value to fixed message text for the AtException constructors. Those
 * constructors call GetMessage in their base initializer, so a code missing from this switch makes
 * building the exception itself throw ArgumentOutOfRangeException.
 */
using System;

namespace AT.Communication.Exceptions
{
    public static class AtExceptionMessages
    {
        public static string GetMessage(AtErrorCodes exceptionCode)
        {
            switch (exceptionCode)
            {
                case AtErrorCodes.UnknownError:
                    return "Unknown error";
                // Codes prefixed Bt1 are listed together here, and their texts leave out the
                // prefix.
                case AtErrorCodes.Bt1InvalidPinCode:
                    return "Invalid pin code";
                case AtErrorCodes.Bt1InvalidInstructionCode:
                    return "Invalid instruction code";
                case AtErrorCodes.Bt1InvalidRegisterNumber:
                    return "Invalid register number";
                case AtErrorCodes.Bt1WrongDataAmount:
                    return "Wrong amount of data";
                case AtErrorCodes.Bt1InvalidCrc:
                    return "Invalid crc";
                case AtErrorCodes.Bt1ErrorDevice:
                    return "Error device";
                case AtErrorCodes.Bt1ErrorDeviceNoResponse:
                    return "Error device no response";
                case AtErrorCodes.Bt1ErrorNoAccess:
                    return "Error no access";
                case AtErrorCodes.Bt1ErrorSoft:
                    return "Error soft";
                case AtErrorCodes.Bt1TooManyParameters:
                    return "Too many parameters";
		        // Register codes. RegisterIsReadOnly and ValueFromRegisterIsNeeded are also raised
		        // through AtRegisterException subclasses, which put the register number in Data.
		        case AtErrorCodes.RegisterNotFound:
			        return "Register not found";
		        case AtErrorCodes.RegisterIsReadOnly:
			        return "Register is readonly";
                case AtErrorCodes.RegisterHasIncorrectLength:
                    return "Register has incorrect length";
                case AtErrorCodes.InvalidEncryptionKey:
			        return "Invalid encryption key";
                case AtErrorCodes.NoEncryptionKey:
			        return "Encryption key is not set";
                case AtErrorCodes.ValueFromRegisterIsNeeded:
			        return "Value from register is needed";
                case AtErrorCodes.FrameIsTooLong:
			        return "Frame is too long";
                case AtErrorCodes.IncorrectReadDate:
                    return "Incorrect read date";
                case AtErrorCodes.RegisterCantBeReadInT2:
                    return "Register can't be read in T2";
                // From here to the default case the texts are in Polish, while the earlier ones
                // are in English, so the language of Message depends on the code.
                case AtErrorCodes.RegisterHasError:
                    return "Błąd rejestru";
                case AtErrorCodes.PulseWeightVerificationError:
                    return "Błąd weryfikacji wagi impulsu";
                case AtErrorCodes.InvalidFrameConfiguration:
                    return "Błąd konfiguracji ramki";
                case AtErrorCodes.DeviceApplicationError:
                    return "Błąd warstwy aplikacji urządzenia";
                case AtErrorCodes.AnyApplicationError:
                    return "Nieokreślony błąd warstwy aplikacji urządzenia";
                // Reached for any code not listed, including integers cast to the enum. Adding an
                // enum member without a case here breaks every AtException built with it.
                default:
                    throw new ArgumentOutOfRangeException("exceptionCode");
            }
        }
    }
}
