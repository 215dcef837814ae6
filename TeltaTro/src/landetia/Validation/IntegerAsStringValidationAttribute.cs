/*
 * Integer form of the same check: a value passes only as a string that int.TryParse reads and that
 * lies within MinValue and MaxValue inclusive.
 */
namespace landetia.Validation
{
   using System;
   using System.ComponentModel.DataAnnotations;

   [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property,
      AllowMultiple = false)]
   public sealed class IntegerAsStringValidationAttribute : ValidationAttribute
   {
      /// <summary>
      /// Null or non-string input returns false, and "12.0" or digits beyond Int32 range fail
      /// parsing. With bounds 1 and 5, "5" passes and "6" fails.
      /// </summary>
      public override bool IsValid(Object value)
      {
          var val = value as String;
          int db;

          if (val != null)
          {
              if (int.TryParse(val, out db))
              {
                  if (db >= this.MinValue && db <= this.MaxValue)
                  {
                      return true;
                  }
              }
          }

          return false;
      }

      public int MinValue { get; set; }

      public int MaxValue { get; set; }

      public IntegerAsStringValidationAttribute(int minVal, int maxVal)
      {
         MinValue = minVal;
         MaxValue = maxVal;
      }
   }  // IntegerAsStringValidationAttribute
} // landetia.Validation
