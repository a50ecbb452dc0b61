/*
 * Toolbar code-behind that only loads its markup-defined content.
 */
using System.Windows.Controls;

namespace Torroza.Controls
{
	public partial class MainToolbar
    {
		public MainToolbar()
		{
			InitializeComponent();
		}
	}
}
