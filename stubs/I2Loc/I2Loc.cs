// Stands in for the I2 Localization plug-in (namespace I2.Loc): a language source asset holding
// languages and terms, and the LocalizationManager that looks terms up in the current language.
// The source is a ScriptableObject asset read by the engine's Resources from a JSON file in
// src/Resources/ (named by LocalizationManager.FungusSource), so all its data is plain
// [Serializable] classes with public fields and lists.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>One language of a source: its display name and its code.</summary>
    [Serializable]
    public class LanguageData
    {
        public string Name;
        public string Code;
    }

    /// <summary>A term (key) and its translation per language, in the order of mLanguages.</summary>
    [Serializable]
    public class TermData
    {
        public string Term;
        public string[] Languages = new string[0];

        /// <summary>The translation at a language index; null when the term has none there.</summary>
        public string GetTranslation(int idx)
            => Languages != null && idx >= 0 && idx < Languages.Length ? Languages[idx] : null;
    }

    /// <summary>The languages and terms of a source.</summary>
    [Serializable]
    public class LanguageSourceData
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        public List<TermData> mTerms = new List<TermData>();

        Dictionary<string, TermData> index;
        int indexedCount = -1;

        /// <summary>The term's data, or null when the source has no such term.</summary>
        public TermData GetTermData(string term)
        {
            if (term == null) return null;
            if (index == null || indexedCount != mTerms.Count)
            {
                index = new Dictionary<string, TermData>();
                foreach (TermData t in mTerms) if (t != null && t.Term != null) index[t.Term] = t;
                indexedCount = mTerms.Count;
            }
            return index.TryGetValue(term, out TermData found) ? found : null;
        }

        /// <summary>Index of a language given by name or code; -1 when the source lacks it.</summary>
        internal int GetLanguageIndex(string language)
            => language == null ? -1 : mLanguages.FindIndex(l => l.Name == language || l.Code == language);
    }

    /// <summary>The asset that holds a language source.</summary>
    public class LanguageSourceAsset : ScriptableObject
    {
        public LanguageSourceData mSource = new LanguageSourceData();
    }

    public static class LocalizationManager
    {
        /// <summary>Resources path of the language source that Fungus and the game read.</summary>
        public static string FungusSource = "I2Languages";

        /// <summary>The sources searched for terms, in order.</summary>
        static readonly List<LanguageSourceData> Sources = new List<LanguageSourceData>();

        static LanguageSourceAsset loaded;
        static string currentLanguage;

        /// <summary>The language terms are read in; until set, the first language of the sources.</summary>
        public static string CurrentLanguage
        {
            get
            {
                if (string.IsNullOrEmpty(currentLanguage))
                {
                    EnsureInitialized();
                    foreach (LanguageSourceData s in Sources) if (s.mLanguages.Count > 0) return s.mLanguages[0].Name;
                }
                return currentLanguage;
            }
            set => currentLanguage = value;
        }

        /// <summary>Loads the source asset at FungusSource into Sources. Called again (a new game
        /// start), it picks up the asset Resources now gives, if that is another one.</summary>
        public static void InitializeIfNeeded()
        {
            LanguageSourceAsset asset = Resources.Load<LanguageSourceAsset>(FungusSource);
            if (asset == null || ReferenceEquals(asset, loaded)) return;
            if (!ReferenceEquals(loaded, null)) Sources.Remove(loaded.mSource);
            loaded = asset;
            Sources.Add(asset.mSource);
        }

        static void EnsureInitialized()
        {
            if (ReferenceEquals(loaded, null)) InitializeIfNeeded();
        }

        /// <summary>Finds the term's translation in the current language (or overrideLanguage).
        /// False when no source has a non-empty translation. Right-to-left fixing and parameters
        /// are not applied here.</summary>
        public static bool TryGetTranslation(string Term, out string Translation, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            EnsureInitialized();
            string language = overrideLanguage ?? CurrentLanguage;
            foreach (LanguageSourceData source in Sources)
            {
                int idx = source.GetLanguageIndex(language);
                string text = idx < 0 ? null : source.GetTermData(Term)?.GetTranslation(idx);
                if (!string.IsNullOrEmpty(text))
                {
                    Translation = text;
                    return true;
                }
            }
            Translation = null;
            return false;
        }
    }
}
