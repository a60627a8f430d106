// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using Mafi.Localization;
using Mafi.Unity.UiStatic.Toolbar;
using System.Collections.Generic;

namespace Mafi.Unity.Ui.Hud;

/// <summary>Keeps the toolbar's buttons; the host clicks them.</summary>
public class ToolbarHud
{
    public List<ToolbarButton> Buttons { get; } = new();

    public void AddToolButton(LocStrFormatted title, IToolbarItemController controller, string iconPath, float priority) =>
        Buttons.Add(new ToolbarButton(title.Value, controller, iconPath, priority));
}

public class ToolbarButton
{
    public readonly string Title;
    public readonly IToolbarItemController Controller;
    public readonly string IconPath;
    public readonly float Priority;

    public ToolbarButton(string title, IToolbarItemController controller, string iconPath, float priority)
    {
        Title = title;
        Controller = controller;
        IconPath = iconPath;
        Priority = priority;
    }

    public void Click() => Controller.Activate();
}
