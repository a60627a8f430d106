// Stands in for the game's API: only the members that the mod, example/ and tests/ call, written from those callers.
using System;
using System.Collections.Generic;

namespace Mafi;

/// <summary>The game's log: one line a message, with its level.</summary>
public static class Log
{
    public static void Info(string message) => Write("INFO", message);
    public static void Warning(string message) => Write("WARNING", message);
    public static void Error(string message) => Write("ERROR", message);
    private static void Write(string level, string message) => Console.WriteLine($"[{level}] {message}");
}

public readonly struct Option<T>
{
    public static Option<T> None => default;
}

/// <summary>A whole number of percent.</summary>
public readonly struct Percent
{
    public readonly int Value;
    public Percent(int value) { Value = value; }
    public override string ToString() => $"{Value}%";
}

public static class PercentExtensions
{
    public static Percent Percent(this int value) => new(value);
}

public enum RegistrationMode { AsSelf, AsEverything }

[AttributeUsage(AttributeTargets.Class)]
public sealed class GlobalDependencyAttribute : Attribute
{
    public GlobalDependencyAttribute(RegistrationMode mode) { }
}

public readonly struct VersionSlim { }

public class DependencyResolverBuilder
{
    private readonly Dictionary<Type, object> _instances = new();

    public InstanceRegistration RegisterInstance<T>(T instance, bool flag) => new(() => _instances[typeof(T)] = instance);

    public DependencyResolver Build() => new(_instances);
}

public sealed class InstanceRegistration
{
    private readonly Action _register;
    internal InstanceRegistration(Action register) { _register = register; }
    public void AsSelf() => _register();
}

/// <summary>
/// Answers a registered instance, else one instance made once through the type's public
/// constructor, each parameter resolved the same way.
/// </summary>
public class DependencyResolver
{
    private readonly Dictionary<Type, object> _instances;

    internal DependencyResolver(Dictionary<Type, object> instances) { _instances = new(instances); }

    public T Resolve<T>() => (T)Resolve(typeof(T));

    private object Resolve(Type type)
    {
        if (!_instances.TryGetValue(type, out var instance))
        {
            var ctor = type.GetConstructors()[0];
            var args = Array.ConvertAll(ctor.GetParameters(), p => Resolve(p.ParameterType));
            _instances[type] = instance = ctor.Invoke(args);
        }
        return instance;
    }
}
