/*
 * There are two status values: StatusOk = 0 and StatusError = 7.
 */
namespace AT.Communication.Protocols.AT_WMBUS_06_1
{
  public  enum StatusCodes
    {
      StatusOk = 0,
      StatusError = 7,
    }
}
