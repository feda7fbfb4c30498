/*
 * Runs the application's startup. PlaygroundSetup turns serialized type names into the runtime or
 * editor Playground, and Playground runs a fixed sequence over static state: OnInit, then creating
 * and loading the configuration, installing the logger, registering singletons with Init,
 * OnMainSceneLoaded, and finally OnAppReady on each singleton. SetProgress is reported after the
 * initialization, configuration and singleton stages. Initialized becomes true only at the end,
 * and because the singleton registry is static, Find works from anywhere once registration has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TORVITRO.Framework.Core.Configuration;
using TORVITRO.Framework.Core.Diagnostics;
using TORVITRO.Framework.Core.InstanceEntities;
using TORVITRO.Framework.Core.Serialization;
using TORVITRO.Framework.Core.Utilities;

namespace TORVITRO.Framework.Core.Ground
{
  [Serializable]
  public class PlaygroundSetup
  {
    public enum EnvironmentType
    {
      RuntimeEnvironment,
      EditorEnvironment
    }

    public SerializableType runtimeApplication;
    public SerializableType editorApplication;

    public Playground GetPlayground(EnvironmentType environmentType)
    {
      switch (environmentType)
      {
        case EnvironmentType.RuntimeEnvironment:
          // A type that cannot be resolved, or that is not a Playground, yields null here instead
          // of throwing.
          TypeUtility.CreateObject(runtimeApplication, out var r);
          return r as Playground;
        case EnvironmentType.EditorEnvironment:
          TypeUtility.CreateObject(editorApplication, out var e);
          return e as Playground;
        default:
          throw new ArgumentOutOfRangeException(nameof(environmentType), environmentType, null);
      }
    }
  }

  public abstract class Playground
  {
    private static readonly Dictionary<Type, ISingleton> singletons = new();

    public static bool Initialized { get; private set; }
    public static IConfiguration Configuration { get; private set; }

    /// <summary>
    /// Callers cannot await completion; they should check Initialized instead.
    /// </summary>
    public async void Initialize()
    {
      // OnInit may return null, which skips the wait.
      var task = OnInit();
      if (task != null)
      {
        await task;
      }

      Initialized = false;

      SetProgress(ApplicationProgressKeys.INITIALIZATION);

      Configuration = RegisterConfig();
      var configTask = Configuration.Load();
      if (configTask != null)
      {
        await configTask;
      }

      SetProgress(ApplicationProgressKeys.CONFIGURATION);
      ConfigLoaded();
    }

    private void AppReady()
    {
      OnMainSceneLoaded();
      foreach (var singleton in singletons)
      {
        singleton.Value.OnAppReady();
      }

      Initialized = true;
    }

    private void ConfigLoaded()
    {
      // Clearing first lets a repeated initialization register the same types again without
      // triggering duplicate errors.
      singletons.Clear();
      // The logger is swapped before RegisterSingletons, so singleton Init calls already log
      // through it.
      Logger.Init(RegisterLogger());

      RegisterSingletons();
      SetProgress(ApplicationProgressKeys.SINGLETONS);

      AppReady();
    }

    /// <returns>Return the registered singleton of type T if found.</returns>
    public static T Find<T>() where T : ISingleton
    {
      // Lookup uses the exact type the singleton was registered under, not its runtime type or its
      // other interfaces.
      if (singletons.TryGetValue(typeof(T), out var singleton))
      {
        return (T) singleton;
      }

      Logger.Error("Singleton for: " + typeof(T).Name + " not assigned!");
      return default;
    }

    /// <summary>
    /// Assigns a Singleton instance to the framework singleton registry.
    /// </summary>
    /// <param name="singleton"></param>
    /// <typeparam name="T"></typeparam>
    protected void RegisterSingleton<T>(T singleton) where T : ISingleton
    {
      // Keyed by the compile-time T, so one instance can be registered under several interfaces; a
      // repeated T is logged and ignored without calling Init.
      if (singletons.ContainsKey(typeof(T)))
      {
        Logger.Error("Singleton for: " + typeof(T).Name + " is already assigned");
        return;
      }

      // Init runs before the instance is added, so a Find for its own type inside Init fails.
      singleton.Init();
      singletons.Add(typeof(T), singleton);
    }

    public abstract Task OnInit();
    public abstract void OnMainSceneLoaded();

    public abstract void SetProgress(string section);
    protected abstract ILogger RegisterLogger();
    protected abstract void RegisterSingletons();
    protected abstract IConfiguration RegisterConfig();
  }
}
