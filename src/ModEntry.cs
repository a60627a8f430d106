using Mafi;
using Mafi.Collections;
using Mafi.Core.Game;
using Mafi.Core.Mods;
using Mafi.Core.PropertiesDb;
using Mafi.Core.Prototypes;
using System;
using VehicleTuner.Windows;

namespace VehicleTuner;

public class ModEntry : IMod, IDisposable
{
    public ModManifest Manifest { get; set; }
    public bool IsUiOnly => false;
    public Option<IConfig> ModConfig => Option<IConfig>.None;
    public ModJsonConfig JsonConfig { get; set; }

    public ModEntry(ModManifest manifest)
    {
        this.Manifest = manifest;
        this.JsonConfig = new ModJsonConfig(this);
    }

    public void Initialize(DependencyResolver resolver, bool isGameLoaded)
    {
        try
        {
            // TunerManager must get the config before Setup. Init pushes the saved values into
            // native state, which Add later reads.
            var mgr = resolver.Resolve<TunerManager>();
            mgr.Init(this.JsonConfig);
            // Resolve PropsDb via DI
            // A missing PropsDb leaves the property unset, so Reset skips the modifier and Add
            // throws.
            try
            {
                mgr.Setup(resolver.Resolve<PropsDb>());
            }
            catch (Exception ex)
            {
                Log.Error("[VehicleTuner] 获取 PropsDb 失败: " + ex.Message);
            }
            // Eagerly create UI controller so toolbar button is added during DI init
            resolver.Resolve<TunerToolbarController>();
        }
        catch (Exception ex)
        {
            // A failure here is logged but not rethrown, so the game keeps running without the
            // toolbar button.
            Log.Error("[VehicleTuner] 初始化失败: " + ex.Message);
        }
    }

    /// <summary>
    /// Called before any of the other methods of mod. Can be used for very early
    /// initializations like code patching and go-to-menu instantiations.
    /// </summary>
    public void EarlyInit(DependencyResolver resolver)
    {
        // Load translations early (before game init)
        ModTranslation.Initialize(this.Manifest.RootDirectoryPath);
    }

    /// <summary>
    /// Called after EarlyInit when prototype manager is present.
    /// Use it to register new prototypes.
    /// </summary>
    public void RegisterPrototypes(ProtoRegistrator registrator) { }

    /// <summary>
    /// Called after RegisterPrototypes. Here mod should register any
    /// dependencies, if it wants to inject any.
    /// It can be also used to instantiate global services, if needed.
    /// 
    /// Game may be in various states at this point (not initialized, loaded lazily
    /// before game state is loaded / during it, or loaded during game init).
    /// Check <paramref name="isGameLoaded"/> and inject depencies accordingly.
    /// 
    /// It is also possible that game is loaded twice already (if settings were changed
    /// inside the meu, for example).
    /// </summary>
    public void RegisterDependencies(DependencyResolverBuilder depBuilder, ProtosDb protosDb, bool isGameLoaded)
    {
        // Register TunerManager as a global dependency
        depBuilder.RegisterInstance<TunerManager>(new TunerManager(), false).AsSelf();
    }

    /// <summary>
    /// Called if mod config migration feature is used. It is fully optional feature
    /// that can be enabled in the manifest. If null (i.e. disabled), the <paramref name="oldVersion"/>
    /// will be zero and <paramref name="oldConfig"/> will be empty.
    /// </summary>
    public void MigrateJsonConfig(VersionSlim oldVersion, Dict<string, object> oldConfig) { }

    /// <summary>
    /// Called by the game at unload; shuts the native library down.
    /// </summary>
    public void Dispose() { NativeMethods.Shutdown(); }
}
