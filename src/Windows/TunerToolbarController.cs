/*
 * Adds a toolbar button in its constructor, with title, icon and priority taken from TunerManager,
 * and lets the base window controller open TunerWindow. Each window it creates gets the same
 * shared manager.
 */
using Mafi;
using Mafi.Unity;
using Mafi.Unity.InputControl;
using Mafi.Unity.Ui;
using Mafi.Unity.Ui.Hud;
using Mafi.Unity.UiStatic.Toolbar;

namespace VehicleTuner.Windows;

/// <summary>
/// UI controller for VehicleTuner.
/// Toolbar button and window are always available from game start.
/// </summary>
[GlobalDependency(RegistrationMode.AsSelf)]
public class TunerToolbarController : WindowController<TunerWindow>, IToolbarItemController, IUnityInputController
{
    private readonly TunerManager _manager;

    public TunerToolbarController(ControllerContext context, TunerManager manager, UiContext uiContext, ToolbarHud toolbar)
        : base(context, null)
    {
        _manager = manager;
        // Visibility starts true, and nothing here changes it or raises VisibilityChanged.
        IsVisible = true;

        toolbar.AddToolButton(
            ModTranslation.Loc(_manager.GetTitle()),
            this,
            _manager.GetIconPath(),
            _manager.GetToolbarPriority()
        );
    }

    public bool IsVisible { get; set; }
    public event System.Action<IToolbarItemController> VisibilityChanged;
    public bool DeactivateShortcutsIfNotVisible => false;

    protected override TunerWindow CreateWindow()
    {
        // Every new window shares the one manager, so clicks change the single global multiplier.
        return new TunerWindow(_manager);
    }
}
