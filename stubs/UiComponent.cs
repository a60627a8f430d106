// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using Mafi.Localization;
using System.Collections.Generic;

namespace Mafi.Unity.UiToolkit.Component;

/// <summary>An element that keeps its children; no renderer draws it.</summary>
public class UiComponent
{
    public UiComponent Parent { get; private set; }
    public List<UiComponent> Children { get; } = new();

    public void Add(UiComponent child)
    {
        child.Parent = this;
        Children.Add(child);
    }

    public void RemoveFromHierarchy()
    {
        Parent?.Children.Remove(this);
        Parent = null;
    }
}

public class Window : UiComponent
{
    public Window(LocStrFormatted title)
    {
        Title = title.Value;
        Add(LeftHeaderButtons);
    }

    public string Title { get; }
    public Px Width { get; private set; }
    public UiComponent LeftHeaderButtons { get; } = new();

    public Window WindowSize(Px width, Px height)
    {
        Width = width;
        return this;
    }

    public Window MakeMovable() => this;
    public Window EnablePinning() => this;
}

public readonly struct Px
{
    public static readonly Px Auto = new(float.NaN);
    public readonly float Value;
    public Px(float value) { Value = value; }
    public override string ToString() => float.IsNaN(Value) ? "auto" : $"{Value}px";
}

/// <summary>Units, and the layout calls, which change nothing here.</summary>
public static class Layout
{
    public static Px px(this int value) => new(value);
    public static Px pt(this int value) => new(value);
    public static T AlignItemsStart<T>(this T element) where T : UiComponent => element;
    public static T AlignItemsCenter<T>(this T element) where T : UiComponent => element;
    public static T Gap<T>(this T element, Px gap) where T : UiComponent => element;
    public static T Padding<T>(this T element, Px vertical, Px horizontal) where T : UiComponent => element;
    public static T FlexGrow<T>(this T element, float grow) where T : UiComponent => element;
}
