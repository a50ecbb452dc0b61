/*
 * Base for registers whose value depends on other objects that raise PropertyChanged. It records
 * whether the last operation was a decode or an encode, and it keeps the raw bytes of the last
 * decode. When any notifier reports a change, it repeats that operation so the value is recomputed
 * against the notifier's new state. Handlers are attached in the constructor and detached in
 * OnDisposing.
 */
using System;
using System.ComponentModel;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterDependent<T> : WmbusRegister<T>
    {
        /// <summary>
        /// Subclasses read fixed positions of this array, in constructor argument order, to reach
        /// the objects they depend on.
        /// </summary>
        protected INotifyPropertyChanged[] Notifiers { get; private set; }

        private RegisterStatus _status;
        private byte[] _tempData;

        #region Constructors Methods

        protected WmbusRegisterDependent(params INotifyPropertyChanged[] notifiers)
        {
            // At least one notifier is required, because the subclasses read index 0.
            if (notifiers == null || notifiers.Length == 0)
            {
                throw new ArgumentException("notifyPropertyChanged cant' be null or empty");
            }

            this.Notifiers = notifiers;
            _status = RegisterStatus.None;
            for (int i = 0; i < this.Notifiers.Length; i++)
            {
                this.Notifiers[i].PropertyChanged += notifier_PropertyChanged;
            }
        }

        #endregion Constructors Methods

        protected void AddNotifier(INotifyPropertyChanged notifier)
        {
            if (notifier == null)
            {
                throw new ArgumentNullException("notifier");
            }

            this.Notifiers = this.Notifiers == null ? new[] { notifier } : Apt.Utils.Conversion.ArrayExtension.Merge(Notifiers, new[] { notifier });
        }

        public override bool Decode(byte[] data, bool isRead)
        {
            // The raw bytes are kept before decoding so that a later notifier change can decode
            // them again.
            _tempData = data;
            bool result = base.Decode(data, isRead);
            // Status is set only after the base call returns, so a decode that throws leaves the
            // previous status in place.
            _status = RegisterStatus.Decoded;

            return result;
        }

        public override bool Decode(byte[] data)
        {
            _tempData = data;
            bool result = base.Decode(data);
            _status = RegisterStatus.Decoded;

            return result;
        }

        private void notifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // While the status is None, nothing has been decoded or encoded yet, so change
            // notifications are ignored.
            switch (_status)
            {
                case RegisterStatus.Decoded:
                    OnPropertyChangedDecode(_tempData, sender, e);
                    break;
                case RegisterStatus.Encoded:
                    OnPropertyChangedEncode(this.Value, sender, e);
                    break;
            }
        }

        public override bool Encode(T value)
        {
            bool result = base.Encode(value);
            _status = RegisterStatus.Encoded;

            return result;
        }

        public override bool Decode(Parameter parameter)
        {
            bool result = base.Decode(parameter);
            // For a parameter, the bytes are taken from Data after decoding, since no byte array
            // was passed in.
            _tempData = this.Data;
            _status = RegisterStatus.Decoded;

            return result;
        }

        protected virtual void OnPropertyChangedDecode(byte[] data, object sender, PropertyChangedEventArgs e)
        {
            // This calls the base Decode directly, so a replay does not change _tempData or
            // _status.
            base.Decode(data);
        }

        protected virtual void OnPropertyChangedEncode(T value, object sender, PropertyChangedEventArgs e)
        {
            base.Encode(value);
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();

            for (int i = 0; i < this.Notifiers.Length; i++)
            {
                this.Notifiers[i].PropertyChanged -= notifier_PropertyChanged;
            }

            Notifiers = null;
        }

        private enum RegisterStatus : byte { None, Decoded, Encoded }
    }
}
