// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using System.Collections.Generic;

namespace Mafi.Core.PropertiesDb;

public sealed class PropertyId<T>
{
    public readonly string Name;
    public PropertyId(string name) { Name = name; }
}

/// <summary>One property per id.</summary>
public class PropsDb
{
    private readonly Dictionary<object, object> _properties = new();

    public IProperty<T> GetProperty<T>(PropertyId<T> id)
    {
        if (!_properties.TryGetValue(id, out var property))
            _properties[id] = property = new Property<T>();
        return (IProperty<T>)property;
    }
}

/// <summary>A property's modifiers, one for each owner.</summary>
public interface IProperty<T>
{
    IReadOnlyDictionary<string, T> Modifiers { get; }
    void AddOrSetModifier(string owner, T value, string source);
    bool TryRemoveModifier(string owner);
}

internal class Property<T> : IProperty<T>
{
    private readonly Dictionary<string, T> _modifiers = new();
    public IReadOnlyDictionary<string, T> Modifiers => _modifiers;
    public void AddOrSetModifier(string owner, T value, string source) => _modifiers[owner] = value;
    public bool TryRemoveModifier(string owner) => _modifiers.Remove(owner);
}
