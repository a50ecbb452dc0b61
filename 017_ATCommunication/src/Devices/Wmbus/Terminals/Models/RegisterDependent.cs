using System;
using System.ComponentModel;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
{
    /// <summary>
    /// A register that re-runs its last decode or encode whenever any of its notifiers raises
    /// PropertyChanged. This keeps a value that depends on other properties in step with them.
    /// </summary>
    public abstract class RegisterDependent<T> : Register<T>
    {
        private RegisterStatus _status;

        protected INotifyPropertyChanged[] Notifiers { get; private set; }

        // Problem: Tw temperatura zależy od Te temperatury
        // według dokumentacji, Tw temperatura powinna się nam tylko wyświetlać
        // jeśli mamy wcześniej zdekodowaną Te temperaturę
        //
        // Aby wiedzieć czy rejestr jest zdekodowany - i jak to możemy ukryc w getterze
        // używamy po prostu byte[] Data (czyli IsNull <-> !IsDecoded).
        // To jednak nie wystarczy - w samym problemie z Tw, przypuśćmy że mamy
        // zdekodowane i ew i Tw lecz nie mamy el. Pyt: czy mamy wyświetlić Tw czy nie?
        //
        // Teoria mówi aby wyświetlić, bo zdekodowamy Tw na podstawie Te oraz jeśl zd dokonamy w nich zmian.
        // Pytanie tylko czy odświerzać Tw automatycznie.
        //
        // I tutaj jest druga kwestia, mianowicie w raz ze zmianą Te temperatury, chcielibyśmy
        // automatycznie (tak bez kodowania) zadekodować ją ponownie.
        //
        // - Czyli gdy temperatura ulegnie zmianie - dekoduj ponownie
        //
        // - Czy powinno się robić zatem Notifier ? Tak, bo przecież temperatura jest jak
        // każda inna właściwość i ona sama będzie podczas zmian informowała nas o zmianach

        protected RegisterDependent(params INotifyPropertyChanged[] notifiers)
        {
            // At least one notifier is required, and each one is subscribed below.
            if (notifiers == null || notifiers.Length == 0)
                throw new ArgumentException("notifyPropertyChanged cant' be null or empty");

            Notifiers = notifiers;
            _status = RegisterStatus.None;

            for (var i = 0; i < Notifiers.Length; i++)
                Notifiers[i].PropertyChanged += notifier_PropertyChanged;
        }

        protected void AddNotifier(INotifyPropertyChanged notifier)
        {
            if (notifier == null)
                throw new ArgumentNullException(nameof(notifier));

            Notifiers = Notifiers == null ? new[] { notifier } : Notifiers.Merge(new[] { notifier });
        }

        public override bool Decode(byte[] data)
        {
            var result = base.Decode(data);

            // The status becomes Decoded even when the base decode fails, so later notifications
            // still re-decode the stored Data.
            _status = RegisterStatus.Decoded;

            return result;
        }

        void notifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // None means neither Decode nor Encode has run yet, so notifications are ignored.
            switch (_status)
            {
                case RegisterStatus.Decoded:
                    OnPropertyChangedDecode(Data, sender, e);
                    break;

                case RegisterStatus.Encoded:
                    OnPropertyChangedEncode(Value, sender, e);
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
        /// Calls the base decode directly, so the status stays as it is. Overrides can use sender
        /// and e to react only to the properties they depend on.
        /// </summary>
        protected virtual void OnPropertyChangedDecode(byte[] data, object sender, PropertyChangedEventArgs e)
        {
            base.Decode(data);
        }

        protected virtual void OnPropertyChangedEncode(T value, object sender, PropertyChangedEventArgs e)
        {
            base.Encode(value);
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();

            // Unsubscribing means the notifiers no longer hold a reference to this register
            // through their event.
            for (var i = 0; i < Notifiers.Length; i++)
                Notifiers[i].PropertyChanged -= notifier_PropertyChanged;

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
