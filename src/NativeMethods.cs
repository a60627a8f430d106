/*
 * Binds the native library's entry points to managed calls. TunerManager starts the library in its
 * constructor, pushes saved settings in with SetConfigValues, changes and reads the multiplier,
 * and fetches window and toolbar texts, sizes and values through pointer getters that GetString
 * turns into strings; ModEntry.Dispose calls Shutdown at unload.
 */
using System;
using System.Runtime.InteropServices;

namespace VehicleTuner;

/// <summary>
/// Native interop methods for VehicleTunerNative.dll
/// </summary>
public static class NativeMethods
{
    /// <summary>
    /// Called from ModEntry.Dispose, after Startup ran in the TunerManager constructor.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "A", CallingConvention = CallingConvention.Cdecl)]
    public static extern void Shutdown();

    /// <summary>
    /// TunerManager.Setup reapplies the stored multiplier to the property only when this returns
    /// true; the bool return uses the default four-byte BOOL marshaling.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "B", CallingConvention = CallingConvention.Cdecl)]
    public static extern bool IsEnabled();

    /// <summary>
    /// TunerManager.Init passes true only when config key p0 is 1, with p1 as the value; both keys
    /// default to 0.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "C", CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetConfigValues(bool flag, int val);

    /// <summary>
    /// Save stores both outputs as ints under p0 and p1, so the flag saved to config is an int, not
    /// a bool.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "D", CallingConvention = CallingConvention.Cdecl)]
    public static extern void GetConfigValues(out int flag, out int val);

    /// <summary>
    /// TunerManager.Add calls this with a button's value, then reads GetMultiplier to set the
    /// property modifier.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "E", CallingConvention = CallingConvention.Cdecl)]
    public static extern void AdjustMultiplier(int delta);

    /// <summary>
    /// Used by TunerManager.Reset before the X modifier is removed and the values are saved.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "F", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ResetNativeValues();

    /// <summary>
    /// The result becomes a Percent for the X modifier, e.g. 50 turns into 50%.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "G", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetMultiplier();

    [DllImport("VehicleTunerNative.dll", EntryPoint = "H", CallingConvention = CallingConvention.Cdecl)]
    public static extern void Startup();

    [DllImport("VehicleTunerNative.dll", EntryPoint = "I", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr GetInfoPtr();

    /// <summary>
    /// The index-based pointer getters are read through GetString, and their indexes line up with
    /// the button and label slots that TunerWindow builds.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "J", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr GetLocaleKeyPtr(int index);

    [DllImport("VehicleTunerNative.dll", EntryPoint = "K", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr GetButtonTextPtr(int index);

    [DllImport("VehicleTunerNative.dll", EntryPoint = "L", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr GetLabelTextPtr(int index);

    [DllImport("VehicleTunerNative.dll", EntryPoint = "T", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr GetTitlePtr();

    /// <summary>
    /// TunerWindow passes this straight to TunerManager.Add as the delta for buttons 0 to 2.
    /// </summary>
    [DllImport("VehicleTunerNative.dll", EntryPoint = "M", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetButtonValue(int index);

    [DllImport("VehicleTunerNative.dll", EntryPoint = "P", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetFontSize();

    [DllImport("VehicleTunerNative.dll", EntryPoint = "O", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetWidth();

    [DllImport("VehicleTunerNative.dll", EntryPoint = "Q", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr GetIconPathPtr();

    [DllImport("VehicleTunerNative.dll", EntryPoint = "R", CallingConvention = CallingConvention.Cdecl)]
    public static extern float GetToolbarPriority();

    [DllImport("VehicleTunerNative.dll", EntryPoint = "S", CallingConvention = CallingConvention.Cdecl)]
    public static extern int GetButtonCount();

    public static string GetString(IntPtr ptr)
    {
        // Copies a null-terminated ANSI string into a managed string; a zero pointer gives null,
        // which ModTranslation.Get returns unchanged.
        return Marshal.PtrToStringAnsi(ptr);
    }
}
