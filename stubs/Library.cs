// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using Mafi.Localization;
using Mafi.Unity.UiToolkit.Component;
using System;

namespace Mafi.Unity.UiToolkit.Library;

public class Column : UiComponent { }

public class Row : UiComponent
{
    public Row(Px gap) { }
}

public class Title : UiComponent
{
    public Title(LocStrFormatted text) { Text = text.Value; }
    public string Text { get; }
}

/// <summary>The button styles.</summary>
public enum Button { General }

/// <summary>Keeps its text and click action, so the host can click it.</summary>
public class ButtonText : UiComponent
{
    private Action _onClick;

    public ButtonText(Button style, LocStrFormatted text, Action onClick = null)
    {
        Text = text.Value;
        _onClick = onClick;
    }

    public string Text { get; }

    public ButtonText OnClick(Action onClick)
    {
        _onClick = onClick;
        return this;
    }

    public void Click() => _onClick?.Invoke();
}
