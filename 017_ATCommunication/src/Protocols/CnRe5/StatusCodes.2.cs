/*
 * A single status value, Ok = 0, which is also the enum's default.
 */
namespace AT.Communication.Protocols.CnRe5
{
   public enum StatusCodes
    {
       Ok=0
    }
}
