/*
 * Describes a busy-task message with its text and a decimal progress value for each enum key.
 */
using System;
using System.Collections.Generic;

namespace Torroza.Assets.Settings
{
    public interface IBusyAgregatorTaskMessage
    {
        string Message { get; }
        Dictionary<Enum, decimal> ProgressStatus { get; }
    }
}
