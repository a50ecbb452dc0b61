/*
 * Minimal view model base that raises PropertyChanged and, on disposal, drops all PropertyChanged
 * subscribers.
 */
using System.ComponentModel;

namespace Torroza.Controls.Mvvm
{
    public class ViewModelBase : INotifyPropertyChanged, System.IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is passed.
        /// </summary>
        protected virtual void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void Dispose(bool disposing)
        {
            PropertyChanged = null;
        }
    }
}
