/*
 * Single member Ok, value 0, which is also the default.
 */
namespace AT.Communication.Protocols.CnRe5
{
    public enum StatusCodes : int
    {
        Ok
    }
}
