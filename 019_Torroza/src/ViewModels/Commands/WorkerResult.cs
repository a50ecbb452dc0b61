namespace Torroza.ViewModels.Commands
{
    /// <summary>What the AES keys database worker hands back: keys downloaded and measurement points updated.</summary>
    public class WorkerResult
    {
        public int TotalAesKeyDowloaded { get; set; }
        public int TotalAesKeyUpdated { get; set; }
    }
}
