using Mafi;
using Mafi.Localization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace VehicleTuner;

/// <summary>
/// Simple translation helper for VehicleTuner.
/// Supports loading translations from modRootPath/Translations/{locale}.json
/// with English as fallback.
/// Automatically replaces version numbers with {VERSION} placeholder.
/// </summary>
internal static class ModTranslation
{
    /// <summary>
    /// Keys are the English source texts with digit runs replaced by {VERSION}, and values are the
    /// texts shown to the player.
    /// </summary>
    private static Dictionary<string, string> s_translations = new();
    private static bool s_initialized;
    private static string s_modVersion = "";

    /// <summary>
    /// Initialize translations from the specified mod root path.
    /// Called from ModEntry.EarlyInit.
    /// </summary>
    public static void Initialize(string modRootPath)
    {
        // Runs once per process; later calls return even if the first load failed, because the
        // flag is set before the try block.
        if (s_initialized) return;
        s_initialized = true;

        try
        {
            // Read version from manifest.json first
            s_modVersion = ReadModVersion(modRootPath);
            // The version is read before the translations, so Get can substitute it into any
            // translation that loads.
            Log.Info($"[VehicleTuner] Mod version: {s_modVersion}");

            // Get current language from game
            string cultureInfo = LocalizationManager.CurrentLangInfo.CultureInfoId;
            // Only the two-letter language prefix is used; for example "de-DE" looks up
            // Translations/de.json.
            string locale = cultureInfo.Length >= 2 ? cultureInfo.Substring(0, 2) : "en";

            // Build translation file paths
            string translationsDir = Path.Combine(modRootPath, "Translations");
            string localePath = Path.Combine(translationsDir, $"{locale}.json");
            string fallbackPath = Path.Combine(translationsDir, "en.json");

            // Load translations (try language-specific first, then English fallback)
            if (!File.Exists(localePath))
            {
                // A missing locale file falls back to en.json. If that is also missing, the
                // dictionary stays empty and Get returns input unchanged.
                localePath = fallbackPath;
            }

            if (File.Exists(localePath))
            {
                s_translations.Clear();
                string json = File.ReadAllText(localePath);
                s_translations.AddRange(ParseJson(json));
                Log.Info($"[VehicleTuner] Loaded translations from: {localePath}");
            }
            else
            {
                Log.Warning($"[VehicleTuner] Translation file not found: {localePath}");
            }
        }
        catch (Exception ex)
        {
            // Any failure leaves the translations empty rather than stopping mod startup.
            Log.Warning($"[VehicleTuner] Failed to load translations: {ex.Message}");
        }
    }

    private static string ReadModVersion(string modRootPath)
    {
        try
        {
            string manifestPath = Path.Combine(modRootPath, "manifest.json");
            if (!File.Exists(manifestPath))
            {
                Log.Warning($"[VehicleTuner] manifest.json not found at: {manifestPath}");
                return "";
            }

            string json = File.ReadAllText(manifestPath);
            // Matches the first "version": "..." pair anywhere in the manifest without parsing the
            // JSON, so a nested "version" key that appears earlier would win.
            var match = Regex.Match(json, @"""version""\s*:\s*""([^""]+)""");
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
        }
        catch (Exception ex)
        {
            Log.Warning($"[VehicleTuner] Failed to read version: {ex.Message}");
        }
        // An empty version turns {VERSION} in translations into an empty string.
        return "";
    }

    /// <summary>
    /// Get translation for the given text.
    /// If translation is not found, returns the original text.
    /// </summary>
    public static string Get(string text)
    {
        // Null and empty input are returned as they are; no lookup is done.
        if (string.IsNullOrEmpty(text)) return text;

        // First try exact match (with {VERSION} placeholder replaced)
        string pattern = ReplaceVersionWithPlaceholder(text);
        // Digits in the input are masked before lookup, so "v1.2" and "v1.3" both map to the key
        // "v{VERSION}.{VERSION}".
        if (s_translations.TryGetValue(pattern, out var translation))
        {
            // The placeholder is filled with the manifest version, not with the digits from the
            // input text.
            return translation.Replace("{VERSION}", s_modVersion);
        }

        // Try matching with normalized line endings
        string normalized = text.Replace("\r\n", "\n").Replace("\r", "\n");
        pattern = ReplaceVersionWithPlaceholder(normalized);
        if (s_translations.TryGetValue(pattern, out translation))
        {
            return translation.Replace("{VERSION}", s_modVersion);
        }

        // Try fuzzy matching by stripping all whitespace
        string stripped = StripWhitespace(text);
        // The whitespace-insensitive pass is linear over all entries, and it compares raw text
        // without masking digits.
        foreach (var kvp in s_translations)
        {
            string key = StripWhitespace(kvp.Key);
            if (key == stripped)
            {
                return kvp.Value.Replace("{VERSION}", s_modVersion);
            }
        }

        // Return original if not found (fallback to English)
        return text;
    }

    /// <summary>
    /// Replaces each run of digits (optionally followed by a lowercase letter)
    /// in text with the {VERSION} placeholder.
    /// </summary>
    private static string ReplaceVersionWithPlaceholder(string text)
    {
        // A lowercase letter after a digit run is absorbed; for example "2b" becomes "{VERSION}",
        // but "2B" becomes "{VERSION}B".
        return Regex.Replace(text, @"\d+[a-z]?", "{VERSION}");
    }

    /// <summary>
    /// Strips all whitespace from text for fuzzy matching.
    /// </summary>
    private static string StripWhitespace(string text)
    {
        return new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
    }

    /// <summary>
    /// Get translation wrapped as a formatted localized string.
    /// </summary>
    public static LocStrFormatted Loc(string text)
    {
        return new LocStrFormatted(Get(text));
    }

    /// <summary>
    /// Get translation by key (returns translated text).
    /// </summary>
    public static string Tr(string key)
    {
        return Get(key);
    }

    private static Dictionary<string, string> ParseJson(string json)
    {
        var result = new Dictionary<string, string>();

        // Simple JSON parsing for lines like: "key": "value"
        var matches = Regex.Matches(json, @"""((?:[^""\\]|\\.)*)""\s*:\s*""((?:[^""\\]|\\.)*)""");

        foreach (Match match in matches)
        {
            string key = Unescape(match.Groups[1].Value);
            string value = Unescape(match.Groups[2].Value);
            result[key] = value;
        }

        return result;
    }

    private static string Unescape(string s)
    {
        return Regex.Replace(s, @"\\([""\\nt])",
            m => m.Groups[1].Value switch { "n" => "\n", "t" => "\t", var c => c });
    }

    /// <summary>
    /// Existing keys are overwritten, so the last file merged wins.
    /// </summary>
    private static void AddRange(this Dictionary<string, string> dict, Dictionary<string, string> other)
    {
        foreach (var kvp in other)
        {
            dict[kvp.Key] = kvp.Value;
        }
    }
}
