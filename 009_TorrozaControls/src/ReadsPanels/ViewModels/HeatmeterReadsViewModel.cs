/*
 * Sets up the reads panel for heat meter reads: panel type, database view and read count. Header
 * commands are followed by availability notifications and a save of the settings. Deleting reads
 * needs confirmation. It also lets callers ask the view to re-read the item collection.
 */
using System;
using System.Linq;
using System.Windows;
using Torroza.Assets;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;

namespace Torroza.Controls.ReadsPanels.ViewModels
{
	public sealed class HeatmeterReadsViewModel : PanelViewModelBase
	{
		#region Overrides
		public override PanelType PanelType => PanelType.HeatmeterPanel;
		public override IColumnHeaderManager ColumnHeaderManager { get; }
		public override IQueryable<IViewRead> OnQuery => Database?.GetViewHeatMeterReads();
		#endregion
		public HeatmeterReadsViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
		{
			// The manager comes from the shared collection keyed by PanelType.HeatmeterPanel.
			ColumnHeaderManager = ColumnHeaderManagerCollection.Current.GetManager(PanelType);
		}
		private void SaveSettings()
		{
			ColumnSettingHelper.SaveColumnHeaderSettings();
		}
		private void RaiseResetsAndSave()
		{
			// Updates the reset-to-alias and reset-to-default availability, then saves the header
			// settings.
			RaisePropertyChanged(() => CanResetToAlias);
			RaisePropertyChanged(() => CanResetToDefault);
			SaveSettings();
		}
		public void RefreshItems()
		{
			// Raises PropertyChanged for Collection so bindings to it read the property again.
			RaisePropertyChanged(nameof(Collection));
		}
		public override int GetTotalReadsCount()
		{
			// Returns 0 when no database is available.
			return Database?.HeatMeterRead.Count() ?? 0;
		}
		#region Commands Executing
		protected override void AcceptColumnHeaderCommandExecuting(object parameter)
		{
			// The base command changes headers before notifications and the save run.
			base.AcceptColumnHeaderCommandExecuting(parameter);
			RaiseResetsAndSave();
		}
		protected override void ResetColumnHeaderCommandExecuting(object parameter)
		{
			base.ResetColumnHeaderCommandExecuting(parameter);
			RaiseResetsAndSave();
		}
		protected override void ResetAllToDefaultCommandExecuting()
		{
			base.ResetAllToDefaultCommandExecuting();
			RaiseResetsAndSave();
		}
		protected override void ResetAllToAliasedCommandExecuting()
		{
			base.ResetAllToAliasedCommandExecuting();
			RaiseResetsAndSave();
		}
		protected override void OnDeleteReadCommandExecuted()
		{
			// Deletion proceeds only if the user answers OK.
			if (MessageBox.Show(LanguageManager.String("MeasurementDeleteReadWarning") + ".\n" + LanguageManager.String("ContinuationQuestion"),
				LanguageManager.String("DeleteHeaderQuestion"),
				MessageBoxButton.OKCancel, 
				MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				base.OnDeleteReadCommandExecuted();
			}
		}
		#endregion
	}
}
