/*
 * Tests load the mod into a fresh temporary folder, repeating the example's sequence with ModEntry
 * constructed directly. LoadedMod opens the window through the toolbar and clicks buttons by
 * 1-based place among all ButtonText descendants in depth-first order. It reads the truck capacity
 * modifiers from PropsDb, and it reads the saved p0 and p1 values back from config.json on disk.
 * JobTests cover the toolbar button, the window layout, step and reset buttons, settings surviving
 * a reload, the NativeMethods entry points, unload, and TunerManager misuse.
 */
using Mafi;
using Mafi.Core.IdsCore;
using Mafi.Core.Mods;
using Mafi.Core.PropertiesDb;
using Mafi.Core.Prototypes;
using Mafi.Localization;
using Mafi.Unity.Ui;
using Mafi.Unity.Ui.Hud;
using Mafi.Unity.UiToolkit.Component;
using Mafi.Unity.UiToolkit.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace VehicleTuner.Tests;

/// <summary>Loads the mod from a mod folder the way the game (and example/) does, on the stand-in.</summary>
internal sealed class LoadedMod : IDisposable
{
    public readonly ModEntry Mod;
    /// <summary>
    /// Helpers resolve from this resolver so they see the instances the mod was initialized with.
    /// </summary>
    public readonly DependencyResolver Resolver;

    public LoadedMod(string folder)
    {
        Mod = new ModEntry(new ModManifest(folder));
        var builder = new DependencyResolverBuilder();
        Mod.EarlyInit(builder.Build());
        Mod.RegisterPrototypes(new ProtoRegistrator());
        Mod.RegisterDependencies(builder, new ProtosDb(), true);
        Resolver = builder.Build();
        Mod.Initialize(Resolver, true);
    }

    /// <summary>
    /// A new Guid folder per call gives each test its own config.json.
    /// </summary>
    public static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    public ToolbarButton ToolbarButton => Resolver.Resolve<ToolbarHud>().Buttons.Single();

    /// <summary>
    /// Safe to call repeatedly: activation reuses the window and never adds it to ShownWindows
    /// twice, so Single still holds.
    /// </summary>
    public Window OpenWindow()
    {
        ToolbarButton.Click();
        return Resolver.Resolve<ControllerContext>().ShownWindows.Single();
    }

    public void Click(params int[] places)
    {
        // Buttons are collected afresh on each call; place 1 is index 0, and a place past the
        // count throws from the list indexer.
        var buttons = Descendants(OpenWindow()).OfType<ButtonText>().ToList();
        foreach (var place in places)
            buttons[place - 1].Click();
    }

    public IReadOnlyDictionary<string, Percent> Modifiers =>
        Resolver.Resolve<PropsDb>().GetProperty<Percent>(PropertyIds.TrucksCapacityMultiplier).Modifiers;

    public (int, int) Saved
    {
        get
        {
            // A new ModJsonConfig reads config.json when constructed, so this reflects what was
            // written to disk; a missing key reads as -1.
            var config = new ModJsonConfig(Mod);
            return (config.GetInt("p0", -1), config.GetInt("p1", -1));
        }
    }

    /// <summary>
    /// Pre-order: each child comes before its own descendants, the same order in which the example
    /// numbers buttons.
    /// </summary>
    public static IEnumerable<UiComponent> Descendants(UiComponent element) =>
        element.Children.SelectMany(child => new[] { child }.Concat(Descendants(child)));

    public void Dispose() => Mod.Dispose();
}

public class JobTests
{
    /// <summary>
    /// Place numbers are 1-based, while GetButtonValue takes a 0-based index.
    /// </summary>
    private static int Step(int place) => NativeMethods.GetButtonValue(place - 1);

    [Fact]
    public void LoadingTheModAddsItsToolbarButton()
    {
        using var mod = new LoadedMod(LoadedMod.NewFolder());
        var button = mod.ToolbarButton;
        // The button's controller must be the very TunerToolbarController instance the resolver
        // hands out.
        Assert.Same(mod.Resolver.Resolve<Windows.TunerToolbarController>(), button.Controller);
        Assert.Null(button.Title);
        Assert.Null(button.IconPath);
        Assert.Equal(NativeMethods.GetToolbarPriority(), button.Priority);
        Assert.False(NativeMethods.IsEnabled());
    }

