/*
 * Shows a text message and an optional image in the status bar for a limited time, then hides
 * them. ShowMessage stores the message, image and period in fields, then one shared timer is
 * stopped or created, the elements are shown and the countdown starts over. The timer's tick stops
 * it and clears both elements.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Torroza.Controls
{
	/// <summary>
	/// Поведение статус-бара, с отображением сообщений.
	/// </summary>
	public partial class BottomBar
    {
        private string _currentMessage;
        private DispatcherTimer _timer;
        private TimeSpan _showingPeriod;
        private Uri _currentUri;

		/// <summary>
		/// Статус бар.
		/// </summary>
		public BottomBar()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Показывает сообщение сроком на указанную в параметре showingPeriod продолжительность.
        /// </summary>
        /// <param name="message"> Текст отображаемого сообщения. </param>
        /// <param name="image"> Картинка, отображаемая рядом с текстом. </param>
        /// <param name="showingPeriod"> Продолжительность, через которую сообщение исчезнет. </param>
	    public void ShowMessage(string message, Uri image, TimeSpan showingPeriod)
	    {
            // The fields are filled before the timer step because ShowElements reads these fields,
            // not parameters.
            _currentUri = image;
            _showingPeriod = showingPeriod;
            _currentMessage = message;
            InitializeTimer();
	    }

	    private void InitializeTimer()
	    {
            // A running timer is stopped so a new message gets its full period; a 5 s message
            // replaced after 3 s stays visible 5 s more.
            if (_timer != null)
            {
                _timer.Stop();
            }
	        else
	        {
	            _timer = new DispatcherTimer();
	            // The handler is attached only when the timer is created, so repeated ShowMessage
	            // calls never add duplicate Tick handlers.
	            _timer.Tick += Timer_Tick;
	        }
            ShowElements();
	        // The interval is set on every call because each message may have its own period.
	        _timer.Interval = _showingPeriod;
	        _timer.Start();
	    }

	    private void Timer_Tick(object sender, EventArgs e)
	    {
	        // Stopping here makes the tick fire once per message; a DispatcherTimer would
	        // otherwise keep firing every interval.
	        _timer.Stop();
	        HideElements();
	    }

	    private void ShowElements()
	    {
            // Text and image are decided separately: an empty message with an image shows only the
            // image.
            if (string.IsNullOrEmpty(_currentMessage))
            {
                SbMessage.Visibility = System.Windows.Visibility.Collapsed;
                SbMessage.Text = "";
            }
            else
            {
                SbMessage.Visibility = System.Windows.Visibility.Visible;
                SbMessage.Text = _currentMessage;
            }

	        if (_currentUri == null)
	        {
                SbImage.Visibility = System.Windows.Visibility.Collapsed;
                SbImage.Source = null;
	        }
            else
            {
                SbImage.Visibility = System.Windows.Visibility.Visible;
                SbImage.Source = new BitmapImage(_currentUri);
            }
	    }

	    private void HideElements()
	    {
            SbMessage.Visibility = System.Windows.Visibility.Collapsed;
            SbMessage.Text = "";
            SbImage.Visibility = System.Windows.Visibility.Collapsed;
            SbImage.Source = null;
	    }
	}
}
