// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
namespace Mafi.Localization;

public readonly struct LocStrFormatted
{
    public readonly string Value;
    public LocStrFormatted(string value) { Value = value; }
}

/// <summary>The player's language, which the host sets.</summary>
public static class LocalizationManager
{
    public static LangInfo CurrentLangInfo { get; set; } = new("en-US");
}

public class LangInfo
{
    public LangInfo(string cultureInfoId) { CultureInfoId = cultureInfoId; }
    public string CultureInfoId { get; }
}
