/*
 * Groups errors and device inconsistencies, each with a flag saying whether any exist.
 */
using System.Collections.Generic;

namespace Torroza.Models.Models.Errors
{
    public interface IErrors
    {
        IEnumerable<IError> Errors { get; }
        bool HasErrors { get; }
        IEnumerable<IDeviceInconsistency> DeviceInconsistences { get; }
        bool HasDeviceInconsistences { get; }
    }
}
