// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
namespace Mafi.Core.Game;

public interface IConfig { }
