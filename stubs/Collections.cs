// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using System.Collections.Generic;

namespace Mafi.Collections;

public class Dict<TKey, TValue> : Dictionary<TKey, TValue> { }
