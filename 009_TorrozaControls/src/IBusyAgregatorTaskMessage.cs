namespace Torroza.Controls
{
    /// <summary>A busy sender that shows its own message in the busy indicator.</summary>
    public interface IBusyAgregatorTaskMessage
    {
        string Message { get; }
        System.Collections.Generic.Dictionary<System.Enum, decimal> ProgressStatus { get; }
    }
}
