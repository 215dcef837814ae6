using System.ComponentModel.DataAnnotations;

namespace TeltaTro.MelsaNex.Validation
{
    /// <summary>
    /// This is a custom data annotation similar to the [Compare] data annotation added for .Net framework v4.0
    /// It can be used as an attribute in the Model classes to validate that a particular property matches
    /// another property 
    /// </summary>
    public class MatchAttribute : ValidationAttribute
    {
        private readonly string _other;

        #region Constructors
        public MatchAttribute(string other)
        {
            _other = other;
        }
        #endregion Constructors
        #region Overrides

        /// <summary>
        /// Compares this value with the property named in the constructor. Strings compare
        /// case-insensitively, so "Abc" matches "aBC". Returns null on success. An unknown property
        /// name fails validation instead of throwing.
        /// </summary>
        protected override ValidationResult IsValid(object value,
            ValidationContext validationContext)
        {
            var property = validationContext.ObjectType.GetProperty(_other);
            if (property == null)
                return new ValidationResult(
                    "Unknown property: " + _other);

            var otherValue = property.GetValue(
            validationContext.ObjectInstance, null);

            if (otherValue is string && value is string)
            {
                otherValue = (otherValue as string).ToLowerInvariant();
                value = (value as string).ToLowerInvariant();
            }

            if (!Equals(value, otherValue))
            {
                // The error is attached to this member only, not to the other property.
                var mbr = new[] { validationContext.MemberName };
                return new ValidationResult(
                    FormatErrorMessage(validationContext.DisplayName), mbr);
            }

            return null;
        }
        #endregion
    }
}
