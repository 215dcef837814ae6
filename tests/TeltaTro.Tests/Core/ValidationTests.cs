/*
 * Tests ModelValidation's per-property error lists together with the string-typed range attributes
 * and Match. The nested Model's defaults all pass, so each test breaks only what it checks.
 * ValidateProperty checks a given value for one property, Validate checks all properties and
 * raises ErrorsChanged for those it clears, and AddError and RemoveError edit a list directly.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using landetia.Validation;
using TeltaTro.MelsaNex.Validation;
using Xunit;

namespace TeltaTro.Tests.Core
{
    public class ValidationTests
    {
        private class Model : ModelValidation
        {
            [DoubleAsStringValidation(0, 100, ErrorMessage = "Spacing 0 to 100")]
            public string Spacing { get; set; } = "10";

            [IntegerAsStringValidation(1, 60, ErrorMessage = "Minutes 1 to 60")]
            public string Minutes { get; set; } = "30";

            public string Password { get; set; } = "Abc";

            [Match("Password", ErrorMessage = "Passwords differ")]
            public string Confirm { get; set; } = "Abc";
        }

        /// <summary>
        /// Passes GetErrors' null through unchanged, because null is how a property without errors
        /// shows.
        /// </summary>
        private static List<string> Errors(ModelValidation model, string propertyName)
        {
            return model.GetErrors(propertyName)?.Cast<string>().ToList();
        }

        [Fact]
        public void ValidatePropertySetsAndClearsThePropertysErrors()
        {
            var model = new Model();

            // The value to check is passed in, and the test never assigns Spacing.
            model.ValidateProperty("150", "Spacing");
            Assert.False(model.IsValid);
            Assert.Equal(new[] { "Spacing 0 to 100" }, Errors(model, "Spacing"));

            model.ValidateProperty("100", "Spacing");
            Assert.True(model.IsValid);
            // When a property's last error goes, its errors read back as null rather than as an
            // empty list.
            Assert.Null(model.GetErrors("Spacing"));
        }

        [Fact]
        public void ValidateCollectsEveryPropertyAndTellsWhichWereCleared()
        {
            var model = new Model { Spacing = "x", Confirm = "abd" };
            // Spacing "x" does not parse and "abd" differs from "Abc"; GetErrors(null) gathers the
            // errors of all properties, sorted here so their order does not matter.
            model.Validate();
            Assert.Equal(new[] { "Passwords differ", "Spacing 0 to 100" }, model.GetErrors(null).Cast<string>().OrderBy(e => e));

            var changed = new List<string>();
            model.ErrorsChanged += (s, e) => changed.Add(e.PropertyName);
            // "1e2" parses as 100, which is inside the inclusive 0 to 100 range.
            model.Spacing = "1e2";
            // "aBC" differs from "Abc" only in case and still matches.
            model.Confirm = "aBC";
            model.Validate();

            Assert.False(model.HasErrors);
            Assert.Empty(model.GetErrors(null).Cast<string>());
            // Only the two properties that were cleared are reported, once each.
            Assert.Equal(new[] { "Confirm", "Spacing" }, changed.OrderBy(p => p));
        }

        [Fact]
        public void AddErrorPutsErrorsBeforeWarningsOnceAndRemoveErrorClearsTheProperty()
        {
            var model = new Model();
            var changed = 0;
            model.ErrorsChanged += (s, e) => changed++;

            // Errors sort ahead of warnings whatever order they are added in, and a repeated
            // message is ignored without an event: three calls give two events.
            model.AddError("Minutes", "warning", true);
            model.AddError("Minutes", "error", false);
            model.AddError("Minutes", "warning", true);
            Assert.Equal(new[] { "error", "warning" }, Errors(model, "Minutes"));
            Assert.Equal(2, changed);

            // The first two removals each take away a message and raise an event, while the repeat
            // raises none, giving four events in all.
            model.RemoveError("Minutes", "error");
            model.RemoveError("Minutes", "warning");
            model.RemoveError("Minutes", "warning");
            Assert.Null(model.GetErrors("Minutes"));
            Assert.True(model.IsValid);
            Assert.Equal(4, changed);
        }

        [Fact]
        public void MatchNamesOnlyItsOwnMemberAndFailsOnAnUnknownProperty()
        {
            var context = new ValidationContext(new Model()) { MemberName = "Confirm" };

            // A mismatch names only Confirm, not Password.
            Assert.Equal(new[] { "Confirm" }, new MatchAttribute("Password").GetValidationResult("Abd", context).MemberNames);
            // An unknown property name yields a failed result whose message names it.
            Assert.Equal("Unknown property: Nothing", new MatchAttribute("Nothing").GetValidationResult("Abc", context).ErrorMessage);
        }

        [Theory]
        [InlineData("0", true)]
        [InlineData("100", true)]
        [InlineData("-0.01", false)]
        [InlineData("100.01", false)]
        [InlineData("abc", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        [InlineData(50.0, false)]
        public void DoubleAsStringTakesNumericTextWithinInclusiveBounds(object value, bool expected)
        {
            // Only strings pass: the double 50.0 fails although it is in range, and so do null and
            // empty text.
            Assert.Equal(expected, new DoubleAsStringValidationAttribute(0, 100).IsValid(value));
        }

        [Theory]
        [InlineData("de-DE", "2,5", true)]
        [InlineData("en-US", "2,5", false)]
        [InlineData("en-US", "2.5", true)]
        public void DoubleAsStringReadsTheCurrentCulture(string culture, string value, bool expected)
        {
            // The culture is restored in finally, so a failing assertion leaves no de-DE culture
            // behind for later tests on this thread.
            var previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                // Parsing follows the current culture: "2,5" is 2.5 in de-DE, but in en-US the
                // comma is not the decimal separator, so the text is refused.
                Assert.Equal(expected, new DoubleAsStringValidationAttribute(0, 3).IsValid(value));
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("60", true)]
        [InlineData("0", false)]
        [InlineData("61", false)]
        [InlineData("1.5", false)]
        [InlineData("3000000000", false)]
        [InlineData(null, false)]
        [InlineData(30, false)]
        public void IntegerAsStringTakesIntegerTextWithinInclusiveBounds(object value, bool expected)
        {
            // "1.5" is not an integer and "3000000000" exceeds Int32.MaxValue (2147483647); the
            // int 30 fails for the same reason the double 50.0 did.
            Assert.Equal(expected, new IntegerAsStringValidationAttribute(1, 60).IsValid(value));
        }
    }
}
