/*
 * Sets up the reads panel for diagnostic reads: panel type, database query and total count. It
 * also wraps base commands with a confirmation prompt and with saving of column settings. The
 * column header manager is taken once, at construction, from the shared collection keyed by this
 * panel's type.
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
	public class DiagnosticReadsViewModel : PanelViewModelBase
	{
		#region Overrides
		public override IColumnHeaderManager ColumnHeaderManager { get; }
		public override PanelType PanelType => PanelType.DiagnosticsPanel;
		/// <summary>
		/// Null while no database is available.
		/// </summary>
		public override IQueryable<IViewRead> OnQuery => Database?.GetViewDiagnosticReads();
		#endregion
		public DiagnosticReadsViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
		{
			ColumnHeaderManager = ColumnHeaderManagerCollection.Current.GetManager(PanelType);
		}
		private void SaveSettings()
		{
			ColumnSettingHelper.SaveColumnHeaderSettings();
		}
		/// <summary>
		/// Re-raises whether either reset command is available, then saves the column settings, so
		/// the view and the stored settings both reflect the header change.
		/// </summary>
		private void RaiseResetsAndSave()
		{
			RaisePropertyChanged(() => CanResetToAlias);
			RaisePropertyChanged(() => CanResetToDefault);
			SaveSettings();
		}

		public override int GetTotalReadsCount()
		{
			// Returns 0 when no database is set.
			return Database?.DiagnosticRead.Count() ?? 0;
		}
		#region Commands Executing
		protected override void OnDeleteReadCommandExecuted()
		{
			// The base deletion runs only if the user clicks OK. Cancel, or closing the dialog,
			// leaves the reads untouched. The diagnostic panel uses its own warning text.
			if(MessageBox.Show(LanguageManager.String("DiagnosticDeleteReadWarning") + ".\n" + LanguageManager.String("ContinuationQuestion"),
							LanguageManager.String("DeleteHeaderQuestion"),
							MessageBoxButton.OKCancel, 
							MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				base.OnDeleteReadCommandExecuted();
			}
		}
		protected override void AcceptColumnHeaderCommandExecuting(object parameter)
		{
			// The base handling runs first, so the availability notifications and the save see the
			// updated headers.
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
