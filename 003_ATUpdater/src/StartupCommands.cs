/*
 * Commands the updater executable accepts; only the update command exists.
 */
namespace AT.Updater
{
  public enum StartupCommands {
    UpdateApplication
  }
}
