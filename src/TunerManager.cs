using Mafi;
using Mafi.Core.IdsCore;
using Mafi.Core.Mods;
using Mafi.Core.Prototypes;
using Mafi.Core.PropertiesDb;
using System;
using System.IO;
using System.Reflection;

namespace VehicleTuner;

/// <summary>
/// Global dependency service that loads native code and manages
/// the shared TrucksCapacityMultiplier property.
/// </summary>
[GlobalDependency(RegistrationMode.AsEverything)]
public class TunerManager
{
    /// <summary>Mod JSON config used to persist the multiplier settings.</summary>
    private ModJsonConfig config;
    /// <summary>Game property for the trucks capacity multiplier.</summary>
    private IProperty<Percent> prop;

    /// <summary>
    /// Throws when the native library is missing next to the mod assembly. Registration then fails
    /// before any P/Invoke call.
    /// </summary>
    public TunerManager()
    {
        // Find native library in mod folder
        var basePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        var dllPath = Path.Combine(basePath, "VehicleTunerNative.dll");
        if (!File.Exists(dllPath))
            throw new FileNotFoundException("Module dependency not found.", dllPath);

        // Startup must run before any other native call, since the native state is set up here.
        NativeMethods.Startup(); // Load native library
    }

    public void Init(ModJsonConfig cfg)
    {
        config = cfg;
        // Load saved multiplier from config
        var multiplierEnabled = cfg.GetInt("p0", 0); // 0 = disabled, 1 = enabled, default disabled
        var multiplierValue = cfg.GetInt("p1", 0); // Default 0%
        NativeMethods.SetConfigValues(multiplierEnabled == 1, multiplierValue);
    }

    public void Setup(PropsDb db)
    {
        prop = db.GetProperty<Percent>(PropertyIds.TrucksCapacityMultiplier);
        // The saved multiplier that Init put into native state goes back on the property, as Add
        // sets it.
        if (NativeMethods.IsEnabled())
            prop.AddOrSetModifier("X", NativeMethods.GetMultiplier().Percent(), "X");
    }

    public void Save()
    {
        int flag, val;
        NativeMethods.GetConfigValues(out flag, out val);
        // TrySetValue results are ignored, so a failed write is silent.
        config.TrySetValue("p0", flag, out _); // Save as int (0 or 1)
        config.TrySetValue("p1", val, out _);
    }

    public void Reset()
    {
        NativeMethods.ResetNativeValues();
        // Modifier "X" is the only modifier this mod adds; removing it restores the game's base
        // capacity.
        prop?.TryRemoveModifier("X");
        Save();
    }

    public void Add(int delta)
    {
        if (prop == null)
            throw new Exception("Property not initialized");
        // The native side owns the running total. The value applied to the property is read back
        // after the adjustment, not computed here.
        NativeMethods.AdjustMultiplier(delta);
        // AddOrSetModifier replaces the previous "X" modifier, so repeated clicks do not stack
        // modifiers.
        prop.AddOrSetModifier("X", NativeMethods.GetMultiplier().Percent(), "X");
        Save();
    }

    public void ResetMultiplier()
    {
        Reset();
    }

    public string GetLocaleKey(int index)
    {
        return NativeMethods.GetString(NativeMethods.GetLocaleKeyPtr(index));
    }

    public string GetButtonText(int index)
    {
        return NativeMethods.GetString(NativeMethods.GetButtonTextPtr(index));
    }

    public string GetLabelText(int index)
    {
        return NativeMethods.GetString(NativeMethods.GetLabelTextPtr(index));
    }

    public string GetTitle()
    {
        return NativeMethods.GetString(NativeMethods.GetTitlePtr());
    }

    public int GetButtonValue(int index)
    {
        return NativeMethods.GetButtonValue(index);
    }

    public int GetFontSize()
    {
        return NativeMethods.GetFontSize();
    }

    public int GetWidth()
    {
        return NativeMethods.GetWidth();
    }

    public string GetIconPath()
    {
        return NativeMethods.GetString(NativeMethods.GetIconPathPtr());
    }

    public float GetToolbarPriority()
    {
        return NativeMethods.GetToolbarPriority();
    }

    public int GetButtonCount()
    {
        return NativeMethods.GetButtonCount();
    }
}
