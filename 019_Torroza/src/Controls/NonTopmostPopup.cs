using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Torroza.Controls
{
	/// <summary>
	/// A popup that stays over its own window but, unlike WPF's popup, not over the other programs' windows.
	/// </summary>
	public class NonTopmostPopup : Popup
	{
		private static readonly IntPtr HwndNoTopmost = new IntPtr(-2);
		private const uint SwpNoSize = 0x0001, SwpNoMove = 0x0002, SwpNoActivate = 0x0010;

		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

		protected override void OnOpened(EventArgs e)
		{
			base.OnOpened(e);
			if (Child != null && PresentationSource.FromVisual(Child) is HwndSource source)
				SetWindowPos(source.Handle, HwndNoTopmost, 0, 0, 0, 0, SwpNoMove | SwpNoSize | SwpNoActivate);
		}
	}
}
