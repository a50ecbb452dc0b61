using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.ReadDetailsWindow.ViewModels;
using Torroza.Database.Local;
using Torroza.Database.Local.Views;
using System.Windows;


namespace Torroza.Controls.ReadDetailsWindow.Views
{
    /// <summary>
    /// Логика взаимодействия для DetailsWindow.xaml
    /// </summary>
    public partial class DetailsWindow
    {
        public ReadDetailsViewModel ViewModel
        {
            get => (ReadDetailsViewModel)DataContext;
            set => DataContext = value;
        }

        /// <summary>
        /// Конструктор окна подробной информации о показании
        /// </summary>
        /// <param name="view"></param>
        public DetailsWindow(IViewRead view, Model currentModelSet)
        {
            //проинициализируем IC
            InitializeComponent();

            //Установим текущий родительский элемент
            Owner = Application.Current.MainWindow;

            // Set before the window is shown so the Loaded handler can read PanelType and Read.
            ViewModel = new ReadDetailsViewModel(view, currentModelSet);
            Loaded += DetailsWindow_Loaded;
        }

        private void DetailsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Если это Аквастат, то отключить группу Тревоги
            if (ViewModel.PanelType == PanelType.HeatdivisorsPanel)
            {
                // Hidden, not Collapsed, so the group keeps its space in the layout.
                AlarmGroupBox.Visibility = Visibility.Hidden;
            }

            // Если тепло, то единицы измерения брать из ридов
            if (ViewModel.PanelType == PanelType.HeatmeterPanel)
            {
              
                // The cast assumes a Heat panel always supplies a ViewHeatMeterRead; any other
                // type throws InvalidCastException.
                var u = ((ViewHeatMeterRead)ViewModel.Read).Unit;
                // Unit "kWh" gives "Energy [kWh]"; an empty or null unit gives just the localized
                // "Energy".
                HeatMeterEnergyLabel.Content = LanguageManager.String("Energy") +
                   (string.IsNullOrEmpty(u) ? "" : $" [{u}]");

            }
            MeasuredPointInfoBox.UpdateLayout();
            DeviceInfoBox.UpdateLayout();
            ReadInfoBox.UpdateLayout();
            AlarmGroupBox.UpdateLayout();
            lbx_Errors.UpdateLayout();
        }
    }
}
