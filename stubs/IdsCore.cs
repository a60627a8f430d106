// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using Mafi.Core.PropertiesDb;

namespace Mafi.Core.IdsCore;

public static class PropertyIds
{
    public static readonly PropertyId<Percent> TrucksCapacityMultiplier = new("TrucksCapacityMultiplier");
}
