/*
 * Names the library's error codes; UnknownError is 0 and each later member is one more than the
 * one before it.
 */
namespace AT.Communication.Exceptions
{
    public enum AtErrorCodes
    {
        UnknownError = 0x00,
        /// <summary>
        /// The Bt1 codes run 0x01 to 0x0A.
        /// </summary>
        Bt1InvalidPinCode = 0x01,
        Bt1InvalidInstructionCode,
        Bt1InvalidRegisterNumber,
        Bt1WrongDataAmount,
        Bt1InvalidCrc,
        Bt1TooManyParameters,
        Bt1ErrorDevice, 
        Bt1ErrorDeviceNoResponse,
        Bt1ErrorNoAccess,
        Bt1ErrorSoft,
        
        /// <summary>
        /// Codes here follow on from 0x0B up to 24 for AnyApplicationError; inserting a member
        /// above shifts every value after it.
        /// </summary>
        RegisterNotFound,
        RegisterIsReadOnly,
        RegisterHasIncorrectLength,
        InvalidEncryptionKey,
        NoEncryptionKey,
        ValueFromRegisterIsNeeded,
        FrameIsTooLong,
        IncorrectReadDate,
        RegisterCantBeReadInT2,
        RegisterHasError,
        PulseWeightVerificationError,
        InvalidFrameConfiguration,
        DeviceApplicationError,
        AnyApplicationError
    }
}
