// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using Mafi.Unity.InputControl;
using Mafi.Unity.UiToolkit.Component;
using System.Collections.Generic;

namespace Mafi.Unity.Ui;

/// <summary>The windows shown on screen, in the order they opened.</summary>
public class ControllerContext
{
    public List<Window> ShownWindows { get; } = new();
}

/// <summary>Makes its window once through CreateWindow and shows it when activated.</summary>
public abstract class WindowController<T> : IUnityInputController where T : Window
{
    private readonly ControllerContext _context;
    private T _window;

    protected WindowController(ControllerContext context, object options) { _context = context; }

    protected abstract T CreateWindow();

    public void Activate()
    {
        _window ??= CreateWindow();
        if (!_context.ShownWindows.Contains(_window))
            _context.ShownWindows.Add(_window);
    }
}
