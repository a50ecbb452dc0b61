/*
 * Two register exceptions that only choose an error code, RegisterIsReadOnly or
 * ValueFromRegisterIsNeeded, and pass it with the register number to AtRegisterException.
 */
namespace AT.Communication.Exceptions
{
  public class AtRegisterIsReadOnlyException : AtRegisterException
  {
    public AtRegisterIsReadOnlyException(byte registerNumber)
      : base(AtErrorCodes.RegisterIsReadOnly, registerNumber)
    { }
  }

  public class AtValueFromRegisterIsNeededException : AtRegisterException
  {
    public AtValueFromRegisterIsNeededException(byte registerNumber)
      : base(AtErrorCodes.ValueFromRegisterIsNeeded, registerNumber)
    { }
  }
}
