using System.ComponentModel;

namespace System.ComponentModel
{
	/// <summary>
	/// Provides data for the PageChanging event
	/// </summary>
	public sealed class PageChangingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Initializes an instance of the PageChangingEventArgs class
		/// </summary>
		/// <param name="newPageIndex">
		/// The index of the new current page.  Note that the page being asked for is
		/// not necessarily exactly the next or previous page in sequence.
		/// </param>
		public PageChangingEventArgs(int newPageIndex) : base()
		{
			// Stored unchecked, so negative or out-of-range indexes pass through.
			this.NewPageIndex = newPageIndex;
		}

		/// <summary>
		/// The index of the page that is being requested.
		/// </summary>
		public int NewPageIndex
		{
			// Private setter keeps the requested index fixed; a handler can only veto the change
			// through Cancel, not redirect it.
			get; private set;
		}
	}
}
