/*
 * Checks how ModTranslation picks and matches text. Each case writes a temporary mod folder with a
 * manifest.json and optional Translations files. It then clears ModTranslation's private static
 * state by reflection, sets the player's locale, and loads or initializes before querying. The
 * cases assert this fallback order: locale file, then en.json, then the text unchanged. They also
 * assert that digit runs are matched through {VERSION} placeholders filled from the manifest's
 * version, and that line endings, surrounding whitespace and JSON escapes do not stop a match.
 */
using Mafi.Localization;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace VehicleTuner.Tests;

/// <summary>
/// ModTranslation loads once a process, so each case sets it up again on its own mod folder.
/// </summary>
public class ModTranslationTests
{
    /// <summary>
    /// Its version "2.5" is what fills {VERSION} in the version case.
    /// </summary>
    private const string Manifest = "{ \"id\": \"t\", \"version\": \"2.5\" }";

    /// <summary>Writes a mod folder with the given files and loads its translations for the locale.</summary>
    private static string Load(string locale, string manifest, params (string path, string json)[] files)
    {
        var folder = LoadedMod.NewFolder();
        File.WriteAllText(Path.Combine(folder, "manifest.json"), manifest);
        foreach (var (path, json) in files)
        {
            // The folder is created only when files are given, so a call with no files leaves no
            // Translations folder at all.
            Directory.CreateDirectory(Path.Combine(folder, "Translations"));
            File.WriteAllText(Path.Combine(folder, "Translations", path), json);
        }
        var flags = BindingFlags.NonPublic | BindingFlags.Static;
        // Both fields are reset so one case's loaded translations cannot answer another's lookups;
        // a renamed field makes GetField return null and the case fail.
        typeof(ModTranslation).GetField("s_initialized", flags).SetValue(null, false);
        typeof(ModTranslation).GetField("s_translations", flags).SetValue(null, new Dictionary<string, string>());
        // Set after the reset and before loading, since the locale is read when translations load.
        LocalizationManager.CurrentLangInfo = new LangInfo(locale);
        return folder;
    }

    [Fact]
    public void ModLoadTranslatesFromThePlayersLanguage()
    {
        // With "zh-CN", zh.json must win over en.json when the mod itself loads.
        var folder = Load("zh-CN", Manifest, ("zh.json", "{ \"Hello\": \"你好\" }"), ("en.json", "{ \"Hello\": \"Hi\" }"));
        using (new LoadedMod(folder))
            Assert.Equal("你好", ModTranslation.Get("Hello"));
    }

    [Fact]
    public void LocaleFileElseEnglishElseTextUnchanged()
    {
        ModTranslation.Initialize(Load("fr-FR", Manifest, ("en.json", "{ \"Hello\": \"Hi\" }")));
        Assert.Equal("Hi", ModTranslation.Get("Hello"));
        // With neither a locale file nor en.json, the key comes back unchanged.
        ModTranslation.Initialize(Load("fr-FR", Manifest));
        Assert.Equal("Hello", ModTranslation.Get("Hello"));
    }

    [Fact]
    public void DigitRunsAreMaskedAndFilledWithTheManifestVersion()
    {
        var en = ("en.json", "{ \"Version {VERSION}.{VERSION}\": \"v{VERSION}\" }");
        ModTranslation.Initialize(Load("en-US", Manifest, en));
        // The manifest's version fills {VERSION} in the result, giving "v2.5".
        Assert.Equal("v2.5", ModTranslation.Get("Version 1.0b"));
        // Without a version in the manifest, the placeholder fills with nothing, giving "v".
        ModTranslation.Initialize(Load("en-US", "{ \"id\": \"t\" }", en));
        Assert.Equal("v", ModTranslation.Get("Version 3.14"));
    }

    [Fact]
    public void LineEndingsWhitespaceAndEscapesAreForgiven()
    {
        ModTranslation.Initialize(Load("en-US", Manifest,
            ("en.json", "{ \"one\\ntwo\": \"A\", \"Hello World\": \"B\", \"Say \\\"hi\\\"\": \"tab\\there\", \"Path\": \"C:\\\\new\" }")));
        // A CRLF lookup must match a key written with \n.
        Assert.Equal("A", ModTranslation.Get("one\r\ntwo"));
        // Surrounding spaces and a tab between words must still match "Hello World".
        Assert.Equal("B", ModTranslation.Get(" Hello\tWorld "));
        Assert.Equal("tab\there", ModTranslation.Get("Say \"hi\""));
        Assert.Equal("C:\\new", ModTranslation.Get("Path"));
        // null passes through as null, and an empty string stays empty.
        Assert.Null(ModTranslation.Get(null));
        Assert.Equal("", ModTranslation.Get(""));
    }
}
