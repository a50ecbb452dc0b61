/*
 * Supplies the alarm reads panel with its query and its total read count, both limited to data
 * from the current database, and asks the user to confirm before a delete is handed to the base
 * class.
 */
namespace Torroza.Controls.ReadsPanels.ViewModels
{
  using System;
  using System.Linq;
  using System.Windows;
  using Assets.Languages;
  using Assets.Settings;
  using AT.Models.Events;
  using Database.Local;
  using Database.Local.Views;

  /// <summary>
  /// Viewmodel for Alarm readsview panel.
  /// </summary>
  internal class AlarmReadsViewModel : PanelViewModelBase
  {
    public AlarmReadsViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
    {
    }

    public override PanelType PanelType
    {
      get { return PanelType.Alarm; }
    }

    /// <summary>
    /// Alarms base query, specified for AlarmRead
    /// </summary>
    protected override IQueryable<IViewRead> OnQuery
    {
      get
      {
        // Null until a database is set, so no query exists before then.
        return Database == null ? null : Database.GetViewAlarmReads();
      }
    }

    public override int GetTotalReadsCount()
    {
      // Only alarm types enabled in the current settings are counted. The enum values are cast to
      // int to match AlarmType_Id.
      var availableAlarmIds = SettingsManager.Current.AvailableAlarms.Select(s => (int)s).ToList();

      // The join keeps only AlarmRead rows whose AlarmType_Id is in the list. For example, with
      // available alarms 1 and 3, only rows of type 1 or 3 are counted. With no database the count
      // is 0.
      return Database != null ? (from x in ((Entities)Database).AlarmRead join y in availableAlarmIds on x.AlarmType_Id equals y select x).Count() : 0;
    }

    #region Delete alarmRead methods

    /// <summary>
    /// Megerősítést kér a riasztásolvasások törlése előtt.
    /// </summary>
    protected override void OnDeleteReadCommandExecuted()
    {
      var confirmResult = MessageBox.Show(string.Format("{0}.\n{1}",
        LanguageManager.String("AlarmDeleteReadWarning"), LanguageManager.String("ContinuationQuestion")),
            LanguageManager.String("DeleteHeaderQuestion"), MessageBoxButton.OKCancel, MessageBoxImage.Question);

      // Any answer but OK, including closing the box, leaves the reads untouched.
      if (confirmResult == MessageBoxResult.OK)
        base.OnDeleteReadCommandExecuted();
    }

    #endregion
  }
}
