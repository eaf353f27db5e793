// Stand-in for I2 Localization (I2.Loc): term lookup over a table read from Localization.json
// ({ "languages": [...], "codes": [...], "terms": { "Term": ["text per language", ...] } }); a missing term gives null.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>
        /// The table file is read once, on the first property or method call, and again only after
        /// TableFilePath is set; a file that is not there leaves only English ("en") with no terms.
        /// </summary>
        private static string s_TableFilePath;
        private static bool s_Loaded;
        private static readonly List<string> s_Languages = new List<string>();
        private static readonly List<string> s_Codes = new List<string>();
        private static readonly Dictionary<string, string[]> s_Terms = new Dictionary<string, string[]>();
        private static string s_CurrentLanguage;

        // Where the table is read from; default <streamingAssetsPath>/Localization.json. Setting it reloads the table.
        public static string TableFilePath
        {
            get { return s_TableFilePath ?? Path.Combine(Application.streamingAssetsPath, "Localization.json"); }
            set { s_TableFilePath = value; s_Loaded = false; }
        }

        private static void EnsureLoaded()
        {
            if (s_Loaded) return;
            s_Loaded = true;
            s_Languages.Clear(); s_Codes.Clear(); s_Terms.Clear();
            string path = TableFilePath;
            if (File.Exists(path))
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    var root = doc.RootElement;
                    if (root.TryGetProperty("languages", out var langs))
                        foreach (var l in langs.EnumerateArray()) s_Languages.Add(l.GetString());
                    if (root.TryGetProperty("codes", out var codes))
                        foreach (var c in codes.EnumerateArray()) s_Codes.Add(c.GetString());
                    if (root.TryGetProperty("terms", out var terms))
                        foreach (var t in terms.EnumerateObject())
                        {
                            var texts = new List<string>();
                            foreach (var x in t.Value.EnumerateArray()) texts.Add(x.ValueKind == JsonValueKind.String ? x.GetString() : null);
                            s_Terms[t.Name] = texts.ToArray();
                        }
                }
            }
            if (s_Languages.Count == 0) { s_Languages.Add("English"); s_Codes.Clear(); s_Codes.Add("en"); }
            if (s_CurrentLanguage == null || !s_Languages.Contains(s_CurrentLanguage)) s_CurrentLanguage = s_Languages[0];
        }

        public static string CurrentLanguage
        {
            get { EnsureLoaded(); return s_CurrentLanguage; }
            set { EnsureLoaded(); if (value != null && s_Languages.Contains(value)) s_CurrentLanguage = value; }
        }

        public static string CurrentLanguageCode
        {
            get
            {
                EnsureLoaded();
                int i = s_Languages.IndexOf(s_CurrentLanguage);
                return i >= 0 && i < s_Codes.Count ? s_Codes[i] : null;
            }
        }

        public static List<string> GetTermsList()
        {
            EnsureLoaded();
            return new List<string>(s_Terms.Keys);
        }

        /// <summary>
        /// The RTL and parameter arguments are ignored in this stub, so the text comes back exactly
        /// as stored; I2 Localization uses them to reshape right-to-left text and fill in
        /// parameters.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            EnsureLoaded();
            if (Term == null || !s_Terms.TryGetValue(Term, out string[] texts)) return null;
            int i = s_Languages.IndexOf(string.IsNullOrEmpty(overrideLanguage) ? s_CurrentLanguage : overrideLanguage);
            if (i < 0 || i >= texts.Length || string.IsNullOrEmpty(texts[i])) return null;
            return texts[i];
        }
    }
}
