// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using Mafi.Core.Prototypes;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Mafi.Core.Mods;

/// <summary>What the game calls on a mod, in this order.</summary>
public interface IMod
{
    ModManifest Manifest { get; }
    void EarlyInit(DependencyResolver resolver);
    void RegisterPrototypes(ProtoRegistrator registrator);
    void RegisterDependencies(DependencyResolverBuilder depBuilder, ProtosDb protosDb, bool isGameLoaded);
    void Initialize(DependencyResolver resolver, bool isGameLoaded);
}

public class ModManifest
{
    public ModManifest(string rootDirectoryPath) { RootDirectoryPath = rootDirectoryPath; }
    public string RootDirectoryPath { get; }
}

public class ProtoRegistrator { }

/// <summary>A mod's settings, whole numbers kept in config.json in the mod's folder.</summary>
public class ModJsonConfig
{
    private readonly string _path;
    private readonly Dictionary<string, int> _values = new();

    public ModJsonConfig(IMod mod)
    {
        _path = Path.Combine(mod.Manifest.RootDirectoryPath, "config.json");
        if (File.Exists(_path))
            foreach (Match m in Regex.Matches(File.ReadAllText(_path), @"""([^""]+)""\s*:\s*(-?\d+)"))
                _values[m.Groups[1].Value] = int.Parse(m.Groups[2].Value);
    }

    public int GetInt(string key, int defaultValue) => _values.TryGetValue(key, out var value) ? value : defaultValue;

    public bool TrySetValue(string key, int value, out string error)
    {
        _values[key] = value;
        try
        {
            File.WriteAllText(_path, "{ " + string.Join(", ", _values.Select(kv => $"\"{kv.Key}\": {kv.Value}")) + " }");
            error = null;
            return true;
        }
        catch (IOException ex)
        {
            error = ex.Message;
            return false;
        }
    }
}
