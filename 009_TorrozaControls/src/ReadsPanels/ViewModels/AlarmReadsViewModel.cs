using Torroza.Database.Local;
using Torroza.Controls.ReadsPanels.Classes;
using Torroza.Assets.Settings;
using Torroza.Database.Local.Views;
using System.Linq;
using AT.Models.Events;
using Torroza.Assets.Languages;
using System.Windows;

namespace Torroza.Controls.ReadsPanels.ViewModels
{
    /// <summary>
    /// Представляет модель представления основной панели снимков тревог.
    /// </summary>
    public class AlarmReadsViewModel : PanelViewModelBase
    {
        #region Свойства

        /// <summary>
        /// Диспетчер заголовков колонок.
        /// </summary>
        public override IColumnHeaderManager ColumnHeaderManager { get; }
        
        /// <summary>
        /// Получает тип панели.
        /// </summary>
        public override PanelType PanelType => PanelType.AlarmsPanel;

        /// <summary>
        /// Получает запрос основной панели.
        /// </summary>
        public override System.Linq.IQueryable<IViewRead> OnQuery => Database?.GetViewAlarmReads();
        #endregion
        #region Конструктор

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AlarmReadsViewModel"/>.
        /// </summary>
        /// <param name="frameworkElement">Элемент пользовательского интерфейса основной панели.</param>
        public AlarmReadsViewModel(FrameworkElement frameworkElement) : base(frameworkElement)
        {
            // The manager is looked up by this panel's type, so column header settings are kept
            // per panel type and not shared with other panels.
            ColumnHeaderManager = ColumnHeaderManagerCollection.Current.GetManager(PanelType);
        }
        #endregion
        #region Методы

        /// <summary>
        /// Сохраняет настройки заголовков колонок
        /// </summary>
        private void SaveSettings()
        {
            ColumnSettingHelper.SaveColumnHeaderSettings();
        }

        /// <summary>
        /// Отправляет уведомления основной панели на изменение свойств и сохраняет настройки заголовков.
        /// </summary>
        private void RaiseResetsAndSave()
        {
            // Any header change can alter whether the alias and default resets are available, so
            // both flags are re-raised before the settings are persisted.
            RaisePropertyChanged(() => CanResetToAlias);
            RaisePropertyChanged(() => CanResetToDefault);
            SaveSettings();
        }

        /// <summary>
        /// Извлекает из базы данных общее количество "<see cref="AlarmRead"/>" доступных типов тревог.
        /// </summary>
        public override int GetTotalReadsCount()
        {
            // Alarm types are cast to int to match AlarmType_Id. Reads whose type is not in the
            // available list are not counted, and an empty list gives 0.
            var availableAlarms = SettingsManager.Current.AvailableAlarms.Select(s => (int)s).ToList();
            if (Database != null)
            {
                return Database.AlarmRead.Join(availableAlarms, x => x.AlarmType_Id, y => y, (x, y) => x).Count();
            }
            // Without a database the count is 0 instead of an exception.
            return 0;
        }

        /// <summary>
        /// Удаляет все "<see cref="AlarmRead"/>" из базы данных.
        /// </summary>
        protected override void OnDeleteReadCommandExecuted()
        {
            // Deletion runs only when the user answers OK. Cancel or closing the dialog leaves
            // every read in place.
            if (MessageBox.Show(LanguageManager.String("AlarmDeleteReadWarning") + ".\n"
                + LanguageManager.String("ContinuationQuestion"),
                LanguageManager.String("DeleteHeaderQuestion"), 
                MessageBoxButton.OKCancel, 
                MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                base.OnDeleteReadCommandExecuted();
            }
        }

        /// <summary>
        /// Вызывается, когда выполняется команда "<see cref="AcceptColumnHeaderCommand"/>".
        /// </summary>
        /// <param name="parameter">Параметр, который используется при выполнении команды "<see cref="AcceptColumnHeaderCommand"/>".</param>
        protected override void AcceptColumnHeaderCommandExecuting(object parameter)
        {
            // The base handler runs first so the raised flags and the saved settings reflect the
            // headers as just changed. The other header commands below follow the same order.
            base.AcceptColumnHeaderCommandExecuting(parameter);
            RaiseResetsAndSave();
        }

        /// <summary>
        /// Вызывается, когда выполняется команда "<see cref="ResetToAliasCommand"/>".
        /// </summary>
        /// <param name="parameter">Параметр, который используется при выполнении команды "<see cref="ResetToAliasCommand"/>".</param>
        protected override void ResetColumnHeaderCommandExecuting(object parameter)
        {
            base.ResetColumnHeaderCommandExecuting(parameter);
            RaiseResetsAndSave();
        }

        /// <summary>
        /// Вызывается, когда выполняется команда "<see cref="ResetToDefaultCommand"/>".
        /// </summary>
        protected override void ResetAllToDefaultCommandExecuting()
        {
            base.ResetAllToDefaultCommandExecuting();
            RaiseResetsAndSave();
        }

        /// <summary>
        /// Вызывается, когда выполняется команда "<see cref="ResetToAliasCommand"/>".
        /// </summary>
        protected override void ResetAllToAliasedCommandExecuting()
        {
            base.ResetAllToAliasedCommandExecuting();
            RaiseResetsAndSave();
        }
        #endregion
    }
}
