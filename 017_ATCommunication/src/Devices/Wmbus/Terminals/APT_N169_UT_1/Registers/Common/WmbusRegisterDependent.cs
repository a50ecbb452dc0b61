/*
 * Base for registers that re-evaluate themselves when any object they depend on raises
 * PropertyChanged. Every Decode overload keeps the raw bytes and marks the register Decoded, and
 * Encode marks it Encoded. When a notifier fires, the handler repeats the last operation: it
 * decodes the stored bytes again or encodes the current Value again, so results that depend on the
 * notifiers follow their new state. Events that arrive before any decode or encode are ignored.
 * Disposing unsubscribes from every notifier.
 */
using System;
using System.ComponentModel;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    public abstract class WmbusRegisterDependent<T> : WmbusRegister<T>
    {
        private enum RegisterStatus : byte { None, Decoded, Encoded }

        protected INotifyPropertyChanged[] Notifiers { get; private set; }

        protected WmbusRegisterDependent(params INotifyPropertyChanged[] notifiers)
        {
            // At least one notifier is required, and the event registers read Notifiers[0]
            // directly.
            if (notifiers == null || notifiers.Length == 0)
            {
                throw new ArgumentException("notifyPropertyChanged cant' be null or empty");
            }
            Notifiers = notifiers;

            this._status = RegisterStatus.None;

            for (int i = 0; i < this.Notifiers.Length; i++)
            {
                this.Notifiers[i].PropertyChanged += new PropertyChangedEventHandler(this.notifier_PropertyChanged);
            }
        }

        protected void AddNotifier(INotifyPropertyChanged notifier)
        {
            if (notifier == null)
            {
                throw new ArgumentNullException("notifier");
            }

            this.Notifiers = Notifiers == null ? new INotifyPropertyChanged[] { notifier } : this.Notifiers.Merge<INotifyPropertyChanged>(new INotifyPropertyChanged[] { notifier });
        }

        /// <summary>
        /// Stays None until the first decode or encode, and decides what the notifier handler
        /// repeats.
        /// </summary>
        private RegisterStatus _status;
        private byte[] _tempData;

        public override bool Decode(byte[] data, bool isRead)
        {

            this._tempData = data;
            var result = base.Decode(data, isRead);

            this._status = RegisterStatus.Decoded;

            return result;
        }

        public override bool Decode(byte[] data)
        {
            this._tempData = data;
            var result = base.Decode(data);

            this._status = RegisterStatus.Decoded;
            return result;
        }

        private void notifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (this._status)
            {
                case RegisterStatus.Decoded:
                    this.OnPropertyChangedDecode(this._tempData, sender, e);
                    break;

                case RegisterStatus.Encoded:
                    this.OnPropertyChangedEncode(this.Value, sender, e);
                    break;
            }
        }

        public override bool Encode(T value)
        {
            var result = base.Encode(value);
            this._status = RegisterStatus.Encoded;

            return result;        
        }

        public override bool Decode(Parameter parameter)
        {
            var result = base.Decode(parameter);

            // No byte array is passed to this overload, so the bytes the base decode left in Data
            // are kept for replay.
            this._tempData = this.Data;
            this._status = RegisterStatus.Decoded;

            return result;
           
        }

        protected virtual void OnPropertyChangedDecode(byte[] data, object sender, PropertyChangedEventArgs e)
        {
            // This calls the base decode, not the override, so replaying leaves _tempData and
            // _status unchanged.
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
                // A new delegate for the same instance method removes the one added in the
                // constructor, because delegates are compared by target and method.
                this.Notifiers[i].PropertyChanged -= new PropertyChangedEventHandler(this.notifier_PropertyChanged);

            }

            this.Notifiers = null;

        }
    }
}
