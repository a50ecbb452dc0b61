/*
 * Sets up the reads panel for water meter reads. It adds a command that copies a read's meter
 * number into its measurement point when the two disagree. The command is enabled only for a
 * selected read flagged with that mismatch, and is re-checked on every selection change. Once the
 * user confirms the edit dialog, the point is saved on a background worker while the busy
 * indicator shows; cancelling restores the old number.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models;
using Torroza.Controls.AddressStructure.EditableAddressStructure.Views;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using Torroza.Models.Routes;

namespace Torroza.Controls.ReadsPanels.ViewModels
{
	public class WatermeterReadsViewModel : PanelViewModelBase
	{
		#region Fields
		/// <summary>
		/// Captured once when the view model is created; the header manager is looked up from it on
		/// each access.
		/// </summary>
		private readonly ColumnHeaderManagerCollection _managerCollection = ColumnHeaderManagerCollection.Current;
		private RelayCommand _fixMeterNumberMismatchCommand;
		#endregion
		#region Overrides
		public override IColumnHeaderManager ColumnHeaderManager => _managerCollection.GetManager(PanelType.WatermeterPanel);
		public override PanelType PanelType => PanelType.WatermeterPanel;
		/// <summary>
		/// Created on first access and then reused, so RaiseCanExecuteChanged in OnSelectedChanged
		/// reaches the same instance callers received.
		/// </summary>
		public RelayCommand FixMeterNumberMismatchCommand => _fixMeterNumberMismatchCommand ?? (_fixMeterNumberMismatchCommand = new RelayCommand(OnFixMeterNumberMismatchCommandExecuting, CanExecuteFixMeterNumberMismatchCommand));
		public override IQueryable<IViewRead> OnQuery => Database?.GetViewWaterMeterReads();
		#endregion
		public WatermeterReadsViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
		{}
		private void OnFixMeterNumberMismatchCommandExecuting()
		{
			// Both casts rely on Selected being a ViewWaterMeterRead that also implements
			// IViewMeasurementPoint; if it is not, an InvalidCastException is thrown. The old
			// number is kept so it can be restored.
			var prevMeterNumber = ((IViewMeasurementPoint) Selected).MeasurementPoint.MeterNumber;
			var readMeterNumber = ((ViewWaterMeterRead) Selected).WatermeterNumber;
			((IViewMeasurementPoint) Selected).MeasurementPoint.MeterNumber = readMeterNumber;
			// The dialog edits the same object, which already holds the read's number, so the user
			// sees the proposed value and can change it.
			MeasurementPointEditWindow measurementPointWindow = new MeasurementPointEditWindow(((IViewMeasurementPoint)Selected).MeasurementPoint);
			measurementPointWindow.ShowDialog();
			// A null or false DialogResult counts as cancel and undoes the change on the shared
			// object. Only a confirmed dialog leads to a save.
			if(measurementPointWindow.DialogResult == null || !measurementPointWindow.DialogResult.Value)
				((IViewMeasurementPoint)Selected).MeasurementPoint.MeterNumber = prevMeterNumber;
			else
				SaveMeasurementPoint(((IViewMeasurementPoint)Selected).MeasurementPoint);						

		}
		private void SaveMeasurementPoint(IMeasurementPoint measurementPoint)
		{
			// Busy is set before the worker starts and cleared in both completion branches.
			BusyAgregator.IsBusyChanged(this, true);
			RunWorkerCompletedEventHandler runWorkerCompletedHandler = (sender, e) =>
			{
				// DoWork turns any save exception into Cancel, so a failed save arrives here as
				// Cancelled and shows the edit error.
				if (e.Cancelled)
				{
					BusyAgregator.IsBusyChanged(this, false);
					MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("EditError") + ": " + (e.Error != null ? e.Error.Message : string.Empty));
				}
				else 
				{
					BusyAgregator.IsBusyChanged(this, false);
				}
				
			};
			BackgroundWorker backgroundWorker = new BackgroundWorker();

			DoWorkEventHandler doMethod = (sender, e) =>
			{
				MeasurementPointNew mpoint = new MeasurementPointNew(measurementPoint);
				try
				{
					// The save runs on the worker thread against the view model's Database.
					mpoint.Save(Database);
				}
				catch(Exception)
				{
					e.Cancel = true;
				}
				backgroundWorker?.Dispose();
				backgroundWorker = null;
			};
			backgroundWorker.RunWorkerCompleted += runWorkerCompletedHandler;
			backgroundWorker.DoWork += doMethod;

			backgroundWorker.RunWorkerAsync(measurementPoint);
		}
		private bool CanExecuteFixMeterNumberMismatchCommand()
		{
			var temp = Selected as ViewWaterMeterRead;
			// A null selection, another read type, or a read without the mismatch flag all disable
			// the command.
			return temp != null && temp.HasAlarmMeterNumberMismatch;
		}
		private void SaveSettings()
		{
			ColumnSettingHelper.SaveColumnHeaderSettings();
		}
		private void RaiseResetsAndSave()
		{
			RaisePropertyChanged(() => CanResetToAlias);
			RaisePropertyChanged(() => CanResetToDefault);
			SaveSettings();
		}        
		public override int GetTotalReadsCount()
		{
			// Returns 0 when no database is available.
			return Database?.WaterMeterRead.Count() ?? 0;
		}
		#region Commands Executing
		protected override void OnDeleteReadCommandExecuted()
		{
			// Deletion reaches the base only if the user clicks OK.
			if (MessageBox.Show(LanguageManager.String("MeasurementDeleteReadWarning") + ".\n" + LanguageManager.String("ContinuationQuestion"), LanguageManager.String("DeleteHeaderQuestion"),
						MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				base.OnDeleteReadCommandExecuted();
			}
		}
		protected override void OnSelectedChanged()
		{
			base.OnSelectedChanged();
			// Re-checks whether the fix command can run once the base has handled the new
			// selection.
			FixMeterNumberMismatchCommand.RaiseCanExecuteChanged();
		}
		protected override void AcceptColumnHeaderCommandExecuting(object parameter)
		{
			// The base runs first, then availability notifications and the settings save follow.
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
