using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;

namespace Torroza.Controls
{
  public class BusyAgregator : DependencyObject, INotifyPropertyChanged
  {
    private readonly Dictionary<object, string> _senders = new Dictionary<object, string>();

    public bool IsBusy
    {
      get { return _senders.Count > 0; }
    }

    public IBusyAgregatorTaskMessage LastSender
    {
      get
      {
        // Takes the last key in enumeration order. If that key does not implement
        // IBusyAgregatorTaskMessage this returns null, even when earlier senders do.
        return
          _senders.ToList().Select(s => s.Key).LastOrDefault() as IBusyAgregatorTaskMessage;
      }
    }

    internal delegate void IsBusyChangedEventHandler(object sender, BusyEventArgs args);

    /// <summary>
    /// The event is static, so every instance subscribes in its constructor and receives every
    /// IsBusyChanged call. Each instance keeps its own sender set.
    /// </summary>
    private static event IsBusyChangedEventHandler OnIsBusyChanged;

    public BusyAgregator()
    {
      OnIsBusyChanged += BusyAgregator_OnIsBusyChanged;
    }

    #region Message

    /// <summary>
    /// Dependency property. В битом событии не вызывает обнову автоматом
    /// </summary>
    public static readonly DependencyProperty DefaultMessageProperty =
      DependencyProperty.Register("DefaultMessage", typeof(string), typeof(BusyAgregator),
      new PropertyMetadata(LanguageManager.Current.GetString("PleaseWait", false)));

    public string DefaultMessage
    {
      get { return (string)GetValue(DefaultMessageProperty); }
      set
      {
        SetValue(DefaultMessageProperty, value);
        // Message falls back to DefaultMessage, so it is re-raised here too.
        RaisePropertyChanged("Message");
      }
    }

    /// <summary>
    /// Сообшение для последнего нерешённого задания. Либо (если у задания нету сообщения) - дефолтное
    /// </summary>
    public string Message
    {
      get
      {
        if (_senders.Count == 0)
          return DefaultMessage;

        var lastKey = _senders.Keys.Last();

        // lastKey is the key itself, so this lookup cannot miss.
        var msg = _senders[lastKey];
        if (!string.IsNullOrEmpty(msg))
          return msg;

        var task = lastKey as IBusyAgregatorTaskMessage;
        if (task != null && !string.IsNullOrEmpty(task.Message))
          return task.Message;

        return DefaultMessage;
      }
    }

    #endregion

    private void BusyAgregator_OnIsBusyChanged(object sender, BusyEventArgs args)
    {
      if (args.IsBusy)
        OnIsBusy(sender, args.Message);
      else
        OnIsNotBusy(sender);
    }

    private void OnIsBusy(object sender, string message)
    {
      // Remove before Add because Dictionary.Add throws on a duplicate key. Reporting busy again
      // from the same sender replaces its message instead of failing.
      if (_senders.ContainsKey(sender))
        _senders.Remove(sender);
      // A null sender throws here, so busy notifications need a non-null sender.
      _senders.Add(sender, message);

      // All three properties derive from _senders, so each change must notify all of them.
      RaisePropertyChanged("IsBusy");
      RaisePropertyChanged("Message");
      RaisePropertyChanged("LastSender");
    }

    private void OnIsNotBusy(object sender)
    {
      // A null sender on a not-busy notification clears every pending task, not just one.
      if (sender == null)
        _senders.Clear();
      else if (_senders.ContainsKey(sender))
        _senders.Remove(sender);

      RaisePropertyChanged("IsBusy");
      RaisePropertyChanged("Message");
      RaisePropertyChanged("LastSender");
    }

    private void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    internal class BusyEventArgs
    {
      public string Message { get; private set; }
      public bool IsBusy { get; private set; }
      public object Sender { get; private set; }

      public BusyEventArgs(object sender, bool isBusy, string message)
      {
        IsBusy = isBusy;
        Message = message;
        Sender = sender;

      }

      public BusyEventArgs(object sender, bool isBusy)
        : this(sender, isBusy, null)
      {

      }
    }


    /// <summary>Set busy indicicated</summary>
    /// <param name="sender">Control (for IsBusyChanged remove service)</param>
    /// <param name="isBusy">true - indicator visible. Fals - else hide.</param>
    public static void IsBusyChanged(object sender, bool isBusy)
    {
      IsBusyChanged(sender, isBusy, null);
    }

    /// <summary>Set busy indicicated</summary>
    /// <param name="sender">Control (for IsBusyChanged remove service)</param>
    /// <param name="isBusy">true - indicator visible. Fals - else hide.</param>
    /// <param name="ignoreOpenWindow">Игнорирывать открытые окна</param>
    public static void IsBusyChanged(object sender, bool isBusy, bool ignoreOpenWindow)
    {
      IsBusyChanged(sender, isBusy, null, ignoreOpenWindow);
    }

    /// <summary>Set busy indicicated</summary>
    /// <param name="sender">Control (for IsBusyChanged remove service)</param>
    /// <param name="isBusy">true - indicator visible. Fals - else hide.</param>
    /// <param name="message">Сообщение в индикаторе занятости при установке isBusy=true</param>
    public static void IsBusyChanged(object sender, bool isBusy, string message)
    {
      IsBusyChanged(sender, isBusy, message, false);
    }

    /// <summary>Set busy indicicated</summary>
    /// <param name="sender">Control (for IsBusyChanged remove service)</param>
    /// <param name="isBusy">true - indicator visible. Fals - else hide.</param>
    /// <param name="message">Сообщение в индикаторе занятости при установке isBusy=true</param>
    /// <param name="ignoreOpenWindow">Игнорирывать открытые окна</param>
    public static void IsBusyChanged(object sender, bool isBusy, string message, bool ignoreOpenWindow)
    {
      // With no instance created the notification is simply dropped.
      if (OnIsBusyChanged != null)
        OnIsBusyChanged(sender, new BusyEventArgs(sender, isBusy, message));
    }
  }
}
