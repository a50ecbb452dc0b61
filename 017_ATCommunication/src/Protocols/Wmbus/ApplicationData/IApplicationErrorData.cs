/*
 * Exposes a GeneralApplicationErrorCode that is nullable, so the error may be absent.
 */
namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
   public interface IApplicationErrorData
    {
        GeneralApplicationErrorCode? GeneralApplicationError { get; }
    }
}
