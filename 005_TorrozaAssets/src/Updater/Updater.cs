/*
 * Builds the base updater from the updater address that SettingsManager returns for the
 * UpdaterAddress key.
 */
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

using AT.Updater;

namespace Torroza.Assets.Updater
{
    public class Updater : AT.Updater.Updater
    {
        public Updater() : base((string)Settings.SettingsManager.LoadSetting(Settings.Types.UpdaterAddress)) { }
    }
}
