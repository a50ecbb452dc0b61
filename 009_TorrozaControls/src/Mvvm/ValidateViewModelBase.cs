/*
 * Adds per-property error tracking to an MVVM Light view model and exposes it through
 * IDataErrorInfo for data binding. Errors live in one dictionary with one message per property
 * name. AddError and RemoveError edit it and keep HasErrors in step, and HasErrors raises both
 * PropertyChanged and HasErrorsChanged when it flips. Validate re-assigns each writable public
 * property so the setters run again, and Cleanup marks the instance disposed, clears the errors
 * and notifies bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalaSoft.MvvmLight;

namespace Torroza.Controls.Mvvm
{
    public class ValidateViewModelBase : GalaSoft.MvvmLight.ViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>(); //string property name : string error message

        [System.ComponentModel.DataAnnotations.Display(AutoGenerateField = false)]
        public bool EnableTrackError { get; set; }

        #region Properties
        [System.ComponentModel.DataAnnotations.Display(AutoGenerateField = false)]
        public new bool IsInDesignMode => base.IsInDesignMode;

        public ValidateViewModelBase()
        {
            this._isDisposed = false;

            var isInDesignMode = IsInDesignMode;
        }

        protected virtual void RefreshProperty()
        {
            // Raises PropertyChanged for every public instance property so bindings re-read all
            // values.
            foreach (var propertyInfo in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                RaisePropertyChanged(propertyInfo.Name);
            }
        }

        #endregion

        #region HasErrors

        private bool _hasErrors;
        private bool _isDisposed;

        [System.ComponentModel.DataAnnotations.Display(AutoGenerateField = false)]
        public bool HasErrors
        {
            get { return _hasErrors; }
            private set
            {
                // Events fire only when the value actually changes, so repeated AddError calls do
                // not notify again.
                if (_hasErrors != value)
                {
                    _hasErrors = value;
                    RaisePropertyChanged("HasErrors");
                    OnHasErrorsChanged(_hasErrors);
                }
            }
        }

        public event EventHandler HasErrorsChanged;

        #endregion

        #region IDataErrorInfo

        [System.ComponentModel.DataAnnotations.Display(AutoGenerateField = false)]
        public string Error
        {
            // Each entry prints as "[key, value]", giving e.g. "[Name, Required] - [Age, Too
            // low]"; the result is empty when there are no errors.
            get { return string.Join(" - ", _errors.ToArray()); }
        }

        [System.ComponentModel.DataAnnotations.Display(AutoGenerateField = false)]
        public string this[string columnName]
        {
            get
            {
                // To a binding reading IDataErrorInfo, null means the property has no error.
                return columnName != null && _errors != null && _errors.ContainsKey(columnName)
                    ? _errors[columnName]
                    : null;
            }
        }
        #endregion

        public void AddError(string propertyName, string error)
        {
            AddError(propertyName, error, true);
        }

        public void AddError(string propertyName, string error, bool throwValidationException)
        {
            // Errors are recorded only while EnableTrackError is false and before Cleanup; an
            // existing message for the same property is replaced, not appended.
            if (_errors != null && !EnableTrackError && !_isDisposed)
            {
                if (_errors.ContainsKey(propertyName))
                    _errors.Remove(propertyName);
                _errors.Add(propertyName, error);
                HasErrors = true;
            }
        }

        public void RemoveError(string propertyName)
        {
            if (_errors != null && _errors.ContainsKey(propertyName)) _errors.Remove(propertyName);
            // HasErrors is cleared only once the last property's error is gone.
            if (_errors == null || _errors.Count == 0) HasErrors = false;
        }

        public virtual bool Validate()
        {
            if (!_isDisposed)
            {
                // Set to false first so that AddError calls made by the setters below are
                // recorded.
                EnableTrackError = false;

                foreach (var propertyInfo in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (propertyInfo.CanWrite)
                    {
                        try
                        {
                            var value = propertyInfo.GetValue(this, null);
                            // Writing each value back makes the property setters run again, and
                            // null strings become empty. Exceptions from a getter or setter are
                            // swallowed so one property cannot stop the rest.
                            if (value == null && propertyInfo.PropertyType == typeof(string))
                                propertyInfo.SetValue(this, string.Empty, null);
                            else propertyInfo.SetValue(this, value, null);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                return HasErrors == false;
            }

            // After Cleanup no checks run and the instance reports itself valid.
            return true;
        }

        public virtual void OnHasErrorsChanged(bool newValue)
        {
            if (HasErrorsChanged != null) HasErrorsChanged(this, null);
        }

        public override void Cleanup()
        {
            if (!_isDisposed)
            {
                // Marked disposed first so that AddError calls raised by the notifications below
                // are ignored.
                _isDisposed = true;

                CleanupErrors();

                // Set before HasErrorsChanged is detached, so subscribers still hear the change to
                // false.
                HasErrors = false;
                HasErrorsChanged = null;

                CleanupErrors();

                base.Cleanup();
            }
        }

        private void CleanupErrors()
        {
            // Keys are copied before Clear so each notification fires after the dictionary is
            // empty, and the indexer then returns null for that property.
            var errorsKeyValuePairsArray = _errors.Select(e => e.Key).ToArray();
            _errors.Clear();
            foreach (var key in errorsKeyValuePairsArray.ToArray())
            {
                RaisePropertyChanged(key);
            }
        }
    }
}
