/*
 * Links a register to objects that raise PropertyChanged. It follows the register's Decoded and
 * Encoded events to remember the last operation. When a dependency changes, it decodes the
 * register's Data again or encodes its ValueObject again. The register must also be a
 * RegisterBase, since its Data, ValueObject and internal encode are used. Dependencies is built up
 * by the Add overloads and unsubscribed on Dispose.
 */
using System;
using System.ComponentModel;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Registers
{
    class RegisterDependncyResolver : DisposableBase
    {
        private readonly RegisterBase _register;
        private RegisterStatus _status;

        protected INotifyPropertyChanged[] Dependencies { get; private set; }

        public RegisterDependncyResolver(IDependentRegister register)
        {
            if (register == null)
                throw new ArgumentNullException("register");

            _status = RegisterStatus.None;
            // This cast throws InvalidCastException if the IDependentRegister is not a
            // RegisterBase.
            _register = (RegisterBase) register;

            register.Decoded += _register_Decoded;
            register.Encoded += _register_Encoded;
        }

        public void Add(INotifyPropertyChanged dependency)
        {
            if(dependency == null)
                throw new ArgumentNullException("dependency");

            dependency.PropertyChanged += notifier_PropertyChanged;
            Dependencies = Dependencies == null ? new [] {dependency} : Dependencies.Push(dependency);
        }


        /// <summary>
        /// On the first call the caller's array itself becomes Dependencies. A null element throws
        /// after the earlier elements have already been subscribed.
        /// </summary>
        public void Add(params INotifyPropertyChanged[] dependencies)
        {
            if (dependencies == null || dependencies.Length == 0)
                throw new ArgumentException("notifyPropertyChanged cant' be null or empty");

            for (int i = 0; i < dependencies.Length; i++)
                dependencies[i].PropertyChanged += notifier_PropertyChanged;

            Dependencies = Dependencies == null ? dependencies : Dependencies.Merge(dependencies);
        }

        private void notifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications that arrive before the register has raised Decoded or Encoded fall
            // into the default case and do nothing.
            switch (_status)
            {
                case RegisterStatus.Decoded:
                    DecodeOnPropertyChanged(_register.Data, sender, e);
                    break;
                case RegisterStatus.Encoded:
                    EncodeOnPropertyChangedEncode(_register.ValueObject, sender, e);
                    break;
                default:
                    break;
            }
        }

        protected virtual void DecodeOnPropertyChanged(byte[] data, object sender, PropertyChangedEventArgs e)
        {
            _register.Decode(data);
        }

        protected virtual void EncodeOnPropertyChangedEncode(object value, object sender, PropertyChangedEventArgs e)
        {
            // InternalEncode casts the object back to the register's value type before encoding.
            _register.InternalEncode(value);
        }

        private void _register_Encoded(object sender, EventArgs e)
        {
            _status = RegisterStatus.Encoded;
        }

        private void _register_Decoded(object sender, EventArgs e)
        {
            _status = RegisterStatus.Decoded;
        }

        /// <summary>
        /// Detaches from the dependencies and from the register's events, so the resolver stops
        /// repeating operations.
        /// </summary>
        protected override void OnDisposing()
        {
           for (int i = 0; i < Dependencies.Length; i++)
               Dependencies[i].PropertyChanged -= notifier_PropertyChanged;

            ((IDependentRegister)_register).Decoded -= _register_Decoded;
            ((IDependentRegister)_register).Encoded -= _register_Encoded;
        }

        private enum RegisterStatus : byte
        {
            None = 0,
            Decoded,
            Encoded
        }
    }
}
