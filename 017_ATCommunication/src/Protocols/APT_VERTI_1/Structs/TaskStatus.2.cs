/*
 * Bundles one task's reported state: flags, the OverlayAcc and RetryNumber bytes, a status code
 * and the elapsed time as a uint, all assigned only through the constructor.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;

namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
    public struct TaskStatus
    {
        #region Constructors

        public TaskStatus(TaskStatusFlags flags, byte overlayAcc, byte retryNumber, StatusCodes statusCode, uint elapsedTime)
        {
            Flags = flags;
            ElapsedTime = elapsedTime;
            OverlayAcc = overlayAcc;
            RetryNumber = retryNumber;
            StatusCode = statusCode;
        }

        #endregion

        #region Properties

        public TaskStatusFlags Flags { get; private set; }
        public byte OverlayAcc { get; private set; }
        public byte RetryNumber { get; private set; }
        public StatusCodes StatusCode { get; private set; }

        public uint ElapsedTime { get; private set; }

        #endregion
    }
}
