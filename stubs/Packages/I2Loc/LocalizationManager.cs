// Stand-in for I2 Localization (I2.Loc): LocalizationManager (the current language) and ScriptLocalization.Get.
// No language source ships with the program, so a term has no translation and Get returns the term itself.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>Translations by language code, then term (empty: no language source ships).</summary>
        static readonly Dictionary<string, Dictionary<string, string>> s_Terms = new Dictionary<string, Dictionary<string, string>>();

        public static string CurrentLanguageCode { get; set; } = "es";

        internal static string GetTranslation(string term)
        {
            if (term != null && CurrentLanguageCode != null && s_Terms.TryGetValue(CurrentLanguageCode, out var terms)
                && terms.TryGetValue(term, out var translation))
                return translation;
            return term;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return LocalizationManager.GetTranslation(Term);
        }
    }
}
