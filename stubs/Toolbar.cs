// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using Mafi.Unity.InputControl;

namespace Mafi.Unity.UiStatic.Toolbar;

public interface IToolbarItemController : IUnityInputController { }
