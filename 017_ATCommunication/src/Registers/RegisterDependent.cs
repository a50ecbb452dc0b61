/*
 * Register that repeats its last operation whenever any notifier raises PropertyChanged: after a
 * Decode it decodes Data again, and after an Encode it encodes Value again. Until one of these has
 * run, notifications are ignored. Dispose unsubscribes from each notifier.
 */
using System;
using System.ComponentModel;
using Apt.Utils.Conversion;

namespace AT.Communication.Registers
{
    [Obsolete]
    public abstract class RegisterDependent<T> : Register<T>
    {
        private RegisterStatus _status;

        protected INotifyPropertyChanged[] Notifiers { get; private set; }

        /// <summary>
        /// At least one notifier is required, and each one is subscribed here.
        /// </summary>
        protected RegisterDependent(params INotifyPropertyChanged[] notifiers)
        {
            if (notifiers == null || notifiers.Length == 0)
                throw new ArgumentException("notifyPropertyChanged cant' be null or empty");

            Notifiers = notifiers;
            _status = RegisterStatus.None;

            for (int i = 0; i < Notifiers.Length; i++)
                Notifiers[i].PropertyChanged += notifier_PropertyChanged;
        }

        protected void AddNotifier(INotifyPropertyChanged notifier)
        {
            if (ReferenceEquals(notifier, null))
                throw new ArgumentNullException("notifier");

            Notifiers = Notifiers == null ? new[] { notifier } : Notifiers.Merge(new[] { notifier });
        }

        /// <summary>
        /// Only the one-argument Decode records the Decoded state, and it records it even when
        /// decoding failed.
        /// </summary>
        public override bool Decode(byte[] data)
        {
            var result = base.Decode(data);
            _status = RegisterStatus.Decoded;

            return result;
        }

        private void notifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (_status)
            {
                case RegisterStatus.Decoded:
                    OnPropertyChangedDecode(Data, sender, e);
                    break;
                case RegisterStatus.Encoded:
                    OnPropertyChangedEncode(Value, sender, e);
                    break;
                default:
                    break;
            }
        }

        public override bool Encode(T value)
        {
            var result = base.Encode(value);
            _status = RegisterStatus.Encoded;

            return result;
        }

        /// <summary>
        /// Calls base.Decode instead of this class's override, so decoding again leaves the
        /// recorded state untouched.
        /// </summary>
        protected virtual void OnPropertyChangedDecode(byte[] data, object sender, PropertyChangedEventArgs e)
        {
            base.Decode(data);
        }

        /// <summary>
        /// Works the same way for encoding: base.Encode skips the state change. Subclasses can
        /// override either hook to react to the changed property differently.
        /// </summary>
        protected virtual void OnPropertyChangedEncode(T value, object sender, PropertyChangedEventArgs e)
        {
            base.Encode(value);
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            for (int i = 0; i < Notifiers.Length; i++)
                Notifiers[i].PropertyChanged -= notifier_PropertyChanged;

            Notifiers = null;
        }

        /// <summary>
        /// Records which operation ran last, and that choice decides what the change handler does.
        /// </summary>
        private enum RegisterStatus : byte
        {
            None = 0,
            Decoded,
            Encoded
        }
    }
}
