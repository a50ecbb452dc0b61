/*
 * Sets up the reads panel for gas meter reads: the panel type, the database query and the read
 * count. Header commands re-raise whether a reset is available and save the column settings.
 * Deleting reads asks the user to confirm first.
 */
using System;
using System.Linq;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;

namespace Torroza.Controls.ReadsPanels.ViewModels
{
	public sealed class GasmeterReadsViewModel : PanelViewModelBase
	{
		#region Overrides
		public override IColumnHeaderManager ColumnHeaderManager { get; }
		public override PanelType PanelType => PanelType.GasmeterPanel;
		public override IQueryable<IViewRead> OnQuery => Database?.GetViewGasMeterReads();
		#endregion

		public GasmeterReadsViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
		{
			// The column header manager is fetched once from the shared collection, keyed by the
			// gas meter panel type.
			ColumnHeaderManager = ColumnHeaderManagerCollection.Current.GetManager(PanelType);
		}
		private void SaveSettings()
		{
			ColumnSettingHelper.SaveColumnHeaderSettings();
		}
		/// <summary>
		/// Refreshes the two reset-availability bindings, then saves the column header settings.
		/// </summary>
		private void RaiseResetsAndSave()
		{
			RaisePropertyChanged(() => CanResetToAlias);
			RaisePropertyChanged(() => CanResetToDefault);
			SaveSettings();
		}
		public override int GetTotalReadsCount()
		{
			// Gives 0 rather than throwing when no database is available.
			return Database?.GasMeterRead.Count() ?? 0;
		}
		#region Commands Executing
		protected override void OnDeleteReadCommandExecuted()
		{
			// Only OK passes on to the base deletion; any other answer cancels it.
			if (MessageBox.Show(LanguageManager.String("MeasurementDeleteReadWarning") + ".\n" + LanguageManager.String("ContinuationQuestion"),
				LanguageManager.String("DeleteHeaderQuestion"),
				MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				base.OnDeleteReadCommandExecuted();
			}
		}
		protected override void AcceptColumnHeaderCommandExecuting(object parameter)
		{
			// The base change comes first so that the notifications and the save describe the new
			// header state.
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
		#endregion
	}
}
