/*
 * Shows a message and/or image in the bar for a set period, then hides both. ShowMessage stores
 * the values and restarts one shared DispatcherTimer, which displays the elements at once and
 * clears them on its first tick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Torroza.Controls
{
	public partial class BottomBar
	{
	    private string _currentMessage;
	    /// <summary>
	    /// Created on the first message and reused afterwards, so its Tick handler is attached only
	    /// once.
	    /// </summary>
	    private DispatcherTimer _timer;
	    private TimeSpan _showingPeriod;
	    private Uri _currentUri;

	    public BottomBar()
		{
			InitializeComponent();
		}

	    public void ShowMessage(string message, Uri image, TimeSpan showingPeriod)
        {
            _currentUri = image;
	        _showingPeriod = showingPeriod;
            _currentMessage = message;
            InitializeTimer();
        }

	    private void InitializeTimer()
	    {
	        // A running timer is stopped so a new message gets its full period instead of being
	        // cut short by the earlier countdown.
	        if (_timer != null)
	        {
	            _timer.Stop();
	        }
	        else
	        {
	            _timer = new DispatcherTimer();
                _timer.Tick += Timer_Tick;
	        }
	        ShowElements();
	        _timer.Interval = _showingPeriod;
            _timer.Start();
	    }

	    private void Timer_Tick(object sender, EventArgs e)
	    {
            // Stopped so the bar is hidden once per message rather than on every interval.
            _timer.Stop();
	        HideElements();
	    }

	    private void ShowElements()
	    {
	        // A null or empty message collapses the text block, so an image can be shown alone.
	        if (string.IsNullOrEmpty(_currentMessage))
	        {
	            SbMessage.Visibility = Visibility.Collapsed;
	            SbMessage.Text = "";
	        }
	        else
	        {
	            SbMessage.Visibility = Visibility.Visible;
	            SbMessage.Text = _currentMessage;
	        }
	        if (_currentUri == null)
	        {
	            SbImage.Visibility = Visibility.Collapsed;
	            SbImage.Source = null;
	        }
	        else
	        {
	            SbImage.Visibility = Visibility.Visible;
                SbImage.Source = new BitmapImage(_currentUri);
	        }
	    }

	    private void HideElements()
	    {
            SbMessage.Visibility = Visibility.Collapsed;
            SbMessage.Text = "";
            SbImage.Visibility = Visibility.Collapsed;
            SbImage.Source = null;
	    }
	}
}
