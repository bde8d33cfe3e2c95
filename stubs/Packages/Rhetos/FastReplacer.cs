// Stand-in for Rhetos FastReplacer (namespace Rhetos.Utilities): FastReplacer, text that takes
// whole-token replacements (tokens start and end with the given delimiters), done for real.
// Written from the scripts' calls.
using System;
using System.Text;

namespace Rhetos.Utilities
{
    public class FastReplacer
    {
        private readonly string tokenOpen;
        private readonly string tokenClose;
        private readonly StringComparison comparison;
        private StringBuilder text = new StringBuilder();

        public FastReplacer(string tokenOpen, string tokenClose, bool caseSensitive)
        {
            this.tokenOpen = tokenOpen;
            this.tokenClose = tokenClose;
            comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        }

        public void Append(string value)
        {
            text.Append(value);
        }

        /// <summary>Replaces every occurrence of the token; false when there is none.</summary>
        public bool Replace(string token, string value)
        {
            if (string.IsNullOrEmpty(token)) return false;
            if (!token.StartsWith(tokenOpen, comparison) || !token.EndsWith(tokenClose, comparison))
                throw new ArgumentException("The token must start with '" + tokenOpen + "' and end with '" + tokenClose + "'.");
            string current = text.ToString();
            if (current.IndexOf(token, comparison) < 0) return false;
            text = new StringBuilder(current.Replace(token, value ?? "", comparison));
            return true;
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }
}
