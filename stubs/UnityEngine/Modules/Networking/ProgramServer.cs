// Stand-in for Unity (not Unity API): the one place where every http/https URL fetched by
// UnityWebRequest and WWW is pointed at the program's server (PROGRAM_SERVER, see the contract).
using System;

namespace UnityEngine.Networking
{
    public static class ProgramServer
    {
        /// <summary>The environment variable that names the server, e.g. "http://127.0.0.1:5080".</summary>
        public const string EnvironmentVariable = "PROGRAM_SERVER";

        /// <summary>When set (by the Player or a test), wins over the environment variable.</summary>
        public static string Override { get; set; }

        /// <summary>The server address in force, or null when URLs are used as given.</summary>
        public static string Address
        {
            get
            {
                string s = Override;
                if (string.IsNullOrEmpty(s)) s = Environment.GetEnvironmentVariable(EnvironmentVariable);
                return string.IsNullOrWhiteSpace(s) ? null : s.Trim();
            }
        }

        /// <summary>
        /// Replaces scheme, host and port of an http/https URL by the server address (path and query
        /// kept). Other URLs (file:, relative) and every URL when no server is set come back as given.
        /// </summary>
        public static string Apply(string url)
        {
            if (string.IsNullOrEmpty(url)) return url;
            string server = Address;
            if (server == null) return url;
            string u = url.Trim();
            int schemeEnd = u.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd <= 0) return url;
            string scheme = u.Substring(0, schemeEnd);
            if (!scheme.Equals("http", StringComparison.OrdinalIgnoreCase) && !scheme.Equals("https", StringComparison.OrdinalIgnoreCase))
                return url;
            int authStart = schemeEnd + 3;
            int pathStart = u.IndexOfAny(new[] { '/', '?', '#' }, authStart);
            string rest = pathStart < 0 ? "" : u.Substring(pathStart);
            string baseAddr = server;
            if (baseAddr.IndexOf("://", StringComparison.Ordinal) < 0) baseAddr = "http://" + baseAddr;
            baseAddr = baseAddr.TrimEnd('/');
            if (rest.Length == 0) rest = "/";
            return baseAddr + rest;
        }
    }
}
