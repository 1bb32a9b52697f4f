/*
 * Builds the word table for UI text by laying one language's entries over a default language's
 * entries. SetDefaultLanguage must run before SetLanguage, which merges the two tables, stores the
 * result and raises LocalizationChanged. Lookups read only the merged table and mark a missing key
 * by wrapping it in brackets.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationService : AbstractService
{
    public delegate void LocalizationChangeDelegate(Language language);
    public enum Language
    {
        EN, FR, IT, DE, ES, RU
    }

    /// <summary>
    /// Replaced as a whole on each SetLanguage; it is empty after Initialize, so every lookup
    /// returns the bracketed key until a language is set.
    /// </summary>
    private Dictionary<string, string> words;
    private Dictionary<string, string> defaultWords;
    public Language CurrentLanguage { get; private set; }

    public event LocalizationChangeDelegate LocalizationChanged;

    public override void Initialize()
    {
        words = new Dictionary<string, string>();
    }

    public void SetDefaultLanguage(Language language)
    {
        Debug.Log("LANG " + language);

        defaultWords = GetWords(language);
    }
    
    public void SetLanguage(Language language)
    {
        CurrentLanguage = language;

        // Example: defaults {a: "A", b: "B"} and language {b: "B2", c: "C"} merge to {a: "A", b:
        // "B2", c: "C"}. If defaultWords is still null, the Dictionary copy constructor in
        // MergeWords throws ArgumentNullException.
        words = MergeWords(GetWords(language), defaultWords);

        InvokeLocalizationChangeEvent(language);
    }

    public string GetWord(string key, ref Font font)
    {
        // The font is assigned before the lookup, so the caller gets it even when the key is
        // missing.
        font = GetFont();

        if (words.ContainsKey(key))
        {
            return words[key];
        }
        // Example: a missing key "title" returns "[title]", which makes untranslated keys visible
        // on screen.
        return string.Format("[{0}]", key);
    }

    public string GetWord(string key)
    {
        if (words.ContainsKey(key))
        {
            return words[key];
        }
        return string.Format("[{0}]", key);
    }

    public Font GetFont()
    {
        return Singleton<GameController>.Instance.GetFont();
    }

    public bool HasWord(string key)
    {
        return words.ContainsKey(key);
    }

    private Dictionary<string, string> MergeWords(Dictionary<string, string> sourceWords, Dictionary<string, string> defaultWords)
    {
        var mergedWords = new Dictionary<string, string>(defaultWords);
        
        foreach (var sourceWord in sourceWords)
        {
            if (mergedWords.ContainsKey(sourceWord.Key))
            {
                mergedWords[sourceWord.Key] = sourceWord.Value;
            }
            else
            {
                mergedWords.Add(sourceWord.Key, sourceWord.Value);
            }
        }

        return mergedWords;
    }

    private Dictionary<string, string> GetWords(Language language)
    {
        // A null result from JsonUtils.ToObject becomes an empty table, so a language with no data
        // leaves only the default words after merging.
        return JsonUtils.ToObject<Dictionary<string, string>>(GetDataForLanguage(language)) ?? new Dictionary<string, string>();
    }

    private string GetDataForLanguage(Language language)
    {
        // The enum name forms the path, so FR reads "Data/Localization/FR".
        return Facade.I.Resources.LoadText(string.Format("Data/Localization/{0}", language));
    }

    private void InvokeLocalizationChangeEvent(Language language)
    {
        if (LocalizationChanged != null)
        {
            LocalizationChanged(language);
        }
    }
}
