/*
 * Base for register errors. The register number is stored in Data, so enumerating the exception
 * also yields it.
 */
namespace AT.Communication.Exceptions
{
  public abstract class AtRegisterException : AtException
  {
    protected AtRegisterException(AtErrorCodes atErrorCode, byte registerNumber)
      : base(atErrorCode)
    {
      Data["RegisterNumber"] = registerNumber;
    }
    
    public byte RegisterNumber { get { return (byte)Data["RegisterNumber"]; } }
  }
}
