namespace Torroza.Controls
{
	public partial class MainMenu
	{
		/// <summary>
		/// Each item's command resolves against the inherited DataContext, the main window's view model.
		/// </summary>
		public MainMenu()
		{
			InitializeComponent();
		}
	}
}
