namespace TeltaTro.MelsaNex.Base
{
    public static class StringExtensions
    {
        /// <summary>
        /// Doubles each double quote, so the string can stand inside a quoted MapBasic string.
        /// </summary>
        public static string DoubleUpQuotes(this string value)
        {
            return value?.Replace("\"", "\"\"");
        }
    }
}
