/*
 * Rewrites XPath expressions so that each unprefixed element step gains a namespace prefix, and
 * formats key-value pairs as KEY=value text. XPathWithNamespace scans the expression one character
 * at a time, tracking quotes and bracket depth so that only steps outside predicates and literals
 * are changed. It calls IsPrefixedOrFunction to decide whether a step's name already has a prefix
 * or is a function call.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace TeltaTro.MelsaNex.MiWFS
{
    public static class WfsExtensions
    {
        /// <summary>
        /// Puts the prefix on each element step of the path, e.g. ("ows", "./Operation[@name='x']/DCP")
        /// gives "./ows:Operation[@name='x']/ows:DCP". Predicates, ".", "@attribute", "*", functions
        /// and names that already have a prefix are left as they are.
        /// </summary>
        public static string XPathWithNamespace(this XmlNamespaceManager nsManager, string prefix, string xpath)
        {
            var result = new StringBuilder();
            // depth counts open brackets, so names inside predicates such as [@name='x'] get no
            // prefix; quote holds the open quote character, so '/' or '[' inside a literal is
            // ignored.
            int depth = 0;
            char quote = '\0';
            // Starts true and is set again after each top-level '/', so the first non-space
            // character of each step decides the prefix; e.g. prefix "p" with "a/b" gives
            // "p:a/p:b".
            bool stepStart = true;
            for (int i = 0; i < xpath.Length; i++)
            {
                char c = xpath[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '[')
                    depth++;
                else if (c == ']')
                    depth--;
                else if (depth == 0 && c == '/')
                    stepStart = true;
                else if (depth == 0 && stepStart && !char.IsWhiteSpace(c))
                {
                    stepStart = false;
                    if (c != '.' && c != '@' && c != '*' && !IsPrefixedOrFunction(xpath, i))
                        result.Append(prefix).Append(':');
                }
                result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Scans from the step's first character. A ':' or '(' before the step ends marks a
        /// prefixed name or a call such as text(), and either keeps its form. A '/', '[',
        /// whitespace or the end of the string marks a plain name.
        /// </summary>
        private static bool IsPrefixedOrFunction(string xpath, int start)
        {
            for (int i = start; i < xpath.Length; i++)
            {
                char c = xpath[i];
                if (c == ':' || c == '(')
                    return true;
                if (c == '/' || c == '[' || char.IsWhiteSpace(c))
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Gives "KEY=value", e.g. "VERSION=1.1.0".
        /// </summary>
        public static string ToKeyValueString<T>(this KeyValuePair<string, T> pair)
        {
            return pair.Key + "=" + pair.Value;
        }
    }
}
