/*
 * Sets up the reads panel for heat divisor reads, tying the panel type to its database view and
 * row count. Header edits are followed by availability notifications and saving of settings.
 * Deleting reads needs the user's confirmation.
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
	public sealed class HeatdivisorReadsViewModel : PanelViewModelBase
	{
		#region Overrides
		public override IColumnHeaderManager ColumnHeaderManager { get; }
		public override PanelType PanelType => PanelType.HeatdivisorsPanel;
		public override IQueryable<IViewRead> OnQuery => Database?.GetViewHeatDivisorReads();
		#endregion
		public HeatdivisorReadsViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
		{
			// Fetched once from the shared manager collection for the heat divisor panel type, and
			// never replaced afterward.
			ColumnHeaderManager = ColumnHeaderManagerCollection.Current.GetManager(PanelType);
		}
		private void SaveSettings()
		{
			ColumnSettingHelper.SaveColumnHeaderSettings();
		}
		/// <summary>
		/// Re-raises whether reset to alias or reset to default is available, then saves the header
		/// settings.
		/// </summary>
		private void RaiseResetsAndSave()
		{
			RaisePropertyChanged(() => CanResetToAlias);
			RaisePropertyChanged(() => CanResetToDefault);
			SaveSettings();
		}
		public override int GetTotalReadsCount()
		{
			// Counts heat divisor reads in the database, or returns 0 when there is no database.
			return Database?.HeatDivisorRead.Count() ?? 0;
		}
		#region Commands Executing
		protected override void OnDeleteReadCommandExecuted()
		{
			// Shows the same measurement warning as the other meter panels; deletion goes ahead
			// only on OK.
			if (MessageBox.Show(LanguageManager.String("MeasurementDeleteReadWarning") + ".\n" + LanguageManager.String("ContinuationQuestion"),
				LanguageManager.String("DeleteHeaderQuestion"),
				MessageBoxButton.OKCancel, 
				MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				base.OnDeleteReadCommandExecuted();
			}
		}
		protected override void AcceptColumnHeaderCommandExecuting(object parameter)
		{
			// Base handling first, then notifications and save, so the saved settings include this
			// change.
			base.AcceptColumnHeaderCommandExecuting(parameter);
			RaiseResetsAndSave();
		}
		protected override void ResetColumnHeaderCommandExecuting(object parameter)
		{
			// Same order for resetting a single column header.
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
		#endregion
	}
}
