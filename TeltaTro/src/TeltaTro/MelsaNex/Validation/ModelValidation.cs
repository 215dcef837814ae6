using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace TeltaTro.MelsaNex.Validation
{
    /// <summary>
    /// This is the base class for all UI Model classes that need to have notification
    /// for property changes and also validation against their underlying properties. All Model
    /// classes will inherit from this class
    /// </summary>
    public abstract class ModelValidation : INotifyDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Used to signal the validation has changed
        /// </summary>
        public bool IsValid => !HasErrors;

        #region INotifyDataErrorInfo

        /// <summary>
        /// Validation error changed
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Returns errors asssociated with a particular property - PropertyChanged callback will call this method
        /// to retrieve the errors for a property
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            // A named property with no errors yields null, not an empty list. A null or empty name
            // yields every error of every property.
            if (!string.IsNullOrEmpty(propertyName))
            {
                if (_errors.ContainsKey(propertyName) && _errors[propertyName] != null && _errors[propertyName].Count > 0)
                    return _errors[propertyName].ToList();
                return null;
            }
            return _errors.SelectMany(err => err.Value.ToList());
        }

        /// <summary>
        /// Signals if the Model has Validation errors 
        /// </summary>
        public bool HasErrors => _errors.Any(propErrors => propErrors.Value != null && propErrors.Value.Count > 0);

        /// <summary>
        /// Event raised to notify that a Property has changed and its the UI responsiblity to raise this callback so that
        /// validate can be done on demand
        /// </summary>
        public void OnErrorsChanged(string propertyName)
        {
            // IsValid is announced only when ErrorsChanged has listeners.
            if (ErrorsChanged != null)
            {
                OnPropertyChanged("IsValid");
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Validates the errors associated with a particular property with the given value
        /// </summary>
        public void ValidateProperty(object value, string propertyName)
        {
            lock (_threadLock)
            {
                // MemberName limits validation to the attributes of this one property.
                var context = new ValidationContext(this, null, null) { MemberName = propertyName };
                var results = new List<ValidationResult>();
                Validator.TryValidateProperty(value, context, results);

                // The property's old errors are dropped and announced before new results are
                // added, so the UI sees the cleared state first.
                if (propertyName != null && _errors.ContainsKey(propertyName))
                {
                    List<string> newErrors;
                    _errors.TryRemove(propertyName, out newErrors);
                }

                OnErrorsChanged(propertyName);
                HandleValidationResults(results);
            }
        }

        /// <summary>
        /// Validates all the public properties that are associated with a View Model for which an
        /// implementation of ModelValidation class is present
        /// </summary>
        public void Validate()
        {
            lock (_threadLock)
            {
                var context = new ValidationContext(this, null, null);
                var results = new List<ValidationResult>();
                // true validates all property attributes, not only Required.
                Validator.TryValidateObject(this, context, results, true);
                // Keys are copied before clearing so that each property that had errors is told it
                // now has none. New results are announced afterwards.
                List<string> keys = _errors.Keys.ToList();
                _errors.Clear();
                keys.ForEach(OnErrorsChanged);

                HandleValidationResults(results);
            }
        }

        /// <summary>
        /// Insert, update or remove validation errors when they change
        /// </summary>
        private void HandleValidationResults(IEnumerable<ValidationResult> validationResults)
        {
            // A result with no member names produces no group and is dropped. A result naming two
            // members is stored under both.
            var resultsByPropertyName =
                 from res in validationResults
                 from mname in res.MemberNames
                 group res by mname into g
                 select g;

            foreach (var property in resultsByPropertyName)
            {
                var messages = property.Select(r => r.ErrorMessage).ToList();

                // TryAdd leaves an existing entry for the key untouched.
                _errors.TryAdd(property.Key, messages);
                OnErrorsChanged(property.Key);
            }
        }

        /// <summary>
        /// Adds an error to the current errors, but won't duplicate the error if it's already there
        /// </summary>
        /// <param name="propertyName">The name of the property to add an error to</param>
        /// <param name="error">Error message</param>
        public void AddError(string propertyName, string error, bool isWarning)
        {
            if (!_errors.ContainsKey(propertyName))
            {
                _errors[propertyName] = new List<string>();
            }

            // A duplicate message is ignored and raises no event. Errors go to the front and
            // warnings to the end, so errors are listed first.
            if (!_errors[propertyName].Contains(error))
            {
                if (isWarning)
                {
                    _errors[propertyName].Add(error);
                }
                else
                {
                    _errors[propertyName].Insert(0, error);
                }

                OnErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Remove an error from the current errors
        /// </summary>
        /// <param name="propertyName">The name of the property to remove the error from</param>
        /// <param name="error">Error message</param>
        public void RemoveError(string propertyName, string error)
        {
            if (_errors.ContainsKey(propertyName) && _errors[propertyName].Contains(error))
            {
                _errors[propertyName].Remove(error);
                // The key is removed once its list is empty, so HasErrors and GetErrors treat the
                // property as error-free.
                if (_errors[propertyName].Count == 0)
                {
                    List<string> removedErrors;
                    _errors.TryRemove(propertyName, out removedErrors);
                }

                OnErrorsChanged(propertyName);
            }
        }
        #endregion INotifyDataErrorInfo
        #region INotifyPropertyChanged

        /// <summary>
        /// Event raised when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Method used by the subclasses to notify that a property value has changed
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged
        #region Private Fields

        private readonly ConcurrentDictionary<string, List<string>> _errors = new ConcurrentDictionary<string, List<string>>();
        private readonly object _threadLock = new object();

        #endregion
    }
}