    [Fact]
    public void ToolbarButtonOpensTheWindow()
    {
        using var mod = new LoadedMod(LoadedMod.NewFolder());
        var window = mod.OpenWindow();
        Assert.Equal(NativeMethods.GetWidth(), window.Width.Value);
        // The asserted layout makes places 1 to 3 the buttons of the first row and place 4 the
        // single button of the last row.
        var column = Assert.IsType<Column>(Assert.Single(window.Children));
        Assert.Collection(column.Children,
            title => Assert.IsType<Title>(title),
            row => Assert.Equal(3, row.Children.OfType<ButtonText>().Count()),
            row => Assert.IsType<ButtonText>(Assert.Single(row.Children)));
        // A second toolbar click must leave the same single window shown.
        mod.ToolbarButton.Click();
        Assert.Same(window, mod.OpenWindow());
    }

    [Fact]
    public void StepButtonsReplaceOneModifierWithTheTotal()
    {
        using var mod = new LoadedMod(LoadedMod.NewFolder());
        // Two steps leave one modifier under owner "X" holding their sum, saved as (1, sum).
        mod.Click(1, 2);
        var total = Step(1) + Step(2);
        Assert.Equal(new Dictionary<string, Percent> { ["X"] = total.Percent() }, mod.Modifiers);
        Assert.Equal((1, total), mod.Saved);
    }

    [Fact]
    public void ResetRemovesTheModifierAndSavesCleared()
    {
        using var mod = new LoadedMod(LoadedMod.NewFolder());
        // Clicking place 4 after place 3 must remove the modifier, zero the native multiplier and
        // save (0, 0).
        mod.Click(3, 4);
        Assert.Empty(mod.Modifiers);
        Assert.Equal(0, NativeMethods.GetMultiplier());
        Assert.Equal((0, 0), mod.Saved);
    }

    [Fact]
    public void SavedSettingIsOnThePropertyAtTheNextLoad()
    {
        var folder = LoadedMod.NewFolder();
        // The first load is disposed before the second opens the same folder, so the second sees
        // only what was saved to config.json.
        using (var first = new LoadedMod(folder))
            first.Click(3);
        using var second = new LoadedMod(folder);
        // The saved value is applied at load, before any click, and the next step adds to it.
        Assert.Equal(Step(3).Percent(), second.Modifiers["X"]);
        second.Click(1);
        Assert.Equal((Step(3) + Step(1)).Percent(), second.Modifiers["X"]);
        Assert.Equal((1, Step(3) + Step(1)), second.Saved);
    }

    [Fact]
    public void NativeLibraryAnswersEveryEntryPoint()
    {
        NativeMethods.Startup();
        // Traced: config value 30, then an adjustment of 20, reads back as (1, 50) and a
        // multiplier of 50.
        NativeMethods.SetConfigValues(true, 30);
        NativeMethods.AdjustMultiplier(20);
        NativeMethods.GetConfigValues(out var flag, out var value);
        Assert.Equal((1, 50), (flag, value));
        Assert.True(NativeMethods.IsEnabled());
        Assert.Equal(50, NativeMethods.GetMultiplier());
        NativeMethods.ResetNativeValues();
        Assert.False(NativeMethods.IsEnabled());
        Assert.Equal(0, NativeMethods.GetMultiplier());
        // Step values must rise strictly over places 1 to 3, and place 4 must have none.
        Assert.True(0 < Step(1) && Step(1) < Step(2) && Step(2) < Step(3));
        Assert.Equal(0, Step(4));
        Assert.Equal(4, NativeMethods.GetButtonCount());
        Assert.True(NativeMethods.GetWidth() > 0 && NativeMethods.GetFontSize() > 0 && NativeMethods.GetToolbarPriority() > 0);
        Assert.All(new[] { NativeMethods.GetInfoPtr(), NativeMethods.GetLocaleKeyPtr(0), NativeMethods.GetButtonTextPtr(0),
            NativeMethods.GetLabelTextPtr(0), NativeMethods.GetTitlePtr(), NativeMethods.GetIconPathPtr() }, p => Assert.Equal(IntPtr.Zero, p));
        NativeMethods.Shutdown();
    }

    [Fact]
    public void UnloadShutsTheNativeLibraryDown()
    {
        // Disposed explicitly rather than with using, so the native state can be checked after the
        // unload.
        var mod = new LoadedMod(LoadedMod.NewFolder());
        mod.Click(2);
        mod.Dispose();
        Assert.False(NativeMethods.IsEnabled());
        Assert.Equal(0, NativeMethods.GetMultiplier());
    }

    [Fact]
    public void AddBeforeSetupThrows()
    {
        // Assert.Throws requires the exact type Exception; a subclass fails the test.
        Assert.Throws<Exception>(() => new TunerManager().Add(10));
    }
}
