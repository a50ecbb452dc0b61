using System;
using System.ComponentModel;
using System.Data;

using System.Reflection;
using System.Windows.Forms;
using System.Text;

using Torroza.Controls;
using Torroza.Core;
using Torroza.Core.Languages;
using Torroza.Core.Managers;
using Torroza.Core.Permissions;
using Torroza.Core.Users;
using Torroza.ServiceMode;

using Torroza.Routes.Forms;
using Torroza.InstallationMode;

namespace Torroza.Forms
{
    /// <summary>
    /// Реализует функции главной формы приложения.
    /// </summary>
    public sealed partial class MainForm : Form
    {
        #region Data

        /// <summary>
        /// Основное меню.
        /// </summary>
        private MainMenu mainMenu1 = null;

        private Label lbl_dbVersion;
        private Label labelDebug;

        #endregion Data

        #region Constructor

        /// <summary>
        /// Инициализирует экземпляр класса MainForm.
        /// </summary>
        public MainForm()
        {
            // Создать визуальные элементы управления.
            InitializeComponent();

            // Локализовать визуальные элементы управления.
            this.button_Login.Text = Language.GetString(259); //"Вход в систему";
            this.button_Route.Text = Language.GetString(258); //"Управление маршрутами";
            this.button_BatteryCalculator.Text = Language.GetString(264);//"Кальулятор времени работы батареи";
            this.button_InstallerMode.Text = Language.GetString(263); //"Режим установщика";
            this.button_ServiceMode.Text = Language.GetString(262); //"Сервисное обслуживание";
            this.button_Settings.Text = Language.GetString(261); //"Настройки"
            this.button_Exit.Text = Language.GetString(260); //"Выход..."
            this.lbl_User.Text = Language.GetString(1104);
            Text = Language.GetString(1107);
            this.lbl_AppVersion.Text = String.Format("{0} {1}.{2}.{3}.{4}",
                Language.GetString("TorrozaName"),
                Assembly.GetExecutingAssembly().GetName().Version.Major, Assembly.GetExecutingAssembly().GetName().Version.Minor, Assembly.GetExecutingAssembly().GetName().Version.Build, Assembly.GetExecutingAssembly().GetName().Version.Revision);
            this.labelDebug.Text = string.Empty;


            // Подключить автоматическое обновление надписи о текущем состояине пользователя.
            User.Current.UserChanged += new EventHandler(User_UserChanged);

            // The form stays hidden until the converter manager reports that initialization is
            // complete. Current_InitializeCompleted then makes it visible.
            Visible = false;

            // Обновить надписи.
            User_UserChanged( null, null );

            // This is attached after the designer's Load handler, so MainForm_Load runs first on
            // the first load.
            Load += new EventHandler( OnFirstLoad );
        }

        #endregion Constructor

        #region Один раз после загрузки формы

        /// <summary>
        /// Предоставляет возможность выполнить обработку при первой загрузке главной формы.
        /// </summary>
        /// <param name="sender">Объект, инициировавший событие.</param>
        /// <param name="e">Данные, поясняющие инициированное событие.</param>
        private void OnFirstLoad( object sender, EventArgs e )
        {
            // The first-time steps below run once: this handler detaches itself, and every later
            // Load only refreshes the buttons through OnReload.
            Load -= OnFirstLoad;

            Load += OnReload;

            // Both handlers are attached before Initilize so that events raised during
            // initialization are not missed.
            ConverterManager.Current.InitializeCompleted += Current_InitializeCompleted;
            ConverterManager.Current.IsConverterAvaibleChanged += Current_IsConverterAvaibleChanged;

            ConverterManager.Current.Initilize();

            // Предупредить пользователь о том, что была сформирована новая база данных.
            if (DialogResult.OK != MessageBox.Show( string.Format( Language.GetString( 1061 ), DateTime.Now ),
                Language.GetString( 840 ), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 ))
            {
                // If the user declines the new-database prompt, the main form closes straight
                // away.
                Close();
            }
        }

        #endregion Один раз после загрузки формы

        #region Обновление экзкмепляра при загрузке формы

        /// <summary>
        /// Вызывается каждый раз после показа формы.
        /// </summary>
        /// <param name="sender">Объект, инициировавший событие.</param>
        /// <param name="e">Данные, поясняющие инициированное событие.</param>
        private void OnReload( object sender, EventArgs e )
        {
            // Invoke is skipped once the form is disposed.
            if (!IsDisposed)
            {
                Invoke( new Action( UpdataIconsState ) );
            }
        }

        #endregion Обновление экзкмепляра при загрузке формы

        #region Конвертер

        /// <summary>
        /// This runs once. It detaches itself so that a later completion does not change visibility
        /// again.
        /// </summary>
        private void Current_InitializeCompleted( ConverterManager manager )
        {
            ConverterManager.Current.InitializeCompleted -= Current_InitializeCompleted;

            Visible = true;
        }

