/*
 * Loads the built mod assembly the way the game does, then drives it from the console. It makes
 * the first type that implements IMod, with a manifest that points at the build folder. It calls
 * EarlyInit, RegisterPrototypes, RegisterDependencies and Initialize in that order, then clicks
 * the single toolbar button and prints the window's element tree. Each ButtonText gets a 1-based
 * place number in visit order. Each typed number clicks that button, and the truck capacity
 * modifiers and the saved config.json are printed after every click.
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
using System.Reflection;

namespace VehicleTuner.Example;

/// <summary>
/// Does the game's part of loading the mod, on the stand-in: loads it from its built folder, opens
/// its window from the toolbar, then clicks the button whose place number is typed on each line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument, else "en-US", is set before the mod loads, so anything the mod reads
        // from the language during loading sees it.
        LocalizationManager.CurrentLangInfo = new LangInfo(args.Length > 0 ? args[0] : "en-US");
        // GetFullPath collapses the ".." segments, so config.json paths print in full.
        var modFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/bin/Debug/net48"));
        // First throws if no type in the assembly implements IMod.
        var modType = Assembly.LoadFrom(Path.Combine(modFolder, "VehicleTuner.dll")).GetTypes()
            .First(t => typeof(IMod).IsAssignableFrom(t));
        var mod = (IMod)Activator.CreateInstance(modType, new ModManifest(modFolder));
        var builder = new DependencyResolverBuilder();
        // Build copies the builder's instances at the moment it is called, so this resolver never
        // sees registrations made afterwards.
        mod.EarlyInit(builder.Build());
        mod.RegisterPrototypes(new ProtoRegistrator());
        mod.RegisterDependencies(builder, new ProtosDb(), true);
        // Built after RegisterDependencies so it holds the mod's registrations; unregistered types
        // are constructed on first Resolve and then reused.
        var resolver = builder.Build();
        mod.Initialize(resolver, true);

        var toolbar = resolver.Resolve<ToolbarHud>();
        foreach (var button in toolbar.Buttons)
            Console.WriteLine($"Toolbar button: title {Show(button.Title)}, icon {Show(button.IconPath)}, priority {button.Priority}");
        // Single throws unless the mod added exactly one button; Click activates its controller,
        // which opens the window.
        toolbar.Buttons.Single().Click();
        var window = resolver.Resolve<ControllerContext>().ShownWindows.Single();
        Console.WriteLine($"Window: title {Show(window.Title)}, width {window.Width}");
        var buttons = new List<ButtonText>();
        // Buttons are numbered in the order they are met, so list index place - 1 is the button
        // printed as "Button place".
        PrintElements(window, 1, buttons);

        // PropsDb hands out one property per id, so this is the same property the mod modifies.
        var property = resolver.Resolve<PropsDb>().GetProperty<Percent>(PropertyIds.TrucksCapacityMultiplier);
        PrintState(property, modFolder);
        Console.WriteLine($"Type a button's place number (1 to {buttons.Count}) on each line; end the input to unload.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // With 4 buttons, "0", "5" or "abc" are all rejected; with no buttons every line is.
            if (!int.TryParse(line.Trim(), out var place) || place < 1 || place > buttons.Count)
            {
                Console.WriteLine($"No button '{line.Trim()}': type 1 to {buttons.Count}.");
                continue;
            }
            buttons[place - 1].Click();
            PrintState(property, modFolder);
        }
        (mod as IDisposable)?.Dispose();
        Console.WriteLine("Mod unloaded.");
    }

    private static string Show(string text) => text ?? "(none)";

    /// <summary>
    /// Depth-first: each child is printed, then its own children one level deeper (two spaces per
    /// level).
    /// </summary>
    private static void PrintElements(UiComponent element, int depth, List<ButtonText> buttons)
    {
        foreach (var child in element.Children)
        {
            var line = child.GetType().Name;
            if (child is Title title)
                line += $": text {Show(title.Text)}";
            if (child is ButtonText button)
            {
                buttons.Add(button);
                // Counting after Add makes the label 1-based and equal to the place number.
                line = $"Button {buttons.Count}: text {Show(button.Text)}";
            }
            Console.WriteLine(new string(' ', depth * 2) + line);
            PrintElements(child, depth + 1, buttons);
        }
    }

    private static void PrintState(IProperty<Percent> property, string modFolder)
    {
        // Each modifier prints as owner = value; an empty set prints "none".
        var modifiers = string.Join(", ", property.Modifiers.Select(m => $"{m.Key} = {m.Value}"));
        Console.WriteLine($"TrucksCapacityMultiplier modifiers: {(modifiers.Length == 0 ? "none" : modifiers)}");
        var config = Path.Combine(modFolder, "config.json");
        Console.WriteLine($"Saved config: {(File.Exists(config) ? File.ReadAllText(config) : "none")}");
    }
}
