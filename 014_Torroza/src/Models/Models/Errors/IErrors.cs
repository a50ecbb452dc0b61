/*
 * Exposes collected errors and device inconsistencies, each paired with a flag that says whether
 * any are present.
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