        /// <summary>
        /// Invoke runs the update on the form's thread, whatever thread raises the event. The
        /// IsDisposed check keeps Invoke from being called on a disposed form.
        /// </summary>
        private void Current_IsConverterAvaibleChanged( ConverterManager manager )
        {
            if (!IsDisposed)
            {
                this.Invoke( new Action( UpdataIconsState ) );
            }
        }

        #endregion Конвертер

        #region Удаление объекта

        /// <summary>
        /// Выполняет задачи, определяемые приложением, связанные с удалением,
        /// высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        /// <param name="e">Объект CancelEventArgs, содержащий данные события.</param>
        protected override void OnClosing( CancelEventArgs e )
        {
            // Closing detaches the user-change handler and then saves settings.
            base.OnClosing( e );

            // Отключить автоматическое обновление надписи о текущем состояине пользователя.
            User.Current.UserChanged -= new EventHandler( User_UserChanged );

            // Сохранить настройки. НЕ УДАЛЯТЬ!
            SettingsManager.Current.Save();
        }

        #endregion Удаление объекта

        #region Обработка событий

        /// <summary>
        /// Предоставляет возможность произвести обработку события изменения текущего пользователя.
        /// </summary>
        /// <param name="sender">Объект, инициировавший событие.</param>
        /// <param name="e">Данные, поясняющие инициированное событие.</param>
        private void User_UserChanged( object sender, EventArgs e )
        {
            // The user-type caption is looked up by enum value plus 151. For example, a LoggedUser
            // value of 2 selects string 153, which is placed into format string 156.
            this.lbl_User.Text = string.Format( Language.GetString( 156 ), Language.GetString( (int)User.Current.LoggedUser + 151 ) );

            UpdataIconsState();
        }

        #endregion Обработка событий

        /// <summary>
        /// Routes need only the permission. Service and installation also need an available
        /// converter, so they are disabled without one even for a user who has the right.
        /// </summary>
        private void UpdataIconsState()
        {
            this.button_Route.Enabled = AccessProvider.Current.GetPermission( PermissionTypes.UsingRoutes );
            this.button_ServiceMode.Enabled = AccessProvider.Current.GetPermission( PermissionTypes.MaintanceMode )
                && ConverterManager.Current.IsConverterAvaible;
            this.button_InstallerMode.Enabled = AccessProvider.Current.GetPermission( PermissionTypes.InstallationMode )
                && ConverterManager.Current.IsConverterAvaible;
        }

        private void button_BatteryCalculator_Click( object sender, EventArgs e ) {
            // The busy cursor covers only building the dialog. It is stopped before ShowDialog so
            // it does not stay on while the modal window is open.
            WaitCursor.Start( this );
            BatteryLifeCalculator batteryLifeCalculator = new BatteryLifeCalculator();
            WaitCursor.Stop( this );
            batteryLifeCalculator.ShowDialog();
        }

        private void button_Login_Click( object sender, EventArgs e )
        {
            WaitCursor.Start( this );
            Users users = new Users() { Owner = this };
            WaitCursor.Stop( this );
            users.ShowDialog();
        }

        private void button_ServiceMode_Click( object sender, EventArgs e )
        {
            DeviceSelectionForm f = new DeviceSelectionForm();
            f.ShowDialog();
        }

        private void button_Route_Click( object sender, EventArgs e )
        {
            try
            {
                RoutesManagementForm form = new Torroza.Routes.Forms.RoutesManagementForm() { Owner = this };
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
        }

        private void button_Exit_Click( object sender, EventArgs e )
        {
            // Anything but OK leaves the application running.
            if (DialogResult.OK != MessageBox.Show( Language.GetString( 252 ), Language.GetString( 251 ), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 ))
            {
                return;
            }

            // Этот класс может выполнить действия, связанные с запуском синхронизации.
            // После нажатия на кнопку "Выход" мы не должны давать пользователю никакие возможности для запуска синхронизации.
            Load -= OnReload;

            // The busy cursor covers the save done while closing.
            Cursor.Current = Cursors.WaitCursor;
            Close();
        }

        private void button_Settings_Click( object sender, EventArgs e )
        {
            WaitCursor.Start( this );
            Settings settings = new Settings() { Owner = this };
            WaitCursor.Stop( this );
            settings.ShowDialog();
        }

        private void button_InstallerMode_Click( object sender, EventArgs e )
        {
            // Создадим окно работы под установщиком.
            string tmpTitleText = Text;
            WaitCursor.Start( this );
            DeviceProfilSelectionForm f = new DeviceProfilSelectionForm() { Owner = this };
            // The title is borrowed from the dialog while it is open and restored afterwards. The
            // owner link is cleared once the dialog returns.
            Text = f.Text;
            WaitCursor.Stop( this );
            f.ShowDialog();
            f.Owner = null;
            Text = tmpTitleText;
        }

        private void panel4_GotFocus(object sender, EventArgs e)
        {
        }

        private void MainForm_Load(object sender, EventArgs e)
        {

        }
    }
}
