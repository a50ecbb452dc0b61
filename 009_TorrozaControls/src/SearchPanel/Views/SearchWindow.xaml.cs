using System;
using System.Windows;
using Torroza.Controls.SearchPanel.ViewModels;
using Torroza.Database.Local;
using Torroza.Models.Routes;

namespace Torroza.Controls.SearchPanel.Views
{
    /// <summary>
    /// Логика взаимодействия для SearchWindows.xaml
    /// </summary>
    public partial class SearchWindow
    {
        #region Members
        /// <summary>
        /// Модель представления окна
        /// </summary>
        public SearchWindowViewModel ViewModel
        {
            get { return (SearchWindowViewModel)DataContext; }
            set { DataContext = value; }
        }

        readonly Model _pointsToSearch;

        #endregion

        #region Event
        /// <summary>
        /// Событие которое вызывается когда происходит успешный поиск конкретного Радио номера
        /// </summary>
        public event SearchResultEventArgs OnSearchCompleted;
        public delegate void SearchResultEventArgs(IMeasurementPoint measurementPoint, Window searchWindow); 
        #endregion
        #region Constructor


        public SearchWindow() : this(null)
        { }

        /// <summary>
        /// Конструктор который создает SearchWindow
        /// </summary>
        /// <param name="pointsToSearch">Точки по которым будет выполняться поиск</param>
        public SearchWindow(Model pointsToSearch)
        {
            InitializeComponent();

            // Needed for CenterOwner in the XAML; without an owner the window is not centred on
            // the main window.
            Owner = Application.Current.MainWindow;

            _pointsToSearch = pointsToSearch;

            Closed += SearchWindow_Closed;

            Loaded += SearchWindow_Loaded;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Событие при котором мы задаем ViewModel окна и загружаем данные
        /// </summary>
        private void SearchWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Detached first so the view model is built and loaded once, even if Loaded is raised
            // again.
            Loaded -= SearchWindow_Loaded;

            // Задаем модель обработки окна.
            ViewModel = new SearchWindowViewModel(_pointsToSearch);

            // Подписываемся на событие которое заставит показать индикатор ожидания.
            ViewModel.OnShowProgressChanged += ViewModel_OnShowProgressChanged;

            // Загружаем данные.
            ViewModel.LoadData();
        }

        /// <summary>
        /// Событие обработки Progress индикатора.
        /// </summary>
        void ViewModel_OnShowProgressChanged(bool isBusy)
        {
            BusyIndicator.IsBusy = isBusy;
        }

        private void SearchWindow_Closed(object sender, EventArgs e)
        {
            // ViewModel is null when the window closes before Loaded ran.
            ViewModel?.Cleanup();
        }

        #endregion


        #region Public Methods
        /// <summary>
        /// Returns null until a radio number is picked, and throws if called before Loaded, since
        /// ViewModel is still null then.
        /// </summary>
        public IMeasurementPoint GetSelectedMeasurementPoint()
        {
            return ViewModel.SelectedRadioNumber;
        }
        #endregion

        #region CommandHandlers
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            // Null until Loaded has run.
            if (ViewModel == null)
                return;
            if (!ViewModel.Validate())
            {
                return;
            }
            // The window stays open; handlers receive it as the second argument and decide whether
            // to close it.
            OnSearchCompleted?.Invoke(ViewModel.SelectedRadioNumber, this);
        } 
        #endregion
    }
}
