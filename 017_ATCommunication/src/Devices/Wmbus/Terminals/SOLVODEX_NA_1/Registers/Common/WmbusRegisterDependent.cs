/*
 * Register whose stored value depends on other objects. It subscribes to the given notifiers and
 * repeats its last operation whenever one of them raises PropertyChanged. After a decode it
 * decodes the remembered raw bytes again, after an encode it encodes the current Value again, and
 * before either it ignores the events. Subclasses override OnPropertyChangedDecode or
 * OnPropertyChangedEncode to react to the changed dependency, and OnDisposing unsubscribes the
 * notifiers.
 */
using System.ComponentModel;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterDependent<T> : WmbusRegister<T>
    {
        private RegisterStatus _status;

        private byte[] _tempData;

        protected INotifyPropertyChanged[] Notifiers { get; private set; }

        protected WmbusRegisterDependent(params INotifyPropertyChanged[] notifiers)
        {
            if (notifiers == null || notifiers.Length == 0) throw new System.ArgumentException("notifyPropertyChanged cant' be null or empty");

            Notifiers = notifiers;
            // Events that arrive before the first Decode or Encode are ignored because of this
            // None state.
            _status = RegisterStatus.None;
            for (int i = 0; i < Notifiers.Length; i++)
            {
                Notifiers[i].PropertyChanged += notifier_PropertyChanged;
            }
        }

        protected void AddNotifier(INotifyPropertyChanged notifier)
        {
            if (notifier == null)
            {
                throw new System.ArgumentNullException("notifier");
            }

            // Extends the array with the extra notifier, which the disposal loop then also visits.
            Notifiers = Notifiers == null
                ? new[] {notifier}
                : Notifiers.Merge(new[] {notifier});
        }

        public override bool Decode(byte[] data, bool isRead)
        {
            // The raw bytes are kept so that a later notifier event can decode them again.
            _tempData = data;
            var res = base.Decode(data, isRead);
            _status = RegisterStatus.Decoded;
            return res;
        }

        public override bool Decode(byte[] data)
        {
            _tempData = data;
            bool res = base.Decode(data);
            _status = RegisterStatus.Decoded;
            return res;
        }

        private void notifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (_status)
            {
                case RegisterStatus.Decoded:
                    OnPropertyChangedDecode(_tempData, sender, e);
                    break;
                case RegisterStatus.Encoded:
                    OnPropertyChangedEncode(Value, sender, e);
                    break;
            }
        }

        public override bool Encode(T value)
        {
            bool res = base.Encode(value);
            _status = RegisterStatus.Encoded;
            return res;
        }

        public override bool Decode(Parameter parameter)
        {
            bool res = base.Decode(parameter);
            // Here the remembered bytes are the register's Data after the base decode, since only
            // a Parameter was passed in.
            _tempData = Data;
            _status = RegisterStatus.Decoded;
            return res;
        }

        protected virtual void OnPropertyChangedDecode(byte[] data, object sender, PropertyChangedEventArgs e)
        {
            // Calls the base decode directly, so the stored bytes and status stay as they are and
            // the overrides above are not entered again.
            base.Decode(data);
        }

        protected virtual void OnPropertyChangedEncode(T value, object sender, PropertyChangedEventArgs e)
        {
            base.Encode(value);
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            for (int i = 0; i < Notifiers.Length; i++)
            {
                Notifiers[i].PropertyChanged -= notifier_PropertyChanged;
            }
            Notifiers = null;
        }

        private enum RegisterStatus : byte
        {
            None,
            Decoded,
            Encoded
        }
    }
}
